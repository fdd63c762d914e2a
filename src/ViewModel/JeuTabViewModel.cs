/*
 * Drives the live game-entry tab by turning court clicks and command buttons into input sequences.
 * The user picks an action (shot, free throw, foul, disqualification, captain or coach
 * designation), both team view models switch into a selection mode, and the chosen member is
 * passed back to a Saisie method that opens or retargets an editor view model. The four editors
 * (player foul, coach foul, new shot, modified shot) are mutually exclusive, and the court is
 * shown only while none is open. CancelSeq is the common reset: it is handed to the child view
 * models, reached through Mediator messages, and it can chain into free-throw entry when a pending
 * foul awarded free throws. Rencontre events keep the last-shot marker and the attack direction in
 * sync, and RelayCommand wraps the delegates as WPF commands.
 */
using System;
using System.Linq;
using Basket2.Model;
using System.ComponentModel;
using Basket2.Model.Licencies;
using System.Windows.Input;
using Basket2.Model.Evenements;
using System.Windows;
using Basket2.Biblio;
using Basket2.View;

namespace Basket2.ViewModel
{
    /// <summary>
    /// The two team view models live in base-class fields and are cast to EquipeJeuTabViewModel
    /// wherever team-specific calls are made, so both must stay of that type.
    /// </summary>
    class JeuTabViewModel : TabViewModel<GeneralJeuTabViewModel>
    {
        /// <summary>
        /// h and l only feed the free-throw coordinates built in SaisieLf. cy is h / 2 = 230, and
        /// right-side X values are mirrored as l minus the left value, e.g. 850 - 188 = 662 and 850
        /// - 47 = 803.
        /// </summary>
        private const int h = 460;
        private const int l = 850;
        private const int cx = 47;
        private const int cy = h / 2;
        private const int lLancerFranc = 188;

        /// <summary>
        /// Latest player foul reported by the Rencontre. Tir and SaisieLf clear it; LF, SaisieLf
        /// and CancelSeq read it.
        /// </summary>
        private Model.Evenements.FauteJoueurEventArgs _lastFault;

        private MembreEquipeViewModel _membreSelected;
        private RelayCommand _tirCommand;
        private RelayCommand _fauteCommand;
        private RelayCommand _lFCommand;
        private RelayCommand _tempsMortCommand;
        private RelayCommand _disqualificationCommand;
        private RelayCommand _designerCapitaineCommand;
        private RelayCommand _designerEntraineurCommand;
        
        //===================
        private Position _derTirPos;
        /// <summary>
        /// Together with _derTirPos, this holds the endpoints of the last-shot marker; the
        /// DernierTir and DernierTirCible getters hide both whenever _derTirType is None.
        /// </summary>
        private Position _derTirCible;
        /// <summary>
        /// None, Marquage (set by Tir while the shooter is still to be chosen), Reussi or Manque;
        /// Marquage is the only value CancelSeq clears.
        /// </summary>
        private TypeTir _derTirType;

        //===================
        private Basket2.View.Notification _notification;
        private RelayCommand _cancelSeqCommand;

        //===================
        private bool _fauteEntraineurControlVisible;
        /// <summary>
        /// Exclusive with _fauteEntraineurControlVisible: each setter clears the other flag when
        /// set to true.
        /// </summary>
        private bool _LfControlVisible;
        /// <summary>
        /// The four editor fields below are mutually exclusive; their setters keep at most one of
        /// them non-null.
        /// </summary>
        private FautesJoueurViewModel _fauteJoueurViewModel;
        private FautesEntraineurViewModel _fauteEntraineurViewModel;
        private NouveauTirViewModel _validationTirViewModel;
        private ModifierTirViewModel _modifierTirViewModel;

        //=================== PROPERTIES ===================
        public FautesJoueurViewModel FauteJoueurViewModel
        {
            get{ return _fauteJoueurViewModel; }
            set
            {
                // The equality guard ends the chain. Assigning a non-null editor nulls the other
                // three, and those null assignments only raise notifications, so no setter
                // recurses more than one level.
                if(_fauteJoueurViewModel != value)
                {
                    _fauteJoueurViewModel = value;
                    if(value != null)
                    {
                        FauteEntraineurViewModel = null;
                        ValidationTirViewModel = null;
                        ModifierTirViewModel = null;
                    }
                    OnPropertyChanged("FauteJoueurViewModel");
                    // TerrainControlVisible is computed from the four editor fields, so every
                    // editor setter raises it by name.
                    OnPropertyChanged("TerrainControlVisible");
                }
            }
        }

