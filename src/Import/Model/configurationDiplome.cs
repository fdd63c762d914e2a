/*
 * Maps one diploma entry of the configuration: a numeric level and a token id as attributes, with
 * the label as the element's text.
 */
using System;

namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ConfigurationDiplome {
        
        private uint levelField;
        
        private string idField;
        
        private string valueField;
        
        /// <summary>
        /// This level becomes the int key of Configuration.diplomesByLevel, so each diploma needs a
        /// distinct level.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint level {
            get {
                return this.levelField;
            }
            set {
                this.levelField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <summary>
        /// The element's text content becomes the second item of the diplomesByLevel value pair.
        /// </summary>
        [global::System.Xml.Serialization.XmlTextAttribute(DataType="normalizedString")]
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
