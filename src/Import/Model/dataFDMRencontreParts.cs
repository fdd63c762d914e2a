/*
 * Bind three parts of the rencontre data for XmlSerializer. Two classes reuse inherited members
 * unchanged under anonymous XML types, and dataFDMRencontreFbi carries its content as raw XML
 * instead of mapped members.
 */
namespace Basket2.Import.Model {
    /// <summary>
    /// Même contenu que InformationsReglementCategorie de l'import.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMRencontreCategorie : InformationsReglementCategorie {
    }

    /// <summary>
    /// Même contenu que InformationsReglementChampionnat de l'import.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMRencontreChampionnat : InformationsReglementChampionnat {
    }

    /// <summary>
    /// Nothing here checks or interprets the content, which passes through import as found.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMRencontreFbi {
        
        private global::System.Xml.XmlElement[] anyField;
        
        /// <summary>
        /// With no other members, every child element of the fbi element lands in Any as an
        /// XmlElement and is written back as held. Attributes on the fbi element itself are not
        /// kept.
        /// </summary>
        [global::System.Xml.Serialization.XmlAnyElementAttribute()]
        public global::System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
}
