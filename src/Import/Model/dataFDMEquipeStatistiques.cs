/*
 * Holds one team's statistics for the exported match data: six dataFDMStatistiques blocks for
 * different splits of the game, plus team-wide counts. Lengths of time are stored as xs:duration
 * strings so they serialize directly, and two read-only properties turn them into TimeSpan values
 * for code that needs arithmetic.
 */
using System;
using System.Xml;

namespace Basket2.Import.Model {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMEquipeStatistiques {
        
        /// <summary>
        /// Each of these six members has the same statistics shape and is serialized as its own
        /// child element named after the property.
        /// </summary>
        private dataFDMStatistiques totalField;
        
        private dataFDMStatistiques cinqDepartField;
        
        private dataFDMStatistiques bancField;
        
        private dataFDMStatistiques premiereMTField;
        
        private dataFDMStatistiques secondeMTField;
        
        private dataFDMStatistiques prolongationsField;
        
        private uint avantageMaximumField;
        
        private string avantageMaximumTempsField;
        
        private uint serieMaximumField;
        
        private uint pointsBancField;
        
        private string dureeAvantageField;
        
        private uint egalitesField;

        /// <summary>
        /// Parses the stored duration each time it is read, for example "PT2M15S" gives 2 minutes
        /// 15 seconds. A missing or malformed string makes the getter throw rather than return
        /// zero.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public global::System.TimeSpan avantageMaximumTempsTimeSpan
        {
            get
            {
                return global::System.Xml.XmlConvert.ToTimeSpan(this.avantageMaximumTemps);
            }
        }

        /// <summary>
        /// Same parsing as avantageMaximumTempsTimeSpan, applied to dureeAvantage, with the same
        /// behaviour when the string is missing or malformed.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public global::System.TimeSpan dureeAvantageTimeSpan
        {
            get
            {
                return global::System.Xml.XmlConvert.ToTimeSpan(this.dureeAvantage);
            }
        }

        public dataFDMStatistiques total
        {
            get
            {
                return this.totalField;
            }
            set
            {
                this.totalField = value;
            }
        }
        
        public dataFDMStatistiques cinqDepart
        {
            get
            {
                return this.cinqDepartField;
            }
            set
            {
                this.cinqDepartField = value;
            }
        }
        
        public dataFDMStatistiques banc
        {
            get
            {
                return this.bancField;
            }
            set
            {
                this.bancField = value;
            }
        }
        
        public dataFDMStatistiques premiereMT
        {
            get
            {
                return this.premiereMTField;
            }
            set
            {
                this.premiereMTField = value;
            }
        }
        
        public dataFDMStatistiques secondeMT
        {
            get
            {
                return this.secondeMTField;
            }
            set
            {
                this.secondeMTField = value;
            }
        }
        
        public dataFDMStatistiques prolongations
        {
            get
            {
                return this.prolongationsField;
            }
            set
            {
                this.prolongationsField = value;
            }
        }
        
        /// <summary>
        /// Kept as a count beside avantageMaximumTemps, which holds its time as a separate duration
        /// string.
        /// </summary>
        public uint avantageMaximum
        {
            get
            {
                return this.avantageMaximumField;
            }
            set
            {
                this.avantageMaximumField = value;
            }
        }
        
        /// <summary>
        /// Stored as xs:duration text. avantageMaximumTempsTimeSpan is the typed view of this
        /// value.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string avantageMaximumTemps
        {
            get
            {
                return this.avantageMaximumTempsField;
            }
            set
            {
                this.avantageMaximumTempsField = value;
            }
        }
        
        public uint serieMaximum
        {
            get
            {
                return this.serieMaximumField;
            }
            set
            {
                this.serieMaximumField = value;
            }
        }
        
        public uint pointsBanc
        {
            get
            {
                return this.pointsBancField;
            }
            set
            {
                this.pointsBancField = value;
            }
        }
        
        /// <summary>
        /// Stored as xs:duration text. dureeAvantageTimeSpan is the typed view of this value.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string dureeAvantage
        {
            get
            {
                return this.dureeAvantageField;
            }
            set
            {
                this.dureeAvantageField = value;
            }
        }

        public uint egalites
        {
            get
            {
                return this.egalitesField;
            }
            set
            {
                this.egalitesField = value;
            }
        }
    }
}
