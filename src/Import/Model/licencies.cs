/*
 * Read a licencies document into LicenciesLicencie records through XmlSerializer. The root element
 * is fixed as licencies with no namespace, and each licencie child under it becomes one array
 * entry. Most fields are strings whose DataType only sets their schema type. naissance and
 * surclassement each pair with a Specified flag that decides whether the value is written and
 * records whether it was present when read.
 */
namespace Basket2.Import.Model {
    /// <summary>
    /// The class is named Licencies, but XmlRoot fixes the root element as lowercase licencies in
    /// no namespace, so renaming the class leaves the XML unchanged.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.Xml.Serialization.XmlRootAttribute("licencies", Namespace="", IsNullable=false)]
    public class Licencies {
        
        private LicenciesLicencie[] licencieField;
        
        /// <summary>
        /// Flattened array: records sit directly under the root, one licencie element per entry,
        /// with no wrapper element. The field starts null.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("licencie")]
        public LicenciesLicencie[] licencie {
            get {
                return this.licencieField;
            }
            set {
                this.licencieField = value;
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class LicenciesLicencie {
        
        /// <summary>
        /// licence and numNational are separate strings, and nothing here links them or checks one
        /// against the other.
        /// </summary>
        private string licenceField;
        
        private string numNationalField;
        
        private string nomField;
        
        private string prenomField;
        
        private string typeLicenceField;
        
        private System.DateTime naissanceField;
        
        private bool naissanceFieldSpecified;
        
        private string nationaliteField;
        
        private Surclassement surclassementField;
        
        private bool surclassementFieldSpecified;
        
        private bool suspenduField;
        
        private string charteJoueurField;
        
        private string diplomeField;
        
        private string adresseField;
        
        private string grpSportifField;
        
        /// <summary>
        /// DataType token and normalizedString on the string members below set their schema type
        /// only; the C# type stays string.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string licence {
            get {
                return this.licenceField;
            }
            set {
                this.licenceField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string numNational {
            get {
                return this.numNationalField;
            }
            set {
                this.numNationalField = value;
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
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string prenom {
            get {
                return this.prenomField;
            }
            set {
                this.prenomField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string typeLicence {
            get {
                return this.typeLicenceField;
            }
            set {
                this.typeLicenceField = value;
            }
        }
        
        /// <summary>
        /// DataType date writes only the calendar day, so any time of day is dropped on a round
        /// trip and reads back as midnight.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime naissance {
            get {
                return this.naissanceField;
            }
            set {
                this.naissanceField = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer writes naissance only while this is true and sets it to true when the
        /// element is read. When it is false, naissance is DateTime.MinValue by default and carries
        /// no value read from XML.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool naissanceSpecified {
            get {
                return this.naissanceFieldSpecified;
            }
            set {
                this.naissanceFieldSpecified = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string nationalite {
            get {
                return this.nationaliteField;
            }
            set {
                this.nationaliteField = value;
            }
        }
        
        /// <summary>
        /// Assigning surclassement alone does not get it written: surclassementSpecified must also
        /// be true, as with naissance.
        /// </summary>
        public Surclassement surclassement {
            get {
                return this.surclassementField;
            }
            set {
                this.surclassementField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool surclassementSpecified {
            get {
                return this.surclassementFieldSpecified;
            }
            set {
                this.surclassementFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// With no Specified flag, suspendu is always written, and a missing element reads as
        /// false, which cannot be told apart from an explicit false.
        /// </summary>
        public bool suspendu {
            get {
                return this.suspenduField;
            }
            set {
                this.suspenduField = value;
            }
        }
        
        /// <summary>
        /// charteJoueur and adresse have no DataType and take any text. Null values are omitted
        /// when writing.
        /// </summary>
        public string charteJoueur {
            get {
                return this.charteJoueurField;
            }
            set {
                this.charteJoueurField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string diplome {
            get {
                return this.diplomeField;
            }
            set {
                this.diplomeField = value;
            }
        }
        
        public string adresse {
            get {
                return this.adresseField;
            }
            set {
                this.adresseField = value;
            }
        }
        
        /// <summary>
        /// As the last member, grpSportif is written as the final child of each licencie element.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string grpSportif {
            get {
                return this.grpSportifField;
            }
            set {
                this.grpSportifField = value;
            }
        }
    }
}
