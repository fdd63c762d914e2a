/*
 * Three XML-serialization classes for imported data, in which each property only stores into its
 * backing field. XmlSerializer fills them through the public setters. It converts attribute
 * values, or the element's text for Value, to the property type, with no other logic.
 */
namespace Basket2.Import.Model {
    /// <summary>
    /// AnonymousType maps this class to a type declared inline in the schema of its enclosing
    /// element rather than to a named type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMEquipeTempsMort {
        
        /// <summary>
        /// These are uint fields: a negative or non-numeric attribute makes deserialization fail,
        /// and a missing attribute leaves 0.
        /// </summary>
        private uint periodeField;
        
        private uint minuteField;
        
        private uint countField;
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint periode {
            get {
                return this.periodeField;
            }
            set {
                this.periodeField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint minute {
            get {
                return this.minuteField;
            }
            set {
                this.minuteField = value;
            }
        }
        
        /// <summary>
        /// count is written as an attribute even when it is 0, since the field has no Specified
        /// companion.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMEquipeFaute {
        
        /// <summary>
        /// id and periode likewise come from attributes of the element, and each is 0 when its
        /// attribute is absent.
        /// </summary>
        private uint idField;
        
        private uint periodeField;
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint periode {
            get {
                return this.periodeField;
            }
            set {
                this.periodeField = value;
            }
        }
    }

    /// <summary>
    /// Unlike the two other classes, this one pairs an attribute with text content.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMFautePersonnalisation {
        
        private string licenceField;
        
        private string valueField;
        
        /// <summary>
        /// Declared with the XML Schema token type; the property still holds a plain string.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string licence {
            get {
                return this.licenceField;
            }
            set {
                this.licenceField = value;
            }
        }
        
        /// <summary>
        /// XmlText takes the element's text content as Value, beside the licence attribute.
        /// </summary>
        [global::System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
