/*
 * Checks that Parser.getParameters turns licence, colour and upgrade counts, the player count and
 * the home flag into named variables, and that Parser.eval evaluates boolean rules over them and a
 * list of ages.
 */
using System;
using System.Collections.Generic;
using Basket2.Modules.Reglements;
using Xunit;

namespace Basket2.Tests
{
    public class ParserTests
    {
        private static Dictionary<string, object> Parametres()
        {
            // The three dictionaries get the prefixes L_, C_ and S_ with upper-cased keys, so vt
            // becomes L_VT.
            return Parser.getParameters(
                new Dictionary<string, int> { { "vt", 3 }, { "Bc", 1 } },
                new Dictionary<string, int> { { "blanc", 2 } },
                new Dictionary<string, int> { { "d", 1 } },
                8,
                true);
        }

        [Fact]
        public void Les_parametres_sont_prefixes_et_mis_en_majuscules()
        {
            Dictionary<string, object> p = Parametres();
            Assert.Equal(3, p["L_VT"]);
            Assert.Equal(1, p["L_BC"]);
            Assert.Equal(2, p["C_BLANC"]);
            Assert.Equal(1, p["S_D"]);
            Assert.Equal(8, p["NB_JOUEURS"]);
            Assert.Equal(true, p["A_DOMICILE"]);
        }

        [Fact]
        public void Une_regle_combine_licences_couleurs_surclassements_et_ages()
        {
            List<int> ages = new List<int> { 15, 17, 18, 21 };
            // Lower-case names in the rule still match the upper-cased parameters.
            Assert.True(Parser.eval("l_vt + l_bc <= nb_joueurs && a_domicile", Parametres(), ages));
            // Une licence, couleur ou un surclassement absent vaut 0.
            Assert.True(Parser.eval("[L_JC] = 0 && [C_ROUGE] = 0 && [S_N] = 0", Parametres(), ages));
            // With ages 15, 17, 18 and 21: above 17 counts 18 and 21, below 17 counts 15, at least
            // 17 counts three, and at most 17 counts 15 and 17.
            Assert.True(Parser.eval("[AGE_SUP_17] = 2 && [AGE_INF_17] = 1 && [AGE_ESUP_17] = 3 && [AGE_EINF_17] = 2", Parametres(), ages));
            Assert.False(Parser.eval("[S_D] > 1", Parametres(), ages));
        }

        [Fact]
        public void Une_regle_qui_ne_donne_pas_un_booleen_est_refusee()
        {
            // A rule that yields a number instead of a boolean throws InvalidProgramException.
            Assert.Throws<InvalidProgramException>(() => Parser.eval("NB_JOUEURS + 1", Parametres(), new List<int>()));
        }
    }
}
