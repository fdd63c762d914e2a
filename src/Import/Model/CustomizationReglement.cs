using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;
using System.IO;

namespace Basket2.Import.Model
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class CustomizationReglement
    {

        private string[] dureePeriodeChoixField;

        private string[] dureeTMChoixField;

        private string[] dureeProlongationsChoixField;

        private uint[] nbPeriodesChoixField;

        private uint[] nbTpsMortsMT1ChoixField;

        private uint[] nbTpsMortsMT2ChoixField;

        private uint[] nbTpsMortsProlongationsChoixField;

        private uint[] nbFautesEquipeMT1ChoixField;

        private uint[] nbFautesEquipeMT2ChoixField;

        private uint[] nbFautesEquipeProlongationsChoixField;

        [XmlIgnore]
        public TimeSpan[] dureePeriodeChoix_TS
        {
            get
            {
                return dureePeriodeChoix.Select(x => XmlConvert.ToTimeSpan(x)).ToArray();
            }
        }

        [XmlIgnore]
        public TimeSpan[] dureeProlongationsChoix_TS
        {
            get
            {
                return dureeProlongationsChoix.Select(x => XmlConvert.ToTimeSpan(x)).ToArray();
            }
        }

        [XmlIgnore]
        public TimeSpan[] dureeTMChoix_TS
        {
            get
            {
                return dureeTMChoix.Select(x => XmlConvert.ToTimeSpan(x)).ToArray();
            }
        }

        public CustomizationReglement Clone()
        {
            var ser = new XmlSerializer(this.GetType());
            using (var stream = new MemoryStream())
            {
                ser.Serialize(stream, this);
                stream.Seek(0, SeekOrigin.Begin);
                return (CustomizationReglement)ser.Deserialize(stream);
            }
        }

        [XmlArrayItem("dureePeriode", DataType = "duration", IsNullable = false)]
        public string[] dureePeriodeChoix
        {
            get
            {
                return this.dureePeriodeChoixField;
            }
            set
            {
                this.dureePeriodeChoixField = value;
            }
        }

        [XmlArrayItem("dureeTM", DataType = "duration", IsNullable = false)]
        public string[] dureeTMChoix
        {
            get
            {
                return this.dureeTMChoixField;
            }
            set
            {
                this.dureeTMChoixField = value;
            }
        }

        [XmlArrayItem("dureeProlongations", DataType = "duration", IsNullable = false)]
        public string[] dureeProlongationsChoix
        {
            get
            {
                return this.dureeProlongationsChoixField;
            }
            set
            {
                this.dureeProlongationsChoixField = value;
            }
        }

        [XmlArrayItem("nbPeriodes", IsNullable = false)]
        public uint[] nbPeriodesChoix
        {
            get
            {
                return this.nbPeriodesChoixField;
            }
            set
            {
                this.nbPeriodesChoixField = value;
            }
        }

        [XmlArrayItem("nbTpsMorts", IsNullable = false)]
        public uint[] nbTpsMortsMT1Choix
        {
            get
            {
                return this.nbTpsMortsMT1ChoixField;
            }
            set
            {
                this.nbTpsMortsMT1ChoixField = value;
            }
        }

        [XmlArrayItem("nbTpsMorts", IsNullable = false)]
        public uint[] nbTpsMortsMT2Choix
        {
            get
            {
                return this.nbTpsMortsMT2ChoixField;
            }
            set
            {
                this.nbTpsMortsMT2ChoixField = value;
            }
        }

        [XmlArrayItem("nbTpsMorts", IsNullable = false)]
        public uint[] nbTpsMortsProlongationsChoix
        {
            get
            {
                return this.nbTpsMortsProlongationsChoixField;
            }
            set
            {
                this.nbTpsMortsProlongationsChoixField = value;
            }
        }

        [XmlArrayItem("fautesEquipe", IsNullable = false)]
        public uint[] nbFautesEquipeMT1Choix
        {
            get
            {
                return this.nbFautesEquipeMT1ChoixField;
            }
            set
            {
                this.nbFautesEquipeMT1ChoixField = value;
            }
        }

        [XmlArrayItem("fautesEquipe", IsNullable = false)]
        public uint[] nbFautesEquipeMT2Choix
        {
            get
            {
                return this.nbFautesEquipeMT2ChoixField;
            }
            set
            {
                this.nbFautesEquipeMT2ChoixField = value;
            }
        }

        [XmlArrayItem("fautesEquipe", IsNullable = false)]
        public uint[] nbFautesEquipeProlongationsChoix
        {
            get
            {
                return this.nbFautesEquipeProlongationsChoixField;
            }
            set
            {
                this.nbFautesEquipeProlongationsChoixField = value;
            }
        }
    }
}
