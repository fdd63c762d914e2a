/*
 * XML-serialization classes for imported people: a container of eleven roles, each typed
 * dataFDMOfficiel, and a separate dataFDMEntraineur. Each role and each member without an XML
 * attribute maps to a child element named after its property. The properties only store their
 * backing fields. A role whose element is missing stays null, and a null role is left out on
 * writing.
 */
namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMOfficiels {
        
        /// <summary>
        /// Eleven independent fields, one per role, all of the same named type; each may be null on
        /// its own.
        /// </summary>
        private dataFDMOfficiel arbitreField;
        
        private dataFDMOfficiel aideArbitre1Field;
        
        private dataFDMOfficiel aideArbitre2Field;
        
        private dataFDMOfficiel marqueurField;
        
        private dataFDMOfficiel aideMarqueurField;
        
        private dataFDMOfficiel chronometreurField;
        
        private dataFDMOfficiel operateur24sField;
        
        private dataFDMOfficiel commissaireField;
        
        private dataFDMOfficiel delegueFederalField;
        
        private dataFDMOfficiel responsableField;
        
        private dataFDMOfficiel medecinField;
        
        /// <summary>
        /// There is no XmlElement attribute, so the child element name is the property name,
        /// arbitre.
        /// </summary>
        public dataFDMOfficiel arbitre {
            get {
                return this.arbitreField;
            }
            set {
                this.arbitreField = value;
            }
        }
        
        /// <summary>
        /// aideArbitre1 and aideArbitre2 are two separate elements of the same type, not an array.
        /// </summary>
        public dataFDMOfficiel aideArbitre1 {
            get {
                return this.aideArbitre1Field;
            }
            set {
                this.aideArbitre1Field = value;
            }
        }
        
        public dataFDMOfficiel aideArbitre2 {
            get {
                return this.aideArbitre2Field;
            }
            set {
                this.aideArbitre2Field = value;
            }
        }
        
        /// <summary>
        /// marqueur and aideMarqueur map to separate elements; renaming either property changes the
        /// element name read and written.
        /// </summary>
        public dataFDMOfficiel marqueur {
            get {
                return this.marqueurField;
            }
            set {
                this.marqueurField = value;
            }
        }
        
        public dataFDMOfficiel aideMarqueur {
            get {
                return this.aideMarqueurField;
            }
            set {
                this.aideMarqueurField = value;
            }
        }
        
        public dataFDMOfficiel chronometreur {
            get {
                return this.chronometreurField;
            }
            set {
                this.chronometreurField = value;
            }
        }
        
        /// <summary>
        /// operateur24s keeps its digits in the element name exactly as written.
        /// </summary>
        public dataFDMOfficiel operateur24s {
            get {
                return this.operateur24sField;
            }
            set {
                this.operateur24sField = value;
            }
        }
        
        /// <summary>
        /// commissaire, delegueFederal, responsable and medecin follow the same pattern. Adding a
        /// role needs a new field and property here, and its element name comes from the property
        /// name.
        /// </summary>
        public dataFDMOfficiel commissaire {
            get {
                return this.commissaireField;
            }
            set {
                this.commissaireField = value;
            }
        }
        
        public dataFDMOfficiel delegueFederal {
            get {
                return this.delegueFederalField;
            }
            set {
                this.delegueFederalField = value;
            }
        }
        
        public dataFDMOfficiel responsable {
            get {
                return this.responsableField;
            }
            set {
                this.responsableField = value;
            }
        }
        
        public dataFDMOfficiel medecin {
            get {
                return this.medecinField;
            }
            set {
                this.medecinField = value;
            }
        }
    }

    /// <summary>
    /// Unlike dataFDMOfficiels, this has no AnonymousType: it is a named type reused for every
    /// role, so a change here affects all eleven.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class dataFDMOfficiel {
        
        /// <summary>
        /// licence and numNational carry the token schema type, while nom, prenom and grpSportif
        /// carry normalizedString; all stay plain strings in memory.
        /// </summary>
        private string licenceField;
        
        /// <summary>
        /// licenceNonPresentee is a bool with no Specified companion. It is always written and is
        /// false when the element is absent, so after reading, absence and an explicit false look
        /// alike.
        /// </summary>
        private bool licenceNonPresenteeField;
        
        private string numNationalField;
        
        private string nomField;
        
        private string prenomField;
        
        /// <summary>
        /// adresse has no DataType, so it maps to the plain string schema type.
        /// </summary>
        private string adresseField;
        
        private string grpSportifField;
        
        /// <summary>
        /// Nested element of type dataFDMSignature, null when absent.
        /// </summary>
        private dataFDMSignature signatureFinMatchField;
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string licence {
            get {
                return this.licenceField;
            }
            set {
                this.licenceField = value;
            }
        }
        
        public bool licenceNonPresentee {
            get {
                return this.licenceNonPresenteeField;
            }
            set {
                this.licenceNonPresenteeField = value;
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
        
        public string adresse {
            get {
                return this.adresseField;
            }
            set {
                this.adresseField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string grpSportif {
            get {
                return this.grpSportifField;
            }
            set {
                this.grpSportifField = value;
            }
        }
        
        public dataFDMSignature signatureFinMatch {
            get {
                return this.signatureFinMatchField;
            }
            set {
                this.signatureFinMatchField = value;
            }
        }
    }

    /// <summary>
    /// Shares licence, licenceNonPresentee, numNational, nom and prenom with dataFDMOfficiel, with
    /// the same schema types. It is still a separate class with its own fields, and it adds
    /// typeLicence, two bool flags, an expulsion and a list of fautes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class dataFDMEntraineur {
        
        private string licenceField;
        
        private bool licenceNonPresenteeField;
        
        private string numNationalField;
        
        private string nomField;
        
        private string prenomField;
        
        private string typeLicenceField;
        
        /// <summary>
        /// isAjoutPendantMatch and aussiJoueur, like licenceNonPresentee, are always written and
        /// read as false when missing.
        /// </summary>
        private bool isAjoutPendantMatchField;
        
        private bool aussiJoueurField;
        
        /// <summary>
        /// expulsion is a child element of the expulsion type, null when absent.
        /// </summary>
        private expulsion expulsionField;
        
        private dataFDMFaute[] fautesField;
        
        /// <summary>
        /// These licence fields mirror those of dataFDMOfficiel but are independent, so changing
        /// one class does not change the other.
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
        
        public bool licenceNonPresentee {
            get {
                return this.licenceNonPresenteeField;
            }
            set {
                this.licenceNonPresenteeField = value;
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
        
        /// <summary>
        /// typeLicence exists only on dataFDMEntraineur and uses the token schema type.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string typeLicence {
            get {
                return this.typeLicenceField;
            }
            set {
                this.typeLicenceField = value;
            }
        }
        
        public bool isAjoutPendantMatch {
            get {
                return this.isAjoutPendantMatchField;
            }
            set {
                this.isAjoutPendantMatchField = value;
            }
        }
        
        public bool aussiJoueur {
            get {
                return this.aussiJoueurField;
            }
            set {
                this.aussiJoueurField = value;
            }
        }
        
        public expulsion expulsion {
            get {
                return this.expulsionField;
            }
            set {
                this.expulsionField = value;
            }
        }
        
        /// <summary>
        /// Serialized as a fautes wrapper element holding one faute element per entry; because
        /// IsNullable is false, no faute element is written as an xsi:nil placeholder.
        /// </summary>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("faute", IsNullable=false)]
        public dataFDMFaute[] fautes {
            // A null array writes no fautes element, and reading a document without one leaves the
            // array null.
            get {
                return this.fautesField;
            }
            set {
                this.fautesField = value;
            }
        }
    }
}
