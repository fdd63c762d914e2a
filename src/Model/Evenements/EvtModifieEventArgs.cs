/*
 * Records that an event was deleted or replaced, embedding the full text of the old event and,
 * when there is one, of its replacement.
 */
using System;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class EvtModifieEventArgs : BaseEventArgs
    {
        public static string GetLabel()
        {
            return "Modification d'un évènement";
        }

        public EvtModifieEventArgs(BaseEventArgs evtModifie, BaseEventArgs evtRemplacant):
            base(evtModifie.Rencontre, evtModifie.Equipe)
        {
            this.EvtModifie = evtModifie;
            this.EvtRemplacant = evtRemplacant;
        }

        public BaseEventArgs EvtModifie { get; protected set; }
        public BaseEventArgs EvtRemplacant { get; protected set; }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt = "";
            // MessageEvt includes each event's own state prefix, so an old event that is already
            // cancelled appears with its "Evénement annulé" header inside this text.
            if (EvtRemplacant == null) msgEvt += "Evenement supprimé :\n" + EvtModifie.MessageEvt;
            else msgEvt += "Evenement supprimé :\n" + EvtModifie.MessageEvt + "\nRemplacé par :\n" + EvtRemplacant.MessageEvt;
            return FormatMsgSelonEtatEvt(msgEvt);
        }
    }
}
