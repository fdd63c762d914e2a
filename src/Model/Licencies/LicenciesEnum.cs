/*
 * Licensee data: a diploma name and level pair, official and coach functions, and a player's
 * upgrade level. Most members carry French Description labels.
 */
using System.ComponentModel;

namespace Basket2.Model.Licencies
{
    public struct StructDiplome
    {
        public string Nom;
        public string Level;
    }

    public enum TypeFonctionEncadrant
    {
        [Description("Non renseigné")]
        NonRenseigne,

        /// <summary>
        /// Labels do not follow member names: Arbitre shows "Arbitre 1", AideArbitre1 shows
        /// "Arbitre 2" and Operateur24s shows "Chronométreur des tirs". Displayed text comes from
        /// the attribute.
        /// </summary>
        [Description("Arbitre 1")]
        Arbitre,

        [Description("Arbitre 2")]
        AideArbitre1,

        [Description("Marqueur")]
        Marqueur,

        [Description("Chronométreur")]
        Chronometreur,

        [Description("Chronométreur des tirs")]
        Operateur24s,

        [Description("Délégué de club")]
        Responsable,

        [Description("Aide-Marqueur")]
        AideMarqueur,

        [Description("Délégué aux officiels")]
        DelegueFederal,

        [Description("Commissaire")]
        Commissaire,

        /// <summary>
        /// AideArbitre2 is declared after Commissaire, so its value is 10.
        /// </summary>
        [Description("Arbitre 3")]
        AideArbitre2,

        [Description("Médecin")]
        Medecin
    }

    public enum TypeFonctionEntraineur
    {
        EntraineurPrincipal,
        EntraineurAdjoint,
        EntraineurJoueur
    }

    public enum TypeSurclassement
    {
        /// <summary>
        /// None (0) comes before D, R and N, one position ahead of the import Surclassement's
        /// values.
        /// </summary>
        [Description("Aucun")]
        None,

        [Description("Départemental")]
        D,

        [Description("Régional")]
        R,

        [Description("National")]
        N
    }
}
