/*
 * Records a free-text notice, optionally tied to a team; brief and full texts are both the notice
 * itself, with the state prefix.
 */
using System;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class NotificationEventArgs : BaseEventArgs
    {
        private string _motif;

        public NotificationEventArgs(Rencontre r, Equipe e, String motif)
            : base(r, e)
        {
            _motif = motif;
        }

        public NotificationEventArgs(Rencontre r, String motif)
            : base(r, null)
        {
            _motif = motif;
        }

        public string Motif
        {
            get { return _motif; }
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            return FormatMsgSelonEtatEvt(_motif);
        }
    }
}
