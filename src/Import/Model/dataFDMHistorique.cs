/*
 * XML-serialization classes for an event history and a remark. The history keeps a mixed list of
 * events in Items. In parallel, it keeps the element name each event was read from or must be
 * written as, because two element names share the same class.
 */
namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMHistorique {
        
        private baseEvent[] itemsField;
        
        /// <summary>
        /// Must hold one entry per Items entry, at the same index, before serializing.
        /// </summary>
        private ItemsChoiceType[] itemsElementNameField;
        
        /// <summary>
        /// actionJeu gives actionJeuEvent objects, while base and connexionPupitre both give
        /// baseEvent, so only the choice identifier tells those two apart.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("actionJeu", typeof(actionJeuEvent))]
        [global::System.Xml.Serialization.XmlElementAttribute("base", typeof(baseEvent))]
        [global::System.Xml.Serialization.XmlElementAttribute("connexionPupitre", typeof(baseEvent))]
        [global::System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public baseEvent[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps this array out of the XML; XmlSerializer uses it only as the choice
        /// identifier for Items.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMRemarque {
        
        private EquipeAB equipeField;
        
        /// <summary>
        /// Specified pattern: when false, the equipe attribute is not written, and reading sets it
        /// true only if the attribute is present.
        /// </summary>
        private bool equipeFieldSpecified;
        
        private string motifField;
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public EquipeAB equipe {
            get {
                return this.equipeField;
            }
            set {
                this.equipeField = value;
            }
        }
        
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
        /// motif receives the element's text content, next to the optional equipe attribute.
        /// </summary>
        [global::System.Xml.Serialization.XmlTextAttribute()]
        public string motif {
            get {
                return this.motifField;
            }
            set {
                this.motifField = value;
            }
        }
    }
}
