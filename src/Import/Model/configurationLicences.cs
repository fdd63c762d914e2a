/*
 * Maps the licence list of the configuration: a base class holding the licence array, and a
 * subclass that adds a rev attribute for the configuration's licences element.
 */
using System;

namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ConfigurationLicences1 : ConfigurationLicences {
        
        /// <summary>
        /// This revision belongs to the licence list alone and is separate from Configuration.rev,
        /// which is the value UpdateConfig compares.
        /// </summary>
        private uint revField;
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint rev {
            get {
                return this.revField;
            }
            set {
                this.revField = value;
            }
        }
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ConfigurationLicences {
        
        private Licence[] licenceField;
        
        /// <summary>
        /// With XmlElement on an array, each Licence becomes a repeated licence element directly
        /// inside the parent, with no wrapping element, unlike the diplomes array.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("licence")]
        public Licence[] licence {
            get {
                return this.licenceField;
            }
            set {
                this.licenceField = value;
            }
        }
    }
}
