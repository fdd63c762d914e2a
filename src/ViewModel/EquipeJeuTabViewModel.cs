using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Windows.Controls;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.Biblio;
using Basket2.View;


namespace Basket2.ViewModel
{
    /// <summary>
    /// ViewModel lié à EquipeJeuTab
    /// </summary>
    class EquipeJeuTabViewModel : EquipeViewModel
    {
        // dimensions des terrain du fond de terrain
        private const int h = 460;
        /// <summary>
        /// Court drawing in the same units as shot positions: 850 wide by 460 high. The right-side
        /// zones are derived by mirroring with l.
        /// </summary>
        private const int l = 850;

        // dimensions des raquettes fond de terrain
        private const int rh = 27;
        /// <summary>
        /// rh is the depth of the top and bottom bands (27) that are excluded from the two-point
        /// area. rl is the baseline strip width (91).
        /// </summary>
        private const int rl = 91;

        // Coordonnées du centre de panier
        private const int cx = 47;
        /// <summary>
        /// cy = 230 is h / 2, so both baskets sit on the court's horizontal centre line. The right
        /// basket centre is l - cx = 803.
        /// </summary>
        private const int cy = 230;

        // Rayon de la demi-lune
        private const int rayon = 210;

        // Longueur du lancé du franc depuis la ligne
        private const int lLancerFranc = 188;

        /// <summary>
        /// Le joueur sélectionné
        /// </summary>
        private JoueurViewModel _joueurSelected;

        /// <summary>
        /// La dernière position saisie (Tir)
        /// </summary>
        private Position _lastPosition;

        /// <summary>
        /// l'entraineur sélectionné
        /// </summary>
        private EntraineurViewModel _entraineurSelected;

        /// <summary>
        /// L'entraineur en poste de l'équipe
        /// </summary>
        private LicencieViewModel _entraineurEnPoste;

        /// <summary>
        /// Commande de signature
        /// </summary>
        private RelayCommand _signatureCommand;

        /// <summary>
        /// Commande de fin de rencontre
        /// </summary>
        private RelayCommand _sortirJoueursCommand;

        /// <summary>
        /// Commande faute professionnelle
        /// </summary>
        private RelayCommand _fauteProCommand;

        /// <summary>
        /// Commande rebond off
        /// </summary>
        private RelayCommand _rebondOffCommand;

        /// <summary>
        /// Commande rebond def
        /// </summary>
        private RelayCommand _rebondDefCommand;

        /// <summary>
        /// Commande contre
        /// </summary>
        private RelayCommand _contreCommand;

        /// <summary>
        /// Commande intercept
        /// </summary>
        private RelayCommand _interceptCommand;

        /// <summary>
        /// Commande passe décisive
        /// </summary>
        private RelayCommand _passeDecisCommand;

        /// <summary>
        /// Commande ballon perdu
        /// </summary>
        private RelayCommand _ballesPerdCommand;

        /// <summary>
        /// Commande contre subi
        /// </summary>
        private RelayCommand _contreSubCommand;

        /// <summary>
        /// Commmande pour les événements spéciaux
        /// </summary>
        private RelayCommand _signEvtSpeciauxCommand;

        /// <summary>
        /// Commande de selection de joueur
        /// </summary>
        private RelayCommand _selectionCommand;

        /// <summary>
        /// Commande de selection permettant de réaliser un choix de joueur initial
        /// </summary>
        private RelayCommand _selectionChoixCommand;

        /// <summary>
        /// un joueur pour lequel l'utilisateur à déjà été prévenu qu'il n'est pas en jeu
        /// </summary>
        private MembreEquipe _byPassWarningMembreEquipe;

        /// <summary>
        /// Action à effectuer lors de la sélection du joueur en mode saisie jeu tab
        /// </summary>
        private Action<MembreEquipe> _actionJeuTabSurSelectionMembreEquipe;

        /// <summary>
        /// Action à effectuer lors de la sélection d'un joueur
        /// </summary>
        private Action<MembreEquipe> _actionSurSelectionMembreEquipe;

        /// <summary>
        /// Affiche une notification
        /// </summary>
        private Action<string> _updateNotification;

        /// <summary>
        /// Annule la saisie en cours
        /// </summary>
        private Action _cancelInputSequence;

        /// <summary>
        /// Demande de choix d'un nouveau capitaine
        /// </summary>
        private bool _demandeChoixNewCap;

        /// <summary>
        /// Demande de choix d'un nouveau joueur remplacant
        /// </summary>
        private bool _demandeChoixRemplacant;

        /// <summary>
        /// Demande de choix d'un nouvel entraîneur
        /// </summary>
        private bool _demandeChoixEntraineur;

        /// <summary>
        /// Nombre de lancés francs pour une faute (1, 2 : bonus, 3)
        /// </summary>
        private int _nbLF = 1;

