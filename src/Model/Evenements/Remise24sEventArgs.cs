/*
 * Records a 24-second shot-clock reset for a team, with a counter supplied by the caller. The
 * description shows only the team letter, and PossessionEventArgs can be built from this event.
 */
using System;

namespace Basket2.Model.Evenements
{
    [Serializable()] 
    internal class Remise24sEventArgs : BaseEventArgs
    {
        public new static string GetLabel()
        {
            return "Remise 24s";
        }

        /// <summary>
        /// Comptage des Remises 24s depuis le début de la rencontre.
        /// </summary>
        public int Cpt24s { get; private set; }

        public Remise24sEventArgs(Rencontre r, Equipe e, int c) : base(r, e)
        {
            Cpt24s = c;
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg = "Remise à 24\" - Equipe " + Equipe.GetLettreEquipe();
            return FormatMsgSelonEtatEvt(msg);
        }
    }


}
