/*
 * Marks a change of ball possession derived from another event, either a rebound action or a
 * 24-second reset. The triggering event is kept in Evt, and its match and team become this event's
 * own. The team named in the description is therefore the rebounding or resetting team.
 */
using System;
using Basket2.Model.Exceptions;

namespace Basket2.Model.Evenements
{
    [Serializable()]
    internal class PossessionEventArgs : BaseEventArgs
	{
        public new static string GetLabel()
        {
            return "Possession";
        }

        public TypeEvtPossession Type { get; private set; }

        public BaseEventArgs Evt { get; private set; }



		public PossessionEventArgs(ActionJeuEventArgs evt) : base(evt.Rencontre,evt.Equipe)
		{
            // An offensive rebound yields an offensive possession and a defensive rebound a plain
            // new possession. Any other action type throws, so only rebounds may be passed to this
            // constructor.
            switch (evt.Type)
            {
                case TypeEvtActionJeu.RebondOffensif:
                    Type = TypeEvtPossession.Offensive; break;
                case TypeEvtActionJeu.RebondDefensif:
                    Type = TypeEvtPossession.Defensive; break;
                default:
                    throw new TypeEvtNonPrevuException("EvtPossession.constructeur(EvtActionJeu)");
            }
            Evt = evt;
		}

        public PossessionEventArgs(Remise24sEventArgs evt) : base(evt.Rencontre, evt.Equipe)
        {
            // A 24-second reset is always recorded as an offensive possession.
            Type = TypeEvtPossession.Offensive;
            Evt = evt;
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg;
            switch (Type)
            {
                case TypeEvtPossession.Defensive:
                    msg = "Nouvelle possession équipe " + Equipe.GetLettreEquipe();
                    break;
                case TypeEvtPossession.Offensive:
                    msg = "Nouvelle possession offensive équipe " + Equipe.GetLettreEquipe();
                    break;
                default:
                    throw new TypeEvtNonPrevuException("EvtPossession.descriptionEvt");
            }
            return FormatMsgSelonEtatEvt(msg);
        }

    }

}
