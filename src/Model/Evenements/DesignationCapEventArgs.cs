/*
 * Records a new team captain, either chosen directly or following a member's exit from play. In
 * the second case it links itself to that exit, so cancelling the exit also cancels this
 * designation.
 */
using System;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class DesignationCapEventArgs : BaseEventArgs
    {
        public Joueur AncienCap { get; private set; }
        public Joueur NouveauCap { get; private set; }

        public SortieDeJeuEventArgs EvtDeclencheur { get; private set; }

        public DesignationCapEventArgs(Rencontre r, Equipe e, Joueur ancien, Joueur nouveau)
            : base(r, e)
        {
            this.AncienCap = ancien;
            this.NouveauCap = nouveau;
            EvtDeclencheur = null;
        }
        /// <summary>
        /// The triggering exit supplies the match, the team and the former captain.
        /// </summary>
        public DesignationCapEventArgs(SortieDeJeuEventArgs evt, Joueur nouveau) :
            base(evt.Rencontre, evt.Equipe)
        {
            // Adding itself to the exit's list lets SortieDeJeuEventArgs.AnnulerEvt cascade to it.
            // AncienCap is null when the exiting member is not a Joueur.
            evt.ListEvtDeclenche.Add(this);
            this.AncienCap = evt.MembreEquipe as Joueur;
            this.NouveauCap = nouveau;
            EvtDeclencheur = evt;
        }

        /// <summary>
        /// The text reads only NouveauCap, so a new captain must be set even when no former one is
        /// known.
        /// </summary>
        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt;
            if (brief)
                msgEvt = NouveauCap.TypeLicencieToString(false, true, true) + " désigné capitaine";
            else
            {
                msgEvt = NouveauCap.TypeLicencieToString(true, true, false) + ", " + NouveauCap.NomP;
                msgEvt += " a été désigné capitaine d'équipe";
            }
            return FormatMsgSelonEtatEvt(msgEvt);
        }
    }
}
