/*
 * Holds the shooting, points, fouls and playing-time figures of one statistics block for export.
 * There are two factories: one for a single player, which includes the time played up to a given
 * moment, and one for aggregated detailed statistics, which has no time. Playing time is kept as
 * an xs:duration string, with a TimeSpan view for reading.
 */
using Basket2.Model.Statistiques;
using System;
using System.Linq;
using System.Xml;

namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class dataFDMStatistiques {
        
        private string tempsDeJeuField;
        
        private uint nbPointsField;
        
        private uint nbTirsField;
        
        private uint nbTroisPointsField;
        
        private uint nbDeuxPointsIntField;
        
        private uint nbDeuxPointsExtField;
        
        private uint nbLFField;
        
        private uint nbFautesField;

        /// <summary>
        /// Parses tempsDeJeu on each read. It throws for blocks made by the StatsDetaillees
        /// overload, because their tempsDeJeu is null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public TimeSpan tempsDeJeuTimeSpan
        {
            get
            {
                return XmlConvert.ToTimeSpan(this.tempsDeJeu);
            }
        }

        /// <summary>
        /// Counts come from the TR figure of each shot category. Fouls are counted from the
        /// player's foul list, and the time played is measured up to currentTime and converted to
        /// xs:duration text, for example 12 minutes 5 seconds gives "PT12M5S".
        /// </summary>
        internal static dataFDMStatistiques create(StatsJoueur stats, TimeSpan currentTime)
        {
            return new dataFDMStatistiques()
            {
                nbDeuxPointsExt = (uint)stats.StatsDetaillees.TirDeuxPtsExt.TR,
                nbDeuxPointsInt = (uint)stats.StatsDetaillees.TirDeuxPtsInt.TR,
                nbFautes = (uint)stats.Fautes.Count,
                nbLF = (uint)stats.StatsDetaillees.TirLF.TR,
                nbPoints = (uint)stats.StatsDetaillees.NbPtsTot,
                nbTirs = (uint)stats.StatsDetaillees.TirTot.TR,
                nbTroisPoints = (uint)stats.StatsDetaillees.TirTroisPts.TR,
                tempsDeJeu = XmlConvert.ToString(stats.getTempsJeu(currentTime))
            };
        }

        /// <summary>
        /// Aggregate version: the foul count comes from NbFte instead of a list, and no playing
        /// time is computed, so tempsDeJeu stays null and the serializer omits that element.
        /// </summary>
        internal static dataFDMStatistiques create(StatsDetaillees stats)
        {
            return new dataFDMStatistiques()
            {
                nbDeuxPointsExt = (uint)stats.TirDeuxPtsExt.TR,
                nbDeuxPointsInt = (uint)stats.TirDeuxPtsInt.TR,
                nbFautes = (uint)stats.NbFte,
                nbLF = (uint)stats.TirLF.TR,
                nbPoints = (uint)stats.NbPtsTot,
                nbTirs = (uint)stats.TirTot.TR,
                nbTroisPoints = (uint)stats.TirTroisPts.TR,
                tempsDeJeu = null
            };
        }

        [global::System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string tempsDeJeu
        {
            get
            {
                return this.tempsDeJeuField;
            }
            set
            {
                this.tempsDeJeuField = value;
            }
        }
        
        public uint nbPoints
        {
            get
            {
                return this.nbPointsField;
            }
            set
            {
                this.nbPointsField = value;
            }
        }
        
        public uint nbTirs
        {
            get
            {
                return this.nbTirsField;
            }
            set
            {
                this.nbTirsField = value;
            }
        }
        
        public uint nbTroisPoints
        {
            get
            {
                return this.nbTroisPointsField;
            }
            set
            {
                this.nbTroisPointsField = value;
            }
        }
        
        public uint nbDeuxPointsInt
        {
            get
            {
                return this.nbDeuxPointsIntField;
            }
            set
            {
                this.nbDeuxPointsIntField = value;
            }
        }
        
        public uint nbDeuxPointsExt
        {
            get
            {
                return this.nbDeuxPointsExtField;
            }
            set
            {
                this.nbDeuxPointsExtField = value;
            }
        }
        
        public uint nbLF
        {
            get
            {
                return this.nbLFField;
            }
            set
            {
                this.nbLFField = value;
            }
        }
        
        public uint nbFautes
        {
            get
            {
                return this.nbFautesField;
            }
            set
            {
                this.nbFautesField = value;
            }
        }
    }

}
