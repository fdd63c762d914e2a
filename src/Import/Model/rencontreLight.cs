/*
 * Maps a <rencontre> XML document with no namespace onto RencontreLight for XmlSerializer. Each
 * public property reads and writes the child element of the same name. The <equipes> element holds
 * one RencontreLightEquipe per <equipe> child. Both classes only hold values: nothing is checked
 * or converted beyond what the serializer does from the property types, and an element that is
 * absent leaves its field at its default.
 */
namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.Xml.Serialization.XmlRootAttribute("rencontre", Namespace="", IsNullable=false)]
    public class RencontreLight {
        
        private string idField;
        
        private string codeChecksumField;
        
        /// <summary>
        /// Holds default(DateTime) when the file has no dateHeure element, since the serializer
        /// then never sets it.
        /// </summary>
        private System.DateTime dateHeureField;
        
        private string lieuField;
        
        private string pouleField;
        
        private string reglementField;
        
        private string emailStructureField;
        
        private string sendToURIField;
        
        private dataFDMRencontreFbi fbiField;
        
        private RencontreLightEquipe[] equipesField;
        
        /// <summary>
        /// The DataType names the XSD type of the element; the value is still held as an ordinary
        /// string.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string codeChecksum {
            get {
                return this.codeChecksumField;
            }
            set {
                this.codeChecksumField = value;
            }
        }
        
        /// <summary>
        /// With no DataType, the serializer reads and writes this as xs:dateTime, so the date and
        /// the time travel together.
        /// </summary>
        public System.DateTime dateHeure {
            get {
                return this.dateHeureField;
            }
            set {
                this.dateHeureField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string lieu {
            get {
                return this.lieuField;
            }
            set {
                this.lieuField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string poule {
            get {
                return this.pouleField;
            }
            set {
                this.pouleField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string reglement {
            get {
                return this.reglementField;
            }
            set {
                this.reglementField = value;
            }
        }
        
        public string emailStructure {
            get {
                return this.emailStructureField;
            }
            set {
                this.emailStructureField = value;
            }
        }
        
        public string sendToURI {
            get {
                return this.sendToURIField;
            }
            set {
                this.sendToURIField = value;
            }
        }
        
        public dataFDMRencontreFbi fbi {
            get {
                return this.fbiField;
            }
            set {
                this.fbiField = value;
            }
        }
        
        /// <summary>
        /// Written as an &lt;equipes&gt; wrapper with one &lt;equipe&gt; child per team. If the
        /// wrapper is missing when reading, the array stays null, so code that walks the teams must
        /// check for null first.
        /// </summary>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("equipe", IsNullable=false)]
        public RencontreLightEquipe[] equipes {
            get {
                return this.equipesField;
            }
            set {
                this.equipesField = value;
            }
        }
    }

    /// <summary>
    /// One team inside RencontreLight.equipes, written as an &lt;equipe&gt; element. It declares no
    /// XmlRoot of its own.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RencontreLightEquipe {
        
        private string idField;
        
        private string nomField;
        
        private string reglementField;
        
        /// <summary>
        /// Unsigned, so a negative handicap in the file cannot be converted and makes reading the
        /// whole document fail instead of being stored.
        /// </summary>
        private uint handicapField;
        
        private string emailField;
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string nom {
            get {
                return this.nomField;
            }
            set {
                this.nomField = value;
            }
        }
        
        /// <summary>
        /// Each team carries its own reglement, separate from the reglement of the match on
        /// RencontreLight.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string reglement {
            get {
                return this.reglementField;
            }
            set {
                this.reglementField = value;
            }
        }
        
        public uint handicap {
            get {
                return this.handicapField;
            }
            set {
                this.handicapField = value;
            }
        }
        
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
    }
}
