using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.IO;
using System.Linq;

namespace Basket2.Import.Model
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlRootAttribute("reglement", Namespace = "", IsNullable = false)]
    public class Reglement : ICloneable
    {

        private InformationsReglement informationsField;

        private Regles reglesField;

        private CustomizationReglement optionsField;

        private DateTime updatedField;

        public object Clone()
        {
            Reglement reglement = new Reglement();
            reglement.updated = this.updated;
            if (this.regles != null)
            {
                reglement.regles = this.regles.Clone();
            }
            if (this.informations != null)
            {
                XmlSerializer ser = new XmlSerializer(this.informations.GetType());
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    ser.Serialize(memoryStream, this.informations);
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    reglement.informations = (InformationsReglement)ser.Deserialize(memoryStream);
                }
            }
            if (this.options != null)
            {
                reglement.options = this.options.Clone();
            }
            return reglement;
        }

        private T[] defaultIfEmpty<T>(T[] l, T val)
        {
            if (l == null || !l.Any())
            {
                return new[] { val };
            }
            return l;
        }

        public CustomizationReglement getConsolidatedOptions()
        {
            CustomizationReglement options = this.options != null ? this.options.Clone() : new CustomizationReglement();
            options.dureePeriodeChoix = defaultIfEmpty(options.dureePeriodeChoix, regles.dureePeriode);
            options.dureeProlongationsChoix = defaultIfEmpty(options.dureeProlongationsChoix, regles.dureeProlongations);
            options.dureeTMChoix = defaultIfEmpty(options.dureeTMChoix, regles.dureeTM);
            options.nbFautesEquipeMT1Choix = defaultIfEmpty(options.nbFautesEquipeMT1Choix, regles.phases.premiereMT.fautesEquipe);
            options.nbFautesEquipeMT2Choix = defaultIfEmpty(options.nbFautesEquipeMT2Choix, regles.phases.secondeMT.fautesEquipe);
            options.nbFautesEquipeProlongationsChoix = defaultIfEmpty(options.nbFautesEquipeProlongationsChoix, regles.phases.prolongations.fautesEquipe);
            options.nbPeriodesChoix = defaultIfEmpty(options.nbPeriodesChoix, regles.phases.premiereMT.nbPeriodes);
            options.nbTpsMortsMT1Choix = defaultIfEmpty(options.nbTpsMortsMT1Choix, regles.phases.premiereMT.nbTpsMorts);
            options.nbTpsMortsMT2Choix = defaultIfEmpty(options.nbTpsMortsMT2Choix, regles.phases.secondeMT.nbTpsMorts);
            options.nbTpsMortsProlongationsChoix = defaultIfEmpty(options.nbTpsMortsProlongationsChoix, regles.phases.prolongations.nbTpsMorts);
            return options;
        }

        public InformationsReglement informations
        {
            get
            {
                return this.informationsField;
            }
            set
            {
                this.informationsField = value;
            }
        }

        public Regles regles
        {
            get
            {
                return this.reglesField;
            }
            set
            {
                this.reglesField = value;
            }
        }

        public CustomizationReglement options
        {
            get
            {
                return this.optionsField;
            }
            set
            {
                this.optionsField = value;
            }
        }

        [XmlAttributeAttribute(DataType = "date")]
        public System.DateTime updated
        {
            get
            {
                return this.updatedField;
            }
            set
            {
                this.updatedField = value;
            }
        }
    }
}
