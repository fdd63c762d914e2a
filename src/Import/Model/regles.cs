/*
 * Hold the Regles settings as XmlSerializer maps them: three durations kept as xs:duration text,
 * counters grouped per phase in ReglesPhases, display flags and strings, and a list of
 * restrictions with a rev attribute. The _TS properties convert the duration text to and from
 * TimeSpan on every access and are ignored by the serializer, so only the string forms travel in
 * XML. Clone copies an instance by writing it to memory and reading it back, so a copy holds
 * exactly what serialization carries.
 */
namespace Basket2.Import.Model {
    /// <summary>
    /// With no AnonymousType or XmlRoot, Regles is a named schema type. When it is serialized on
    /// its own, as in Clone, its root element takes the class name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Regles {
        
        /// <summary>
        /// Durations stay as their XML text, for example PT10M, and are parsed only through the
        /// matching _TS property.
        /// </summary>
        private string dureePeriodeField;
        
        private string dureeProlongationsField;
        
        private string dureeTMField;
        
        private ReglesPhases phasesField;
        
        /// <summary>
        /// Written only while statutEntraineurMinSpecified is true; otherwise the XML has no
        /// element and reading leaves 0.
        /// </summary>
        private uint statutEntraineurMinField;
        
        private bool statutEntraineurMinFieldSpecified;
        
        private bool capitaineFacultatifField;
        
        private bool hideTabMarqueField;
        
        private bool hideTabRemarquesField;
        
        private bool hideTabStatsField;
        
        private bool hideTabStatsDField;
        
        private string disableRemarksField;
        
        private string modeTournoisField;
        
        private ReglesRestrictions restrictionsField;

        /// <summary>
        /// Copie profonde par sérialisation XML, comme CustomizationReglement.Clone.
        /// </summary>
        public Regles Clone() {
            var ser = new global::System.Xml.Serialization.XmlSerializer(typeof(Regles));
            // The stream exists only for this call. The result shares no references with this
            // instance, so editing nested phases or restrictions on the copy leaves the original
            // unchanged.
            using (var stream = new global::System.IO.MemoryStream()) {
                // Only serialized state is copied. With statutEntraineurMin at 3 and its Specified
                // flag false, nothing is written, so the copy has 0 and false.
                ser.Serialize(stream, this);
                // Rewinding is required: Serialize leaves the position at the end, and
                // deserializing from there finds no root element and throws.
                stream.Seek(0, global::System.IO.SeekOrigin.Begin);
                return (Regles)ser.Deserialize(stream);
            }
        }