        /// <summary>
        /// Constructeur d'instance
        /// </summary>
        /// <param name="equipe">equipe sous-jacente</param>
        /// <param name="rencontre">rencontre sous-jacente</param>
        /// <param name="updateNotification">delegate sur UpdateNotification(string s)</param>
        /// <param name="cancelInputSeq">delegate sur cancelInputSequence()</param>
        public EquipeJeuTabViewModel(Equipe equipe, Rencontre rencontre, Action<string> updateNotification, Action cancelInputSeq)
            : base(equipe, rencontre)
        {
            _updateNotification = updateNotification;
            _cancelInputSequence = cancelInputSeq;

            _equipe.EntreesJeuConfirmeesChanged += new EventHandler(EntreesJeuEventHandler);
            _equipe.DernierEvtChanged += new EventHandler(DernierEvtChangedEventHandler);
            _equipe.Stats.ScoreEquipeChanged += (x, y) => OnPropertyChanged("Score");
            _equipe.Stats.PropertiesChanged += StatsPropertiesChangedEventHandler;
            _equipe.DemandeChoixJoueur += DemandeChoixJoueur;
            _equipe.DemandeChoixEntraineur += DemandeChoixEntraineur;
            _equipe.PerteRencontreParDefaut += PerteRencontreDefaut;
            // Chrono and period changes are the triggers used to re-evaluate the on-court count
            // and the header.
            _rencontre.PropertyChanged += (x, y) => { if (y.PropertyName == "Chrono" || y.PropertyName == "Periode") { OnPropertyChanged("NbJoueursEnJeuDiff5"); OnPropertyChanged("EquipeListHeader"); } };

            // When entering a new person is cancelled, the member list is reloaded to drop any
            // partial entry.
            Mediator.Instance.Register(Strings.NouvellePersonneCancel, _nouvellePersonneCancel = new Action<object>(
                (object e) =>
                {
                    Membres.UpdateData();
                }
                ));
        }

        private Action<object> _nouvellePersonneCancel;

        public override void Desinscrire()
        {
            base.Desinscrire();
            Mediator.Instance.Unregister(Strings.NouvellePersonneCancel, _nouvellePersonneCancel);
        }
#region Proprietes

        /// <summary>
        /// Header à afficher dans EquipeList.xaml
        /// </summary>
        public string EquipeListHeader
        {
            get
            {
                if (!NbJoueursEnJeuDiff5)
                    return _equipe.GetLettreEquipe().ToString() + " | " + _equipe.Nom;
                else
                    return "- NB JOUEURS EN JEU DIFFERENT DE 5 -";
            }
        }

        /// <summary>
        /// nombre de joueurs en jeu différent de 5
        /// </summary>
        public bool NbJoueursEnJeuDiff5
        {
            // Counts players only. Any count other than exactly 5, including 0 or 6, switches the
            // list header to the warning text.
            get { return _equipe.Joueurs.Count(j => j.IsEnJeu) != 5; }
        }

        /// <summary>
        /// Demande de choix de joueur capitaine
        /// </summary>
        public bool DemandeChoixCapitaine
        {
            get { return _demandeChoixNewCap; }
            set { _demandeChoixNewCap = value; OnPropertyChanged("DemandeChoixCapitaine"); }
        }

        /// <summary>
        /// Demande de choix de nouveau entraineur
        /// </summary>
        public bool DemandeChoixNewEntraineur
        {
            get { return _demandeChoixEntraineur; }
            set { _demandeChoixEntraineur = value; OnPropertyChanged("DemandeChoixNewEntraineur"); }
        }

        /// <summary>
        /// entraineur en poste de l'équipe
        /// </summary>
        public LicencieViewModel EntraineurEnPoste
        {
            get
            {
                // The wrapper is built on first read once the team has a coach in office. Every
                // later read returns that same wrapper.
                if ((_entraineurEnPoste == null) && (_equipe.EntraineurEnPoste != null))
                    _entraineurEnPoste = new LicencieViewModel(_equipe.EntraineurEnPoste);

                return _entraineurEnPoste;
            }
        }

        /// <summary>
        /// Heure du dernier événement lié à l'équipe
        /// </summary>
        public string DernierEventTemps
        {
            // Empty text when the team has no event yet.
            get { if (_equipe.DernierEvt == null) return ""; else return _equipe.DernierEvt.TempsToString(); }
        }

        /// <summary>
        /// Message lié au dernier événement de l'équipe
        /// </summary>
        public string DernierEventLibelle
        {
            // Default label shown while the team has no event yet.
            get { if (_equipe.DernierEvt == null) return "Aucun événement"; else return _equipe.DernierEvt.MessageEvt; }
        }

        /// <summary>
        /// en phase d'initalisation l'équipe a confirmé ses 5 joueurs en jeu
        /// </summary>
        public bool ChoixJoueurOk
        {
            get
            {
                return _equipe.EntreesJeuConfirmees();
            }
        }

        /// <summary>
        /// phase sélectionnée dans le contrôle tab item container
        /// </summary>
        public TypePhaseRencontre PhaseRencontre
        {
            get
            {
                return _rencontre.PhaseRencontre;
            }
        }
        
        /// <summary>
        /// le joueur sélectionné
        /// </summary>
        public JoueurViewModel JoueurSelected
        {
            get { return _joueurSelected; }
            private set { _joueurSelected = value; }
        }

        /// <summary>
        /// l'entraîneur sélectionné
        /// </summary>
        public EntraineurViewModel EntraineurSelected
        {
            get { return _entraineurSelected; }
            private set { _entraineurSelected = value; }
        }
#endregion
#region Commandes

        public ICommand SignatureCommand
        {
            get
            {
                if (_signatureCommand == null)
                {
                    _signatureCommand = new RelayCommand(
                        param => this.Signature(),
                        param => this.CanSignature
                    );
                }
                return _signatureCommand;
            }
        }

        /// <summary>
        /// Demande de fin de rencontre
        /// </summary>
        public ICommand SortirJoueursCommand
        {
            get
            {
                if (_sortirJoueursCommand == null)
                {
                    _sortirJoueursCommand = new RelayCommand(
                        param => this.SortirJoueurs(),
                        param => this.CanSortirJoueurs
                    );
                }
                return _sortirJoueursCommand;
            }
        }

        public ICommand FauteProCommand
        {
            get
            {
                if (_fauteProCommand == null)
                {
                    _fauteProCommand = new RelayCommand(
                        param => this.FautePro(),
                        param => this.CanFautePro
                    );
                }
                return _fauteProCommand;
            }
        }

        public ICommand RebondOffCommand
        {
            get
            {
                if (_rebondOffCommand == null)
                {
                    _rebondOffCommand = new RelayCommand(
                        param => this.RebondOff(),
                        param => this.CanRebondOff
                    );
                }
                return _rebondOffCommand;
            }
        }

