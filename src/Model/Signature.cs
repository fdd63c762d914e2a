/*
 * Holds one signature as WPF ink strokes, a refusal flag and an optional code that is stored only
 * in the form returned by Crypto.RSACrypt. Serialization is custom: GetObjectData writes the
 * strokes as ink-serialized bytes under "stroke", plus "code" and "refus", and the deserialization
 * constructor reads the same three keys back. AttenteSignature is true only while none of the
 * three has been supplied.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Ink;
using Basket2.Modules.Security;
using System.Text.RegularExpressions;

namespace Basket2.Model
{
    [Serializable]
    class Signature : ISerializable
    {
        #region Membres
        StrokeCollection _stroke;
        bool _refus;
        /// <summary>
        /// Null means no code; it is set only by the code setter or by deserialization.
        /// </summary>
        byte[] _code; 
        #endregion

        #region Proprietes

        public StrokeCollection Stroke
        {
            get { return _stroke; }
            set { _stroke = value; }
        }

        public bool RefusSignature
        {
            get { return _refus; }
            set { _refus = value; }
        }

        /// <summary>
        /// Write-only: null or empty clears the code, a valid code is stored as Crypto.RSACrypt of
        /// its ASCII bytes, and an invalid one throws ArgumentException and leaves the previous
        /// value in place.
        /// </summary>
        public string code
        {
            set 
            {
                if (String.IsNullOrEmpty(value))
                {
                    _code = null;
                    return;                    
                }
                if (isCodeValide(value))
                    _code = Crypto.RSACrypt(System.Text.Encoding.ASCII.GetBytes(value));
                else
                    throw new ArgumentException("Le code fourni est invalide");
            }
        }

        public byte[] codeCrypted { get { return _code; } }

        public bool hasCode { get { return _code != null; } }
        #endregion 
        #region Constructeurs

        public Signature()
        {
            _stroke = new StrokeCollection();
            RefusSignature = false;
        }

        /// <summary>
        /// s is kept as given; it must not be null, because AttenteSignature and
        /// getInkSerializedFormat read Stroke directly.
        /// </summary>
        public Signature(StrokeCollection s, bool b)
        {
            _stroke = s;
            RefusSignature = b;
        }

        public bool AttenteSignature()
        {
            return !RefusSignature && Stroke.Count==0 && _code==null;
        } 
        #endregion

        #region ISerializable Members
        public Signature(SerializationInfo info, StreamingContext ctxt)
        {
            // The bytes must be in the ink serialized format written by getInkSerializedFormat,
            // which the StrokeCollection stream constructor loads.
            MemoryStream ms = new MemoryStream((byte[])info.GetValue("stroke", typeof(byte[])));
            Stroke = new StrokeCollection(ms);
            // May be null when the signature was saved without a code.
            _code = (byte[])info.GetValue("code", typeof(byte[]));
            RefusSignature = (bool)info.GetValue("refus",typeof(bool));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("stroke", getInkSerializedFormat());
            info.AddValue("code", _code);
            info.AddValue("refus", RefusSignature);
        }

        #endregion
        #region "methodes"
        // Get the serialized form of a StrokeCollection object.
        public byte[] getInkSerializedFormat()
        {
            System.IO.Stream ms = new System.IO.MemoryStream();
            // The true argument asks Save for compressed output, and Save leaves the stream
            // position at the end, so the stream is rewound before it is read.
            Stroke.Save(ms, true);
            byte[] value = new Byte[ms.Length];
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            ms.Read(value, 0, (int)ms.Length);
            ms.Close();
            return value.ToArray();
        }

        public static Boolean isCodeValide(string code)
        {
            if (String.IsNullOrEmpty(code))
                return false;

            // vérification de la regexp
            code = code.ToUpper();
            // The text is upper-cased first, so "abc12" is tested as "ABC12": 5 to 32 letters or
            // digits, and then the value Checksum.iso7064mod3637 gives for "ABC1" must equal '2'.
            if (!Regex.Match(code, @"^[A-Z0-9]{5,32}$").Success)
                return false;

            // vérification de la checksum           
            return Checksum.iso7064mod3637(code.Substring(0, code.Length - 1)) == code[code.Length - 1];
        }  
        #endregion

    }
}