        public FautesEntraineurViewModel FauteEntraineurViewModel
        {
            get { return _fauteEntraineurViewModel; }
            set
            {
                if(_fauteEntraineurViewModel != value)
                {
                    _fauteEntraineurViewModel = value;
                    if (value != null)
                    {
                        FauteJoueurViewModel = null;
                        ValidationTirViewModel = null;
                        ModifierTirViewModel = null;
                    }
                    OnPropertyChanged("FauteEntraineurViewModel");
                    OnPropertyChanged("TerrainControlVisible");
                }
            }
        }

        public NouveauTirViewModel ValidationTirViewModel
        {
            get{ return _validationTirViewModel; }
            set
            {
                if(_validationTirViewModel != value)
                {
                    _validationTirViewModel = value;
                    if (value != null)
                    {
                        // Subscribing keeps the team LF scores in step with later edits of the
                        // shot entry, such as a change of player or points.
                        _validationTirViewModel.PropertyChanged += new PropertyChangedEventHandler(ValidationTirViewModel_PropertyChanged);
                        FauteJoueurViewModel = null;
                        FauteEntraineurViewModel = null;
                        ModifierTirViewModel = null;
                    }
                    // Runs on clearing as well, which resets both teams' LFScore to 0.
                    updateLFPoints();
                    OnPropertyChanged("ValidationTirViewModel");
                    OnPropertyChanged("TerrainControlVisible");
                }
            }
        }

        public ModifierTirViewModel ModifierTirViewModel
        {
            get { return _modifierTirViewModel; }
            set
            {
                if (_modifierTirViewModel != value)
                {
                    _modifierTirViewModel = value;
                    if (value != null)
                    {
                        FauteJoueurViewModel = null;
                        FauteEntraineurViewModel = null;
                        ValidationTirViewModel = null;
                    }
                    OnPropertyChanged("ModifierTirViewModel");
                    OnPropertyChanged("TerrainControlVisible");
                }
            }
        }

        public bool FauteEntraineurControlVisible
        {
            get { return _fauteEntraineurControlVisible; }
            set
            {
                _fauteEntraineurControlVisible = value;
                OnPropertyChanged("FauteEntraineurControlVisible");
                // Setting either flag to false leaves the other unchanged.
                if (value) LfControlVisible = false;
            }
        }

        public bool TerrainControlVisible
        {
            get
            {
                return _fauteJoueurViewModel == null 
                    && _fauteEntraineurViewModel == null
                    && _validationTirViewModel == null
                    && _modifierTirViewModel == null;
            }
        }

        public bool LfControlVisible
        {
            get
            {
                return _LfControlVisible;
            }
            set
            {
                _LfControlVisible = value;
                OnPropertyChanged("LfControlVisible");
                if (value) FauteEntraineurControlVisible = false;
            }
        }
        
        //=================== NOTIFICATION ===================

        public Basket2.View.Notification Notification
        {
            get { return _notification; }
            set 
            { 
                _notification = value;
                OnPropertyChanged("Notification");
            }
        }

        //===================
      
        public Position DernierTir
        {
            // Reads (0,0) while the type is None, so a stale stored position is hidden without
            // being overwritten; the setter never touches the type.
            get { return DernierTirType == TypeTir.None ? new Position(0,0) : _derTirPos; }
            set 
            {
                _derTirPos = value;
                OnPropertyChanged("DernierTir");
            }
        }

        public Position DernierTirCible
        {
            get { return DernierTirType == TypeTir.None ? new Position(0, 0) : _derTirCible; }
            set
            {
                _derTirCible = value;
                OnPropertyChanged("DernierTirCible");
            }
        }

        public TypeTir DernierTirType
        {
            get { return _derTirType; }
            set 
            { 
                _derTirType = value;
                OnPropertyChanged("DernierTirType");
            }
        }

        public Boolean EquipeA_SensAttaqueDroite
        {
            // Computed on every read. The constructor raises its notification on period changes
            // and on both configuration-switch events of the Rencontre.
            get { return _rencontre.EquipeA.SensAttaqueDroite(); }
        }

        public MembreEquipeViewModel MembreSelected
        {
            get
            {
                // A cached member that is no longer selected is dropped here, so the getter never
                // returns a deselected member.
                if (_membreSelected != null && !_membreSelected.IsSelected)
                    _membreSelected = null;
                return _membreSelected;
            }
        }

        //=================== COMMANDES ===================
        public ICommand TirCommand
        {
            get
            {
                // Each command is created on first access and the same instance is returned
                // afterward. Only TirCommand passes its parameter (the click point) through; the
                // others ignore it.
                if (_tirCommand == null)
                {
                    _tirCommand = new RelayCommand(
                        param => this.Tir(param),
                        param => this.CanTir
                    );
                }
                return _tirCommand;
            }
        }