        public ICommand RebondDefCommand
        {
            get
            {
                if (_rebondDefCommand == null)
                {
                    _rebondDefCommand = new RelayCommand(
                        param => this.RebondDef(),
                        param => this.CanRebondDef
                    );
                }
                return _rebondDefCommand;
            }
        }

        public ICommand ContreCommand
        {
            get
            {
                if (_contreCommand == null)
                {
                    _contreCommand = new RelayCommand(
                        param => this.Contre(),
                        param => this.CanContre
                    );
                }
                return _contreCommand;
            }
        }

        public ICommand InterceptCommand
        {
            get
            {
                if (_interceptCommand == null)
                {
                    _interceptCommand = new RelayCommand(
                        param => this.Intercept(),
                        param => this.CanIntercept
                    );
                }
                return _interceptCommand;
            }
        }

        public ICommand PasseDecisCommand
        {
            get
            {
                if (_passeDecisCommand == null)
                {
                    _passeDecisCommand = new RelayCommand(
                        param => this.PasseDecis(),
                        param => this.CanPasseDecis
                    );
                }
                return _passeDecisCommand;
            }
        }

        public ICommand BallesPerdCommand
        {
            get
            {
                if (_ballesPerdCommand == null)
                {
                    _ballesPerdCommand = new RelayCommand(
                        param => this.BallesPerd(),
                        param => this.CanBallesPerd
                    );
                }
                return _ballesPerdCommand;
            }
        }

        public ICommand ContreSubCommand
        {
            get
            {
                if (_contreSubCommand == null)
                {
                    _contreSubCommand = new RelayCommand(
                        param => this.ContreSub(),
                        param => this.CanContreSub
                    );
                }
                return _contreSubCommand;
            }
        }

        public ICommand SignEvtSpeciauxCommand
        {
            get
            {
                if (_signEvtSpeciauxCommand == null)
                {
                    _signEvtSpeciauxCommand = new RelayCommand(
                        param => this.SignEvtSpeciaux(),
                        param => this.CanSignEvtSpeciaux
                    );
                }
                return _signEvtSpeciauxCommand;
            }
        }

        public ICommand SelectionCommand
        {
            get
            {
                if (_selectionCommand == null)
                {
                    // Same handler as SelectionChoixCommand, but enabled only after the starting
                    // players are confirmed. The parameter must be a SelectionChangedEventArgs,
                    // otherwise the cast throws.
                    _selectionCommand = new RelayCommand(
                        param => { var p = (SelectionChangedEventArgs)param; SelectionChanged(p); },
                        param => this.ChoixJoueurOk
                    );
                }
                return _selectionCommand;
            }
        }

        public ICommand SelectionChoixCommand
        {
            get
            {
                if (_selectionChoixCommand == null)
                {
                    // Enabled only until the starting players are confirmed, so exactly one of the
                    // two selection commands is active at a time.
                    _selectionChoixCommand = new RelayCommand(
                        param => { var p = (SelectionChangedEventArgs)param; SelectionChanged(p); },
                        param => !this.ChoixJoueurOk
                    );
                }
                return _selectionChoixCommand;
            }
        }
#endregion
#region Saisies Validées/Annulées

        /// <summary>
        /// Méthode de saise de faute
        /// </summary>
        /// <param name="m">le membre sélectionné ou null</param>
        public void SaisieFte(MembreEquipe m)
        {
            // The chrono is stopped as soon as a foul is entered, before any warning. A member
            // that is neither Joueur nor Entraineur, including null, only stops the chrono.
            _rencontre.DecChronoOn = false;
            _rencontre.EtatChronoON = false;

            if (m is Joueur)
            {
                Joueur j = m as Joueur;
                // Two-click confirmation. The first selection of a player who is not on court only
                // warns, remembers the player and clears the selection. Selecting that same player
                // again skips the check and runs the action. The remembered member is only cleared
                // by ResetInputSequence with a foreign source.
                if (!j.IsEnJeu && (_byPassWarningMembreEquipe != j))
                {
                    Mediator.Instance.SendMessage(Strings.DisplayNotificationCommand, new Notification(NotificationLevel.WARNING, j.TypeLicencieToString(true, true, true) + " n'est pas en jeu, sélectionnez le à nouveau pour confirmer l'action"));
                    _byPassWarningMembreEquipe = j;
                    DeselectionnerMembre();
                }
                else
                    _actionJeuTabSurSelectionMembreEquipe(j);
            }
            else if (m is Entraineur)
            {
                Entraineur e = m as Entraineur;
                // The coach is checked for elimination or disqualification first, then for not
                // being the coach in office. Both checks share the one remembered member, so a
                // coach who fails both needs only one confirming second click, not two.
                if (((e.IsDisqualifie) || (e.IsElimine)) && (_byPassWarningMembreEquipe != e))
                {
                    Mediator.Instance.SendMessage(Strings.DisplayNotificationCommand, new Notification(NotificationLevel.WARNING, e.TypeLicencieToString(true, true, true) + " est hors jeu, sélectionner le à nouveau pour confirmer l'action"));
                    _byPassWarningMembreEquipe = e;
                    DeselectionnerMembre();
                }
                else if ((e != e.Equipe.EntraineurEnPoste) && (_byPassWarningMembreEquipe != e))
                {
                    Mediator.Instance.SendMessage(Strings.DisplayNotificationCommand, new Notification(NotificationLevel.WARNING, e.TypeLicencieToString(true, true, true) + " n'est pas l'entraîneur en poste, sélectionner le à nouveau pour confirmer l'action"));
                    _byPassWarningMembreEquipe = e;
                    DeselectionnerMembre();
                }
                else
                    _actionJeuTabSurSelectionMembreEquipe(e);
            }
        }

