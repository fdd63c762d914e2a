/*
 * Records whether a filed claim was confirmed. It takes its match and team from the claim and
 * names the claim by its number and event identifier, using the same text for brief and full.
 */
using System;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class ConfirmReclaEventArgs : BaseEventArgs
    {
        public ReclamationEventArgs Reclamation { get; private set; }
        public Boolean IsConfirme { get; set; }

        public ConfirmReclaEventArgs(ReclamationEventArgs recla, Boolean isConfirme)
            : base(recla.Rencontre, recla.Equipe)
        {
            Reclamation = recla;
            IsConfirme = isConfirme;
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt = "La réclamation n°" + Reclamation.Numero + " (ID Evt : " + Reclamation.IdEvt + ") " +
                (IsConfirme ? "a " : "n'a pas ") + "été confirmée";
            return FormatMsgSelonEtatEvt(msgEvt);
        }
    }
}
