/*
 * Records the application switching to online or offline working; it is match-wide with no team,
 * and its brief and full texts are identical.
 */
using System;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class CnxInternetEventArgs : BaseEventArgs
    {
        public Boolean IsOnLine { get; private set; }

        public CnxInternetEventArgs(Rencontre r, Boolean isOnLine)
            : base(r, null)
        {
            IsOnLine = isOnLine;
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt;
            if (IsOnLine)
                msgEvt = "Travail online";
            else msgEvt = "Travail offline";
            return FormatMsgSelonEtatEvt(msgEvt);
        }
    }
}
