using Basket2.Model.Utilities;
using Basket2.Modules.Security;
using Xunit;

namespace Basket2.Tests
{
    public class SecuriteTests
    {
        [Fact]
        public void Checksum_donne_le_caractere_de_controle_iso7064_mod_37_36()
        {
            // Exemple de la norme ISO 7064 (MOD 37,36) ; les minuscules valent les majuscules.
            Assert.Equal('M', Checksum.iso7064mod3637("A12425GABC1234002"));
            Assert.Equal('J', Checksum.iso7064mod3637("vt123456"));
            Assert.NotEqual(Checksum.iso7064mod3637("ABC123"), Checksum.iso7064mod3637("ABC124"));
        }

        [Fact]
        public void CodeChecker_compare_le_dernier_octet_du_sha1_en_hexadecimal_majuscule()
        {
            Assert.False(new CodeChecker().hasChecksum());
            Assert.True(new CodeChecker().isValid("n'importe quoi"));

            // SHA-1("VT123456") se termine par l'octet E7.
            CodeChecker checker = new CodeChecker("E7");
            Assert.True(checker.hasChecksum());
            Assert.True(checker.isValid("VT123456"));
            Assert.False(checker.isValid("VT123457"));
            Assert.False(new CodeChecker("e7").isValid("VT123456"));
        }
    }
}
