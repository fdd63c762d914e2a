/*
 * Tests how Periode numbers and names periods from a Rencontre's regulation. Reglement builds
 * minimal rules with durations written as xs:duration strings. RencontreSansSignatures attaches
 * those rules to a Rencontre whose other fields all keep their default values.
 */
using System.Runtime.Serialization;
using Basket2.Import.Model;
using Basket2.Model;
using Xunit;

namespace Basket2.Tests
{
    /// <summary>
    /// Le constructeur de Rencontre crée des signatures (StrokeCollection de WPF, absent sous Mono) :
    /// ces tests prennent une rencontre sans passer par lui et ne lui donnent que son règlement.
    /// </summary>
    public class ModeleTests
    {
        internal static Reglement Reglement(uint periodesParMiTemps)
        {
            // One ReglesPhase object serves the first half, the second half and overtime, so
            // periodesParMiTemps sets the period count of all three.
            ReglesPhase phase = new ReglesPhase { nbPeriodes = periodesParMiTemps, nbTpsMorts = 2, fautesEquipe = 4 };
            return new Reglement
            {
                informations = new InformationsReglement
                {
                    categorie = new InformationsReglementCategorie { id = "SM", Value = "Seniors" },
                    championnat = new InformationsReglementChampionnat { id = "R1", Value = "Régionale 1" }
                },
                regles = new Regles
                {
                    dureePeriode = "PT10M",
                    dureeProlongations = "PT5M",
                    dureeTM = "PT1M",
                    phases = new ReglesPhases { premiereMT = phase, secondeMT = phase, prolongations = phase }
                }
            };
        }

        internal static Rencontre RencontreSansSignatures(uint periodesParMiTemps)
        {
            Rencontre r = (Rencontre)FormatterServices.GetUninitializedObject(typeof(Rencontre));
            r.Reglement = Reglement(periodesParMiTemps);
            return r;
        }

        [Fact]
        public void Les_periodes_suivent_le_reglement_puis_les_prolongations()
        {
            // With 2 periods per half there are 4 regulation periods, and the clock starts at the
            // 10-minute period length.
            Rencontre r = RencontreSansSignatures(2);
            Assert.Equal(System.TimeSpan.FromMinutes(10), r.Chrono);

            Periode troisieme = new Periode(false, 3, r);
            // Number over the total of both halves: 2 + 2 gives the 4 in 3/4.
            Assert.Equal("3/4", troisieme.ToString());
            Assert.True(troisieme.IsDeuxiemeMiTemps);
            // The raw number depends on the match phase: 3 while playing, 0 before the match and
            // NUMERO_MAX after it.
            Assert.Equal(3, troisieme.getRawNumero(TypePhaseRencontre.Match));
            Assert.Equal(0, troisieme.getRawNumero(TypePhaseRencontre.SaisieAdministrative));
            Assert.Equal(Periode.NUMERO_MAX, troisieme.getRawNumero(TypePhaseRencontre.ApresMatch));
            Assert.False(troisieme.NextIsFirstProlongation);

            // The copy constructor gives an independent period: advancing the copy to 4 leaves the
            // original at 3.
            Periode quatrieme = new Periode(troisieme);
            quatrieme.PeriodeSuivante();
            Assert.True(quatrieme.NextIsFirstProlongation);
            Assert.Equal(3, troisieme.Numero);

            // La première prolongation porte le numéro brut 5 et se lit "P1".
            Periode prolongation = new Periode(true, 1, r);
            // Raw numbering continues past regulation: 4 periods plus overtime 1 gives 5.
            Assert.Equal(5, prolongation.getRawNumero(TypePhaseRencontre.Match));
            Assert.Equal("P1", prolongation.ToString());
            Assert.True(prolongation.IsProlongation);
            Assert.True(troisieme < prolongation);
            // Le temps de jeu attendu compte quatre périodes et une prolongation jouées.
            Assert.Equal(4, prolongation.NbPeriodesJouees);
            Assert.Equal(1, prolongation.NbProlongationsJouees);
            // Overtime numbering starts at 1, so 0 is out of range.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => new Periode(true, 0, r));
        }
    }
}
