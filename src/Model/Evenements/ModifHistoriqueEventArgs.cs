/*
 * Logs that an earlier event was modified or cancelled. It keeps a reference to that event and
 * takes the event's match and team for itself. DescriptionEvt identifies the target by its IdEvt.
 */
using System;
using Basket2.Model.Exceptions;

namespace Basket2.Model.Evenements
{
    /// <summary>
    /// EvtModifHistorique.
    /// </summary>
    [Serializable()]
    class ModifHistoriqueEventArgs : BaseEventArgs
	{
        public new static string GetLabel()
        {
            return "Modification de l'historique";
        }

        public BaseEventArgs Evt { get; private set; }
        private TypeModifHistorique type;


        public TypeModifHistorique Type
        {
            get { return type; }
            private set { type = value; }
        }

		public ModifHistoriqueEventArgs(TypeModifHistorique t,BaseEventArgs evt) : base(evt.Rencontre,evt.Equipe)
		{
            Evt = evt;
            type = t;
            // 2 possibilités : Annulation ou Modification

		}

        protected override string DescriptionEvt(bool brief)
        {
            string msg;
            // Modification and Annulation are the two handled kinds. For example, cancelling event
            // 12 gives "L'événement n°12 a été annulé". Any other kind throws.
            switch (type)
            {
                case TypeModifHistorique.Modification:
                    msg = "L'événement n°" + Evt.IdEvt + " a été modifié";
                    break;
                case TypeModifHistorique.Annulation:
                    msg = "L'événement n°" + Evt.IdEvt + " a été annulé";
                    break;
                default:
                    throw new TypeEvtNonPrevuException();
            }
            return FormatMsgSelonEtatEvt(msg);
        }
    }

}
