/*
 * Records a substitution, either entered on its own or triggered by a SortieDeJeuEventArgs exit
 * event.
 */
using System;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    [Serializable()]
    internal class RemplacementEventArgs : BaseEventArgs
    {
        public MembreEquipe Remplace { get; private set; }
        public MembreEquipe Remplacant { get; private set; }
        public SortieDeJeuEventArgs EvtDeclencheur { get; private set; }
        
        public RemplacementEventArgs(Rencontre r, Equipe e, MembreEquipe remplace, MembreEquipe remplacant) 
            : base(r, e)
        {
            Remplace = remplace;
            Remplacant = remplacant;
            // Null means the substitution was entered directly rather than caused by an exit.
            EvtDeclencheur = null;
        }

        /// <summary>
        /// Registers itself in the exit event's ListEvtDeclenche and takes the replaced member from
        /// that event. The exit and its substitution then refer to each other, through that list
        /// and through EvtDeclencheur.
        /// </summary>
        public RemplacementEventArgs(SortieDeJeuEventArgs evt, MembreEquipe remplacant) 
            : base(evt.Rencontre, evt.Equipe)
        {
            evt.ListEvtDeclenche.Add(this);
            Remplace = evt.MembreEquipe;
            Remplacant = remplacant;
            EvtDeclencheur = evt;
        }


        protected override string DescriptionEvt(bool brief)
        {
            string msg;
            if (brief) { 
                // Builds "<substitute> remplace <replaced>" from the licensee labels; the long
                // form also adds each member's NomP.
                msg = Remplacant.TypeLicencieToString(false, true, true) + " remplace " + Remplace.TypeLicencieToString(true, false, true);
            } else { 
                msg = Remplacant.TypeLicencieToString(true, true, false) + ", " + Remplacant.NomP + ", remplace " + Remplace.TypeLicencieToString(true, false, false) + ", " + Remplace.NomP;
            }
            return FormatMsgSelonEtatEvt(msg);
        }

    }

}
