using Basket2.Model.Evenements;
using Basket2.Model.Statistiques;
using Basket2.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Basket2.Model.Licencies
{
    /// <summary>
    /// Serializable, but the EvenementJoueur subscribers are not stored, so handlers have to be
    /// attached again after deserialization.
    /// </summary>
    [Serializable]
    /// <summary>
    /// Désigne un joueur prenant ou non part à une rencontre.
    /// Le joueur est en charge de renvoyer les évèments comme expulsions, fautes,
    /// etc... aux parties appeleuses via EvenementJoueur.
    /// </summary>
    internal class Joueur : MembreEquipe, IDataErrorInfo
    {
        #region Constructeurs

        /// <summary>
        /// Construit un joueur sans aucune information, ni numéro de maillot. Utile pour créer un joueur "anonyme"
        /// en cours de match (méthode appelée par le contrôleur de feuille)
        /// </summary>
        public Joueur()
            : base("")
        {
            // TypeLicence is "" and Nom, Prenom and Nationalite stay null. This player fails
            // TypeLicence and Nom validation, and IsEtranger is true for it, until the fields are
            // filled in.
            Surclassement = TypeSurclassement.None;
            NumMaillot = 0;
            IsEnJeu = false;
            Stats = new StatsJoueur();
            // A shared static counter gives each new player the next appearance index. The copy
            // constructor keeps the source's index instead of taking a new one.
            index = ++nbJoueurs;
        }

        /// <summary>
        /// Construit un joueur
        /// </summary>
        public Joueur(string numNational, string numLicence, string nom, string prenom, string typeLicence, TypeSurclassement surclassement, DateTime dateNaissance, string nationalite, int numMaillot, bool suspendu)
            : base(numNational, numLicence, nom, prenom, typeLicence)
        {
            Surclassement = surclassement;
            DateNaissance = dateNaissance;
            Nationalite = nationalite;
            NumMaillot = numMaillot;
            IsEnJeu = false;
            Stats = new StatsJoueur();
            index = ++nbJoueurs;
            IsSuspendu = suspendu;
        }

        /// <summary>
        /// Copie un joueur
        /// </summary>
        public Joueur(Joueur j)
            : base(j.NumNational, j.NumLicence, j.Nom, j.Prenom, j.TypeLicence)
        {
            Surclassement = j.Surclassement;
            DateNaissance = j.DateNaissance;
            Nationalite = j.Nationalite;
            NumMaillot = j.NumMaillot;
            IsEnJeu = j.IsEnJeu;
            // The copy has the same index as the source, but fresh empty Stats. It has no fouls
            // and no exit events, and Equipe is not carried over.
            index = j.index;
            IsSuspendu = j.IsSuspendu;
            IsAjoutPendantMatch = j.IsAjoutPendantMatch;
            Stats = new StatsJoueur();
            CharteJoueur = j.CharteJoueur;
        }

        #endregion

        #region Propriétés

        /// <summary>
        /// Permet de savoir si le joueur est surclassé
        /// </summary>
        public TypeSurclassement Surclassement { get; set; }

        /// <summary>
        /// Date de naissance du joueur
        /// </summary>
        public DateTime DateNaissance { get; set; }

        /// <summary>
        /// Nationalité du joueur, encodé selon la table licence (France=F);
        /// </summary>
        public string Nationalite { get; set; }

        /// <summary>
        /// Charte du joueur (Session 2 de licence)
        /// </summary>
        public string CharteJoueur { get; set; }

        /// <summary>
        /// Numéro de maillot
        /// </summary>
        public int NumMaillot
        {
            get
            {
                return _numMaillo;
            }
            set
            {
                _numMaillo = value;
                OnPropertyChanged("NumMaillot");
            }
        }

        /// <summary>
        /// Le joueur est-il dans l'équipe type ?
        /// </summary>
        public bool IsEnJeu
        {
            get
            {
                // A disqualified or eliminated player always reads as not in play, even if the
                // stored flag is still true.
                return _isEnJeu && !IsDisqualifie && !IsElimine;
            }
            set
            {
                // The notification fires only when the stored flag changes, not when the computed
                // value changes.
                if (_isEnJeu != value)
                {
                    _isEnJeu = value;
                    OnPropertyChanged("IsEnJeu");
                }
            }
        }

        /// <summary>
        /// Retourne l'éventuel entraineur qui est associé personnellement avec
        /// le joueur
        /// </summary>
        /// <returns></returns>
        public Entraineur getLinkedTrainer()
        {
            // Equipe must be set, otherwise this throws. NomPCap and the expulsion checks rely on
            // this too.
            return Equipe.Entraineurs.FirstOrDefault(e => e.LinkedPlayer == this);
        }

        /// <summary>
        /// Le joueur est-il remplaçant ? (pas sur le terrain ou pas éliminé)
        /// </summary>
        public bool IsRemplacant
        {
            get
            {
                // IsElimine already covers disqualification, so the extra IsDisqualifie test
                // changes nothing.
                return !IsEnJeu && !IsElimine && !IsDisqualifie;
            }
        }

        /// <summary>
        /// Les statistiques du joueurs
        /// </summary>
        public StatsJoueur Stats { get; private set; }

        /// <summary>
        /// Le joueur est supprimable si il n'a aucun évènement, ou tous ses évènements sont annulés
        /// </summary>
        public override bool IsSupprimable
        {
            get
            {
                // Only the latest event is looked at.
                return (Stats.DernierEvt == null || Stats.DernierEvt.Etat == TypeEtatEvt.Annule);
            }
        }

        /// <summary>
        /// Propriété NomPCap à surdéfinir pour ajouter CAP si c'est un capitaine
        /// </summary>
        public override string NomPCap
        {
            get
            {
                return NomP + ((getLinkedTrainer() != null) ? " (CAP)" : "");
            }
        }

        /// <summary>
        /// Indice d'apparition dans la liste des joueurs
        /// </summary>
        public int index { get; private set; }


        /// <summary>
        /// The disqualification exit event, or null while the player is not disqualified.
        /// </summary>
        public SortieDeJeuEventArgs Expulsion { get { return _disqualificationEvent; } }
        #endregion

        #region Méthodes

        /// <summary>
        /// La chaine de caractères qui retournent les fautes du joueur avec des indices selon les LF
        /// </summary>
        /// <returns></returns>
        public string getDetailsFautes()
        {
            return getDetailsFautes(null);
        }

        /// <summary>
        /// Stops before the foul given as limit; null lists every foul. Inserting at 0 puts the
        /// latest foul first. For example, P with two free throws and then U with none gives " U
        /// P₂ (2)".
        /// </summary>
        public string getDetailsFautes(FauteJoueurEventArgs limit)
        {
            String r = String.Empty;
            int nb = 0;
            foreach (FauteJoueurEventArgs f in this.Stats.Fautes)
            {
                if (f == limit)
                    break;
                switch (f.Reparation)
                {
                    case TypeReparationJoueur.UnLF:
                        r = r.Insert(0, "₁");
                        break;
                    case TypeReparationJoueur.DeuxLF:
                        r = r.Insert(0, "₂");
                        break;
                    case TypeReparationJoueur.TroisLF:
                        r = r.Insert(0, "₃");
                        break;
                    default:
                        r = r.Insert(0, " ");
                        break;
                }
                // Inserted in front of its own subscript, so each foul reads as type then
                // subscript.
                r = r.Insert(0, " " + f.Type);
                nb++;
            }
            return r + " (" + nb + ")";
        }

        /// <summary>
        /// Liste des pays de l'Union Européenne et Norvège (accords Schegen préservés)
        /// </summary>
        /// <returns></returns>
        private static List<String> _paysEEE = InitListPaysEEE();

        private static List<String> InitListPaysEEE()
        {
            // Matching uses exact, case-sensitive two-letter codes. "FR" is in the list but is
            // filtered out earlier by IsEtranger.
            return new List<String>() { "DE", "AT", "BE", "BG", "CY", "DK", "ES", "EE", "FI", "FR", "GR", "HU", "IE", "IS", "IT", "LV", "LI", "LT", "LU", "MT", "NO", "NL", "PL", "PT", "RO", "GB", "SK", "SI", "SE", "CZ" };
        }

        /// <summary>
        /// Renvoie vrai si c'est un étranger
        /// </summary>
        /// <returns></returns>
        public bool IsEtranger()
        {
            // Any value other than exactly "FR" counts as foreign, including null.
            return String.Compare(Nationalite, "FR") != 0;
        }

        /// <summary>
        /// Renvoie vrai si c'est un étranger
        /// </summary>
        /// <returns></returns>
        public bool IsEtrangerEEE()
        {
            // IsEtrangerEEE and IsEtrangerHorsEEE never overlap, and together they cover every
            // foreign value.
            return IsEtranger() && _paysEEE.Exists(s => String.Compare(Nationalite, s) == 0);
        }

        /// <summary>
        /// Renvoie vrai si c'est un étranger
        /// </summary>
        /// <returns></returns>
        public bool IsEtrangerHorsEEE()
        {
            return IsEtranger() && !_paysEEE.Exists(s => String.Compare(Nationalite, s) == 0);
        }

        /// <summary>
        /// Renvoie vrai si le joueur à plus de 20 ans à la date donnée
        /// </summary>
        /// <param name="dateRef"></param>
        /// <returns></returns>
        public bool IsPlus20ans(System.DateTime dateRef)
        {
            // plus de 20 ans ssi
            // année_tournoi - année_joueur > 20 ou
            // (
            //   (année_tournoi - année_joueur == 20) et
            //   (
            //     (mois_tournoi > mois_joueur) ou
            //     (
            //       (mois_tournoi == mois_joueur) et
            //       (jour_tournoi > jour_joueur)
            //     )
            //   )
            // );
            return (dateRef.Year - this.DateNaissance.Year > 20) ||
                   ((dateRef.Year - this.DateNaissance.Year == 20) &&
                       ((dateRef.Month > this.DateNaissance.Month) ||
                           ((dateRef.Month == this.DateNaissance.Month) &&
                           (dateRef.Day > this.DateNaissance.Day))));
        }

        /// <summary>
        /// Retourner le joueur sous forme de chaine de caractère
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString() + "\n" + "Type de Licence : " + TypeLicence + "\n" + "Surclassement : " +
                Surclassement + "\n" + "Numéro de maillot : " + NumMaillot;
        }

        /// <summary>
        /// Désigne l'objet pour les messages d'erreur
        /// </summary>
        /// <param name="articleDefini"></param>
        /// <param name="dbtPhrase"></param>
        /// <param name="brief"></param>
        /// <returns></returns>
        public override string TypeLicencieToString(bool articleDefini, bool dbtPhrase, bool brief)
        {
            // Ignores all three flags. Gives the team letter followed by the jersey number, or
            // "N°" and the number when there is no team.
            if (this.Equipe != null)
                return this.Equipe.GetLettreEquipe() + NumMaillot.ToString();
            return "N°" + NumMaillot;
        }

        /// <summary>
        /// Modifie les propriétés du joueur
        /// </summary>
        /// <param name="j"></param>
        public void ModifierProprietes(Joueur j)
        {
            Nom = j.Nom;
            Prenom = j.Prenom;
            Surclassement = j.Surclassement;
            TypeLicence = j.TypeLicence;
            NumNational = j.NumNational;
            NumLicence = j.NumLicence;
            NumMaillot = j.NumMaillot;
            DateNaissance = j.DateNaissance;
            Nationalite = j.Nationalite;
            IsSuspendu = j.IsSuspendu;
        }

        #endregion

        #region Evènements

        [field: NonSerialized]
        /// <summary>
        /// Evenement sur la partie du joueur, rebondissant sur toutes les parties (toutes équipes + associations)
        /// </summary>
        public virtual event EventHandler<BaseEventArgs> EvenementJoueur;

        /// <summary>
        /// Signale un action de jeu : passe décisive ou interception
        /// </summary>
        /// <param name="typeAj"></param>
        public virtual void EvtActionJeu(TypeEvtActionJeu typeAj)
        {
            ActionJeuEventArgs evtAj = new ActionJeuEventArgs(Equipe.Rencontre, this.Equipe, this, typeAj);
            
            // Stats are updated before listeners run, so handlers see the new totals.
            Stats.OnEvtActionJeu(evtAj);

            if (EvenementJoueur != null)
                EvenementJoueur(this, evtAj);
        }

        /// <summary>
        /// Créer un évènement de tir pour le joueur, prévenir les statistiques puis les contrôleurs par
        /// l'évènement EvenementJoueur
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="reussi"></param>
        public virtual TirEventArgs EvtTir(Biblio.Position pos, Biblio.Position cible, int nbPts, bool reussi)
        {
            TirEventArgs t = new TirEventArgs(Equipe.Rencontre, Equipe, this, pos, cible, nbPts, reussi);

            Stats.OnEvtTir(t);

            if (EvenementJoueur != null)
                EvenementJoueur(this, t);

            return t;
        }

        /// <summary>
        /// Créer un évènement de faute pour le joueur, prévenir les statistiques puis les contrôleurs par
        /// l'évènement EvenementJoueur
        /// </summary>
        /// <param name="type"></param>
        /// <param name="rep"></param>
        public virtual FauteJoueurEventArgs EvtFauteJoueur(TypeFauteJoueur t, TypeReparationJoueur r, bool enJeu)
        {
            FauteJoueurEventArgs arg = new FauteJoueurEventArgs(Equipe.Rencontre, Equipe, this, t, r, enJeu);

            // The foul goes into Stats first, because the exit checks in applyExpulsion count
            // Stats.Fautes.
            Stats.OnEvtFauteJoueur(arg);

            if (EvenementJoueur != null)
                EvenementJoueur(this, arg);

            // Listeners have already seen the foul before any disqualification or elimination it
            // causes.
            applyExpulsion(arg);

            return arg;
        }

        public void applyExpulsion(FauteJoueurEventArgs evtF)
        {
            // Captain-coach case: the player is disqualified once, and the normal foul count is
            // skipped, including the five-foul elimination.
            if (getLinkedTrainer() != null && getLinkedTrainer().isLinkedPlayerExpulsionCase())
            {
                if (_disqualificationEvent == null)
                {
                    evtF.AProvoqueUneSortie = true;
                    EvtSortieDeJeu(new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, evtF, true));
                }
                return;
            }


            // on regarde si les fautes justifient une disqualification ou une exclusion
            if (_disqualificationEvent == null)
            {
                // Disqualification is checked before elimination, so one foul that meets both
                // rules produces only a disqualification.
                SortieDeJeuEventArgs exclusion = computeDisqualification();
                if (exclusion != null)
                {
                    evtF.AProvoqueUneSortie = true;
                    EvtSortieDeJeu(exclusion);
                }
            }

            // puis on regarde l'élimination
            if (_disqualificationEvent == null && _eliminationEvent == null)
            {
                SortieDeJeuEventArgs elimination = computeElimination();
                if (elimination != null)
                {
                    evtF.AProvoqueUneSortie = true;
                    EvtSortieDeJeu(elimination);
                }
            }
        }

        /// <summary>
        /// Créer un évènement de sortie de jeu pour le joueur, prévenir les statistiques puis les contrôleurs par
        /// l'évènement EvenementJoueur et si le joueur a du être sorti pour des raisons
        /// automatique, le dire à periode aussi
        /// </summary>
        /// <param name="type"></param>
        /// <param name="rep"></param>
        public override void EvtSortieDeJeu(SortieDeJeuEventArgs evtSDJ)
        {
            // The base records the exit before IsEnJeu is read, so the getter already reports the
            // player out.
            base.EvtSortieDeJeu(evtSDJ);

            IsEnJeu = false;

            Stats.OnEvtSortieDeJeu(evtSDJ);

            if (evtSDJ.Type == TypeEvtSortieDeJeu.Disqualification)
            {
                Entraineur et = getLinkedTrainer();
                // The coach is expelled only if not already expelled, which keeps a
                // disqualification from being repeated through the link.
                if (et != null && et.expulsion == null)
                {
                    if (evtSDJ.ShowGDEntraineur.HasValue)
                        et.EvtSortieDeJeu(new SortieDeJeuEventArgs(et, evtSDJ, evtSDJ.ShowGDEntraineur.Value));
                    else
                        et.EvtSortieDeJeu(new SortieDeJeuEventArgs(et, evtSDJ));
                }
            }
        }

        /// <summary>
        /// le joueur est notifié du fait qu'un évènement soit annulé (et peut donc réagir)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnEvenementHistoAnnule(object sender, BaseEventArgs e)
        {
            // The base undoes an annulled exit of this player before the foul checks below.
            base.OnEvenementHistoAnnule(sender, e);
            
            // Stats are updated before the recount below reads Stats.Fautes.
            Stats.OnEvenementHistoAnnule(sender, e, this);

            // on teste si la faute a la potentialité d'annuler un evt qui a été un peu plus loin
            if (e is FauteJoueurEventArgs && e.Joueur == this)
            {
                if (_disqualificationEvent != null)
                {
                    bool caseExpTrainer = false;
                    SortieDeJeuEventArgs expTrainer = null;
                    Entraineur et = getLinkedTrainer();
                    if (et != null)
                    {
                         caseExpTrainer = et.isLinkedPlayerExpulsionCase();
                         expTrainer = et.computeExpulsion();
                    }

                    // The disqualification is undone only when no ground is left: no foul-based
                    // reason, no captain-coach case, and no expulsion reason on the linked coach.
                    if (computeDisqualification() == null && !caseExpTrainer && expTrainer == null)
                        _disqualificationEvent.AnnulerEvt(true);
                }
                if (_eliminationEvent != null && computeElimination() == null)
                    _eliminationEvent.AnnulerEvt(true);
            }
        }

        /// <summary>
        /// Défait une sortie de jeu ; si c'était la disqualification, l'expulsion de l'entraineur lié est annulée aussi
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="evtSDJ"></param>
        protected override void DefaireEvtSortieDeJeu(object sender, SortieDeJeuEventArgs evtSDJ)
        {
            // Read before the base call, because the base clears _disqualificationEvent and the
            // comparison would then always be false.
            bool etaitDisqualification = evtSDJ == _disqualificationEvent;
            base.DefaireEvtSortieDeJeu(sender, evtSDJ);
            if (etaitDisqualification)
            {
                Entraineur et = getLinkedTrainer();
                if (et != null && et.expulsion != null)
                    et.expulsion.AnnulerEvt(true);
            }
        }

        #endregion

        #region Interface IDataError

        string IDataErrorInfo.Error
        {
            get { return null; }
        }

        string IDataErrorInfo.this[ string nomPropriete ]
        {
            get
            {
                return GetErreurValidation(nomPropriete);
            }
        }

        #endregion

        #region Implémentation des méthodes internes

        #region calcul de sorties de jeu
        public SortieDeJeuEventArgs computeDisqualification()
        {
            // 2U pour FF
            List<FauteJoueurEventArgs> lst = Stats.Fautes.FindAll(f => f.Type == TypeFauteJoueur.U || f.Type == TypeFauteJoueur.T);
            if (lst.Count >= 2)
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, lst.Last(), true);

            // One D is enough. It is checked only after the U/T rule, so that rule takes priority.
            lst = Stats.Fautes.FindAll(f => f.Type == TypeFauteJoueur.D);
            if (lst.Count >= 1)
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, lst.Last(), false, true);

            lst = Stats.Fautes.FindAll(f => f.Type == TypeFauteJoueur.F);
            if (lst.Count >= 1)
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, lst.Last(), false, true);
            return null;
        }

        private SortieDeJeuEventArgs computeElimination()
        {
            // Five fouls of any type eliminate the player, and the fifth is tied to the exit.
            if (Stats.Fautes.Count >= 5)
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Elimination, Stats.Fautes.Last());
            return null;
        }
        #endregion


        #region Validation

        /// <summary>
        /// Le joueur est valide ssi ses propriétés sont valides et qu'il appartient à une équipe
        /// </summary>
        public override bool IsValide
        {
            get
            {
                foreach (String proprieteNom in ProprietesAValider)
                {
                    if (GetErreurValidation(proprieteNom) != null)
                    {
                        return false;
                    }
                }


                // Under tournament mode, Nom and Prenom are not checked and only NumMaillot
                // counts. Equipe.Rencontre.Reglement.regles must then be set.
                return ((base.Equipe != null && base.Equipe.Rencontre.Reglement.regles.modeTournois != null) ||
                        base.IsValide);
            }
        }

        protected override string GetErreurValidation(string nomPropriete)
        {
            switch (nomPropriete)
            {
                case "NumMaillot":
                    return ValiderNumMaillot();
                default:
                    return base.GetErreurValidation(nomPropriete);
            }
        }

        private string ValiderNumMaillot()
        {
            // Numbers 0 to 99 inclusive are accepted, so the default 0 is valid.
            if ((NumMaillot < 0) || (NumMaillot > 99))
            {
                return Strings.Joueur_Erreur_FormatNumMaillot;
            }
            return null;
        }

        #endregion
        
        #endregion

        #region Implémentation interne

        private static int nbJoueurs = 0;
        /// <summary>
        /// Static and private per class, so each level validates only its own list.
        /// </summary>
        private static string[] ProprietesAValider = new String[] { "NumMaillot" };
        private bool _isEnJeu;
        private int _numMaillo;

        #endregion

    }
}