        /// <summary>
        /// XmlIgnore keeps this view out of the XML so the duration is stored once, as dureePeriode
        /// text. The getter parses on every read, so PT10M gives 10 minutes, and text that is not a
        /// valid duration throws. The setter replaces the text, so 12 minutes becomes PT12M.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public global::System.TimeSpan dureePeriode_TS {
            get {
                return global::System.Xml.XmlConvert.ToTimeSpan(this.dureePeriode);
            }
            set {
                this.dureePeriode = global::System.Xml.XmlConvert.ToString(value);
            }
        }

        /// <summary>
        /// Same conversion for dureeProlongations: with PT5M the getter returns five minutes.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public global::System.TimeSpan dureeProlongations_TS {
            get {
                return global::System.Xml.XmlConvert.ToTimeSpan(this.dureeProlongations);
            }
            set {
                this.dureeProlongations = global::System.Xml.XmlConvert.ToString(value);
            }
        }

        /// <summary>
        /// Same conversion for dureeTM: assigning 60 seconds stores PT1M.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public global::System.TimeSpan dureeTM_TS {
            get {
                return global::System.Xml.XmlConvert.ToTimeSpan(this.dureeTM);
            }
            set {
                this.dureeTM = global::System.Xml.XmlConvert.ToString(value);
            }
        }
        
        /// <summary>
        /// With DataType duration on a string, the serializer keeps the raw text, so two spellings
        /// of the same length, such as PT60S and PT1M, stay different strings until read through
        /// the _TS property.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string dureePeriode {
            get {
                return this.dureePeriodeField;
            }
            set {
                this.dureePeriodeField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string dureeProlongations {
            get {
                return this.dureeProlongationsField;
            }
            set {
                this.dureeProlongationsField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string dureeTM {
            get {
                return this.dureeTMField;
            }
            set {
                this.dureeTMField = value;
            }
        }
        
        /// <summary>
        /// May be null, and a null phases is omitted when writing.
        /// </summary>
        public ReglesPhases phases {
            get {
                return this.phasesField;
            }
            set {
                this.phasesField = value;
            }
        }
        
        public uint statutEntraineurMin {
            get {
                return this.statutEntraineurMinField;
            }
            set {
                this.statutEntraineurMinField = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer sets this to true when statutEntraineurMin is present in the input, so it
        /// tells a real 0 from a missing element.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statutEntraineurMinSpecified {
            get {
                return this.statutEntraineurMinFieldSpecified;
            }
            set {
                this.statutEntraineurMinFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// This bool and the hideTab flags below have no Specified flags: each is always written,
        /// and a missing element reads as false.
        /// </summary>
        public bool capitaineFacultatif {
            get {
                return this.capitaineFacultatifField;
            }
            set {
                this.capitaineFacultatifField = value;
            }
        }
        
        public bool hideTabMarque {
            get {
                return this.hideTabMarqueField;
            }
            set {
                this.hideTabMarqueField = value;
            }
        }
        
        public bool hideTabRemarques {
            get {
                return this.hideTabRemarquesField;
            }
            set {
                this.hideTabRemarquesField = value;
            }
        }
        
        public bool hideTabStats {
            get {
                return this.hideTabStatsField;
            }
            set {
                this.hideTabStatsField = value;
            }
        }
        
        public bool hideTabStatsD {
            get {
                return this.hideTabStatsDField;
            }
            set {
                this.hideTabStatsDField = value;
            }
        }
        
        /// <summary>
        /// disableRemarks and modeTournois are free text with no DataType. Null values are omitted
        /// when writing.
        /// </summary>
        public string disableRemarks {
            get {
                return this.disableRemarksField;
            }
            set {
                this.disableRemarksField = value;
            }
        }
        
        public string modeTournois {
            get {
                return this.modeTournoisField;
            }
            set {
                this.modeTournoisField = value;
            }
        }
        
        /// <summary>
        /// As the last member, restrictions is written after every other Regles element.
        /// </summary>
        public ReglesRestrictions restrictions {
            get {
                return this.restrictionsField;
            }
            set {
                this.restrictionsField = value;
            }
        }
    }

    /// <summary>
    /// Each of the three slots holds a separate ReglesPhase and may be null, in which case that
    /// element is omitted from the XML.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ReglesPhases {
        
        private ReglesPhase premiereMTField;
        
        private ReglesPhase secondeMTField;
        
        private ReglesPhase prolongationsField;
        
        public ReglesPhase premiereMT {
            get {
                return this.premiereMTField;
            }
            set {
                this.premiereMTField = value;
            }
        }
        
        public ReglesPhase secondeMT {
            get {
                return this.secondeMTField;
            }
            set {
                this.secondeMTField = value;
            }
        }
        
        public ReglesPhase prolongations {
            get {
                return this.prolongationsField;
            }
            set {
                this.prolongationsField = value;
            }
        }
    }

    /// <summary>
    /// Named type shared by the three ReglesPhases slots. Its counters are uint and always written,
    /// as 0 when unset, and negative or non-numeric text makes reading fail.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReglesPhase {
        
        private uint nbPeriodesField;
        
        private uint nbTpsMortsField;
        
        private uint fautesEquipeField;
        
        public uint nbPeriodes {
            get {
                return this.nbPeriodesField;
            }
            set {
                this.nbPeriodesField = value;
            }
        }
        
        public uint nbTpsMorts {
            get {
                return this.nbTpsMortsField;
            }
            set {
                this.nbTpsMortsField = value;
            }
        }
        
        public uint fautesEquipe {
            get {
                return this.fautesEquipeField;
            }
            set {
                this.fautesEquipeField = value;
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ReglesRestrictions {
        
        private ReglesRestrictionsRestriction[] restrictionField;
        
        private uint revField;
        
        /// <summary>
        /// Flattened array: each entry becomes a restriction element directly inside restrictions,
        /// so two entries write two sibling restriction elements in array order.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("restriction")]
        public ReglesRestrictionsRestriction[] restriction {
            get {
                return this.restrictionField;
            }
            set {
                this.restrictionField = value;
            }
        }
        
        /// <summary>
        /// An attribute on the restrictions element itself, written even when 0 since it has no
        /// Specified flag.
        /// </summary>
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
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ReglesRestrictionsRestriction {
        
        private string ifField;
        
        private string condField;
        
        private string textField;
        
        /// <summary>
        /// The @ only lets the C# keyword if serve as a name; the XML attribute is written and read
        /// as if.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string @if {
            get {
                return this.ifField;
            }
            set {
                this.ifField = value;
            }
        }
        
        /// <summary>
        /// cond and text are also optional string attributes, omitted when null, and nothing in
        /// this class evaluates or checks them.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string cond {
            get {
                return this.condField;
            }
            set {
                this.condField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }
}
