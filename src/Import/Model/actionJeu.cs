/*
 * Defines the XML shape of a timed game event as a base class plus one subtype that adds a type
 * string. Game time and clock time are kept as XML values: the game-time field holds an
 * xs:duration string, and the clock time is written only as a time of day. The XmlInclude on the
 * base class lets the serializer read and write the subtype in any place declared as the base
 * type.
 */
using System;

namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(actionJeuEvent))]
    public class baseEvent {
        
        private string descriptionField;
        
        private string tempsJeuField;
        
        private System.DateTime heureField;
        
        private EquipeAB equipeField;
        
        private bool equipeFieldSpecified;
        
        private uint idField;
        
        private uint periodeField;
        
        private string statusField;

        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <summary>
        /// The game time is kept as the xs:duration text itself, for example "PT1M30S" for ninety
        /// seconds, and nothing in this class parses it.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string tempsJeu {
            get {
                return this.tempsJeuField;
            }
            set {
                this.tempsJeuField = value;
            }
        }
        
        /// <summary>
        /// The "time" data type makes the serializer write only the time-of-day part of this
        /// DateTime, so any date it carries is lost on the way out.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime heure {
            get {
                return this.heureField;
            }
            set {
                this.heureField = value;
            }
        }
        
        public EquipeAB equipe {
            get {
                return this.equipeField;
            }
            set {
                this.equipeField = value;
            }
        }
        
        /// <summary>
        /// This flag follows the serializer's Specified convention: equipe is written only while
        /// this is true, and reading a document that contains the element sets it to true.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool equipeSpecified {
            get {
                return this.equipeFieldSpecified;
            }
            set {
                this.equipeFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// id, periode and status are XML attributes of the event element, while the other members
        /// are child elements.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint id
        {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint periode
        {
            get
            {
                return this.periodeField;
            }
            set
            {
                this.periodeField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class actionJeuEvent : baseEvent {
        
        /// <summary>
        /// Set only on the subtype, so a plain baseEvent has no type value.
        /// </summary>
        private string typeField;
        
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
}
