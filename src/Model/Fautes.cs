/*
 * Translates foul types and their penalties into text. ReparationToString gives a short mark,
 * either a free-throw count or C for cancelled. The TypeFauteToFBI and ReparationToFBI overloads
 * give lowercase keywords, with one overload for player fouls and one for coach fouls. Each method
 * is a plain switch and keeps no state.
 */
using Basket2.Model.Evenements;
using System;

namespace Basket2.Model
{
    static class Fautes
    {
        /// <summary>
        /// Values without a case, such as RemiseEnJeu, fall to the default and yield an empty
        /// string, so the mark is left blank.
        /// </summary>
        public static string ReparationToString(TypeReparationJoueur r)
        {
            switch (r)
            {
                case TypeReparationJoueur.UnLF:
                    return "1";

                case TypeReparationJoueur.DeuxLF:
                    return "2";

                case TypeReparationJoueur.TroisLF:
                    return "3";

                case TypeReparationJoueur.Cancelled:
                    return "C";

                default:
                    return "";
            }
        }

        /// <summary>
        /// DeuxLFPlusPossession maps to 2 and UnLFPlusPossession to 1. RemiseEnJeu has no case and
        /// returns an empty string.
        /// </summary>
        public static string ReparationToString(TypeReparationEntraineur r)
        {
            switch (r)
            {
                case TypeReparationEntraineur.DeuxLFPlusPossession:
                    return "2";

                case TypeReparationEntraineur.UnLFPlusPossession:
                    return "1";

                case TypeReparationEntraineur.Cancelled:
                    return "C";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps the player foul letter to its keyword; for example, U gives antisportive. Any other
        /// value returns the marker ERROR instead of throwing.
        /// </summary>
        public static string TypeFauteToFBI(FauteJoueurEventArgs f)
        {
            switch (f.Type)
            {
                case TypeFauteJoueur.D:
                    return "disqualifiante";

                case TypeFauteJoueur.F:
                    return "bagarre";

                case TypeFauteJoueur.P:
                    return "perso";

                case TypeFauteJoueur.T:
                    return "technique";

                case TypeFauteJoueur.U:
                    return "antisportive";

                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Coach fouls split the technical case in two, B for tech_banc and C for tech_coach. D and
        /// F share the player keywords disqualifiante and bagarre.
        /// </summary>
        public static string TypeFauteToFBI(FauteEntraineurEventArgs f)
        {
            switch (f.Type)
            {
                case TypeFauteEntraineur.B:
                    return "tech_banc";

                case TypeFauteEntraineur.C:
                    return "tech_coach";

                case TypeFauteEntraineur.D:
                    return "disqualifiante";

                case TypeFauteEntraineur.F:
                    return "bagarre";

                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Unlike ReparationToString, this method gives RemiseEnJeu a keyword (remise). Unmatched
        /// values return ERROR.
        /// </summary>
        public static string ReparationToFBI(FauteJoueurEventArgs f)
        {
            switch (f.Reparation)
            {
                case TypeReparationJoueur.Cancelled:
                    return "cancelled";

                case TypeReparationJoueur.DeuxLF:
                    return "2lf";

                case TypeReparationJoueur.RemiseEnJeu:
                    return "remise";

                case TypeReparationJoueur.TroisLF:
                    return "3lf";

                case TypeReparationJoueur.UnLF:
                    return "1lf";

                default:
                    return "ERROR";
            }
        }

        public static string ReparationToFBI(FauteEntraineurEventArgs f)
        {
            switch (f.Reparation)
            {
                // A coach foul with RemiseEnJeu is written as aucunlf, not as remise like a player
                // foul.
                case TypeReparationEntraineur.RemiseEnJeu:
                    return "aucunlf";

                case TypeReparationEntraineur.Cancelled:
                    return "cancelled";

                case TypeReparationEntraineur.UnLFPlusPossession:
                    return "1lf_possession";

                case TypeReparationEntraineur.DeuxLFPlusPossession:
                    return "2lf_possession";

                default:
                    return "ERROR";
            }
        }
    }
}
