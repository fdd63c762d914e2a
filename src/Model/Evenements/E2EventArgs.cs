/*
 * Records the alternating-possession arrow, either its initial direction or a later flip, and
 * names the team it favours. The event always uses the "alternance" icon.
 */
using System;
using Basket2.Model.Exceptions;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class E2EventArgs : BaseEventArgs
    {
        public static string GetLabel()
        {
            return "Alternance";
        }

        public override String GetIcon()
        {
            return "alternance";
        }

        public TypeEvtE2 Type { get; private set; }

        public E2EventArgs(Rencontre r, Equipe e, TypeEvtE2 t)
            : base(r, e)
        {
            Type = t;
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt;
            // Both known types read the team letter from Equipe in the full text, so a team is
            // required. Any other type throws TypeEvtNonPrevuException when the text is built.
            switch (Type)
            {
                case TypeEvtE2.SensFlecheE2Init:
                    if (brief) msgEvt = "Sens flèche déterminé";
                    else msgEvt = "Sens initial de la flèche déterminé : Equipe " + Equipe.GetLettreEquipe();
                    break;
                case TypeEvtE2.SensFlecheE2:
                    if (brief) msgEvt = "Flèche retournée";
                    else msgEvt = "Flèche retournée, équipe " + Equipe.GetLettreEquipe() + " bénéficiaire";
                    break;
                default: throw new TypeEvtNonPrevuException("EvtE2.descriptionEvt");
            }
            return FormatMsgSelonEtatEvt(msgEvt);
        }
    }
}
