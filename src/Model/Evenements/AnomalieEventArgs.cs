/*
 * Records a remark tied to a team, with a free-text motif held by the RRIEventArgs parent,
 * labelled by the match phase in which it was raised.
 */
using System;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class AnomalieEventArgs : RRIEventArgs
    {
        public static String GetLabel()
        {
            return "Anomalie";
        }

        public AnomalieEventArgs(Rencontre r, Equipe e, String motif)
            : base(r, e, motif) { }

        protected override String DescriptionEvt(Boolean brief)
        {
            String descriptionAnom = "Remarque ";
            // Administrative entry and before-match share the "Avant-Match" label, and any other
            // phase leaves just "Remarque ". The motif is appended only in the full text.
            switch (Phase)
            {
                case TypePhaseRencontre.SaisieAdministrative:
                case TypePhaseRencontre.AvantMatch: descriptionAnom += "Avant-Match"; break;
                case TypePhaseRencontre.Match: descriptionAnom += "Match"; break;
                case TypePhaseRencontre.ApresMatch: descriptionAnom += "Après-Match"; break;
            }
            if (!brief)
                descriptionAnom += " : " + Motif;
            return FormatMsgSelonEtatEvt(descriptionAnom);
        }

        public override string TypeEvtORRI(bool articleDefini)
        {
            if (!articleDefini)
                return "Remarque";
            return "La remarque";
        }
    }
}