        public ICommand LFCommand
        {
            get
            {
                if (_lFCommand == null)
                {
                    _lFCommand = new RelayCommand(
                        param => this.LF(),
                        param => this.CanLF
                    );
                }
                return _lFCommand;
            }
        }

        public ICommand FauteCommand
        {
            get
            {
                if (_fauteCommand == null)
                {
                    _fauteCommand = new RelayCommand(
                        param => this.Faute(),
                        param => this.CanFaute
                    );
                }
                return _fauteCommand;
            }
        }

        public ICommand TempsMortCommand
        {
            get
            {
                if (_tempsMortCommand == null)
                {
                    _tempsMortCommand = new RelayCommand(
                        param => this.TempsMort(),
                        param => this.CanTempsMort
                    );
                }
                return _tempsMortCommand;
            }
        }

        public ICommand DisqualificationCommand
        {
            get
            {
                if (_disqualificationCommand == null)
                {
                    _disqualificationCommand = new RelayCommand(
                        param => this.Disqualification(),
                        param => this.CanDisqualification
                    );
                }
                return _disqualificationCommand;
            }
        }

        public ICommand DesignerCapitaineCommand
        {
            get
            {
                if (_designerCapitaineCommand == null)
                {
                    _designerCapitaineCommand = new RelayCommand(
                        param => this.DesignerCapitaine(),
                        param => this.CanDesignerCapitaine
                    );
                }
                return _designerCapitaineCommand;
            }
        }

        public ICommand DesignerEntraineurCommand
        {
            get
            {
                if (_designerEntraineurCommand == null)
                {
                    _designerEntraineurCommand = new RelayCommand(
                        param => this.DesignerEntraineur(),
                        param => this.CanDesignerEntraineur
                    );
                }
                return _designerEntraineurCommand;
            }
        }

        public ICommand CancelSeqCommand
        {
            get
            {
                if (_cancelSeqCommand == null)
                {
                    _cancelSeqCommand = new RelayCommand(
                        param => this.CancelSeq(),
                        param => this.CanCancelSeq
                    );
                }
                return _cancelSeqCommand;
            }
        }

        public JeuTabViewModel(Model.Rencontre rencontre) : base(rencontre)
        {
            // Both team view models get a callback that wraps a text in a Notification on this
            // tab, plus CancelSeq, so they can reset the whole sequence rather than only their own
            // side.
            _equipe1ViewModel = new EquipeJeuTabViewModel(
                rencontre.EquipeA, 
                rencontre,
                (string s) => { Notification = new Basket2.View.Notification(s); },
                CancelSeq);
            _equipe2ViewModel = new EquipeJeuTabViewModel(
                rencontre.EquipeB,
                rencontre,
                (string s) => { Notification = new Basket2.View.Notification(s); },
                CancelSeq);

            // The general view model receives only the reset, not the notification callback.
            _generalViewModel = new GeneralJeuTabViewModel(
                rencontre, 
                CancelSeq);
            
            ((EquipeJeuTabViewModel)_equipe1ViewModel).SelectionEntreesJeuChanged += OnSelectionEntreesJeuChanged;
            ((EquipeJeuTabViewModel)_equipe2ViewModel).SelectionEntreesJeuChanged += OnSelectionEntreesJeuChanged;

            // Each player foul recorded on the Rencontre is kept so that the free-throw step that
            // follows can read its repair and team.
            _rencontre.NouvelleFauteJoueur += PrepareLF;
            _rencontre.PropertyChanged += _rencontre_PropertyChanged;
            
            rencontre.PeriodeChanged += delegate { OnPropertyChanged("EquipeA_SensAttaqueDroite"); };
            rencontre.ChoixAutreConfigBancEquipe += delegate { OnPropertyChanged("EquipeA_SensAttaqueDroite"); };
            // A new basket configuration also hides the last-shot marker, because DernierTirType
            // None makes DernierTir and DernierTirCible read (0,0).
            rencontre.ChoixAutreConfigPanierEquipe += delegate { DernierTirType = TypeTir.None; OnPropertyChanged("EquipeA_SensAttaqueDroite"); };

            // The field is assigned directly, so no notification is raised during construction.
            _derTirType = TypeTir.None;

            //==============Handlers===============
            Mediator.Instance.Register(Properties.Strings.DisplayNotificationCommand, DisplayNotification);
            // Other tabs reach this view model through these Mediator keys; Desinscrire removes
            // the same five key and handler pairs.
            Mediator.Instance.Register(Properties.Strings.HideNotificationCommand, HideNotification);
            Mediator.Instance.Register(Properties.Strings.NouvelleFauteCommand, OnNouvelleFauteCommand);
            Mediator.Instance.Register(Properties.Strings.ModifierTirOpen, OnModifierTirCommand);
            Mediator.Instance.Register(Properties.Strings.ResetJeuTabSequence, ResetTabCommand);
        }

