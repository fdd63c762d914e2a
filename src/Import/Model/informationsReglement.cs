/*
 * Describes the information attached to a set of rules: a category with a coupe flag, a
 * championship, two free-text fields and a base64 image. The category and championship are nested
 * types whose id is an attribute and whose label is the element text. copy builds a new object
 * from an existing one.
 */
using System;

namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InformationsReglement {
        
        private InformationsReglementCategorie categorieField;
        
        private InformationsReglementChampionnat championnatField;
        
        private string charteJoueurField;
        
        private string coordonneesField;
        
        private byte[] imageField;

        /// <summary>
        /// Builds new categorie and championnat objects, so changing them on the copy leaves the
        /// source untouched. The image array is assigned by reference, so both objects share the
        /// same bytes. r, r.categorie and r.championnat must all be non-null, or a
        /// NullReferenceException is thrown.
        /// </summary>
        public static InformationsReglement copy(InformationsReglement r)
        {
            var newR = new InformationsReglement();
            newR.categorie = new InformationsReglementCategorie();
            newR.categorie.coupe = r.categorie.coupe;
            newR.categorie.id = r.categorie.id;
            newR.categorie.Value = r.categorie.Value;
            newR.championnat = new InformationsReglementChampionnat();
            newR.championnat.Value = r.championnat.Value;
            newR.championnat.id = r.championnat.id;
            newR.charteJoueur = r.charteJoueur;
            newR.coordonnees = r.coordonnees;
            newR.image = r.image;
            return newR;
        }

        public InformationsReglementCategorie categorie {
            get {
                return this.categorieField;
            }
            set {
                this.categorieField = value;
            }
        }
        
        public InformationsReglementChampionnat championnat {
            get {
                return this.championnatField;
            }
            set {
                this.championnatField = value;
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
        
        public string coordonnees {
            get {
                return this.coordonneesField;
            }
            set {
                this.coordonneesField = value;
            }
        }
        
        /// <summary>
        /// The image bytes are written as a base64 child element.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class InformationsReglementCategorie {
        
        private string idField;
        
        private bool coupeField;
        
        private string valueField;
        
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool coupe {
            get {
                return this.coupeField;
            }
            set {
                this.coupeField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlTextAttribute(DataType="normalizedString")]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class InformationsReglementChampionnat {
        
        private string idField;
        
        private string valueField;
        
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlTextAttribute(DataType="normalizedString")]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
