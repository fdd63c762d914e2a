/*
 * Presents one team of a match to the view. It wraps the team model and the match, turns the
 * team's players and coaches into Membres, and shows the match history as events filtered to this
 * team. Model property changes are relayed as its own notifications. Each stats change refreshes
 * every property and drives the team-foul warning through WaitStart and CptFteEquipeSature. When
 * the match picks the other bench configuration, InverseEquipe detaches from the current team,
 * switches to the other team, rebuilds members (and events when this instance built them) and
 * re-raises every property.
 */
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.View;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Basket2.ViewModel
{
    internal class EquipeViewModel : ViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Team currently shown. InverseEquipe replaces it with the other team of _rencontre, so
        /// handlers must be detached from the old instance before reassigning.
        /// </summary>
        protected Equipe _equipe;
        protected Rencontre _rencontre;
        /// <summary>
        /// True only while CreerMembreEquipe is filling Membres.
        /// </summary>
        protected bool _loadingMembre;
        /// <summary>
        /// Set by CreerEvenements when this instance owns its event collection. InverseEquipe then
        /// rebuilds the events; otherwise it only refreshes the shared collection.
        /// </summary>
        protected bool _resetEvenement;
        /// <summary>
        /// Backing field of WaitStart. It is set when the team is one foul below the period limit
        /// and cleared when the match raises DecChronoOn or EtatChronoOn.
        /// </summary>
        protected bool _waitStart;           
        /// <summary>
        /// Latched result of CptFteEquipeSature, kept between reads so that, once on, the flag
        /// survives WaitStart being armed again.
        /// </summary>
        private bool _cptFteEquipeSature;
        /// <summary>
        /// Points of the free throw being entered, added on top of the stats score in Score.
        /// </summary>
        protected int _lfScore;                

        /// <summary>
        /// Constructeur EquipeViewModel.
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="rencontre"></param>
        public EquipeViewModel(Basket2.Model.Equipe equipe, Basket2.Model.Rencontre rencontre)
        {
            _rencontre                                  = rencontre;
            _rencontre.ChoixAutreConfigBancEquipe       += InversionBancEquipe;
            _equipe                                     = equipe;
            _equipe.PropertyChanged                     += _equipe_PropertyChanged;
            // This overload owns its event list: CreerEvenements builds Evenements from the match
            // history and sets _resetEvenement.
            CreerEvenements();
            CreerMembreEquipe();

            // Any change to DecChronoOn or EtatChronoOn clears WaitStart, which makes
            // CptFteEquipeSature be re-read.
            _rencontre.PropertyChanged += (x,y) => {
                if (y.PropertyName == "DecChronoOn" || y.PropertyName == "EtatChronoOn")
                {
                    WaitStart = false;
                }
            };
            // Attached after Membres and the event views exist, because AllPropertiesChanged
            // re-raises every property, including ones that read Membres.
            _equipe.Stats.PropertiesChanged             += AllPropertiesChanged;
        }

        /// <summary>
        /// Relays each model change under the same name, so a model property only reaches bindings
        /// if this class has a property with that exact name.
        /// </summary>
        void _equipe_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
        
        /// <summary>
        /// Raised by the match when the other bench configuration is chosen; this instance then
        /// shows the other team.
        /// </summary>
        private void InversionBancEquipe(object sender, EventArgs e)
        {
            InverseEquipe();
        }

        /// <summary>
        /// Constructeur DE EquipeViewModel.
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="rencontre"></param>
        /// <param name="evenements"></param>
        public EquipeViewModel(Basket2.Model.Equipe equipe, Basket2.Model.Rencontre rencontre, UpdateObservableCollection<EvenementViewModel> evenements)
        {
            _rencontre                                  = rencontre;
            _rencontre.ChoixAutreConfigBancEquipe       += InversionBancEquipe;
            _equipe                                     = equipe;
            // The caller's collection is shared and CreerEvenements is not called. So no history
            // handlers are attached, _resetEvenement stays false, and EquipeEvenementsRecents is
            // not created by this overload.
            Evenements                                  = evenements;
            _equipe.PropertyChanged                     += _equipe_PropertyChanged;           

            // Team-scoped view over the shared events, filtered by EquipeEvenement_Filter and
            // sorted newest first by descending ID.
            EquipeEvenements                            = new EquipeCollectionViewSource();
            EquipeEvenements.Equipe                     = Equipe;

            EquipeEvenements.Source                     = evenements;
            EquipeEvenements.Filter                     += EquipeEvenement_Filter;
            EquipeEvenements.SortDescriptions.Add(new SortDescription("ID", ListSortDirection.Descending));

            CreerMembreEquipe();

            _equipe.Stats.PropertiesChanged             += AllPropertiesChanged;
        }

        /// <summary>
        /// Création et abonnement des évènements équipes pour récupérer les modifications 
        /// apportées Joueurs et/ou Entraineurs.
        /// </summary>
        private void CreerMembreEquipe()
        {
            // The flag brackets the whole rebuild of Membres below.
            _loadingMembre  = true;

            // Attached to the current _equipe. InverseEquipe detaches them before switching teams
            // and then calls this method again.
            _equipe.JoueurAddedToEquipe         += OnJoueurAdded;
            _equipe.JoueurRemovedFromEquipe     += OnJoueurDeleted;

            _equipe.EntraineurAddedToEquipe     += OnEntraineurAdded;
            _equipe.EntraineurRemovedFromEquipe += OnEntraineurDeleted;

            // Wrappers are built before Membres is replaced, and players are added before coaches.
            var entraineurVMs                   = _equipe.Entraineurs.Select(entrain => new MembreEquipeViewModel(entrain)).ToList();
            var joueurVMs                       = _equipe.Joueurs.Select(joueur => new MembreEquipeViewModel(joueur)).ToList();
            Membres                             = new UpdateObservableCollection<MembreEquipeViewModel>();
            // Attached before filling, so each member added below gets its RequestDelete
            // subscription through OnMembreEquipeChanged.
            Membres.CollectionChanged           += OnMembreEquipeChanged;

            foreach (MembreEquipeViewModel j in joueurVMs) Membres.Add(j);
            foreach (MembreEquipeViewModel e in entraineurVMs) Membres.Add(e);

            OnPropertyChanged("Membres");

            _loadingMembre  = false;

            // Registered on every call, including each InverseEquipe; Desinscrire removes it.
            Mediator.Instance.Register(Properties.Strings.UpdateDataList, MembreUpdate);
        }

        /// <summary>
        /// Evènement updateData pour récupérer la dernière liste des personnes utilisées pour les licenciés.
        /// </summary>
        /// <param name="param"></param>
        private void MembreUpdate(object param)
        {
            // Refreshes the member collection in place when the Mediator broadcasts
            // UpdateDataList.
            Membres.UpdateData();
        }

        /// <summary>
        /// Retire les abonnements au Mediator, quand la rencontre est remplacée.
        /// </summary>
        public virtual void Desinscrire()
        {
            // Undoes the Mediator registration made by CreerMembreEquipe.
            Mediator.Instance.Unregister(Properties.Strings.UpdateDataList, MembreUpdate);
        }

        /// <summary>
        /// Création et abonnement aux évènements des ViewModel d'équipe.
        /// </summary>
        private void CreerEvenements()
        {
            _resetEvenement = true;

            // These handlers keep Evenements in step with the match history after the initial
            // snapshot below.
            _rencontre.Historique.EvenementAddedToHistorique    += OnEvenementAdded;
            _rencontre.Historique.EvenementRemovedFromHistorique += OnEvenementRemoved;
            var EvenementVMs                                    = _rencontre.Historique.Evenements
                                                                    .Select(evenement => new EvenementViewModel(evenement)).ToList();

            Evenements                              = new UpdateObservableCollection<EvenementViewModel>();
            // Attached before the snapshot is added, so the overridable OnEvenementsChanged also
            // receives the initial items.
            Evenements.CollectionChanged            += OnEvenementsChanged;
            EquipeEvenements                        = new EquipeCollectionViewSource();
            EquipeEvenements.Equipe                 = Equipe;
            // The view source is wired before filling, so filter and sort apply to each item as it
            // arrives.
            EquipeEvenements.Source                 = Evenements;

            EquipeEvenements.Filter += EquipeEvenement_Filter;
            EquipeEvenements.SortDescriptions.Add(new SortDescription("ID", ListSortDirection.Descending));

            foreach (EvenementViewModel e in EvenementVMs) Evenements.Add(e);

            EquipeEvenementsRecents                 = new EquipeCollectionViewSource();
            EquipeEvenementsRecents.Equipe          = Equipe;
            // Recent list: this team's events in reverse order, keeping at most 10. For example,
            // with 25 matching events only the last 10 added are kept, newest first. It is
            // reassigned after each add or removal to refresh it.
            EquipeEvenementsRecents.Source          = Evenements.Where(evtVM => evtVM.Equipe == Equipe).Reverse().Take(10);
            EquipeEvenementsRecents.SortDescriptions.Add(new SortDescription("ID", ListSortDirection.Descending));

            OnPropertyChanged("Evenements");
        }

        public bool Enabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Actualisation de toutes les propriétés
        /// </summary>
        private void AllPropertiesChanged(object sender, EventArgs e)
        {
            // Picks the team-foul limit for the current period: first half, second half, and any
            // other period uses the overtime rules.
            int nbFteMax;
            if (_rencontre.Periode.IsPremiereMiTemps) nbFteMax = (int)_rencontre.Reglement.regles.phases.premiereMT.fautesEquipe;
            else if (_rencontre.Periode.IsDeuxiemeMiTemps) nbFteMax = (int)_rencontre.Reglement.regles.phases.secondeMT.fautesEquipe;
            else nbFteMax = (int)_rencontre.Reglement.regles.phases.prolongations.fautesEquipe;

            // Exactly one foul below the limit arms WaitStart. For example, with a limit of 4 the
            // third team foul sets it, and a fourth foul leaves it untouched.
            if (_equipe.Stats.NbFteEquipe == (nbFteMax - 1))
            {
                WaitStart = true;
            }
                        
            // Raises PropertyChanged for each property TypeDescriptor reports, using DisplayName,
            // which is the property name unless a DisplayName attribute is applied.
            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(this))
            {
                OnPropertyChanged(descriptor.DisplayName);
            }
        }

        /// <summary>
        /// Choix inversion de l'ordre des équipes A et B.
        /// </summary>
        protected virtual void InverseEquipe()
        {
            // Detach from the current team before reassigning _equipe, so the old team's events
            // stop updating this instance.
            _equipe.JoueurAddedToEquipe         -= OnJoueurAdded;
            _equipe.JoueurRemovedFromEquipe     -= OnJoueurDeleted;
            _equipe.EntraineurAddedToEquipe     -= OnEntraineurAdded;
            _equipe.EntraineurRemovedFromEquipe -= OnEntraineurDeleted;

            // For an instance built with a shared collection this handler was never attached, and
            // removing it does nothing.
            _rencontre.Historique.EvenementAddedToHistorique    -= OnEvenementAdded;
            _equipe.Stats.PropertiesChanged                     -= AllPropertiesChanged;
            _equipe.PropertyChanged                             -= _equipe_PropertyChanged;

            // Swaps to the other team of the match; if _equipe is neither EquipeA nor EquipeB it
            // stays unchanged.
            if (_equipe == _rencontre.EquipeA)
            {
                _equipe = _rencontre.EquipeB;
            }
            else if ( _equipe == _rencontre.EquipeB)
            {
                _equipe = _rencontre.EquipeA;
            }

            // Rebuilds Membres for the new team and registers again with the Mediator.
            CreerMembreEquipe();

            // When this instance owns its events, they are rebuilt so the filters and the recent
            // list compare against the new team. A shared collection is only refreshed.
            if (_resetEvenement)
            {
                CreerEvenements();
            }
            else
            {
                Evenements.UpdateData();
            }
                                    
            _equipe.Stats.PropertiesChanged         += AllPropertiesChanged;
            _equipe.PropertyChanged                 += _equipe_PropertyChanged;

            // Every property is re-raised because each value now comes from a different team.
            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(this))
            {
                OnPropertyChanged(descriptor.DisplayName);
            }
        }

        /// <summary>
        /// Récupération de la liste des évènements de l'équipe.
        /// </summary>
        public UpdateObservableCollection<EvenementViewModel> Evenements { get; private set; }

        /// <summary>
        /// Récupération de la liste des membres de l'équipe.
        /// </summary>
        public UpdateObservableCollection<MembreEquipeViewModel> Membres { get; private set; }

        /// <summary>
        /// Récupération d'un membre d'équipe sélectionné.
        /// </summary>
        public MembreEquipeViewModel MembreEquipeSelected
        {
            get
            {
                // Returns the first member flagged IsSelected, or null if none is.
                return Membres.FirstOrDefault(membreVM => membreVM.IsSelected);
            }
        }

        /// <summary>
        /// EquipeEvenement.
        /// </summary>
        public EquipeCollectionViewSource EquipeEvenements { get; private set; }

        /// <summary>
        /// EquipeEvenementRecents.
        /// </summary>
        public EquipeCollectionViewSource EquipeEvenementsRecents { get; private set; }        

        /// <summary>
        /// While true, CptFteEquipeSature stays off unless it was already latched on. The setter
        /// notifies only on a real change, and it raises CptFteEquipeSature, not WaitStart.
        /// </summary>
        public bool WaitStart
        {
            get
            {
                return _waitStart;
            }
            set
            {
                if(value != _waitStart)
                {
                    _waitStart = value;
                    OnPropertyChanged("CptFteEquipeSature");
                }
            }
        }

        /// <summary>
        /// Equipe.
        /// </summary>
        public EquipeAB Equipe
        {
            // Team letter from the model, compared against events in the filters and used to route
            // colour messages.
            get { return _equipe.LettreEquipe; }
        }

        /// <summary>
        /// Letre équipe.
        /// </summary>
        public char LettreEquipe
        {
            get { return _equipe.GetLettreEquipe(); }
        }

        /// <summary>
        /// Nom de l'équipe à afficher.
        /// </summary>
        public string Nom
        {
            get
            {
                // Returns the name without diacritics and in upper case, or null when the model
                // name is null; the setter stores the raw value.
                if (_equipe.Nom != null)
                {
                    return Utils.RemoveDiacritics(_equipe.Nom).ToUpper();
                }

                return null;
            }

            set
            {
                _equipe.Nom = value;
                OnPropertyChanged("Nom");
            }
        }

        /// <summary>
        /// Numéro Informatique de l'équipe.
        /// </summary>
        public string NumInformatique
        {
            get
            {
                return _equipe.NumInformatique;
            }

            set
            {
                _equipe.NumInformatique = value;
                OnPropertyChanged("NumInformatique");
            }
        }

        /// <summary>
        /// Couleur du maillot de l'équipe.
        /// </summary>
        public Couleur CouleurMaillot
        {
            get
            {
                return _equipe.CouleurMaillot;
            }

            set
            {
                _equipe.CouleurMaillot = value;

                // Broadcasts the new colour on this team's channel; a team that is neither A nor B
                // sends nothing.
                if(Equipe == EquipeAB.EquipeA)
                {
                    Mediator.Instance.SendMessage(Properties.Strings.ChangeColorEquipeA, value);
                }
                else if (Equipe == EquipeAB.EquipeB)
                {
                    Mediator.Instance.SendMessage(Properties.Strings.ChangeColorEquipeB, value);
                }

                OnPropertyChanged("CouleurMaillot");
            }
        }

        /// <summary>
        /// Fixed list of the twelve selectable shirt colours, in this order.
        /// </summary>
        public IEnumerable<Couleur> CouleurMaillotValues
        {
            get
            {
                yield return Couleur.Blanc;
                yield return Couleur.Bleu;
                yield return Couleur.Gris;
                yield return Couleur.Jaune;
                yield return Couleur.Marron;
                yield return Couleur.Noir;
                yield return Couleur.Orange;
                yield return Couleur.Rose;
                yield return Couleur.Rouge;
                yield return Couleur.Turquoise;
                yield return Couleur.Vert;
                yield return Couleur.Violet;                
            }
        }

        /// <summary>
        /// Handicap à attribuer.
        /// </summary>
        public int Handicap
        {
            get
            {
                return _equipe.Handicap;
            }

            set
            {
                if (value != _equipe.Handicap)
                {
                    // The old handicap is swapped out of the score for the new one before it is
                    // stored. For example, score 50 with handicap 5 changed to 8 gives 50 - 5 + 8
                    // = 53.
                    _equipe.Stats.SetScore(_equipe.Stats.Score - _equipe.Handicap + value);

                    _equipe.Handicap = value;
                    OnPropertyChanged("Handicap");

                    // Logs the change through the team model, quoting the handicap just stored.
                    _equipe.EvtModifierMembreEquipe("Handicap bénéficiant à l'équipe " + _equipe.GetLettreEquipe() + " : " + _equipe.Handicap);
                }
            }
        }

        /// <summary>
        /// Abrège de l'équipe.
        /// </summary>
        public string Abrege
        {
            get
            {
                return _equipe.Abrege;
            }

            set
            {
                _equipe.Abrege = value;
                OnPropertyChanged("Abrege");
            }
        }

        /// <summary>
        /// Règlement de l'équipe.
        /// </summary>
        public Import.Model.Reglement Reglement
        {
            get
            {
                return _equipe.Reglement;
            }

            set
            {
                // Same reference: no assignment and no notification.
                if (value == _equipe.Reglement) return;

                _equipe.Reglement = value;
                OnPropertyChanged("Reglement");
            }
        }

        /// <summary>
        /// Rencontre de l'équipe.
        /// </summary>
        public Basket2.Model.Rencontre Rencontre
        {
            get
            {
                return _rencontre;
            }
        }

        /// <summary>
        /// Activation de la combobox du règlement.
        /// </summary>
        public bool ComboBoxReglementEnabled
        {
            get
            {
                return _rencontre.ChoixReglementEquipeEnabled;
            }
        }

        /// <summary>
        /// Score de l'équipe.
        /// </summary>
        public int Score
        {
            get
            {
                // The shown score includes the free-throw points being entered; for example, stats
                // score 40 with LFScore 2 shows 42.
                return _equipe.Stats.Score + _lfScore;
            }
        }

        /// <summary>
        /// Score du lancer franc en cours.
        /// </summary>
        public int LFScore
        {
            get
            {
                return _lfScore;
            }

            set
            {
                // Notifies even when the value is unchanged, and also raises Score because Score
                // depends on it.
                _lfScore = value;
                OnPropertyChanged("LFScore");
                OnPropertyChanged("Score");
            }
        }

        /// <summary>
        /// Nombre de fautes d'équipe par rapport au réglement en cours
        /// </summary>
        public string FauteEquipe
        {
            get
            {
                // Foul limits come from the match rules; NbTempsMort reads the team's own rules
                // instead.
                int nbFteMax;
                if (_rencontre.Periode.IsPremiereMiTemps) nbFteMax = (int)_rencontre.Reglement.regles.phases.premiereMT.fautesEquipe;
                else if (_rencontre.Periode.IsDeuxiemeMiTemps) nbFteMax = (int)_rencontre.Reglement.regles.phases.secondeMT.fautesEquipe;
                else nbFteMax = (int)_rencontre.Reglement.regles.phases.prolongations.fautesEquipe;

                int nbFte = _equipe.Stats.NbFteEquipe;

                // Caps the displayed count at the period limit; for example, with a limit of 4,
                // six fouls show 4 and two fouls show 2.
                if (nbFte >= nbFteMax)
                {
                    return nbFteMax.ToString();
                }

                return nbFte.ToString();
            }
        }

        public bool CptFteEquipeSature
        {
            get
            {
                int nbFteMax;
                if (_rencontre.Periode.IsPremiereMiTemps) nbFteMax = (int)_rencontre.Reglement.regles.phases.premiereMT.fautesEquipe;
                else if (_rencontre.Periode.IsDeuxiemeMiTemps) nbFteMax = (int)_rencontre.Reglement.regles.phases.secondeMT.fautesEquipe;
                else nbFteMax = (int)_rencontre.Reglement.regles.phases.prolongations.fautesEquipe;

                // Reading updates the latch: the result is true only when fouls reach limit minus
                // one and WaitStart is false or the flag was already true. For example, with limit
                // 4 and 3 fouls it reads false while WaitStart is armed. Once the clock clears
                // WaitStart it reads true, and stays true if WaitStart is armed again.
                _cptFteEquipeSature = (_equipe.Stats.NbFteEquipe >= (nbFteMax - 1)) && (!WaitStart || _cptFteEquipeSature);

                return _cptFteEquipeSature;
            }
        }

        /// <summary>
        /// Nombre de temps mort demandé par l'équipe et par rapport au règlement.
        /// </summary>
        public string NbTempsMort
        {
            get
            {
                string result;

                // Builds "used/allowed" for the current period; for example, 1 timeout used of 2
                // allowed gives "1/2". Outside the three period kinds only the count and slash are
                // returned.
                result = _equipe.Stats.NbTempsMort.ToString() + "/";

                if (_rencontre.Periode.IsPremiereMiTemps)
                {
                    result += _equipe.Reglement.regles.phases.premiereMT.nbTpsMorts;
                }
                else if (_rencontre.Periode.IsDeuxiemeMiTemps)
                {
                    result += _equipe.Reglement.regles.phases.secondeMT.nbTpsMorts;
                }
                else if (_rencontre.Periode.IsProlongation)
                {
                    result += _equipe.Reglement.regles.phases.prolongations.nbTpsMorts;
                }

                return result;
            }
        }

        #region Evènements équipes.       
        private void OnJoueurAdded(object sender, LicencieEventArgs<Model.Licencies.Joueur> e)
        {
            // OnMembreEquipeChanged then subscribes the new wrapper's RequestDelete.
            MembreEquipeViewModel membreVM = new MembreEquipeViewModel(e.Licencie);
            Membres.Add(membreVM);
        }

        private void OnJoueurDeleted(object sender, LicencieEventArgs<Model.Licencies.Joueur> e)
        {
            // Removal passes a newly built wrapper, so it depends on how MembreEquipeViewModel
            // defines equality with the entry already in Membres.
            MembreEquipeViewModel memberVM = new MembreEquipeViewModel(e.Licencie);
            Membres.Remove(memberVM);
        }

        private void OnSelectionEntreesJeuChanged()
        {
            // Raised only when there is at least one subscriber.
            if(SelectionEntreesJeuChanged != null)
            {
                SelectionEntreesJeuChanged.Invoke();
            }
        }

        public virtual void OnJoueursChanged(object sender, NotifyCollectionChangedEventArgs e)
        { }

        public event Action SelectionEntreesJeuChanged;

        private void OnEvenementAdded(object sender, BaseEventArgs e)
        {
            // Synchronous Dispatcher.Invoke, so the bound collection changes on the UI
            // dispatcher's thread, whatever thread raised the history event.
            Application.Current.Dispatcher.Invoke(new Action<BaseEventArgs>(AddEventToHistoEquipeList), e);
        }

        private void AddEventToHistoEquipeList(BaseEventArgs e)
        {
            EvenementViewModel EvenementVM = new EvenementViewModel(e);
            Evenements.Add(EvenementVM);
            // A fresh query is assigned so the recent view picks up the new item.
            EquipeEvenementsRecents.Source = Evenements.Where(evtVM => evtVM.Equipe == Equipe).Reverse().Take(10);
        }

        private void OnEvenementRemoved(object sender, BaseEventArgs e)
        {
            // The removed event is not looked up: both collections are refreshed in place and the
            // recent list is rebuilt.
            Evenements.UpdateData();
            Membres.UpdateData();

            EquipeEvenementsRecents.Source = Evenements.Where(evtVM => evtVM.Equipe == Equipe).Reverse().Take(10);
        }

        public virtual void OnEvenementsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Affichage des évènements concernant l'équipe.
        /// </summary>
        private void EquipeEvenement_Filter(object sender, System.Windows.Data.FilterEventArgs e)
        {
            // Items that are not EvenementViewModel keep Accepted at its default of true; other
            // items are accepted only when their team matches Equipe.
            var evenement = e.Item as EvenementViewModel;

            if (evenement != null)
            {
                if (evenement.Equipe == Equipe)
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }
        #endregion

        #region Evènements entraineur.        
        private void OnEntraineurAdded(object sender, LicencieEventArgs<Model.Licencies.Entraineur> e)
        {
            MembreEquipeViewModel membreVM = new MembreEquipeViewModel(e.Licencie);
            Membres.Add(membreVM);
        }

        private void OnEntraineurDeleted(object sender, LicencieEventArgs<Model.Licencies.Entraineur> e)
        {
            MembreEquipeViewModel memberVM = new MembreEquipeViewModel(e.Licencie);
            Membres.Remove(memberVM);
        }        
        #endregion

        /// <summary>
        /// Keeps RequestDelete subscriptions in step with Membres: added members are subscribed and
        /// removed ones unsubscribed. Notifications without NewItems or OldItems change nothing.
        /// </summary>
        public void OnMembreEquipeChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //Abonnement aux évènements de la suppression d'entrée équipe
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (MembreEquipeViewModel item in e.NewItems)
                {
                    item.RequestDelete += OnMembreEquipeRequestDelete;
                }
            }
            //Désabonnement aux évènements de la suppression d'entrée équipe
            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (MembreEquipeViewModel item in e.OldItems)
                {
                    item.RequestDelete -= OnMembreEquipeRequestDelete;
                }
            }
        }

        private void OnMembreEquipeRequestDelete(object sender, EventArgs e)
        {
            // Does not touch Membres: it forwards the deletion to the team model by member type.
            // Membres entries are removed only in the team's removal handlers above.
            MembreEquipeViewModel memberVM = sender as MembreEquipeViewModel;

            if (memberVM.Membre is Joueur)
            {
                _equipe.EvtSuppressionJoueur(memberVM.Membre as Joueur);
            }
            else if (memberVM.Membre is Entraineur)
            {
                _equipe.EvtSuppressionEntraineur(memberVM.Membre as Entraineur);
            }           
        }

        /// <summary>
        /// Evenement déclenché par la modification du championnat dans le menu général.
        /// </summary>
        public void OnCategorieChampionnatChanged()
        {
            // The championship change can affect whether the rules combo is enabled, so that is
            // re-read first.
            OnPropertyChanged("ComboBoxReglementEnabled");
            OnChampionnatChanged();
        }

        public void OnChampionnatChanged()
        {
        }

        //IDataErrorInfo Member
        #region IDataErrorInfo Member     

        string IDataErrorInfo.this[string propertyName]
        {
            // Validation comes from the team model; the cast throws InvalidCastException if the
            // model does not implement IDataErrorInfo.
            get { return ((IDataErrorInfo)_equipe)[propertyName]; }
        }

        string IDataErrorInfo.Error
        {
            get { return ((IDataErrorInfo)_equipe).Error; }
        }

        #endregion //IDataErrorInfo Member       
    }    
}
