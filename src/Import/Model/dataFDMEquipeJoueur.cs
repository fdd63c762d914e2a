namespace Basket2.Import.Model {
    using System.Xml.Serialization;
    using Basket2.Model.Licencies;
    using System.Linq;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMEquipeJoueur {
        private uint idField;

        private string numNationalField;

        private EquipeAB equipeField;
        
        private string nomField;
        
        private string prenomField;
        
        private string typeLicenceField;
        
        private Surclassement surclassementField;
        
        private bool surclassementFieldSpecified;
        
        private string licenceField;

        private bool licenceNonPresenteeField;

        
        private uint numeroField;
        
        private uint periodeEnJeuField;
        
        private bool periodeEnJeuFieldSpecified;
        
        private bool capitaineField;
        
        private bool capitaineDbtMatchField;
        
        private bool aussiEntraineurField;
        
        private bool isDepartField;
        
        private bool isAjoutPendantMatchField;
        
        private string charteJoueurField;
        
        private dataFDMFaute[] fautesField;
        
        private dataFDMStatistiques statistiquesField;
        
        private expulsion expulsionField;

        //----------------------------
        //
        //    Methodes
        //
        //----------------------------

        internal static dataFDMEquipeJoueur create(Joueur j, dataFDMGenerationContext c, System.TimeSpan currentTime) {
            dataFDMEquipeJoueur result = new dataFDMEquipeJoueur();
            if (j.Equipe.CapitaineDbtMatch == j) {
                result.capitaine = true;
                result.capitaineDbtMatch = j.Equipe.PremierCapitaineEstDbtMatch;
            } else {
                result.capitaine = j.getLinkedTrainer() != null;
                result.capitaineDbtMatch = false;
            }
            result.isDepart = j.Stats.IsCinqDpt;
            result.isAjoutPendantMatch = j.IsAjoutPendantMatch;
            result.equipe = j.Equipe.LettreEquipe == Basket2.Model.EquipeAB.EquipeA ? EquipeAB.A : EquipeAB.B;
            result.fautes = j.Stats.Fautes.Select<Basket2.Model.Evenements.FauteJoueurEventArgs, dataFDMFaute>(f => dataFDMFaute.create(f, c)).ToArray<dataFDMFaute>();
            result.licence = j.NumLicence;
            result.licenceNonPresentee = j.LicenceNonPresentee;
            result.nom =  j.Nom;
            result.numero = (uint) j.NumMaillot;
            result.numNational = j.NumNational;
            result.charteJoueur = j.CharteJoueur != null ? j.CharteJoueur : j.Equipe.Reglement.informations.charteJoueur;
            if (j.Stats.PeriodeFirstEntrance != null) {
                result.periodeEnJeuSpecified = true;
                result.periodeEnJeu = (uint) j.Stats.PeriodeFirstEntrance.getRawNumero(Basket2.Model.TypePhaseRencontre.Match);
            } else {
                result.periodeEnJeuSpecified = false;
            }
            result.prenom = j.Prenom;
            result.statistiques = dataFDMStatistiques.create(j.Stats, currentTime);
            result.id = c.getIdOfJoueur(j);
            if (j.Surclassement != TypeSurclassement.None) {
                result.surclassementSpecified = true;
                result.surclassement = dataFDM.getSurclassement(j.Surclassement);
            } else {
                result.surclassementSpecified = false;
            }
            result.expulsion = Model.expulsion.create(j.Expulsion);
            result.aussiEntraineur = j.getLinkedTrainer() != null;
            result.typeLicence = j.TypeLicence;
            return result;
        }

        public uint id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string numNational {
            get {
                return this.numNationalField;
            }
            set {
                this.numNationalField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string nom {
            get {
                return this.nomField;
            }
            set {
                this.nomField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string prenom {
            get {
                return this.prenomField;
            }
            set {
                this.prenomField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string typeLicence {
            get {
                return this.typeLicenceField;
            }
            set {
                this.typeLicenceField = value;
            }
        }
        
        public Surclassement surclassement {
            get {
                return this.surclassementField;
            }
            set {
                this.surclassementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool surclassementSpecified {
            get {
                return this.surclassementFieldSpecified;
            }
            set {
                this.surclassementFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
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

        public uint numero {
            get {
                return this.numeroField;
            }
            set {
                this.numeroField = value;
            }
        }
        
        public uint periodeEnJeu {
            get {
                return this.periodeEnJeuField;
            }
            set {
                this.periodeEnJeuField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool periodeEnJeuSpecified {
            get {
                return this.periodeEnJeuFieldSpecified;
            }
            set {
                this.periodeEnJeuFieldSpecified = value;
            }
        }
        
        public bool capitaine {
            get {
                return this.capitaineField;
            }
            set {
                this.capitaineField = value;
            }
        }
        
        public bool capitaineDbtMatch {
            get {
                return this.capitaineDbtMatchField;
            }
            set {
                this.capitaineDbtMatchField = value;
            }
        }
        
        public bool aussiEntraineur {
            get {
                return this.aussiEntraineurField;
            }
            set {
                this.aussiEntraineurField = value;
            }
        }
        
        public bool isDepart {
            get {
                return this.isDepartField;
            }
            set {
                this.isDepartField = value;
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
        
        public string charteJoueur {
            get {
                return this.charteJoueurField;
            }
            set {
                this.charteJoueurField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("faute", IsNullable=false)]
        public dataFDMFaute[] fautes {
            get {
                return this.fautesField;
            }
            set {
                this.fautesField = value;
            }
        }

        public dataFDMStatistiques statistiques {
            get {
                return this.statistiquesField;
            }
            set {
                this.statistiquesField = value;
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
    }
}
