/*
 * Records every event of a meeting in one ordered list. The constructor subscribes AddEvenement to
 * the meeting, to both teams and to each of their players and coaches. It keeps those
 * subscriptions current as members are added or removed. AddEvenement numbers each event, appends
 * it and notifies listeners. AnnulerEvenement and ModifierEvenement leave the list unchanged apart
 * from an optional ModifHistoriqueEventArgs, then raise the removal event followed by the cancel
 * or modify event. Queries filter the list by period or collect a team's fouls.
 */
using Basket2.Biblio;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Basket2.Model
{
    [Serializable]
    class Historique
    {
        /// <summary>
        /// Events stay in insertion order, which is also IdEvt order, because each Add happens
        /// right after the id is taken.
        /// </summary>
        public List<BaseEventArgs> Evenements { get; private set; }

        /// <summary>
        /// Next id to hand out. It starts at 1 and only grows, so ids are unique within this
        /// history.
        /// </summary>
        private int _idEvtSuivant;
        /// <summary>
        /// NonSerialized keeps the subscribers out of binary serialization. After deserialization
        /// these events have no handlers until listeners subscribe again.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<BaseEventArgs> EvenementAddedToHistorique;
        [field: NonSerialized]
        public event EventHandler<BaseEventArgs> EvenementRemovedFromHistorique;
        [field: NonSerialized]
        public event EventHandler<BaseEventArgs> EvenementHistoAnnule;
        [field: NonSerialized]
        public event EventHandler<BaseEventArgs> EvenementHistoModifie;

        public Historique(Rencontre r)
        {
            _idEvtSuivant = 1;
            Evenements = new List<BaseEventArgs>();            
            AbonnementEvtRencontre(r);
        }

        /// <summary>
        /// Handler shared by all subscribed sources. The id is assigned before the event is
        /// appended, so the first event gets 1, the second gets 2, and so on.
        /// </summary>
        void AddEvenement(object sender, BaseEventArgs evt)
        {
            evt.IdEvt = _idEvtSuivant++;
            this.Evenements.Add(evt);

            if (evt.Equipe != null)
            {
                evt.Equipe.DernierEvt = evt;
            }
            // The count runs after the Add, so it includes this event: the third RRIEventArgs
            // recorded gets Numero 3. Only exact runtime types match, and cancelled entries are
            // counted too.
            if (evt is RRIEventArgs)
            {
                (evt as RRIEventArgs).Numero = Evenements.Count(e => { return e.GetType() == evt.GetType(); });
            }

            // Raised before the console line and the mediator message, so listeners already find
            // the event in the list.
            if (EvenementAddedToHistorique != null)
            {
                EvenementAddedToHistorique(this, evt);
            }

            Console.WriteLine(evt.ToString());
            Mediator.Instance.SendMessage(Strings.DisplayLastAddedItemCommand, null);
        }

        /// <summary>
        /// The annulled event stays in Evenements. With avecNotif, the history gains a
        /// ModifHistoriqueEventArgs pointing at it. That entry goes through AddEvenement, so it
        /// gets the next id and raises EvenementAddedToHistorique first.
        /// </summary>
        public void AnnulerEvenement(BaseEventArgs evt, bool avecNotif)
        {
            //Indiquer que l'evt en paramètre a été annulé            
            if (avecNotif)
            {
                AddEvenement(this, new ModifHistoriqueEventArgs(TypeModifHistorique.Annulation, evt)); //Resultat : IdEvt plus grand d'une case
            }

            // The removal event is raised before EvenementHistoAnnule, whether or not a
            // notification was appended.
            if (EvenementRemovedFromHistorique != null)
                EvenementRemovedFromHistorique(this, evt);
            if (EvenementHistoAnnule != null)
                EvenementHistoAnnule(this, evt);
        }

        /// <summary>
        /// Follows the same sequence as AnnulerEvenement, with a Modification entry and
        /// EvenementHistoModifie as the last event raised.
        /// </summary>
        public void ModifierEvenement(BaseEventArgs evt, bool avecNotif)
        {
            //Indiquer que l'evt en paramètre a été modifié            
            if (avecNotif)
            {
                AddEvenement(this, new ModifHistoriqueEventArgs(TypeModifHistorique.Modification, evt)); //Resultat : IdEvt plus grand d'une case
            }

            if (EvenementRemovedFromHistorique != null)
                EvenementRemovedFromHistorique(this, evt);
            if (EvenementHistoModifie != null)
                EvenementHistoModifie(this, evt);
        }     

        /// <summary>
        /// Each call adds one more handler to every source, so calling it twice for the same
        /// Rencontre would record each event twice.
        /// </summary>
        public void AbonnementEvtRencontre(Rencontre r)
        {
            r.EvenementRencontre += new EventHandler<BaseEventArgs>(AddEvenement);
            AbonnementEvt(r.EquipeA);
            AbonnementEvt(r.EquipeB);
        }

        /// <summary>
        /// Besides the current players and coaches, the team's add and remove events are hooked.
        /// Members who join later are then recorded, and members who leave stop being recorded. The
        /// anonymous player only has EvenementJoueur hooked.
        /// </summary>
        void AbonnementEvt(Equipe e)
        {
            foreach (Joueur j in e.Joueurs)
            {
                j.EvenementJoueur += new EventHandler<BaseEventArgs>(AddEvenement);
                j.EvenementMembreEquipe += new EventHandler<BaseEventArgs>(AddEvenement);
            }
            
            e.JoueurAnonyme.EvenementJoueur += new EventHandler<BaseEventArgs>(AddEvenement);

            foreach (Entraineur e2 in e.Entraineurs)
            {
                e2.EvenementEntraineur += new EventHandler<FauteEntraineurEventArgs>(AddEvenement);
                e2.EvenementMembreEquipe += new EventHandler<BaseEventArgs>(AddEvenement);
            }
            e.JoueurAddedToEquipe += new EventHandler<LicencieEventArgs<Joueur>>(AbonnementEvt);
            e.JoueurRemovedFromEquipe += new EventHandler<LicencieEventArgs<Joueur>>(DesabonnementEvt);

            e.EntraineurAddedToEquipe += new EventHandler<LicencieEventArgs<Entraineur>>(AbonnementEvt);
            e.EntraineurRemovedFromEquipe += new EventHandler<LicencieEventArgs<Entraineur>>(DesabonnementEvt);

            e.EvenementEquipe += new EventHandler<BaseEventArgs>(AddEvenement);
        }


        void AbonnementEvt(object sender, LicencieEventArgs<Joueur> evt)
        {
            evt.Licencie.EvenementJoueur += new EventHandler<BaseEventArgs>(AddEvenement);
            evt.Licencie.EvenementMembreEquipe += new EventHandler<BaseEventArgs>(AddEvenement);
        }

        void AbonnementEvt(object sender, LicencieEventArgs<Entraineur> evt)
        {
            evt.Licencie.EvenementMembreEquipe += new EventHandler<BaseEventArgs>(AddEvenement);
            evt.Licencie.EvenementEntraineur += new EventHandler<FauteEntraineurEventArgs>(AddEvenement);
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegates compare equal when they
        /// target the same method on the same object.
        /// </summary>
        void DesabonnementEvt(object sender, LicencieEventArgs<Joueur> evt)
        {
            evt.Licencie.EvenementJoueur -= new EventHandler<BaseEventArgs>(AddEvenement);
            evt.Licencie.EvenementMembreEquipe -= new EventHandler<BaseEventArgs>(AddEvenement);
        }

        void DesabonnementEvt(object sender, LicencieEventArgs<Entraineur> evt)
        {
            evt.Licencie.EvenementMembreEquipe -= new EventHandler<BaseEventArgs>(AddEvenement);
            evt.Licencie.EvenementEntraineur -= new EventHandler<FauteEntraineurEventArgs>(AddEvenement);
        }

        /// <summary>
        /// Retourne la liste des evenements d'une période, qu'ils aient eu lieu pendant le temps effectif ou non
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public List<BaseEventArgs> ofPeriode(Periode p)
        {
            // Matches by raw period number through Periode.Equals and includes cancelled events.
            // An event whose Periode is null would throw.
            return Evenements.FindAll(e => e.Periode.Equals(p));
        }        

        /// <summary>
        /// Builds a banner, then each event's ToString in list order, then a closing banner.
        /// </summary>
        public override string ToString()
        {            
            string s = "\n-------------------------------------------------------------------------------";
            s += "\n------------------------------    HISTORIQUE    -------------------------------";
            s += "\n-------------------------------------------------------------------------------\n";
            foreach (BaseEventArgs evt in Evenements)
            {
                s += evt.ToString();
            } 
            s += "\n\n-------------------------------------------------------------------------------";
            s += "\n-------------------------------------------------------------------------------\n";


            return s;
        }

        
        /// <summary>
        /// Returns a deferred query that runs again on each enumeration, so it also sees events
        /// added after the call. A foul counts when it belongs to the team, is not annulled, falls
        /// in the same team-foul block as periode (see sameFauteEquipeBlock) and EstFauteEquipe
        /// holds.
        /// </summary>
        public IEnumerable<FauteEventArgs> fetchFautesEquipe(Equipe equipe, Periode periode)
        {
            return (from f in this.Evenements.OfType<FauteEventArgs>()
                    where f.Equipe==equipe
                    && f.Etat != TypeEtatEvt.Annule
                    && f.Periode.sameFauteEquipeBlock(periode)
                    && f.EstFauteEquipe()
                    select f);
        }
    }
}