        /// <summary>
        /// Method de saisie de faute après sélection initiale de la faute
        /// </summary>
        /// <param name="action">Action à lancer sur la sélection (SaisieFte avec membre = null, etc.)</param>
        public void ActionOnSelectedMember(Action<MembreEquipe> action)
        {
            DeselectionnerMembre();
            _actionSurSelectionMembreEquipe = action;
        }

        /// <summary>
        /// Saisie d'un tir pour le joueur sélectionné à la dernière position saisie
        /// </summary>
        /// <param name="m">le membre sélectionné</param>
        private void SaisieTir(MembreEquipe m)
        {
            if (m is Joueur)
            {
                Joueur j = m as Joueur;
                if (!j.IsEnJeu && (_byPassWarningMembreEquipe != j))
                {
                    Mediator.Instance.SendMessage(Strings.DisplayNotificationCommand, new Notification(NotificationLevel.WARNING, j.TypeLicencieToString(true, true, true) + " n'est pas en jeu, sélectionnez le à nouveau pour confirmer l'action"));
                    _byPassWarningMembreEquipe = j;
                    DeselectionnerMembre();
                }
                else
                {
                    
                    // A shot counts 3 unless the zone test for the attacking direction places
                    // _lastPosition in the two-point area. The zone is judged against the basket
                    // the team attacks, not the half where the click landed.
                    int td = 3;
                    Position p = new Position();
                    p.Y = cy;
                    if (_equipe.SensAttaqueDroite())
                    {
                        // 803 equals l - cx, the right basket centre mirrored from cx. It is the
                        // target point passed to EvtTir, not the shot origin.
                        p.X = 803;
                        if (zone2PointDroite(_lastPosition))
                            td = 2;
                    }
                    else if (!_equipe.SensAttaqueDroite())
                    {
                        p.X = cx;
                        if (zone2PointGauche(_lastPosition))
                            td = 2;
                    }

                    // _lastPosition comes from the last Tir call. SaisieTir is only reached
                    // through the action that Tir stores, so the position and the action are set
                    // together.
                    j.EvtTir(_lastPosition, p, td, true);
                    ResetInputSequence(this);
                    Membres.UpdateData();
                    _rencontre.SauvegardeAuto();
                }
            }
            else
                ResetInputSequence(this);
        }

        /// <summary>
        /// Saisie d'un lancer franc pour le joueur sélectionné
        /// </summary>
        /// <param name="m">le membre sélectionné</param>
        private void SaisieLF(MembreEquipe m)
        {
            if (m is Joueur)
            {
                Joueur j = m as Joueur;
                if (!j.IsEnJeu && (_byPassWarningMembreEquipe != j))
                {
                    Mediator.Instance.SendMessage(Strings.DisplayNotificationCommand, new Notification(NotificationLevel.WARNING, j.TypeLicencieToString(true, true, true) + " n'est pas en jeu, sélectionnez le à nouveau pour confirmer l'action"));
                    _byPassWarningMembreEquipe = j;
                    DeselectionnerMembre();
                }
                else if (_actionJeuTabSurSelectionMembreEquipe != null)
                    _actionJeuTabSurSelectionMembreEquipe(j);
                else
                    ResetInputSequence(this);
            }
            else
                ResetInputSequence(this);
        }

        /// <summary>
        /// met le joueur en état de disqualifié et désélectionne sa position éventuelle
        /// </summary>
        /// <param name="m">le joueur à disqualifier</param>
        private void SaisieDisqualification(MembreEquipe m)
        {
            // si pas déjà disqualifié
            if (!m.IsDisqualifie)
            {
                m.EvtSortieDeJeu(new SortieDeJeuEventArgs(_rencontre, _equipe, m, TypeEvtSortieDeJeu.Disqualification));

                ResetInputSequence(this);
                Membres.UpdateData();
                _rencontre.SauvegardeAuto();

                // These flags can be set by DemandeChoixJoueur in response to the exit just
                // recorded. A new captain is asked for first. The replacement prompt then follows
                // from SaisieDesignerCapitaine, so both requests are handled one after the other.
                if (_demandeChoixNewCap)
                    StartInputSequence(new Action<MembreEquipe>(SaisieDesignerCapitaine), "Sélectionner un nouveau capitaine d'équipe");
                else if (_demandeChoixRemplacant)
                {
                    _demandeChoixRemplacant = false;
                    StartInputSequence(null, "Sélectionner un joueur remplacant pour l'équipe " + (m.Equipe.LettreEquipe == EquipeAB.EquipeA ? "A" : "B"));
                }
            }
        }

        /// <summary>
        /// désigne le capitaine sélectionné
        /// </summary>
        /// <param name="m">le joueur </param>
        private void SaisieDesignerCapitaine(MembreEquipe m)
        {
            if (m is Joueur)
            {
                // The request flag is cleared before designation, so the bound view stops
                // prompting even if the designation raises further events.
                DemandeChoixCapitaine = false;
                _equipe.EvtDesignationCapitaine(m as Joueur);

                ResetInputSequence(this);
                Membres.UpdateData();
                Mediator.Instance.SendMessage(Strings.ResizeList,null);
                _rencontre.SauvegardeAuto();

                // A replacement request left over from a disqualification is chained after the
                // captain has been chosen.
                if (_demandeChoixRemplacant)
                {
                    _demandeChoixRemplacant = false;
                    StartInputSequence(null, "Sélectionner un joueur remplacant pour l'équipe " + (m.Equipe.LettreEquipe == EquipeAB.EquipeA ? "A" : "B"));
                }
            }
        }