        public override void Desinscrire()
        {
            // Calls the base first, then unregisters the five Mediator handlers with the same keys
            // and method groups the constructor used.
            base.Desinscrire();
            Mediator.Instance.Unregister(Properties.Strings.DisplayNotificationCommand, DisplayNotification);
            Mediator.Instance.Unregister(Properties.Strings.HideNotificationCommand, HideNotification);
            Mediator.Instance.Unregister(Properties.Strings.NouvelleFauteCommand, OnNouvelleFauteCommand);
            Mediator.Instance.Unregister(Properties.Strings.ModifierTirOpen, OnModifierTirCommand);
            Mediator.Instance.Unregister(Properties.Strings.ResetJeuTabSequence, ResetTabCommand);
        }

        private void OnSelectionEntreesJeuChanged()
        {
            // Each team needs more than one player in play. For example, 5 and 2 pass and reset
            // the sequence, while 5 and 1 show a warning and leave the sequence as it is.
            if (_rencontre.EquipeA.Joueurs.Count(j => j.IsEnJeu) > 1 &&
                _rencontre.EquipeB.Joueurs.Count(j => j.IsEnJeu) > 1)
            {
                CancelSeq();
            }
            else
            {
                Notification = new Basket2.View.Notification(NotificationLevel.WARNING,
                    "Sélectionner au moins 2 joueurs par équipe pour valider les entrées en jeu",
                    NotificationButton.OK);
            }
        }

        private void ResetTabCommand(object param)
        {
            // The input sequence is reset first, then listeners are asked to refresh their data
            // lists, then the match is auto-saved.
            CancelSeq();
            Mediator.Instance.SendMessage(Properties.Strings.UpdateDataList, null);
            _rencontre.SauvegardeAuto();
        }

        private void OnNouvelleFauteCommand(object param)
        {
            // An existing foul arrives as a ready-made editor. Because the editor is set before
            // ActionOnSelectedMember hands SaisieFaute to both teams, SaisieFaute retargets it
            // instead of creating a new one; tab index 1 is then selected. Parameters of any other
            // type are ignored.
            if (param as FautesJoueurViewModel != null)
            {
                FauteJoueurViewModel = param as FautesJoueurViewModel;
                ((EquipeJeuTabViewModel)_equipe1ViewModel).ActionOnSelectedMember(SaisieFaute);
                ((EquipeJeuTabViewModel)_equipe2ViewModel).ActionOnSelectedMember(SaisieFaute);
                Notification = new Basket2.View.Notification(NotificationLevel.WARNING,
                    "MODIFICATION : " + FauteJoueurViewModel.EventString);
                Mediator.Instance.SendMessage(Properties.Strings.ChangeTabIndexCommand, 1);
            }
            else if (param as FautesEntraineurViewModel != null)
            {
                FauteEntraineurViewModel = param as FautesEntraineurViewModel;
                ((EquipeJeuTabViewModel)_equipe1ViewModel).ActionOnSelectedMember(SaisieFaute);
                ((EquipeJeuTabViewModel)_equipe2ViewModel).ActionOnSelectedMember(SaisieFaute);
                Notification = new Basket2.View.Notification(NotificationLevel.WARNING,
                    "MODIFICATION : " + FauteEntraineurViewModel.EventString);
                Mediator.Instance.SendMessage(Properties.Strings.ChangeTabIndexCommand, 1);
            }
        }

        private void OnModifierTirCommand(object param)
        {
            // Same pattern for editing a shot: only a ModifierTirViewModel parameter opens the
            // editor, and SaisieTir then retargets its player.
            if(param as ModifierTirViewModel != null)
            {
                ModifierTirViewModel = param as ModifierTirViewModel;
                ((EquipeJeuTabViewModel)_equipe1ViewModel).ActionOnSelectedMember(SaisieTir);
                ((EquipeJeuTabViewModel)_equipe2ViewModel).ActionOnSelectedMember(SaisieTir);
                Notification = new Basket2.View.Notification(NotificationLevel.WARNING, 
                    "MODIFICATION : " + ModifierTirViewModel.EventString);
                Mediator.Instance.SendMessage(Properties.Strings.ChangeTabIndexCommand, 1);
            }
        }

        private void SaisieTir(Model.Licencies.MembreEquipe m)
        {
            // Only players are accepted, and only while a shot modification is open; any other
            // member or state is ignored.
            if (m is Joueur)
            {
                Model.Licencies.Joueur j = m as Model.Licencies.Joueur;
                if (ModifierTirViewModel != null)
                {
                    ModifierTirViewModel.Joueur = j;
                }
            }
        }

