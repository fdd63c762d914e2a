namespace Basket2.Import.Model {
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using iTextSharp.text;
    using System;
        using System.Windows;
        using Basket2.Model;
    using System.Xml;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMRencontre {
        [NonSerialized]
        private Dictionary<string, Licence> _licencesByType; 

        private dataFDMRencontreCategorie categorieField;
        
        private dataFDMRencontreChampionnat championnatField;
        
        private string coordonneesField;
        
        private byte[] imageField;
        
        private string idField;
        
        private string versionField;
        
        private dataFDMRencontreFbi fbiField;
        
        private System.DateTime dateHeureField;
        
        private string lieuField;
        
        private string pouleField;
        
        private uint periodesPremiereMTField;
        
        private uint periodesSecondeMTField;
        
        private uint periodeActuelleField;
        
        private bool periodeActuelleFieldSpecified;
        
        private uint periodeFinField;
        
        private bool periodeFinFieldSpecified;
        
        private Licence[] licencesField;
        
        private string tempsJeuField;
        
        private bool tempsFiablesField;
        
        private bool positionsFiablesField;
        
        private TypePerte typePerteField;

        private bool typePerteFieldSpecified;

        private System.DateTime heureFinField;
        private bool heureFinFieldSpecified;

        internal static dataFDMRencontre create(Rencontre r, dataFDMGenerationContext c, System.TimeSpan tempsJeu) {
            var rencontre = new dataFDMRencontre();
            rencontre.licences = r.licences.Select(l => l.Value).ToArray();
            rencontre.categorie = new dataFDMRencontreCategorie();
            rencontre.categorie.coupe = r.Reglement.informations.categorie.coupe;
            rencontre.categorie.id = r.Reglement.informations.categorie.id;
            rencontre.categorie.Value = r.Reglement.informations.categorie.Value;
            rencontre.championnat = new dataFDMRencontreChampionnat();
            rencontre.championnat.id = r.Reglement.informations.championnat.id;
            rencontre.championnat.Value = r.Reglement.informations.championnat.Value;
            rencontre.version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            rencontre.coordonnees = r.Reglement.informations.coordonnees;
            rencontre.dateHeure = r.DateRencontre;
            if (r.DateFin != null) {
                rencontre.heureFinSpecified = true;
                rencontre.heureFin = (DateTime)r.DateFin;
            }
            rencontre.periodesPremiereMT = r.Reglement.regles.phases.premiereMT.nbPeriodes;
            rencontre.periodesSecondeMT = r.Reglement.regles.phases.secondeMT.nbPeriodes;
            rencontre.periodeFinSpecified = r.PeriodeFin != null;
            rencontre.periodeFin = r.PeriodeFin != null ? (uint) r.PeriodeFin.getRawNumero(TypePhaseRencontre.Match) : 0;
            rencontre.tempsJeu = XmlConvert.ToString(tempsJeu);
            rencontre.typePerteSpecified = r.hasPerte;
            if (rencontre.typePerteSpecified) {
                rencontre.typePerte = r.typePerte == TypePerteRencontre.ParDefaut
                    ? TypePerte.ParDefault
                    : TypePerte.ParForfait;
            }
            var fbiTag = r.FbiTag;
            if (fbiTag != null) {
                rencontre.fbiField = new dataFDMRencontreFbi();
                rencontre.fbiField.Any = fbiTag;
            }
            rencontre.periodeActuelleSpecified = r.PhaseRencontre != TypePhaseRencontre.ApresMatch;
            rencontre.periodeActuelle = (uint) r.Periode.getRawNumero(r.PhaseRencontre);
            rencontre.positionsFiables = r.SaisieTirsCertifieeOk ;
            rencontre.tempsFiables = r.GestionChronoCertifieeOk || r.GestionChronoOk;
            rencontre.id = r.NumRencontre;
            rencontre.image = r.Reglement.informations.image;
            rencontre.lieu = r.Lieu;
            rencontre.poule = r.Poule;
            return rencontre;
        }

        [XmlIgnore]
        public Dictionary<string, Licence> licencesByType {
            get {
                if (_licencesByType == null) {
                    _licencesByType = licences.ToDictionary(l => l.type, l => l);
                }
                return _licencesByType;
            } 
        }

        internal BaseColor getPeriodeColor(int p) {
            // Noir pour les rénés
            if (p > periodesPremiereMT + periodesSecondeMT) return BaseColor.Black;
            if (p%2 != 0) return BaseColor.Red;
            return BaseColor.Black;
        }

        internal bool hasCloture(int p1, int p2) {
            if (p2 > p1 && p2 >= ushort.MaxValue) return true;
            return p2 > p1 && p1 <= periodesPremiereMT + periodesSecondeMT;
        }

        /// <remarks/>
        public dataFDMRencontreCategorie categorie {
            get {
                return this.categorieField;
            }
            set {
                this.categorieField = value;
            }
        }
        
        /// <remarks/>
        public dataFDMRencontreChampionnat championnat {
            get {
                return this.championnatField;
            }
            set {
                this.championnatField = value;
            }
        }
        
        /// <remarks/>
        public string coordonnees {
            get {
                return this.coordonneesField;
            }
            set {
                this.coordonneesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public dataFDMRencontreFbi fbi {
            get {
                return this.fbiField;
            }
            set {
                this.fbiField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime dateHeure {
            get {
                return this.dateHeureField;
            }
            set {
                this.dateHeureField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string lieu {
            get {
                return this.lieuField;
            }
            set {
                this.lieuField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string poule {
            get {
                return this.pouleField;
            }
            set {
                this.pouleField = value;
            }
        }
        
        /// <remarks/>
        public uint periodesPremiereMT {
            get {
                return this.periodesPremiereMTField;
            }
            set {
                this.periodesPremiereMTField = value;
            }
        }
        
        /// <remarks/>
        public uint periodesSecondeMT {
            get {
                return this.periodesSecondeMTField;
            }
            set {
                this.periodesSecondeMTField = value;
            }
        }
        
        /// <remarks/>
        public uint periodeActuelle {
            get {
                return this.periodeActuelleField;
            }
            set {
                this.periodeActuelleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool periodeActuelleSpecified {
            get {
                return this.periodeActuelleFieldSpecified;
            }
            set {
                this.periodeActuelleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public uint periodeFin {
            get {
                return this.periodeFinField;
            }
            set {
                this.periodeFinField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool periodeFinSpecified {
            get {
                return this.periodeFinFieldSpecified;
            }
            set {
                this.periodeFinFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("licence", IsNullable=false)]
        public Licence[] licences {
            get {
                return this.licencesField;
            }
            set {
                this.licencesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string tempsJeu {
            get {
                return this.tempsJeuField;
            }
            set {
                this.tempsJeuField = value;
            }
        }
        
        /// <remarks/>
        public bool tempsFiables {
            get {
                return this.tempsFiablesField;
            }
            set {
                this.tempsFiablesField = value;
            }
        }
        
        /// <remarks/>
        public bool positionsFiables {
            get {
                return this.positionsFiablesField;
            }
            set {
                this.positionsFiablesField = value;
            }
        }
        
        /// <remarks/>
        public TypePerte typePerte {
            get {
                return this.typePerteField;
            }
            set {
                this.typePerteField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool typePerteSpecified {
            get {
                return this.typePerteFieldSpecified;
            }
            set {
                this.typePerteFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime heureFin {
            get {
                return this.heureFinField;
            }
            set {
                this.heureFinField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool heureFinSpecified {
            get {
                return this.heureFinFieldSpecified;
            }
            set {
                this.heureFinFieldSpecified = value;
            }
        }
    }
}