        /// <summary>
        /// ajoute un entraineur
        /// </summary>
        /// <param name="m">le joueur </param>
        private void SaisieDesignerEntraineur(MembreEquipe m)
        {
            if (m is Joueur)
            {
                DemandeChoixNewEntraineur = false;
                // The selected player becomes the coach in office before the addition event is
                // raised, so the event sees the new coach.
                _equipe.EntraineurEnPoste = new Entraineur(m as Joueur);
                _equipe.EvtAjoutEntraineur(_equipe.EntraineurEnPoste);

                ResetInputSequence(this);
                Membres.UpdateData();
                Mediator.Instance.SendMessage(Strings.ResizeList, null);
                _rencontre.SauvegardeAuto();
            }
        }
#endregion
#region Méthodes permettant le contrôle du selectedItem in DataGrid

        /// <summary>
        /// Fonction de contrôle d'un joueur sélectionné par un utilisateur
        /// </summary>
        /// <param name="jVM">le joueur à contrôler</param>
        /// <param name="action">action Action<bool> à faire après confirmation de l'utilisateur</param>
        /// <returns>OUT: true si contrôle OK, false sinon</returns>
        private bool ControleSelection(JoueurViewModel jVM, Action<bool> action)
        {
            bool b = false;

            // Returns true only for a player on court. Anonymous, eliminated, disqualified and
            // bench players instead open a yes/no box and return false. The caller's action then
            // receives the user's answer later.
            if (jVM == null)
            {
                // With nothing selected, only a warning is shown and no action is run.
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Aucun joueur n'a été sélectionné");
                DeselectionnerMembre();
            }
            else if (jVM.Joueur is JoueurAnonyme)
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("\nVoulez vous attribuer cette action à l'équipe ?", action));
            else if (jVM.Joueur.IsElimine)
            {
                if (jVM.Joueur.IsDisqualifie)
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Le joueur sélectionné a été disqualifié.\nVoulez vous continuer ?", action));
                else
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Le joueur sélectionné a été éliminé.\nVoulez vous continuer ?", action));
            }
            else if (!jVM.Joueur.IsEnJeu)
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Le joueur sélectionné est remplaçant.\nVoulez vous continuer ?", action));
            else
                b = true;

            return b;
        }

        /// <summary>
        /// Fonction de contrôle d'un entraineur sélectionné par un utilisateur
        /// </summary>
        /// <param name="eVM">l'entraîneur à contrôler</param>
        /// <param name="action">action Action<bool> à faire après confirmation de l'utilisateur</param>
        /// <returns>OUT: true si contrôle OK, false sinon</returns>
        private bool ControleSelection(EntraineurViewModel eVM, Action<bool> action)
        {
            bool b = false;

            if (eVM == null)
            {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Aucun entraîneur n'a été sélectionné");
                DeselectionnerMembre();
            }
            else if (eVM.Entraineur.IsElimine)
            {
                if (eVM.Entraineur.IsDisqualifie)
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("L'entraîneur sélectionné a été disqualifié.\nVoulez vous continuer ?", action));
                else
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("L'entraîneur sélectionné a été éliminé.\nVoulez vous continuer ?", action));
            }
            else if (eVM.Entraineur != eVM.Entraineur.Equipe.EntraineurEnPoste)
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("L'entraineur sélectionné est remplaçant.\nVoulez vous continuer ?", action));
            else
                b = true;

            return b;
        }