        private void _rencontre_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the DernierTir property of the Rencontre is tracked.
            if (e.PropertyName == "DernierTir")
            {
                if (_rencontre.DernierTir != null && _rencontre.DernierTir.Etat != TypeEtatEvt.Annule)
                {
                    // A visible marker needs a position and a shot worth more than one point. A
                    // missed 3-point shot gives Manque, while a 1-point shot or one without a
                    // position gives None, which hides the marker even though the positions below
                    // are still stored.
                    if (_rencontre.DernierTir.Position != null && _rencontre.DernierTir.NbPoint > 1)
                    {
                        DernierTir = _rencontre.DernierTir.Position;
                        if (_rencontre.DernierTir.IsReussi)
                        {
                            DernierTirType = TypeTir.Reussi;
                        }
                        else
                        {
                            DernierTirType = TypeTir.Manque;
                        }
                    }
                    else
                    {
                        DernierTirType = TypeTir.None;
                    }
                    DernierTir = _rencontre.DernierTir.Position;
                    DernierTirCible = _rencontre.DernierTir.PositionCible;
                }
                else
                {
                    // With no last shot, or a cancelled one, the marker is hidden.
                    DernierTirType = TypeTir.None;
                }
            }
        }

        public void DisplayNotification(object param)
        {
            // A null parameter clears the notification, a Notification replaces it, and any other
            // parameter is ignored.
            if(param == null || param is Basket2.View.Notification)
                Notification = (Basket2.View.Notification)param;
        }

        private void HideNotification(object param)
        {
            Notification = null;
        }

        private void PrepareLF(object sender, FauteJoueurEventArgs arg)
        {
            // Only the most recent foul is kept; an earlier pending one is overwritten.
            _lastFault = arg;
        }

        //=================== ACTIONS SUR L EQUIPE =====================
        
        public void LF()
        {
            ((EquipeJeuTabViewModel)_equipe1ViewModel).LF(SaisieLf);
            ((EquipeJeuTabViewModel)_equipe2ViewModel).LF(SaisieLf);
            // Both teams have already been put into free-throw selection with SaisieLf as the
            // callback. The prompt asks for a shooter from the team other than the one recorded on
            // the pending foul, e.g. a foul whose Equipe is team A asks for a team B player. LF
            // leaves _lastFault set; SaisieLf clears it.
            if (_lastFault != null)
            {
                Notification = (_lastFault.Equipe.LettreEquipe == EquipeAB.EquipeA) ?
                    new Basket2.View.Notification("Sélectionner un joueur de l'équipe B pour tirer les lancers francs") :
                    new Basket2.View.Notification("Sélectionner un joueur de l'équipe A pour tirer les lancers francs");
            }
            else
            {
                Notification = new Basket2.View.Notification("Sélectionner un joueur pour tirer les lancers francs");
            }
        }

        private void updateLFPoints()
        {
            EquipeJeuTabViewModel equipe1ViewModel = (EquipeJeuTabViewModel)_equipe1ViewModel;
            EquipeJeuTabViewModel equipe2ViewModel = (EquipeJeuTabViewModel)_equipe2ViewModel;

            // With no free-throw entry open, both teams show 0.
            if (ValidationTirViewModel == null)
            {
                equipe1ViewModel.LFScore = 0;
                equipe2ViewModel.LFScore = 0;
            }
            else
            {
                int score = ValidationTirViewModel.Points;
                Equipe t = ValidationTirViewModel.Joueur.Equipe;
                // Only the team whose letter matches the shooter's team shows the points. For
                // example, Points = 2 by a player whose team letter equals equipe2ViewModel.Equipe
                // gives 0 and 2. If neither letter matches, both scores stay as they were.
                if (t.LettreEquipe == equipe1ViewModel.Equipe)
                {
                    equipe1ViewModel.LFScore = score;
                    equipe2ViewModel.LFScore = 0;
                }
                else if (t.LettreEquipe == equipe2ViewModel.Equipe)
                {
                    equipe1ViewModel.LFScore = 0;
                    equipe2ViewModel.LFScore = score;
                }
            }
        }

