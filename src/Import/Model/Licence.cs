using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Basket2.Import.Model
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class Licence
    {
        private string typeField;

        public static readonly int FLAG_NOT_ON_MARGE = 0x01;

        private uint flagsField;

        private bool flagsFieldSpecified;

        public static bool display(string licence, Dictionary<string, Licence> licences)
        {
            return !string.IsNullOrEmpty(licence) && licences.ContainsKey(licence) && (!licences[licence].flagsSpecified || ((licences[licence].flags & FLAG_NOT_ON_MARGE) == 0));
        }

        [XmlAttribute(DataType = "token")]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [XmlAttribute()]
        public uint flags
        {
            get
            {
                return this.flagsField;
            }
            set
            {
                this.flagsField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool flagsSpecified
        {
            get
            {
                return this.flagsFieldSpecified;
            }
            set
            {
                this.flagsFieldSpecified = value;
            }
        }
    }
}