#endregion
#region Fonctions exécutées par Command
        /// <summary>
        /// Fonction de signature d'EchevelonageJx
        /// </summary>
        public void Signature()
        {
            // Order of checks: the captain is required first unless the rules make it optional.
            // Next, a coach in office is required. The five-player count is checked last.
            if ((_equipe.Capitaine == null) && (!_equipe.Reglement.regles.capitaineFacultatif))
            {
                DemandeChoixCapitaine = true;
                StartInputSequence(new Action<MembreEquipe>(SaisieDesignerCapitaine), "Sélectionner un capitaine pour l'équipe " + (_equipe.LettreEquipe == EquipeAB.EquipeA ? "A" : "B"));
            }
            else if (_equipe.EntraineurEnPoste != null)
            {
                // When the count is not 5, the user's yes/no answer is passed to
                // ConfirmeEntrerJeu, which does nothing on "no".
                if (Membres.Count(param => (param.Membre is Joueur) && (param.IsEnJeu)) != 5)
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Le nombre de joueurs sélectionnés est différent de 5.\nVoulez vous continuer ?", ConfirmeEntrerJeu));
                else
                    ConfirmeEntrerJeu(true);
            }
            else
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Ajouter au moins un entraîneur pour continuer");

            // These refreshes and the save run on every branch, including when a prompt is still
            // waiting for an answer.
            Membres.UpdateData();
            OnPropertyChanged("ChoixJoueurOk");
            OnPropertyChanged("NbJoueursEnJeuDiff5");
            _rencontre.SauvegardeAuto();
        }

        public void SortirJoueurs()
        {
            // Every player on court gets an exit-from-court event, and then the chrono is stopped
            // for the end of the match.
            foreach (Joueur j in _equipe.Joueurs)
                if (j.IsEnJeu)
                    _equipe.EvtSortieDeTerrain(j);

            _rencontre.DecChronoOn = false;
            _rencontre.EtatChronoON = false;
            _rencontre.SauvegardeAuto();
        }

        private void ConfirmeEntrerJeu(bool param)
        {
            if (param)
            {
                ConfirmationEntreesJeuEventArgs evt = new ConfirmationEntreesJeuEventArgs(_rencontre, _equipe);
                Mediator.Instance.SendMessage(Strings.NouvelleValidationCommand, new ValidationViewModel(evt, this));
                // désélection des joueurs
                DeselectionnerMembre();
                // notification des modifications
                OnPropertyChanged("ChoixJoueurOk");
                _rencontre.SauvegardeAuto();
            }
        }

        public void Faute(Action<MembreEquipe> action)
        {
            DeselectionnerMembre();
            _actionJeuTabSurSelectionMembreEquipe = action;
            // Two-step foul entry: SaisieFte runs the on-court and coach checks, then forwards the
            // member to the action given here.
            _actionSurSelectionMembreEquipe = new Action<MembreEquipe>(SaisieFte);
            WaitStart = false;
        }

        public void FautePro()
        {

        }

        public void RebondOff()
        {

        }

        public void RebondDef()
        {

        }

        public void Contre()
        {

        }

        /// <summary>
        /// Enregistre un temps-mort pour l'équipe
        /// </summary>
        public void TempsMort()
        {
            _equipe.EvtTempsMort();
            OnPropertyChanged("TMRestant");
            _rencontre.SauvegardeAuto();
        }
        
        /// <summary>
        /// Callback form of TempsMort: records the time-out only when the user answered yes.
        /// </summary>
        public void ValiderTempsMort(bool param)
        {
            if (param)
            {
                _equipe.EvtTempsMort();
                OnPropertyChanged("TMRestant");
                _rencontre.SauvegardeAuto();
            }
        }

        public void Intercept()
        {

        }

        public void PasseDecis()
        {

        }

        public void BallesPerd()
        {

        }

        public void ContreSub()
        {

        }

        /// <summary>
        /// Cliqué sur <LF> -> attend le joueur qui tire
        /// </summary>
        /// <param name="action">action à effectuer sur le joueur sélectionné</param>
        public void LF(Action<MembreEquipe> action)
        {
            DeselectionnerMembre();
            // A plain free-throw entry always starts from one throw, discarding any count left by
            // a BONUS or 3LF click.
            _nbLF = 1;
            _actionSurSelectionMembreEquipe = new Action<MembreEquipe>(SaisieLF);
            _actionJeuTabSurSelectionMembreEquipe = action;
            WaitStart = false;
        }

        /// <summary>
        /// Cliqué sur <BONUS> ou <3LF>
        /// </summary>
        /// <param name="nbLF">nombre de lancers francs (1 à 3)</param>
        public void LF(int nbLF)
        {
            DeselectionnerMembre();
            // Out-of-range counts fall back to 1. For example, 0 or 4 give one free throw, and 3
            // stays 3.
            _nbLF = ((nbLF >= 1) && (nbLF <= 3) ? nbLF : 1);
            _actionSurSelectionMembreEquipe = new Action<MembreEquipe>(SaisieLF);
            _actionJeuTabSurSelectionMembreEquipe = null;
            WaitStart = false;
        }

        /// <summary>
        /// Bouton 'Evénéments spéciaux' cliqué, on ouvre la fenêtre de saisie associée
        /// </summary>
        public void SignEvtSpeciaux()
        {
            // The window opens only while the team has no captain. Otherwise the click does
            // nothing.
            if (_equipe.Capitaine == null)
                Mediator.Instance.SendMessage(Strings.ChoixJoueurCommand, new ChoixMembreViewModel(_equipe, _rencontre));
        }

        /// <summary>
        /// Méthode appelée lors du changement de sélection
        /// </summary>
        /// <param name="l">le DataGrid lié: JoueursTab, JoueursRemplacants ou JoueursDisqualifies</param>
        public void SelectionChanged(SelectionChangedEventArgs l)
        {
            // Only a selection that adds exactly one row is acted on. Deselections (no added
            // item), multi-selections and changes made while members or the match are loading are
            // ignored.
            if ((l.AddedItems.Count == 1) && (!_loadingMembre) && (!_rencontre.Loading))
            {
                MembreEquipeViewModel j = null;
                foreach (MembreEquipeViewModel jj in l.AddedItems)
                    j = jj;

                // With no pending action, a selection has no effect.
                if (_actionSurSelectionMembreEquipe != null)
                    _actionSurSelectionMembreEquipe(j.Membre);
            }
        }

        public void Disqualification()
        {
            DeselectionnerMembre();
            _actionSurSelectionMembreEquipe = new Action<MembreEquipe>(SaisieDisqualification);
        }

        /// <summary>
        /// Désigne un nouveau capitaine
        /// </summary>
        /// <param name="auto">automatique (true) ou manuel (false)</param>
        /// <returns>true si une désignation est attendue, false sinon</returns>
        public bool DesignerCapitaine(bool auto)
        {
            // A designation is expected while a replacement is pending or the team has no captain.
            // Otherwise the call changes nothing and returns false.
            if ((_demandeChoixRemplacant) || (_equipe.Capitaine == null))
            {
                DeselectionnerMembre();
                _actionSurSelectionMembreEquipe = new Action<MembreEquipe>(SaisieDesignerCapitaine);
                return true;
            }
            else
                return false;
                
        }

        public bool DesignerEntraineur(bool auto)
        {
            // Automatic mode starts a full input sequence with a notification. Manual mode only
            // arms the selection while a coach request is pending. Otherwise nothing is expected.
            if (auto)
            {
                StartInputSequence(new Action<MembreEquipe>(SaisieDesignerEntraineur), "Sélectionner un nouvel entraîneur d'équipe");
                return true;
            }
                
            else if (_demandeChoixEntraineur)
            {
                DeselectionnerMembre();
                _actionSurSelectionMembreEquipe = new Action<MembreEquipe>(SaisieDesignerEntraineur);
                return true;
            }
            else
                return false;

        }

        /// <summary>
        /// Initialise les variables permettant de réaliser un enchainement de saisies utilisateur
        /// </summary>
        /// <param name="act">action à effectuer sur la sélection d'un membre</param>
        /// <param name="msg">message de notification</param>
        public void StartInputSequence(Action<MembreEquipe> act, string msg)
        {
            // The new action is stored after the cancel callback runs, so anything that callback
            // resets does not wipe it.
            _cancelInputSequence();
            _actionSurSelectionMembreEquipe = act;
            WaitStart = false;
            _updateNotification(msg);
        }

        /// <summary>
        /// Réinitialise la saisie en cours de sélection de membres sur les équipes
        /// </summary>
        /// <param name="source">si cette instance, alors annulation de la saisie en cours, sinon reset spécifique à l'équipe</param>
        public void ResetInputSequence(object source)
        {
            // When this instance is the source, the shared cancel callback handles the reset. Any
            // other source resets only this team's selection, its pending action and its
            // remembered warning.
            if (source == this)
                _cancelInputSequence();
            else
            {
                DeselectionnerMembre();
                _byPassWarningMembreEquipe = null;
                _actionSurSelectionMembreEquipe = null;
            }
        }

        /// <summary>
        /// Désélectionne le joueur sélectionné
        /// </summary>
        public void DeselectionnerMembre()
        {
            // The unselect message is sent on every call, even when nothing is selected locally,
            // so other views holding this team's selection clear it too.
            Mediator.Instance.SendMessage(Strings.UnselectMembre, Equipe);
            if (JoueurSelected != null)
            {
                JoueurSelected.IsSelected = false;
                JoueurSelected = null;
            }
            if (EntraineurSelected != null)
            {
                EntraineurSelected.IsSelected = false;
                EntraineurSelected = null;
            }
        }

        /// <summary>
        /// Démarre la saisie d'un tir à la position donnée
        /// </summary>
        /// <param name="pos">position du tir</param>
        public void Tir(Position pos)
        {
            DeselectionnerMembre();

            // Kept for SaisieTir, which decides 2 or 3 points from this position once the shooter
            // is chosen.
            _lastPosition = pos;
            _actionSurSelectionMembreEquipe = new Action<MembreEquipe>(SaisieTir);
            WaitStart = false;
        }
