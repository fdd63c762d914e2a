namespace Basket2.Import.Model {
    using System.Xml.Serialization;
    using System;
    using System.Xml;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMEquipePoints {
        
        private uint nbField;
        
        private uint periodeField;

        private uint maillotField;
        
        private int posXField;
        
        private int posYField;
        
        private sensAttaque sensAttaqueField;
        
        private string tempsField;

        private uint idJoueurField;

        [XmlIgnore]
        public TimeSpan tempsTimeSpan {
            get {
                return XmlConvert.ToTimeSpan(temps);
            }
        }

        [XmlIgnore] 
        public int periodeSuivante;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint nb {
            get {
                return this.nbField;
            }
            set {
                this.nbField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint periode {
            get {
                return this.periodeField;
            }
            set {
                this.periodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint maillot {
            get {
                return this.maillotField;
            }
            set {
                this.maillotField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int posX {
            get {
                return this.posXField;
            }
            set {
                this.posXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int posY {
            get {
                return this.posYField;
            }
            set {
                this.posYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sensAttaque sensAttaque {
            get {
                return this.sensAttaqueField;
            }
            set {
                this.sensAttaqueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="duration")]
        public string temps {
            get {
                return this.tempsField;
            }
            set {
                this.tempsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint idJoueur {
            get {
                return this.idJoueurField;
            }
            set {
                this.idJoueurField = value;
            }
        }
    }
}
