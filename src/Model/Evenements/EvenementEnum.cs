/*
 * Enumerations that classify match events: exits from play, coach and player fouls with their
 * penalties, match flow steps, possession, arrow direction, game actions with French labels, court
 * entries, history edits, event state and protest timing.
 */
using System.ComponentModel;

namespace Basket2.Model.Evenements
{
    internal enum TypeEvtSortieDeJeu
    {
        Disqualification,
        Elimination
    }
    
    public enum TypeFauteEntraineur
    {
        /// <summary>
        /// The letter order here is C, B, D, F, unlike TypeFauteJoueur and the import typeFaute. A
        /// numeric cast between these enums would therefore mix up letters.
        /// </summary>
        C,
        B,
        D,
        F
    }

    public enum TypeReparationEntraineur
    {
        RemiseEnJeu,
        UnLFPlusPossession,
        DeuxLFPlusPossession,
        /// <summary>
        /// Cancelled is last in both reparation enums, so its value is 3 here but 4 in
        /// TypeReparationJoueur.
        /// </summary>
        Cancelled
    }

    public enum TypeFauteJoueur
    {
        P,
        U,
        T,
        D,
        F
    }

    internal enum TypeReparationJoueur
    {
        RemiseEnJeu,
        /// <summary>
        /// The values match the free-throw counts in the names: UnLF is 1, DeuxLF is 2 and TroisLF
        /// is 3, after RemiseEnJeu at 0.
        /// </summary>
        UnLF,
        DeuxLF,
        TroisLF,
        Cancelled
    }

    internal enum TypeEvtDeroulementRencontre
    {
        NouveauMatch,
        FinSaisieAdministrative,
        DebutMatch,
        FinMatch,
        ClotureMatch,
        ChgtPeriode
    }

    internal enum TypeEvtPossession
    {
        Defensive,
        Offensive
    }

    internal enum TypeEvtE2
    {
        SensFlecheE2Init,
        SensFlecheE2
    }

    internal enum TypeEvtActionJeu
    {
        /// <summary>
        /// Each action's Description holds the French label used as display text.
        /// </summary>
        [Description("Rebond offensif")]
        RebondOffensif,

        [Description("Rebond défensif")]
        RebondDefensif,

        [Description("Interception")]
        Interception,

        [Description("Balle perdue")]
        BallePerdue,

        [Description("Passe décisive")]
        PasseDecisive,

        [Description("Contre")]
        Contre,

        [Description("Contre subi")]
        ContreSubi,

        [Description("Faute provoquée")]
        FauteProvoquee
    }

    internal enum TypeEvtEntreeSortieTerrain
    {
        Entree,
        Sortie
    }

    internal enum TypeModifHistorique
    {
        Modification,
        Annulation
    }

    internal enum TypeEtatEvt
    {
        /// <summary>
        /// Original is 0, so a default TypeEtatEvt means the event is unchanged.
        /// </summary>
        Original,
        Modifie,
        Annule
    }

    internal enum MomentReclamation
    {
        /// <summary>
        /// Lists the same three timings as the import TypeMoment, in the same order, so the values
        /// 0 to 2 coincide.
        /// </summary>
        [Description("Immédiatement")]
        Immediatement,

        [Description("Au 1er ballon mort qui suit")]
        Au1erBallonMort,

        [Description("Après le 1er ballon mort qui suit")]
        Aps1erBallonMort
    }
}
