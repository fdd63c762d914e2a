/*
 * Maps a <backupFile> XML document with no namespace onto backupFile for XmlSerializer. It holds
 * the list of paths of a backup under <paths>, the time of the save, and a summary of the match:
 * phase, game time, date, place, championship and both teams. Every field is a plain value with no
 * checks. An absent element leaves null for strings and default(DateTime) for dates.
 */
namespace Basket2.Backup {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.Xml.Serialization.XmlRootAttribute("backupFile", Namespace="", IsNullable=false)]
    public class backupFile {
        
        private string[] pathsField;
        
        private System.DateTime heureSauvegardeField;
        
        private string phaseRencontreField;
        
        private string tempsJeuField;
        
        private System.DateTime dateField;
        
        private string lieuField;
        
        private string catChampionnatField;
        
        private string championnatField;
        
        private string equipeAField;
        
        private string equipeBField;
        
        /// <summary>
        /// Written as a &lt;paths&gt; element with one &lt;path&gt; child per entry.
        /// IsNullable=false means null entries are left out rather than written as nil elements.
        /// </summary>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("path", IsNullable=false)]
        public string[] paths {
            get {
                return this.pathsField;
            }
            set {
                this.pathsField = value;
            }
        }
        
        /// <summary>
        /// Like date below, this is an xs:dateTime, so the time of day is kept.
        /// </summary>
        public System.DateTime heureSauvegarde {
            get {
                return this.heureSauvegardeField;
            }
            set {
                this.heureSauvegardeField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string phaseRencontre {
            get {
                return this.phaseRencontreField;
            }
            set {
                this.phaseRencontreField = value;
            }
        }
        
        /// <summary>
        /// Kept as the xs:duration text itself, for example PT10M for ten minutes. Nothing turns it
        /// into a TimeSpan, so code that reads it must parse it.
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
        
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public string lieu {
            get {
                return this.lieuField;
            }
            set {
                this.lieuField = value;
            }
        }
        
        public string catChampionnat {
            get {
                return this.catChampionnatField;
            }
            set {
                this.catChampionnatField = value;
            }
        }
        
        public string championnat {
            get {
                return this.championnatField;
            }
            set {
                this.championnatField = value;
            }
        }
        
        public string equipeA {
            get {
                return this.equipeAField;
            }
            set {
                this.equipeAField = value;
            }
        }
        
        public string equipeB {
            get {
                return this.equipeBField;
            }
            set {
                this.equipeBField = value;
            }
        }
    }
}
