/*
 * Holds the two external addresses of the configuration, get and send, as plain child-element
 * strings.
 */
using System;

namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ConfigurationExternal {
        
        private string getField;
        
        private string sendField;
        
        /// <summary>
        /// getAdresseTelechargement returns this value when no local override is set.
        /// </summary>
        public string get {
            get {
                return this.getField;
            }
            set {
                this.getField = value;
            }
        }
        
        public string send {
            get {
                return this.sendField;
            }
            set {
                this.sendField = value;
            }
        }
    }

}
