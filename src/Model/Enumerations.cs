/*
 * Enumerations for the match model: team side, jersey colour, loss type, bench setup and match
 * phase, plus a struct grouping five signatures. Several members carry Description attributes that
 * hold French display text.
 */
using System;
using System.ComponentModel;

namespace Basket2.Model
{
    public enum EquipeAB
    {
        /// <summary>
        /// None is 0, so a default EquipeAB means no side is set. The import model's EquipeAB has
        /// only A and B, so a numeric cast between the two enums shifts by one.
        /// </summary>
        None,
        EquipeA,
        EquipeB
    }

    public enum Couleur
    {
        Noir,
        Gris,
        Blanc,
        Marron,
        Rouge,
        Rose,
        Orange,
        Jaune,
        Vert,
        Turquoise,
        Bleu,
        Violet
    }

    /// <summary>
    /// NonDuree comes first, so an unset value means no loss type has been chosen.
    /// </summary>
    internal enum TypePerteRencontre
    {
        NonDuree,

        [Description("Par défaut")]
        ParDefaut,

        [Description("Arrivée hors-délais")]
        Forfait1,

        [Description("Refus de jouer")]
        Forfait2,

        [Description("Empêche le bon déroulement de la rencontre")]
        Forfait3
    }

    internal enum TypeConfigBancEquipe
    {
        /// <summary>
        /// Indetermine is 0, so a default TypeConfigBancEquipe has not been decided yet.
        /// </summary>
        Indetermine,
        ParDefaut,
        AutreConfig
    }

    internal enum TypePhaseRencontre
    {
        [Description("Admin")]
        SaisieAdministrative,

        [Description("AvM")]
        AvantMatch,

        /// <summary>
        /// Match is the only phase without a Description attribute.
        /// </summary>
        Match,

        [Description("ApM")]
        ApresMatch
    }

    [Serializable]
    internal struct SignaturesFautes
    {
        /// <summary>
        /// One field per signer slot, five in all. Because this is a struct, assigning it copies
        /// all five fields.
        /// </summary>
        internal Signature SignCapA;
        internal Signature SignCapB;
        internal Signature SignArb1;
        internal Signature SignArb2;
        internal Signature SignArb3;
    }
}
