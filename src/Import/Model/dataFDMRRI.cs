/*
 * Map the dataFDMIncident, dataFDMReserve, dataFDMReclamation and dataFDMFautes sections to
 * objects that XmlSerializer reads and writes, and each section nests its own signatures object.
 * The four signatures subclasses add no members, so every section's signatures element can hold
 * the same five children declared on dataFDMSignatures. The section classes are anonymous XML
 * types, so their element names come from whichever property holds them. No state is shared
 * between instances. Serialization walks from a section into its signatures and, for
 * dataFDMFautes, into its list of faute entries.
 */
namespace Basket2.Import.Model {
    /// <summary>
    /// AnonymousType=true gives this class no named schema type, so the element name comes from the
    /// property that holds an instance. The same attribute set repeats on each section class below.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMIncident {
        
        /// <summary>
        /// Free text with no DataType: a null motif is left out of the written XML, and a missing
        /// element reads back as null.
        /// </summary>
        private string motifField;
        
        /// <summary>
        /// Declared as moment here, whereas dataFDMReclamation declares its moment member as
        /// TypeMoment, so code that copies a value between the two sections must account for the
        /// different declared types.
        /// </summary>
        private moment momentField;
        
        /// <summary>
        /// Declared as the empty subclass dataFDMIncidentSignatures, so writing it emits the
        /// inherited arbitre, aideArbitre1, aideArbitre2, capA and capB members inside a signatures
        /// element.
        /// </summary>
        private dataFDMIncidentSignatures signaturesField;
        
        public string motif {
            get {
                return this.motifField;
            }
            set {
                this.motifField = value;
            }
        }
        
        public moment moment {
            get {
                return this.momentField;
            }
            set {
                this.momentField = value;
            }
        }
        
        public dataFDMIncidentSignatures signatures {
            get {
                return this.signaturesField;
            }
            set {
                this.signaturesField = value;
            }
        }
    }

    /// <summary>
    /// Same shape as dataFDMIncident without a moment: motif then signatures, written in
    /// declaration order.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMReserve {
        
        private string motifField;
        
        private dataFDMReserveSignatures signaturesField;
        
        public string motif {
            get {
                return this.motifField;
            }
            set {
                this.motifField = value;
            }
        }
        
        public dataFDMReserveSignatures signatures {
            get {
                return this.signaturesField;
            }
            set {
                this.signaturesField = value;
            }
        }
    }

    /// <summary>
    /// Eight members, written in declaration order from deposant to signatures; the string members
    /// are omitted from the output when null.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMReclamation {
        
        private Deposant deposantField;
        
        private TypeMoment momentField;
        
        private string motifField;
        
        private string messageField;
        
        /// <summary>
        /// montant is plain text with no DataType, so reading accepts any content, and any numeric
        /// parsing happens where the value is used.
        /// </summary>
        private string montantField;
        
        /// <summary>
        /// banque and numeroCheque are independent strings, and nothing in this class requires them
        /// to appear together or alongside montant.
        /// </summary>
        private string banqueField;
        
        private string numeroChequeField;
        
        private dataFDMReclamationSignatures signaturesField;
        
        public Deposant deposant {
            get {
                return this.deposantField;
            }
            set {
                this.deposantField = value;
            }
        }
        
        public TypeMoment moment {
            get {
                return this.momentField;
            }
            set {
                this.momentField = value;
            }
        }
        
        public string motif {
            get {
                return this.motifField;
            }
            set {
                this.motifField = value;
            }
        }
        
        public string message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        public string montant {
            get {
                return this.montantField;
            }
            set {
                this.montantField = value;
            }
        }
        
        public string banque {
            get {
                return this.banqueField;
            }
            set {
                this.banqueField = value;
            }
        }
        
        public string numeroCheque {
            get {
                return this.numeroChequeField;
            }
            set {
                this.numeroChequeField = value;
            }
        }
        
        public dataFDMReclamationSignatures signatures {
            get {
                return this.signaturesField;
            }
            set {
                this.signaturesField = value;
            }
        }
    }

    /// <summary>
    /// Unlike the other sections, this one has no motif. It carries a list of faute entries plus
    /// the shared signatures.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMFautes {
        
        /// <summary>
        /// Starts null and is replaced only by the setter, so code walking faute must handle null
        /// as well as an empty array.
        /// </summary>
        private dataFDMFautesFaute[] fauteField;
        
        private dataFDMFautesSignatures signaturesField;
        
        /// <summary>
        /// XmlElement("faute") on an array flattens it: each entry becomes a sibling faute element
        /// with no wrapper, so two entries with ids 3 and 7 write two faute elements in that order.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("faute")]
        public dataFDMFautesFaute[] faute {
            get {
                return this.fauteField;
            }
            set {
                this.fauteField = value;
            }
        }
        
        public dataFDMFautesSignatures signatures {
            get {
                return this.signaturesField;
            }
            set {
                this.signaturesField = value;
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMFautesFaute {
        
        /// <summary>
        /// With no Specified flag, id is always written, as 0 when never set; text that is not a
        /// whole number from 0 to 4294967295 makes deserialization fail.
        /// </summary>
        private uint idField;
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    /// <summary>
    /// Signatures des arbitres et des capitaines, communes aux incidents, réserves,
    /// réclamations et fautes qui demandent une signature.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class dataFDMSignatures {
        
        /// <summary>
        /// Each of the five slots may be null independently, and a null slot is left out of the
        /// written XML. Without AnonymousType this class stays a named schema type that the four
        /// empty subclasses below extend, and its members are written before any that a subclass
        /// would add.
        /// </summary>
        private dataFDMSignature arbitreField;
        
        private dataFDMSignature aideArbitre1Field;
        
        private dataFDMSignature aideArbitre2Field;
        
        private dataFDMSignature capAField;
        
        private dataFDMSignature capBField;
        
        public dataFDMSignature arbitre {
            get {
                return this.arbitreField;
            }
            set {
                this.arbitreField = value;
            }
        }
        
        public dataFDMSignature aideArbitre1 {
            get {
                return this.aideArbitre1Field;
            }
            set {
                this.aideArbitre1Field = value;
            }
        }
        
        public dataFDMSignature aideArbitre2 {
            get {
                return this.aideArbitre2Field;
            }
            set {
                this.aideArbitre2Field = value;
            }
        }
        
        public dataFDMSignature capA {
            get {
                return this.capAField;
            }
            set {
                this.capAField = value;
            }
        }
        
        public dataFDMSignature capB {
            get {
                return this.capBField;
            }
            set {
                this.capBField = value;
            }
        }
    }

    /// <summary>
    /// Adds nothing: it gives the incident's signatures element its own anonymous type while all
    /// content comes from dataFDMSignatures, so a member added to the base appears in all four
    /// subclasses.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMIncidentSignatures : dataFDMSignatures {
    }

    /// <summary>
    /// Same empty pattern, used for dataFDMReserve.signatures.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMReserveSignatures : dataFDMSignatures {
    }

    /// <summary>
    /// Same empty pattern, used for dataFDMReclamation.signatures.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMReclamationSignatures : dataFDMSignatures {
    }

    /// <summary>
    /// Same empty pattern, used for dataFDMFautes.signatures.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMFautesSignatures : dataFDMSignatures {
    }
}
