using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Basket2.Model.Utilities
{
    [Serializable]
    class CodeChecker
    {

        private String _checksum;

        /// <summary>
        /// Vrai si une chaine de checksum valide est configurée
        /// </summary>
        public Boolean hasChecksum()
        {
            return _checksum != null;
        }

        /// <summary>
        /// Valide une chaine en vérifiant que sa clé de contrôle vaut le checksum configuré
        /// </summary>
        public Boolean isValid(String str)
        {
            // pas de checksume validé, aucune vérification à faire
            if (_checksum == null)
                return true;
            // Without a configured checksum every string passes. Otherwise the last byte of the
            // string's SHA-1 is written as two uppercase hex digits, e.g. 0x0A gives "0A".
            SHA1 mySHA1 = SHA1.Create();
            byte[] b = new ASCIIEncoding().GetBytes(str);
            mySHA1.ComputeHash(b);
            // The comparison is case-sensitive, so the configured checksum must be in uppercase.
            return mySHA1.Hash.Last().ToString("X2") == _checksum;
        }

        public CodeChecker()
        {
            _checksum = null;
        }

        public CodeChecker(String c)
        {
            _checksum = c;
        }
    }
}
