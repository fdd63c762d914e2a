/*
 * Records a match-flow step (new match, match chosen, start, end, closure, period change) as an
 * event attached to the match but to no team, since the base receives a null team. The step kind
 * is fixed at construction and is used only to build the text in DescriptionEvt, which passes it
 * through FormatMsgSelonEtatEvt like the other events.
 */
using System;
using Basket2.Model.Exceptions;

namespace Basket2.Model.Evenements
{
    /// <summary>
    /// Event déroulement du match (début de match, fin de match, choix de la rencontre...)
    /// Change le statut de la rencontre.
    /// </summary>
    [Serializable()]
    internal class DeroulementRencontreEventArgs : BaseEventArgs
    {
        public new static string GetLabel()
        {
            return "Déroulement de la rencontre";
        }

        public TypeEvtDeroulementRencontre Type { get; private set; }

        public DeroulementRencontreEventArgs(Rencontre r, TypeEvtDeroulementRencontre t) : base(r, null)
        {
            Type = t;
        }
                
        protected override string DescriptionEvt(bool brief)
        {
            string msg;
            // Each known step maps to one fixed French sentence. Any other value of the enum
            // throws TypeEvtNonPrevuException instead of giving an empty label.
            switch (Type)
            {
                case TypeEvtDeroulementRencontre.NouveauMatch:
                    msg = "Lancement d'une nouvelle rencontre";
                    break;
                case TypeEvtDeroulementRencontre.FinSaisieAdministrative:
                    msg = "Choix de la rencontre effectué";
                    break;
                case TypeEvtDeroulementRencontre.DebutMatch:
                    msg = "Début du match";
                    break;
                case TypeEvtDeroulementRencontre.FinMatch:
                    msg = "Fin du match";
                    break;
                case TypeEvtDeroulementRencontre.ClotureMatch:
                    msg = "Clôture de la rencontre";
                    break;
                case TypeEvtDeroulementRencontre.ChgtPeriode:
                    msg = "Fin de période : Passage à la période suivante";
                    break;
                default:
                    throw new TypeEvtNonPrevuException("EvtDeroulementRencontre.descriptionEvt");
            }
            return FormatMsgSelonEtatEvt(msg);
        }

    }

}
