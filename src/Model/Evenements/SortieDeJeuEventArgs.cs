/*
 * Records a team member's disqualification or elimination. It can be entered directly, caused by a
 * player or coach foul, or derived from another exit for a further member. Links are kept on both
 * sides: the causing foul points back through EvtDeclenche, and events created because of this
 * exit go into ListEvtDeclenche. Cancellation therefore flows from the foul to the exit and on to
 * its consequences.
 */
using System;
using System.Collections.Generic;
using Basket2.Import.Model;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class SortieDeJeuEventArgs : BaseEventArgs
    {
        public static string GetLabel()
        {
            return "Disqualification";
        }

        public TypeEvtSortieDeJeu Type { get; private set; }
        public MembreEquipe MembreEquipe { get; private set; }

        /// <summary>
        /// Whether the member was a player on the court when the exit was created. It is always
        /// false for non-players.
        /// </summary>
        public bool WasEnJeu { get; private set; }

        public bool ShowGD { get; private set; }
        /// <summary>
        /// Left null unless the matching four-argument constructor is used.
        /// </summary>
        public bool? ShowGDEntraineur { get; private set; }
        public bool? ShowGDJoueur { get; private set; }

        public FauteEventArgs EvtDeclencheur { get; private set; }
        public List<BaseEventArgs> ListEvtDeclenche { get; set; }

        public override bool IsSupprimable
        {
            get
            {
                // An exit caused by a foul is not removable on its own. Cancelling the foul
                // cancels it through FauteEventArgs.AnnulerEvt.
                return Etat != TypeEtatEvt.Annule && !Rencontre.Closured && EvtDeclencheur == null;
            }
        }

        public SortieDeJeuEventArgs(Rencontre r, Equipe e, MembreEquipe m, TypeEvtSortieDeJeu type)
            : base(r, e)
        {
            Type = type;
            EvtDeclencheur = null;

            MembreEquipe = m;
            WasEnJeu = MembreEquipe is Joueur ? (MembreEquipe as Joueur).IsEnJeu : false;
            ListEvtDeclenche = new List<BaseEventArgs>();
        }

        public SortieDeJeuEventArgs(TypeEvtSortieDeJeu type, FauteJoueurEventArgs evtFJ)
            : this(type, evtFJ, false) { }

        /// <summary>
        /// Chains to the main constructor for the foul's player, then links both ways so each event
        /// can reach the other.
        /// </summary>
        public SortieDeJeuEventArgs(TypeEvtSortieDeJeu type, FauteJoueurEventArgs evtFJ, bool showGD)
            : this(evtFJ.Rencontre, evtFJ.Equipe, evtFJ.Joueur, type)
        {
            evtFJ.EvtDeclenche = this;
            this.EvtDeclencheur = evtFJ;
            this.ShowGD = showGD;
        }

        public SortieDeJeuEventArgs(TypeEvtSortieDeJeu type, FauteJoueurEventArgs evtFJ, bool showGD, bool showGDEntraineur)
            : this(type, evtFJ, showGD)
        {
            this.ShowGDEntraineur = showGDEntraineur;
        }
        /// <summary>
        /// Same linking for a coach's foul, with the coach as the exiting member.
        /// </summary>
        public SortieDeJeuEventArgs(TypeEvtSortieDeJeu type, FauteEntraineurEventArgs evtFE, bool showGD)
            : this(evtFE.Rencontre, evtFE.Equipe, evtFE.Entraineur, type)
        {
            evtFE.EvtDeclenche = this;
            this.EvtDeclencheur = evtFE;
            this.ShowGD = showGD;
        }

        public SortieDeJeuEventArgs(TypeEvtSortieDeJeu type, FauteEntraineurEventArgs evtFE, bool showGD, bool showGDJoueur)
            : this(type, evtFE, showGD)
        {
            this.ShowGDJoueur = showGDJoueur;
        }

        public SortieDeJeuEventArgs(TypeEvtSortieDeJeu type, FauteEntraineurEventArgs evtFE)
            : this(type, evtFE, false)
        { }

        public SortieDeJeuEventArgs(MembreEquipe m, SortieDeJeuEventArgs s)
            : this(m, s, s.ShowGD)
        { }

        /// <summary>
        /// Extends an existing exit to another member, with the same type and cause. Registering in
        /// s.ListEvtDeclenche makes cancelling s cancel this exit too.
        /// </summary>
        public SortieDeJeuEventArgs(MembreEquipe m, SortieDeJeuEventArgs s, bool showGD)
            : this(s.Rencontre, s.Equipe, m, s.Type)
        {
            s.ListEvtDeclenche.Add(this);
            this.EvtDeclencheur = s.EvtDeclencheur;
            this.ShowGD = showGD;
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt = MembreEquipe.TypeLicencieToString(false, true, true);
            if (!brief)
                msgEvt += ", " + MembreEquipe.NomP + ", a été";
            switch (Type)
            {
                case TypeEvtSortieDeJeu.Disqualification:
                    msgEvt += " disqualifié ";
                    break;
                case TypeEvtSortieDeJeu.Elimination:
                    msgEvt += " éliminé ";
                    break;
                default: throw new TypeEvtNonPrevuException();
            }
            // The verbs end with a space so the cause can follow. Example of a full text: "<type>,
            // <name>, a été disqualifié suite à l'événement 42" when the causing foul has
            // identifier 42.
            if (!brief && EvtDeclencheur != null)
                msgEvt += "suite à l'événement " + EvtDeclencheur.IdEvt;
            return FormatMsgSelonEtatEvt(msgEvt);
        }

        public override void AnnulerEvt(bool avecNotif)
        {
            base.AnnulerEvt(avecNotif);
            foreach (BaseEventArgs evt in ListEvtDeclenche)
            {
                // Replacements whose replaced member is a Joueur are kept. Every other triggered
                // event, including other replacements, captain designations and linked exits, is
                // cancelled with the same notification flag.
                if (evt is RemplacementEventArgs)
                {
                    if (!((evt as RemplacementEventArgs).Remplace is Joueur))
                        evt.AnnulerEvt(avecNotif);
                }
                else evt.AnnulerEvt(avecNotif);
            }
        }
    }
}
