/*
 * Models a team's coach: it records the coach's fouls, decides from their types and counts when
 * the coach is disqualified, and passes that exit on to the linked player or, for a player-coach,
 * to the underlying player. A foul enters through EvtFauteEntraineur, which stores it, notifies
 * EvenementEntraineur listeners and then calls applyExpulsion. applyExpulsion checks
 * isLinkedPlayerExpulsionCase and then computeExpulsion, and calls EvtSortieDeJeu when either
 * applies. Cancelling a foul from the history goes through OnEvenementHistoAnnule to
 * DefaireEvtFauteEntraineur, which undoes the base class's disqualification only when no rule
 * still calls for it. Validation is exposed through IDataErrorInfo and delegated to
 * GetErreurValidation.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Basket2.Model.Evenements;
using System.ComponentModel;

namespace Basket2.Model.Licencies
{
    [Serializable]
    class Entraineur : MembreEquipe, IDataErrorInfo
    {
        /// <summary>
        /// True from construction; set to false as soon as a foul or an exit from the game is
        /// recorded, and read through IsSupprimable.
        /// </summary>
        private bool _isSupprimable;
        private TypeFonctionEntraineur _fonction;
        /// <summary>
        /// Backing list for FautesEntraineur; the property getter recreates it when null and
        /// re-sorts it on every read.
        /// </summary>
        public List<FauteEntraineurEventArgs> _fautesEntraineur;

        /// <summary>
        /// Disqualification recorded by EvtSortieDeJeu and cleared by DefaireEvtSortieDeJeu when
        /// that same event is undone; while it is set, applyExpulsion records nothing further.
        /// </summary>
        private SortieDeJeuEventArgs _expulsion;

        /// <summary>
        /// Becomes false on the first exit from the game recorded through EvtSortieDeJeu, and
        /// nothing in this class sets it back.
        /// </summary>
        public bool LinkedPlayerCanBeModified = true;

        /// <summary>
        /// Constructeur de l'entraîneur
        /// </summary>
        public Entraineur()
            : base("")
        {
            Fonction = TypeFonctionEntraineur.EntraineurPrincipal;
            FautesEntraineur = new List<FauteEntraineurEventArgs>();
            _isSupprimable = true;
            Diplome = 0;
        }

        /// <summary>
        /// constructeur appelé par le parseur de la base fédérale
        /// </summary>
        /// <param name="f">fonction de l'entraîneur</param>
        /// <param name="typeLicence">type de la liction</param>
        public Entraineur(TypeFonctionEntraineur f, string typeLicence)
            : base(typeLicence)
        {
            Fonction = f;
            FautesEntraineur = new List<FauteEntraineurEventArgs>();
            _isSupprimable = true;
            Diplome = 0;
        }

        /// <summary>
        /// Constructeur de l'entraîneur
        /// </summary>
        public Entraineur(string numNational, string numLicence, string nom, string prenom, string typeLicence, int diplome, TypeFonctionEntraineur f)
            : base(numNational, numLicence, nom, prenom, typeLicence)
        {
            Diplome = diplome;
            Fonction = f;
            FautesEntraineur = new List<FauteEntraineurEventArgs>();
            _isSupprimable = true;
        }

        /// <summary>
        /// Constructeur par recopie 
        /// </summary>
        /// <param name="e">l'entraîneur à recopier</param>
        public Entraineur(Entraineur e)
            : base(e.NumNational, e.NumLicence, e.Nom, e.Prenom, e.TypeLicence)
        {
            Diplome = e.Diplome;
            Fonction = e.Fonction;
            // The copy starts with an empty foul list and no expulsion, and LinkedPlayer refers to
            // the same Joueur object as the source.
            SetEquipe(e.Equipe);
            FautesEntraineur = new List<FauteEntraineurEventArgs>();
            IsAjoutPendantMatch = e.IsAjoutPendantMatch;
            LinkedPlayer = e.LinkedPlayer;
            _isSupprimable = true;
        }

        /// <summary>
        /// Player-coach: subscribes to the player's EvenementMembreEquipe so that the player's
        /// exits from the game are relayed to the coach through OnEvenementMembreEquipe.
        /// </summary>
        public Entraineur(Joueur j)
            :base(j.NumNational, j.NumLicence, j.Nom, j.Prenom, j.TypeLicence)
        {
            Fonction = TypeFonctionEntraineur.EntraineurJoueur;
            JoueurEnt = j;
            SetEquipe(j.Equipe);
            FautesEntraineur = new List<FauteEntraineurEventArgs>();
            _isSupprimable = true;
            IsAjoutPendantMatch = j.IsAjoutPendantMatch;
            j.EvenementMembreEquipe += OnEvenementMembreEquipe;
        }

        public Joueur JoueurEnt
        {
            get; private set;
        }

        /// <summary>
        /// Numéro de diplome
        /// </summary>
        public int Diplome
        {
            get;  set;
        }

        public Joueur LinkedPlayer { get; set; }
         
        public override string NomPCap
        {
            get
            {
                // The " (CAP)" suffix is added only when a linked player is set.
                return NomP + (LinkedPlayer != null ? " (CAP)" : "");
            }
        }

        /// <summary>
        /// Handlers are excluded from serialization along with the event's backing field.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<FauteEntraineurEventArgs> EvenementEntraineur;


        public SortieDeJeuEventArgs expulsion
        {
            get
            {
                return _expulsion;
            }
        }


        /// <summary>
        /// Fonction de l'éntraîneur
        /// </summary>
        public TypeFonctionEntraineur Fonction
        {
            get
            {
                return _fonction;
            }
            set
            {
                _fonction = value;
                OnPropertyChanged("Fonction");
            }
        }



        /// <summary>
        /// Fautes de l'entraineur
        /// </summary>
        public List<FauteEntraineurEventArgs> FautesEntraineur
        {
            get
            {
                if (_fautesEntraineur == null)
                {
                    _fautesEntraineur = new List<FauteEntraineurEventArgs>();
                }
                // Sorts in place by IdEvt on every read, so Last() in computeExpulsion and the
                // order in DetailsFautes follow event ids. An item added through this getter is
                // placed correctly on the next read.
                _fautesEntraineur.Sort(delegate (FauteEntraineurEventArgs x, FauteEntraineurEventArgs y) { return x.IdEvt - y.IdEvt; });
                return _fautesEntraineur;
            }
            private set
            {
                _fautesEntraineur = value;
            }
        }


        public override bool IsSupprimable
        {
            get
            {
                return _isSupprimable;
            }
        }

        /// <summary>
        /// Diplomes
        /// </summary>
        public Dictionary<int, KeyValuePair<string, string>> ListeDiplome
        {
            // Requires Equipe and its Rencontre to be set, otherwise the access fails.
            get { return Equipe.Rencontre.diplomes; }
        }

        /// <summary>
        /// retourne la liste des fautes de l'entraineur sous forme de string
        /// </summary>
        public string DetailsFautes
        {
            get
            {
                // Each foul is prepended, so the last foul in id order ends up first. For C (other
                // repair) then B (DeuxLFPlusPossession): " " then " C " for C, then "₂ C " and "
                // B₂ C " for B.
                string toret = string.Empty;
                foreach (FauteEntraineurEventArgs f in FautesEntraineur)
                {
                    if (f.Reparation == TypeReparationEntraineur.DeuxLFPlusPossession)
                    {
                        toret = toret.Insert(0, "₂");
                    }
                    else
                    {
                        toret = toret.Insert(0, " ");
                    }
                    toret = toret.Insert(0, " " + f.Type.ToString());
                }
                return toret;
            }
        }

        /// <summary>
        /// toString
        /// </summary>
        /// <returns>la chaine de l'objet</returns>
        public override string ToString()
        {
            return base.ToString() + "\nDiplome : " + Diplome;
        }


        /// <summary>
        /// Convertit le type enuméré la chaîne correspondante
        /// </summary>
        /// <param name="articleDefini">true pour un article défini</param>
        /// <param name="dbtPhrase">true si début de phrase</param>
        /// <returns>
        /// la chaîne du type d'entraineur
        /// </returns>
        public override string TypeLicencieToString(bool articleDefini, bool dbtPhrase, bool brief)
        {
            // For example, brief with EntraineurAdjoint gives "Ent. Adj." plus the team letter,
            // fully lowercased when dbtPhrase is false. The brief form falls back to "Ent." for an
            // unknown function, while the full form throws.
            string r = "";
            if (brief)
            {
                switch (this.Fonction)
                {
                    case TypeFonctionEntraineur.EntraineurPrincipal:
                        r += "Ent.";
                        break;
                    case TypeFonctionEntraineur.EntraineurAdjoint:
                        r += "Ent. Adj.";
                        break;
                    case TypeFonctionEntraineur.EntraineurJoueur:
                        r += "Ent. Cap.";
                        break;
                    default:
                        r += "Ent.";
                        break;
                }
                r += Equipe != null ? " " + Equipe.GetLettreEquipe().ToString() : "";
            }
            else
            {
                if (articleDefini)
                {
                    r += "L'entraîneur" + (Equipe != null ? " " + Equipe.GetLettreEquipe().ToString() : "");
                }
                else
                {
                    r += "Entraîneur" + (Equipe != null ? " " + Equipe.GetLettreEquipe().ToString() : "");
                }
                switch (this.Fonction)
                {
                    case TypeFonctionEntraineur.EntraineurPrincipal:
                        r += " principal";
                        break;
                    case TypeFonctionEntraineur.EntraineurAdjoint:
                        r += " adjoint";
                        break;
                    case TypeFonctionEntraineur.EntraineurJoueur:
                        r += " capitaine";
                        break;
                    default:
                        throw new Exception("Entraineur.TypeLicencieToString");
                }
            }
            if (!dbtPhrase)
            {
                // Lowercases the whole string, including the team letter.
                r = r.ToLower();
            }
            return r;
        }

        /// <summary>
        /// modifie les propriétés de l'objet à partir d'un autre objet avec les mêmes types
        /// </summary>
        /// <param name="j">l'objet avec les proprétés à jour</param>
        public void ModifierProprietes(Entraineur j)
        {
            // Copies identity, diploma, function and linked player only; team, licence type and
            // fouls are left unchanged, and setting Fonction raises a property change.
            Nom = j.Nom;
            Prenom = j.Prenom;
            NumNational = j.NumNational;
            NumLicence = j.NumLicence;
            Diplome = j.Diplome;
            Fonction = j.Fonction;
            LinkedPlayer = j.LinkedPlayer;
        }

        /// <summary>
        /// relaie les sorties de jeu du joueur associé à l'entraîneur
        /// </summary>
        /// <param name="sender">provenance de l'évènement</param>
        /// <param name="e">donnée associée</param>
        public void OnEvenementMembreEquipe(object sender, BaseEventArgs e)
        {
            // Only exits from the game are relayed; other events from the player are ignored.
            if (e is SortieDeJeuEventArgs)
                OnSortieJeuJoueurEnt(sender, e as SortieDeJeuEventArgs);
        }

        /// <summary>
        /// fonction s'exécutant lorsque l'entraîneur commet une faute
        /// </summary>
        /// <param name="t">type de la faute</param>
        /// <param name="r">type de la réparation</param>
        public virtual FauteEntraineurEventArgs EvtFauteEntraineur(TypeFauteEntraineur t, TypeReparationEntraineur r, MembreEquipe m)
        {
            // Once the coach has committed a foul, it can no longer be deleted.
            _isSupprimable = false;

            // Needs Equipe and Equipe.Rencontre to be set.
            FauteEntraineurEventArgs evtFE = new FauteEntraineurEventArgs(Equipe.Rencontre, Equipe, this, t, r, m);
            FautesEntraineur.Add(evtFE);

            // Listeners are notified before the expulsion is evaluated, so they see the foul
            // before any disqualification it causes.
            if (EvenementEntraineur != null)
                EvenementEntraineur(this, evtFE);
            applyExpulsion(evtFE);
            return evtFE;
        }

        public void applyExpulsion(FauteEntraineurEventArgs evtFE)
        {
            // Only one disqualification is recorded at a time.
            if (expulsion != null)
                return;

            // The combined rule with the linked player takes precedence over the coach's own foul
            // rules, and the disqualification is attributed to the current foul.
            if (isLinkedPlayerExpulsionCase())
            {
                EvtSortieDeJeu(new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, evtFE, true));
                return;
            }

            SortieDeJeuEventArgs sdj = computeExpulsion();
            if(sdj!=null)
                EvtSortieDeJeu(sdj);
        }
        
        /// <summary>
        /// Annule une faute de l'entraîneur et, si besoin, sa disqualification
        /// </summary>
        /// <param name="evtF">la faute annulée</param>
        private void DefaireEvtFauteEntraineur(FauteEntraineurEventArgs evtF)
        {
            // The foul is removed first so that the rules recomputed below see the list without
            // it.
            FautesEntraineur.Remove(evtF);

            if(_disqualificationEvent != null)
            {
                bool expulsionLinkedPlayerCase = false;
                SortieDeJeuEventArgs expulsionLinkedPlayer = null;
                if (LinkedPlayer != null)
                {
                    expulsionLinkedPlayerCase = isLinkedPlayerExpulsionCase();
                    expulsionLinkedPlayer = LinkedPlayer.computeDisqualification();
                }

                // The disqualification is cancelled only if the coach's own rules, the combined
                // rule and the linked player's own disqualification computation all no longer
                // apply.
                if (computeExpulsion() == null && !expulsionLinkedPlayerCase &&  expulsionLinkedPlayer == null)
                    _disqualificationEvent.AnnulerEvt(true);
            }
        }
        
        /// <summary>
        /// déclare pour l'entraîneur une sortie de jeu levée par le joueur associé
        /// </summary>
        /// <param name="sender">l'objet lanceur</param>
        /// <param name="e">les arguments</param>
        private void OnSortieJeuJoueurEnt(object sender, SortieDeJeuEventArgs e)
        {
            // Calls the base implementation, so the relayed exit is not forwarded back to the
            // player or the linked player and does not set _expulsion.
            base.EvtSortieDeJeu(new SortieDeJeuEventArgs(this, e));
        }

        public override void EvtSortieDeJeu(SortieDeJeuEventArgs evtSDJ)
        {
            // Any exit from the game locks the linked player and makes the coach non-deletable,
            // not only a disqualification.
            LinkedPlayerCanBeModified = false;
            _isSupprimable = false;
            if (evtSDJ.Type == TypeEvtSortieDeJeu.Disqualification)
            {
                _expulsion = evtSDJ;
            }

            if(Fonction == TypeFonctionEntraineur.EntraineurJoueur)
            {
                // The exit is forwarded to the underlying player only if that player has not
                // already been disqualified or eliminated. Unsubscribing first keeps any exit
                // event the player raises from being relayed back here.
                if(!JoueurEnt.IsDisqualifie && !JoueurEnt.IsElimine)
                {
                    JoueurEnt.EvenementMembreEquipe -= OnEvenementMembreEquipe;
                    JoueurEnt.EvtSortieDeJeu(new SortieDeJeuEventArgs(JoueurEnt, evtSDJ));
                }
            }
            
            base.EvtSortieDeJeu(evtSDJ);
            
            if(LinkedPlayer !=null)
            {
                // The linked player receives the exit only if not already expelled, and
                // ShowGDJoueur is passed on when it has a value.
                if (LinkedPlayer.Expulsion == null)
                {
                    if (evtSDJ.ShowGDJoueur.HasValue)
                        LinkedPlayer.EvtSortieDeJeu(new SortieDeJeuEventArgs(LinkedPlayer, evtSDJ, evtSDJ.ShowGDJoueur.Value));
                    else
                        LinkedPlayer.EvtSortieDeJeu(new SortieDeJeuEventArgs(LinkedPlayer, evtSDJ));
                }
            }
        }

        protected override void DefaireEvtSortieDeJeu(object sender, SortieDeJeuEventArgs evtSDJ)
        {
            // Reference comparison: only undoing the recorded disqualification itself clears it.
            if(evtSDJ == _expulsion)
            {
                _expulsion = null;
            }
            if (Fonction == TypeFonctionEntraineur.EntraineurJoueur)
            {
                // Removing and then adding leaves exactly one subscription, whether or not
                // EvtSortieDeJeu had unsubscribed earlier.
                JoueurEnt.EvenementMembreEquipe -= OnEvenementMembreEquipe;
                JoueurEnt.EvenementMembreEquipe += OnEvenementMembreEquipe;
            }
            base.DefaireEvtSortieDeJeu(sender, evtSDJ);
            if (LinkedPlayer != null)
            {
                // Undoing the coach's exit also cancels the linked player's expulsion.
                if (LinkedPlayer.Expulsion != null)
                    LinkedPlayer.Expulsion.AnnulerEvt(true);
            }
        }
        /// <summary>
        /// appelé lorsqu'un évènement est annulé
        /// </summary>
        /// <param name="sender">provenance de l'évènement</param>
        /// <param name="e">donnée associé</param>
        public override void OnEvenementHistoAnnule(object sender, BaseEventArgs e)
        {
            base.OnEvenementHistoAnnule(sender, e);
            // Only fouls belonging to this coach are undone here; other events are left to the
            // base handler.
            if (e is FauteEntraineurEventArgs && (e as FauteEntraineurEventArgs).Entraineur == this)
                DefaireEvtFauteEntraineur(e as FauteEntraineurEventArgs);
        }

        public bool isLinkedPlayerExpulsionCase()
        {
            if (LinkedPlayer == null)
                return false;

            // The linked player's T and U fouls are added to the coach's C fouls. One T plus one C
            // gives 2, so this case applies.
            int nbTJLinkedPlayer = LinkedPlayer.Stats.Fautes.Count(f=>f.Type == TypeFauteJoueur.T || f.Type == TypeFauteJoueur.U);
            int nbCEnt = FautesEntraineur.Count(f=>f.Type == TypeFauteEntraineur.C);

            if (nbTJLinkedPlayer + nbCEnt >= 2)
                return true;
            int nbLinkedPlayerFouteTechnique = LinkedPlayer.Stats.Fautes.Count;
            int nbEntraineurTechnique = FautesEntraineur.Count;
            return nbEntraineurTechnique>0 && nbLinkedPlayerFouteTechnique>0 && false;
        }

        public SortieDeJeuEventArgs computeExpulsion()
        {
            // Rules are checked in priority order, each attributed to the latest matching foul:
            // one D or F, then three B, then two C, then one C with two B, then any three fouls.
            // For B, B, C: B=2 and C=1 miss the earlier rules, and the C-plus-two-B rule returns a
            // disqualification on the C.
            List<FauteEntraineurEventArgs> TpourD = this.FautesEntraineur.FindAll(f => { return f.Type == TypeFauteEntraineur.D; });
            if (TpourD.Count >= 1)
            {
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, TpourD.Last(), false, true);
            }
            List<FauteEntraineurEventArgs> TpourF = this.FautesEntraineur.FindAll(f => { return f.Type == TypeFauteEntraineur.F; });
            if (TpourF.Count >= 1)
            {
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, TpourF.Last(), false, true);
            }

            List<FauteEntraineurEventArgs> TpourB = this.FautesEntraineur.FindAll(f => { return f.Type == TypeFauteEntraineur.B; });
            if (TpourB.Count >= 3)
            {
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, TpourB.Last(), true);
            }
            
            List<FauteEntraineurEventArgs> TpourC = this.FautesEntraineur.FindAll(f => { return f.Type == TypeFauteEntraineur.C; });
            if (TpourC.Count >= 2)
            {
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, TpourC.Last(), true);
            }

            // Here C is exactly 1 and B is at most 2, so this rule catches one C with exactly two
            // B.
            if (TpourC.Count >= 1 && TpourB.Count >= 2)
            {
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, TpourC.Last(), true);
            }

            // A catch-all rule for any three fouls that matched none of the rules above.
            if (FautesEntraineur.Count >= 3)
            {
                return new SortieDeJeuEventArgs(TypeEvtSortieDeJeu.Disqualification, FautesEntraineur.Last());
            }

            return null;
        }



        #region validation
        /// <summary>
        /// No property names are listed, so IsValide checks nothing here and relies on
        /// base.IsValide.
        /// </summary>
        static readonly string[] ProprietesAValider = { };

        /// <summary>
        /// retourne une message d'erreur concernant la propriété passée en paramètre
        /// </summary>
        protected override string GetErreurValidation(string nomPropriete)
        {
            // Diplome is validated here; every other property is delegated to the base class.
            if (nomPropriete == "Diplome")
                return ValiderDiplome();
            return base.GetErreurValidation(nomPropriete);
        }

        /// <summary>
        /// retoune une chaîne si le diplome n'est pas valide
        /// </summary>
        /// <returns>la chaine si erreur sinon null</returns>
        private string ValiderDiplome()
        {
            return null;
        }

        /// <summary>
        /// No object-level message is reported; errors come only per property through the indexer.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Data binding queries this indexer with a property name, and it returns null when there
        /// is no error.
        /// </summary>
        string IDataErrorInfo.this[string nomPropriete]
        {
            get
            {
                return GetErreurValidation(nomPropriete);
            }
        }

        public override bool IsValide
        {
            get
            {
                foreach (string s in ProprietesAValider)
                {
                    if (GetErreurValidation(s) != null)
                        return false;
                }
                return base.IsValide;
            }
        }
        #endregion

    }
}