#endregion
#region Traitement d'événements externes
        
        /// <summary>
        /// Demande de saisie de nouveau joueur remplacant (et/ou capitaine)
        /// </summary>
        private void DemandeChoixJoueur(object sender, SortieDeJeuEventArgs evtSDJ)
        {
            // la saisie d'un remplacant ne peut intervenir que si l'équipe a perdu son capitaine ou (son joueur en jeu + a/ assez de joueurs disq/eli b/ un joueur remplacant)
            if (evtSDJ.MembreEquipe == _equipe.Capitaine)
            {
                // When the captain leaves, a new captain is always requested. A replacement is
                // requested only if the captain was on court and at least one bench player is
                // neither eliminated nor disqualified.
                DemandeChoixCapitaine = true;
                if (evtSDJ.WasEnJeu)
                    if (_equipe.Joueurs.Count(j => !j.IsEnJeu && !j.IsElimine && !j.IsDisqualifie) > 0)
                        _demandeChoixRemplacant = true;
            }
            else
            {
                // For any other member, a replacement is requested whenever an eligible bench
                // player exists, whether or not the member was on court.
                if (_equipe.Joueurs.Count(j => !j.IsEnJeu && !j.IsElimine && !j.IsDisqualifie) > 0)
                    _demandeChoixRemplacant = true;
            }
        }

        
        /// <summary>
        /// Demande de saisie de nouveau joueur entraineur
        /// </summary>
        private void DemandeChoixEntraineur(object sender, SortieDeJeuEventArgs evtSDJ)
        {
            DemandeChoixNewEntraineur = true;
        }

        /// <summary>
        /// Demande de gestion de la perte de rencontre par défaut
        /// </summary>
        public void PerteRencontreDefaut(object sender, EventArgs e)
        {
            // The question is asked each time the team raises PerteRencontreParDefaut, and the
            // answer goes to ValiderPerteRencontreDefaut.
            Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("L'équipe " + _equipe.GetLettreEquipe().ToString() + " à moins de 2 joueurs.\nConfirmez-vous la perte de la rencontre par défaut?", ValiderPerteRencontreDefaut));
        }

        /// <summary>
        /// Fonction de callback de confirmation de perte de rencontre par défaut
        /// </summary>
        /// <param name="param">confirmation de l'utilisateur</param>
        private void ValiderPerteRencontreDefaut(bool param)
        {
            // The forfeit is recorded only when the user confirms. Answering no leaves the match
            // unchanged.
            if (param)
                _rencontre.EvtPerteRencontre(_equipe, TypePerteRencontre.ParDefaut);
        }

        /// <summary>
        /// InverseEquipe -> unsubscribe events for old equipe and subscribe events for new one
        /// </summary>
        protected override void InverseEquipe()
        {
            // Handlers are detached from the current team before base.InverseEquipe swaps _equipe,
            // then attached to the new team. Otherwise events from the previous team would keep
            // updating this panel.
            _equipe.EntreesJeuConfirmeesChanged -= new EventHandler(EntreesJeuEventHandler);
            _equipe.DernierEvtChanged -= new EventHandler(DernierEvtChangedEventHandler);
            _equipe.Stats.ScoreEquipeChanged -= (x, y) => OnPropertyChanged("Score");
            _equipe.Stats.PropertiesChanged -= StatsPropertiesChangedEventHandler;
            _equipe.DemandeChoixJoueur -= DemandeChoixJoueur;
            _equipe.DemandeChoixEntraineur -= DemandeChoixEntraineur;
            _equipe.PerteRencontreParDefaut -= PerteRencontreDefaut;

            base.InverseEquipe();

            _equipe.EntreesJeuConfirmeesChanged += new EventHandler(EntreesJeuEventHandler);
            _equipe.DernierEvtChanged += new EventHandler(DernierEvtChangedEventHandler);
            _equipe.Stats.ScoreEquipeChanged += (x, y) => OnPropertyChanged("Score");
            _equipe.Stats.PropertiesChanged += StatsPropertiesChangedEventHandler;
            _equipe.DemandeChoixJoueur += DemandeChoixJoueur;
            _equipe.DemandeChoixEntraineur += DemandeChoixEntraineur;
            _equipe.PerteRencontreParDefaut += PerteRencontreDefaut;

            _rencontre.SauvegardeAuto();
        }

        /// <summary>
        /// callback du nombre de joueurs en jeu changés
        /// </summary>
        private void EntreesJeuEventHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("ChoixJoueurOk");
            Mediator.Instance.SendMessage(Strings.ResizeList, null);
        }

        /// <summary>
        /// callback sur changement du dernier événement
        /// </summary>
        private void DernierEvtChangedEventHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("DernierEventTemps");
            OnPropertyChanged("DernierEventLibelle");
        }

        /// <summary>
        /// callback sur changement des statistiques de l'équipe
        /// </summary>
        private void StatsPropertiesChangedEventHandler(object sender, EventArgs e)
        {
            OnPropertyChanged("FauteEquipe");
            OnPropertyChanged("NbTempsMort");
        }

        /// <summary>
        /// Méthode permettant de savoir dans quelle zone se trouve un Point (2 ou 3 points) pour l'équipe se rendant sur le panier de gauche
        /// </summary>
        /// <param name="pt">Position recevable</param>
        /// <returns>true si dans la zone de deux points, false sinon</returns>
        private bool zone2PointGauche(Position pt)
        {
            int x = pt.X;
            int y = pt.Y;

            // First two-point test for the left basket: a strip along the baseline with 0 < x < 91
            // and 27 < y < 433 (h - rh). It counts as two points whatever the distance to the
            // basket. All bounds are strict, so a point exactly on a boundary falls through to the
            // circle test.
            if ((y > rh) && (y < h - rh) && (x > 0) && (x < rl))
                return true;

            // Second two-point test: the point lies strictly inside the circle of radius rayon
            // around the left basket centre (cx, cy) and inside the same vertical band as the
            // baseline strip. Example: (200, 230) is 153 from (47, 230), so it scores 2. (47, 20)
            // is close to the basket but has y <= 27, so it scores 3. A point exactly 210 away
            // also scores 3. The squared terms stay far below int limits for court-sized
            // coordinates.
            if ((Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy)) < rayon) && (y > rh) && (y < h - rh))
                return true;

            return false;
        }

        /// <summary>
        /// Méthode permettant de savoir dans quelle zone se trouve un Point (2 ou 3 points) pour l'équipe se rendant sur le panier de droite
        /// </summary>
        /// <param name="pt">Position recevable</param>
        /// <returns>true si dans la zone de deux points, false sinon</returns>
        private bool zone2PointDroite(Position pt)
        {
            int x = pt.X;
            int y = pt.Y;

            // Right baseline strip: 759 < x < 850 (l - rl to l), with the same strict 27 < y < 433
            // band as the left side.
            if ((y > rh) && (y < h - rh) && (x > l - rl) && (x < l))
                return true;

            // Mirror of the left circle test around the right basket centre at x = l - cx = 803.
            // Example: (650, 230) is 153 away, so it scores 2.
            if ((Math.Sqrt((x - (l - cx)) * (x - (l - cx)) + (y - cy) * (y - cy)) < rayon) && (y > rh) && (y < h - rh))
                return true;

            return false;
        }
