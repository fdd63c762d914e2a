/*
 * Turns a game signature into its XML form: a refusal flag and an encrypted code as attributes,
 * with the ink data as base64 element text. No record is produced for a missing signature or one
 * still awaiting signing.
 */
using Basket2.Model;
using System;

namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class dataFDMSignature {
        
        private bool refusField;
        
        private byte[] codeField;
        
        private byte[] valueField;

        /// <summary>
        /// Returns null both for a null input and for a signature still awaiting signing, so the
        /// export leaves such signatures out instead of writing an empty record.
        /// </summary>
        internal static dataFDMSignature create(Signature s)
        {
            if(s == null)
            {
                return null;
            }
            
            if(s.AttenteSignature())
            {
                return null;
            }

            return new dataFDMSignature()
            {
                refus = s.RefusSignature,
                code = s.codeCrypted,
                Value = s.getInkSerializedFormat()
            };
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool refus
        {
            get
            {
                return this.refusField;
            }
            set
            {
                this.refusField = value;
            }
        }
        
        /// <summary>
        /// The code bytes are written as a base64 attribute.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="base64Binary")]
        public byte[] code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }
        
        /// <summary>
        /// The serialized ink bytes are written as base64 text inside the signature element.
        /// </summary>
        [global::System.Xml.Serialization.XmlTextAttribute(DataType="base64Binary")]
        public byte[] Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
