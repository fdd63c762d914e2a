using Basket2.Model.Evenements;
namespace Basket2.Import.Model {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Deposant {
        
        private uint numeroJoueurField;
        
        private bool numeroJoueurFieldSpecified;
        
        private TypeDeposant valueField;

        internal static Deposant create(ReclamationEventArgs r) {
            if (r.TypeDeposant == TypeDeposant.JoueurA || r.TypeDeposant == TypeDeposant.JoueurB) {
                return new Deposant() { numeroJoueur = (uint) (r.Deposant as Basket2.Model.Licencies.Joueur).NumMaillot, numeroJoueurSpecified = true, Value = r.TypeDeposant };
            } else {
                return new Deposant() { numeroJoueurSpecified = false, Value = r.TypeDeposant };
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint numeroJoueur {
            get {
                return this.numeroJoueurField;
            }
            set {
                this.numeroJoueurField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool numeroJoueurSpecified {
            get {
                return this.numeroJoueurFieldSpecified;
            }
            set {
                this.numeroJoueurFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public TypeDeposant Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