#endregion
#region Properties CanExecute

        private bool CanSignature
        {
            get
            {
                if (_rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative)
                    return Membres.Count(param => param.IsEnJeu) > 1;
                else
                    return false;
            }
        }

        private bool CanSortirJoueurs
        {
            get
            {
                // Enabled as soon as at least one player is on court.
                return (_equipe.Joueurs.FirstOrDefault(joueur => joueur.IsEnJeu) != null);
            }
        }

        private bool CanFaute
        {
            get
            {
                // Fouls can be entered before, during and after the match, in the administrative
                // entry phase.
                return (PhaseRencontre == TypePhaseRencontre.Match) || (PhaseRencontre == TypePhaseRencontre.AvantMatch) || (PhaseRencontre == TypePhaseRencontre.SaisieAdministrative);
            }
        }

        private bool CanFautePro
        {
            get
            {
                return false;
            }
        }

        private bool CanRebondOff
        {
            get
            {
                return false;
            }
        }

        private bool CanRebondDef
        {
            get
            {
                return false;
            }
        }

        private bool CanContre
        {
            get
            {
                return false;
            }
        }

        private bool CanIntercept
        {
            get
            {
                return false;
            }
        }

        private bool CanPasseDecis
        {
            get
            {
                return false;
            }
        }

        private bool CanBallesPerd
        {
            get
            {
                return false;
            }
        }

        private bool CanContreSub
        {
            get
            {
                return false;
            }
        }

        private bool CanLF
        {
            get
            {
                // Free throws only during the match phase.
                return PhaseRencontre == TypePhaseRencontre.Match;
            }
        }

        private bool CanSignEvtSpeciaux
        {
            get
            {
                return true;
            }
        }

        private bool CanSelectionChoix
        {
            get
            {
                // Initial choice is possible until entries are confirmed, and never once the match
                // is over.
                return (!(ChoixJoueurOk)) && (!(_rencontre.PhaseRencontre == TypePhaseRencontre.ApresMatch));
            }
        }

        private bool CanSelection
        {
            get
            {
                // In-match selection is possible only after entries are confirmed, and never once
                // the match is over.
                return (ChoixJoueurOk) && (!(_rencontre.PhaseRencontre == TypePhaseRencontre.ApresMatch));
            }
        }
#endregion
    }
}