        private void ValidationTirViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the free-throw entry re-runs the split of points between the
            // teams.
            updateLFPoints();
        }

        private void SaisieLf(Model.Licencies.MembreEquipe m)
        {
            if(m is Joueur)
            {
                Joueur j = m as Joueur;
                // The first selection creates the free-throw entry; later selections only move it
                // to another player.
                if (ValidationTirViewModel == null)
                {
                    //Par défaut, la position est la position du LF côté gauche
                    Position pos = new Position(lLancerFranc, cy);
                    
                    //Si aucun tir en mémoire, on met le panier à gauche pour l'équipe du joueur
                    Position cible = new Position { Y = cy, X = cx};
                    // Players whose team attacks to the right get mirrored coordinates: position
                    // (662, 230) and target (803, 230) instead of (188, 230) and (47, 230).
                    if(j.Equipe.SensAttaqueDroite())
                    {
                        pos = new Position(l - lLancerFranc, cy);
                        cible.X = l - cx;
                    }
                    int lancerFranc = 1;
                    if (_lastFault != null)
                    {
                        // The number of free throws comes from the pending foul's repair (one, two
                        // or three). Any other repair, or no pending foul, gives 1.
                        switch (_lastFault.Reparation)
                        {
                            case Basket2.Model.Evenements.TypeReparationJoueur.UnLF:
                                lancerFranc = 1;
                                break;
                            case Basket2.Model.Evenements.TypeReparationJoueur.DeuxLF:
                                lancerFranc = 2;
                                break;
                            case Basket2.Model.Evenements.TypeReparationJoueur.TroisLF:
                                lancerFranc = 3;
                                break;
                            default :
                                lancerFranc = 1;
                                break;
                        }
                    }
                    ValidationTirViewModel = new NouveauTirViewModel(pos, cible, lancerFranc, j);
                    // Clearing the pending foul here stops CancelSeq from reopening free-throw
                    // selection for the same foul.
                    _lastFault = null;
                }
                else
                {
                    // A later selection recomputes position and target for the new player's side
                    // but keeps the number of free throws already set.
                    Position pos = new Position(lLancerFranc, cy);
                    Position cible = new Position { Y = cy, X = cx};
                    if(j.Equipe.SensAttaqueDroite())
                    {
                        pos = new Position(l - lLancerFranc, cy);
                        cible.X = l - cx;
                    }
                    ValidationTirViewModel.Pos = pos;
                    ValidationTirViewModel.Cible = cible;
                    ValidationTirViewModel.Joueur = j;
                }
            }
        }
        
        /// <summary>
        /// Both teams enter foul selection with SaisieFaute as the callback, and the chosen member
        /// then opens or retargets an editor.
        /// </summary>
        public void Faute()
        {
            ((EquipeJeuTabViewModel)_equipe1ViewModel).Faute(SaisieFaute);
            ((EquipeJeuTabViewModel)_equipe2ViewModel).Faute(SaisieFaute);
            Notification = new Basket2.View.Notification("Sélectionner le joueur ayant commis la faute");
        }

        private void SaisieFaute(Model.Licencies.MembreEquipe m)
        {
            // Players go to the player-foul editor and coaches to the coach-foul editor; creating
            // either one closes the other through the mutual-exclusion setters. An open editor is
            // retargeted, and its Equipe follows the member's team. Any other member type is
            // ignored.
            if (m is Joueur)
            {
                Joueur j = m as Joueur;
                if (FauteJoueurViewModel == null)
                {
                    FauteJoueurViewModel = new FautesJoueurViewModel(j, _rencontre, j.Equipe);
                }
                else
                {
                    FauteJoueurViewModel.Joueur = j;
                    FauteJoueurViewModel.Equipe = j.Equipe;
                }
            }
            else if (m is Entraineur)
            {
                Entraineur e = m as Entraineur;
                if (FauteEntraineurViewModel == null)
                {
                    FauteEntraineurViewModel = new FautesEntraineurViewModel(e, _rencontre, e.Equipe);
                }
                else
                {
                    FauteEntraineurViewModel.Entraineur = e;
                    FauteEntraineurViewModel.Equipe = e.Equipe;
                }
            }
        }

        public void TempsMort()
        {
            // The timeout dialog is not opened here; a new TempsMortViewModel for the match is
            // sent to whichever handler is registered for TempsMortCommand.
            Mediator.Instance.SendMessage(Properties.Strings.TempsMortCommand, new TempsMortViewModel(_rencontre));
        }

        public void SwitchBoard()
        {
            // The flag is stored on the Rencontre rather than here, and both board properties are
            // re-raised because each of them depends on it.
            _rencontre.BoardSwitched = !_rencontre.BoardSwitched;
            OnPropertyChanged("EquipeLeftBoardViewModel");
            OnPropertyChanged("EquipeRightBoardViewModel");
        }

        public ViewModelBase EquipeLeftBoardViewModel
        {
            // When not switched, team view model 1 is on the left and team view model 2 on the
            // right; when switched, they swap.
            get { return (!_rencontre.BoardSwitched) ? _equipe1ViewModel : _equipe2ViewModel; }
        }

        public ViewModelBase EquipeRightBoardViewModel
        {
            get { return (!_rencontre.BoardSwitched) ? _equipe2ViewModel : _equipe1ViewModel; }
        }

        public void Tir(object param)
        {
            // Only a WPF Point is accepted. A pending foul is dropped so that no free-throw
            // selection follows this shot, and the click is shown at once as a Marquage marker.
            // Each team gets its own Position with coordinates truncated to int, e.g. (123.7,
            // 45.2) becomes (123, 45).
            if (param is Point)
            {
                _lastFault = null;
                Point p = (Point)param;
                DernierTirType = TypeTir.Marquage;
                DernierTir = new Position((int)p.X, (int)p.Y);
                ((EquipeJeuTabViewModel)_equipe1ViewModel).Tir(new Position((int)p.X, (int)p.Y));
                ((EquipeJeuTabViewModel)_equipe2ViewModel).Tir(new Position((int)p.X, (int)p.Y));
                Notification = new Basket2.View.Notification("Sélectionner le joueur à l'initiative du tir");
            }
        }

        private bool CanFaute
        {
            get
            {
                // Fouls can be entered before, during and after the match, including during the
                // administrative entry, until the sheet is closed.
                return
                    _rencontre.PhaseRencontre == TypePhaseRencontre.Match ||
                    _rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch ||
                    _rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative ||
                    (_rencontre.PhaseRencontre == TypePhaseRencontre.ApresMatch && !_rencontre.Closured);
            }
        }

        /// <summary>
        /// Free throws, shots (CanTir) and timeouts (CanTempsMort) share this rule: allowed during
        /// the match, or after it while the sheet is not closed.
        /// </summary>
        private bool CanLF
        {
            get
            {
                return _rencontre.PhaseRencontre == TypePhaseRencontre.Match ||
                    (_rencontre.PhaseRencontre == TypePhaseRencontre.ApresMatch && !_rencontre.Closured);
            }
        }

        private bool CanTir
        {
            get
            {
                return _rencontre.PhaseRencontre == TypePhaseRencontre.Match ||
                    (_rencontre.PhaseRencontre == TypePhaseRencontre.ApresMatch && !_rencontre.Closured);
            }
        }

        public void Disqualification()
        {
            // The tab index is changed before both teams enter disqualification selection.
            Mediator.Instance.SendMessage(Properties.Strings.ChangeTabIndexCommand, 1);
            ((EquipeJeuTabViewModel)_equipe1ViewModel).Disqualification();
            ((EquipeJeuTabViewModel)_equipe2ViewModel).Disqualification();
            Notification = new Basket2.View.Notification("Sélectionner le joueur/entraîneur à disqualifier");
        }

        private bool CanDisqualification
        {
            get
            {
                // Unlike fouls, disqualifications are refused during administrative entry and
                // after the match.
                return 
                    _rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch ||
                    _rencontre.PhaseRencontre == TypePhaseRencontre.Match;
            }
        }

        public void DesignerCapitaine()
        {
            // Team 1 is asked first, and team 2 only when team 1 returns false, so one call
            // prompts for at most one team; when both return false no notification is set. The
            // letter is derived from the team's EquipeAB value.
            if (((EquipeJeuTabViewModel)_equipe1ViewModel).DesignerCapitaine(false))
            {
                Notification = new Basket2.View.Notification(
                    string.Format("Sélectionner un nouveau capitaine pour l'équipe {0}",
                (((EquipeJeuTabViewModel)_equipe1ViewModel).Equipe == Model.EquipeAB.EquipeA ? "A" : "B")));
            }
            else if (((EquipeJeuTabViewModel)_equipe2ViewModel).DesignerCapitaine(false))
            {
                Notification = new Basket2.View.Notification(
                    string.Format("Sélectionner un nouveau capitaine pour l'équipe {0}",
                (((EquipeJeuTabViewModel)_equipe2ViewModel).Equipe == Model.EquipeAB.EquipeA ? "A" : "B")));
            }
        }

        private bool CanDesignerCapitaine
        {
            get 
            {
                // Enabled when either team asks for a captain or lacks one, and only during
                // administrative entry, before the match or during it.
                return (((EquipeJeuTabViewModel)_equipe1ViewModel).DemandeChoixCapitaine ||
                    ((EquipeJeuTabViewModel)_equipe2ViewModel).DemandeChoixCapitaine ||
                    _rencontre.EquipeA.Capitaine == null ||
                    _rencontre.EquipeB.Capitaine == null) &&
                    (_rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative ||
                    _rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch ||
                    _rencontre.PhaseRencontre == TypePhaseRencontre.Match);
            }
        }

        public void DesignerEntraineur()
        {
            // Same order as DesignerCapitaine: team 2 is asked only if team 1 returns false. Here
            // the letter comes directly from LettreEquipe.
            if (((EquipeJeuTabViewModel)_equipe1ViewModel).DesignerEntraineur(false))
            {
                Notification = new Basket2.View.Notification(
                    string.Format("Sélectionner un joueur pour remplacer l'entraîneur de l'équipe {0}",
                    ((EquipeJeuTabViewModel)_equipe1ViewModel).LettreEquipe));
            }
            else if (((EquipeJeuTabViewModel)_equipe2ViewModel).DesignerEntraineur(false))
            {
                Notification = new Basket2.View.Notification(
                    string.Format("Sélectionner un joueur pour remplacer l'entraîneur de l'équipe {0}",
                    ((EquipeJeuTabViewModel)_equipe2ViewModel).LettreEquipe));
            }
        }

        private bool CanDesignerEntraineur
        {
            get 
            {
                // Needs an explicit request from a team. Unlike captain designation, a missing
                // coach alone does not enable it, and administrative entry is excluded.
                return (((EquipeJeuTabViewModel)_equipe1ViewModel).DemandeChoixNewEntraineur ||
                    ((EquipeJeuTabViewModel)_equipe2ViewModel).DemandeChoixNewEntraineur) && 
                    (_rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch ||
                    _rencontre.PhaseRencontre == TypePhaseRencontre.Match);
            }
        }

        /// <summary>
        /// Shared reset, also handed to both team view models. Team input modes are cleared first;
        /// a Marquage marker is hidden while Reussi and Manque markers stay; the notification and
        /// the free-throw entry are cleared, which zeroes both LFScore values; the coach-foul and
        /// shot-modification editors are closed through Fermer or Cancel before being nulled.
        /// </summary>
        public void CancelSeq()
        {
            //Annule les saisies de lancement de l'action en cours pour les deux équipes
            ((EquipeJeuTabViewModel)_equipe1ViewModel).ResetInputSequence(this);
            ((EquipeJeuTabViewModel)_equipe2ViewModel).ResetInputSequence(this);
            if (DernierTirType == TypeTir.Marquage) DernierTirType = TypeTir.None;
            Notification = null;
            ValidationTirViewModel = null;
            if (FauteEntraineurViewModel != null)
            {
                FauteEntraineurViewModel.Fermer();
                FauteEntraineurViewModel = null;
            }
            if (ModifierTirViewModel != null)
            {
                ModifierTirViewModel.Cancel();
                ModifierTirViewModel = null;
            }
            // The player-foul editor is checked before it is closed. Free-throw selection restarts
            // via LF only when no such editor was open and a pending foul carries a repair other
            // than Cancelled or RemiseEnJeu during the match; LF's prompt then replaces the
            // notification cleared above.
            if(FauteJoueurViewModel == null)
            {
                if(_lastFault != null
                    && _lastFault.Reparation != TypeReparationJoueur.Cancelled
                    && _lastFault.Reparation != TypeReparationJoueur.RemiseEnJeu
                    && _rencontre.PhaseRencontre == TypePhaseRencontre.Match)
                {
                    LF();
                }
            }           
            if (FauteJoueurViewModel != null)
            {
                FauteJoueurViewModel.Fermer();
                FauteJoueurViewModel = null;
            }
        }

        public void IgnoreWarningMsg()
        {
            // Only the notification is cleared; the input sequence stays as it is.
            Notification = null;
        }

        private bool CanCancelSeq
        {
            get
            {
                return true; //On peut toujours annuler une action
            }
        }

        private bool CanTempsMort
        {
            get 
            {
                return _rencontre.PhaseRencontre == TypePhaseRencontre.Match ||
                    (_rencontre.PhaseRencontre == TypePhaseRencontre.ApresMatch && !_rencontre.Closured);
            }
        }
    }

    /// <summary>
    /// Adapts two delegates to ICommand: Execute runs the action, and CanExecute runs the optional
    /// predicate, a missing predicate meaning always enabled.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        #endregion // Fields

        #region Constructors

        public RelayCommand(Action<object> execute) : this(execute, null) { }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // The action is mandatory, so a null one fails at construction rather than on first
            // use.
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion // Constructors

        #region ICommand Members

        /// <summary>
        /// The debugger steps over this method.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter) { return (_canExecute == null) || (_canExecute(parameter)); }

        public event EventHandler CanExecuteChanged
        {
            // Subscribers are forwarded to CommandManager.RequerySuggested, so WPF re-evaluates
            // CanTir, CanFaute and the other predicates whenever it suggests a requery, without
            // this class raising anything itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Does not check CanExecute itself; WPF command sources query it before invoking.
        /// </summary>
        public void Execute(object parameter) { _execute(parameter); }
        #endregion // ICommand Members
    }
}
