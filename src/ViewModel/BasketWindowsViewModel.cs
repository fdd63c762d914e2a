/*
 * Coordinates the main scoring window: it holds the current match (Rencontre), builds one view
 * model per tab when a match is loaded, and exposes menu and tab commands whose handlers mostly
 * send Mediator messages carrying callbacks. The constructor creates the start-tab view model with
 * ChargerRencontre and CheminSauvegardeLecteur as callbacks. ChargerRencontre unhooks the previous
 * match, hooks the new one, rebuilds every tab view model and picks a tab from the match phase.
 * DechargerRencontre returns to the start tab. The shared state is _rencontre plus the
 * AfficherOngletDemarrage flag, which together gate most commands through HasMatch. Score, remarks
 * and statistics sheets are built as PDFs on new threads from the ExportFDM value read on the
 * calling thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Basket2.Biblio;
using Basket2.Biblio.PDF;
using Basket2.Import;
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.View;
using log4net;
using Strings = Basket2.Properties.Strings;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using System.Linq;
using Basket2.Modules.Configuration;

namespace Basket2.ViewModel
{
    /// <summary>
    /// ViewModel principal de la fenetre de marque
    /// </summary>
    internal class BasketWindowsViewModel : ViewModelBase
    {
        /// <summary>
        /// The logger name comes from the declaring type found through reflection, so entries are
        /// tagged with this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The loaded match, null while the start tab is shown; only ChargerRencontre,
        /// DechargerRencontre and the Rencontre setter replace it, and most getters and command
        /// predicates test it for null first.
        /// </summary>
        private Rencontre _rencontre;
        private int _selectedTabIndex;
        /// <summary>
        /// True while the start tab is shown; HasMatch, CanNouveauMatch, CanPerteRencontreForfait
        /// and others read false from their checks while it is set.
        /// </summary>
        private bool _afficherOngletDemarrage;
        private bool _afficherOngletFin;
        /// <summary>
        /// Within this class it is set only by CheminSauvegardeLecteur, once a folder has been
        /// chosen.
        /// </summary>
        private bool _statutSauvExtOK; //true si la sauvegarde sur le port usb extérieur fonctionne
        /// <summary>
        /// Kept with its concrete type because this class calls SwitchBoard, Desinscrire and
        /// Equipe1ViewModel on it; the other tab view models below are held as ViewModelBase and
        /// cast where needed.
        /// </summary>
        private JeuTabViewModel _jeuTabViewModel;
        private ViewModelBase _histoTabViewModel;
        private ViewModelBase _adminTabViewModel;
        private ViewModelBase _listeRemarquesTabViewModel;
        private ViewModelBase _apercuTabViewModel;
        private ViewModelBase _statdetailsTabViewModel;
        private ViewModelBase _marqueTabViewModel;
        private ViewModelBase _demarrageTabViewModel;
        private FinTabViewModel _finTabViewModel;

        #region Accesseurs

        /// <summary>
        /// Joins six parts with " - ", starting with the application name; with no match it returns
        /// that name followed by "Nouvelle rencontre".
        /// </summary>
        public string TitreFenetre {
            get {
                string title = "e-Marque";
                if(_rencontre == null) return title + " - Nouvelle rencontre";

                // Requires EquipeA, EquipeB, Reglement and its championnat to be non-null; the
                // "yyy" pattern prints the year with at least three digits, so a four-digit year
                // appears in full.
                return title + " - " + _rencontre.EquipeA.Nom + " - " + _rencontre.EquipeB.Nom + " - " + _rencontre.Reglement.informations.championnat.Value + " - " + _rencontre.DateRencontre.ToString("dd/MM/yyy HH:mm") + " - " + _rencontre.Lieu;
            }
        }

        /// <summary>
        /// Assigning here only swaps the reference and raises the change; the event subscriptions
        /// and tab view models that ChargerRencontre sets up are not created.
        /// </summary>
        public Rencontre Rencontre {
            get { return _rencontre; }
            set {
                if(_rencontre != value) {
                    _rencontre = value;
                    OnPropertyChanged("Rencontre");
                }
            }
        }

        /// <summary>
        /// Raises on every assignment, even with an unchanged value, and also raises
        /// StatutSupportSauvExt because that text is derived from this flag.
        /// </summary>
        public bool StatutSauvExtOK {
            get { return _statutSauvExtOK; }
            set {
                _statutSauvExtOK = value;
                OnPropertyChanged("StatutSauvExtOK");
                OnPropertyChanged("StatutSupportSauvExt");
            }
        }

        /// <summary>
        /// Shows "  --  " when no match is loaded or the match has never been saved; otherwise it
        /// shows the save date and the id of the last history event.
        /// </summary>
        public string StatutSauvegarde {
            get {
                string text = string.Empty;

                if(_rencontre != null) {
                    if(!string.IsNullOrEmpty(_rencontre.DateDerniereSauvegarde)) {
                        // Last() throws on an empty event list, so a non-empty save date assumes
                        // the history already holds at least one event.
                        text += _rencontre.DateDerniereSauvegarde + " (ID Evt : " + _rencontre.Historique.Evenements.Last().IdEvt + ")";
                    } else {
                        text += "  --  ";
                    }
                } else {
                    text += "  --  ";
                }
                return text;
            }
        }

        /// <summary>
        /// Same condition as StatutSauvegarde: the last event's text is shown only once a save date
        /// exists, otherwise a fixed placeholder.
        /// </summary>
        public string StatutDernierEvt {
            get {
                if(_rencontre != null && !string.IsNullOrEmpty(_rencontre.DateDerniereSauvegarde)) {
                    return _rencontre.Historique.Evenements.Last().ToString();
                }
                return "Description du dernier événement sauvegardé";
            }
        }

        /// <summary>
        /// Reads the static drive value shared by all matches, not the current match's own
        /// LettreLecteurCleUsb, so it works with no match loaded.
        /// </summary>
        public string StatutSupportSauvExt {
            get {
                // A missing drive takes priority over a failed status; the empty string is
                // returned only when a drive is set and StatutSauvExtOK is true.
                if(string.IsNullOrEmpty(Rencontre._staticLettreLecteurUsb)) {
                    return "Aucun support de sauvegarde additionnel défini";
                } else if(!StatutSauvExtOK) {
                    return "Vérifier l'état du support de sauvegarde additionnel";
                } else {
                    return string.Empty;
                }
            }
        }


        /// <summary>
        /// Holds values of the SelectedTab enum cast to int; the setter raises only on a real
        /// change.
        /// </summary>
        public int SelectedTabIndex {
            get { return _selectedTabIndex; }
            set {
                if(_selectedTabIndex != value) {
                    _selectedTabIndex = value;
                    OnPropertyChanged("SelectedTabIndex");
                }
            }
        }

        /// <summary>
        /// Each tab view-model property raises its change only for a new reference;
        /// ChargerRencontre replaces all eight match-bound ones together.
        /// </summary>
        public JeuTabViewModel JeuTabViewModel {
            get { return _jeuTabViewModel; }
            set {
                if(_jeuTabViewModel != value) {
                    _jeuTabViewModel = value;
                    OnPropertyChanged("JeuTabViewModel");
                }
            }
        }

        /// <summary>
        /// Stored as the base type; DesinscrireViewModels casts it back to AdminTabViewModel to
        /// call Desinscrire.
        /// </summary>
        public ViewModelBase AdminTabViewModel {
            get { return _adminTabViewModel; }
            set {
                if(_adminTabViewModel != value) {
                    _adminTabViewModel = value;
                    OnPropertyChanged("AdminTabViewModel");
                }
            }
        }

        public ViewModelBase HistoTabViewModel {
            get { return _histoTabViewModel; }
            set {
                if(_histoTabViewModel != value) {
                    _histoTabViewModel = value;
                    OnPropertyChanged("HistoTabViewModel");
                }
            }
        }

        public ViewModelBase ListeRemarquesTabViewModel {
            get { return _listeRemarquesTabViewModel; }
            set {
                if(_listeRemarquesTabViewModel != value) {
                    _listeRemarquesTabViewModel = value;
                    OnPropertyChanged("ListeRemarquesTabViewModel");
                }
            }
        }

        public ViewModelBase ApercuTabViewModel {
            get { return _apercuTabViewModel; }
            set {
                if(_apercuTabViewModel != value) {
                    _apercuTabViewModel = value;
                    OnPropertyChanged("ApercuTabViewModel");
                }
            }
        }

        /// <summary>
        /// Holds a StatDetailleeViewModel built by ChargerRencontre.
        /// </summary>
        public ViewModelBase StatDetailsTabViewModel {
            get { return _statdetailsTabViewModel; }
            set {
                if(_statdetailsTabViewModel != value) {
                    _statdetailsTabViewModel = value;
                    OnPropertyChanged("StatDetailsTabViewModel");
                }
            }
        }

        public ViewModelBase MarqueTabViewModel {
            get { return _marqueTabViewModel; }
            set {
                if(_marqueTabViewModel != value) {
                    _marqueTabViewModel = value;
                    OnPropertyChanged("MarqueTabViewModel");
                }
            }
        }

        /// <summary>
        /// Assigned once in the constructor and not rebuilt per match; DechargerRencontre casts it
        /// back to call ResetTab.
        /// </summary>
        public ViewModelBase DemarrageTabViewModel {
            get { return _demarrageTabViewModel; }
            set {
                if(_demarrageTabViewModel != value) {
                    _demarrageTabViewModel = value;
                    OnPropertyChanged("DemarrageTabViewModel");
                }
            }
        }

        /// <summary>
        /// Obtient ou definit le ViewModel pour l'onglet de fin de match de la fenetre  
        /// </summary>
        public FinTabViewModel FinTabViewModel {
            // Typed because ClotureTab and PatchMatch read PdfFileListInitialized and call
            // CreatePdfFile on it.
            get { return _finTabViewModel; }
            set {
                if(_finTabViewModel != value) {
                    _finTabViewModel = value;
                    OnPropertyChanged("FinTabViewModel");
                }
            }
        }

        /// <summary>
        /// Obtient ou definit la visibilite de l'onglet demarrage  
        /// </summary>
        public bool AfficherOngletDemarrage {
            get { return _afficherOngletDemarrage; }
            set {
                // Showing or hiding the start tab also re-raises the four CacherOnglet properties
                // so their bindings re-query at the same moment.
                if(value != _afficherOngletDemarrage) {
                    _afficherOngletDemarrage = value;
                    OnPropertyChanged("AfficherOngletDemarrage");
                    OnPropertyChanged("CacherOngletMarque");
                    OnPropertyChanged("CacherOngletRemarques");
                    OnPropertyChanged("CacherOngletStatsD");
                    OnPropertyChanged("CacherOngletStats");
                }
            }
        }

        /// <summary>
        /// Obtient ou definit la visibilite de l'onglet fin  
        /// </summary>
        public bool AfficherOngletFin {
            get { return _afficherOngletFin; }
            set {
                // Set true by OnClotureMatch and by ChargerRencontre for finished matches; reset
                // to false on every load and unload.
                if(value != _afficherOngletFin) {
                    _afficherOngletFin = value;
                    OnPropertyChanged("AfficherOngletFin");
                }
            }
        }

        #region Onglets - Bind reglement
        /// <summary>
        /// Each tab is hidden when no match is loaded or when the match's rules set the matching
        /// hide flag.
        /// </summary>
        public bool CacherOngletMarque {
            get {
                return (_rencontre == null || _rencontre.Reglement.regles.hideTabMarque);
            }
        }

        public bool CacherOngletRemarques {
            get {
                // The remarks tab is also hidden whenever disableRemarks is non-null, whatever
                // that value holds.
                return (_rencontre == null || _rencontre.Reglement.regles.hideTabRemarques || _rencontre.Reglement.regles.disableRemarks != null);
            }
        }

        public bool CacherOngletStatsD {
            get {
                return (_rencontre == null || _rencontre.Reglement.regles.hideTabStatsD);
            }
        }

        public bool CacherOngletStats {
            get {
                return (_rencontre == null || _rencontre.Reglement.regles.hideTabStats);
            }
        }
        #endregion

        #region lettre lecteus USB
        /// <summary>
        /// Obtenir la lettre du lecteur usb
        /// </summary>
        public string LettreLecteurCleUsb {
            get {
                // Returns the static drive shared across matches; ChargerRencontre copies it into
                // a match that has no drive of its own.
                return Rencontre._staticLettreLecteurUsb;
            }
        }
        #endregion

        #endregion

        #region Commandes

        #region JeuTabCommand
        /// <summary>
        /// Every command field is created lazily on first read and then reused; the execute lambdas
        /// ignore the command parameter, and the second lambda is the availability predicate.
        /// </summary>
        private RelayCommand _jeuTabCommand;

        /// <summary>
        /// Obtenir la commande JeuTab
        /// </summary>
        public ICommand JeuTabCommand {
            get {
                if(_jeuTabCommand == null)
                    _jeuTabCommand = new RelayCommand(param => JeuTab(), param => CanJeuTab);
                return _jeuTabCommand;
            }
        }
        #endregion

        #region HistoTabCommand
        private RelayCommand _histoTabCommand;

        /// <summary>
        /// Obtenir la commande HistoTabCommand
        /// </summary>
        public ICommand HistoTabCommand {
            get {
                if(_histoTabCommand == null)
                    _histoTabCommand = new RelayCommand(param => HistoTab(), param => CanHistoTab);
                return _histoTabCommand;
            }
        }
        #endregion

        #region AdminTabCommand
        private RelayCommand _adminTabCommand;

        /// <summary>
        /// Obtenir la commande AdminTabCommand
        /// </summary>
        public ICommand AdminTabCommand {
            get {
                if(_adminTabCommand == null)
                    _adminTabCommand = new RelayCommand(param => AdminTab(), param => CanAdminTab);
                return _adminTabCommand;
            }
        }
        #endregion

        #region ApercuTabCommand
        private RelayCommand _apercuTabCommand;

        /// <summary>
        /// Obtenir la commande ApercuTabCommand
        /// </summary>
        public ICommand ApercuTabCommand {
            get {
                if(_apercuTabCommand == null)
                    _apercuTabCommand = new RelayCommand(param => ApercuTab(), param => CanApercuTab);
                return _apercuTabCommand;
            }
        }
        #endregion

        #region MarqueTabCommand
        private RelayCommand _marqueTabCommand;

        /// <summary>
        /// Obtenir la commande MarqueTabCommand
        /// </summary>
        public ICommand MarqueTabCommand {
            get {
                if(_marqueTabCommand == null)
                    _marqueTabCommand = new RelayCommand(param => MarqueTab(), param => CanMarqueTab);
                return _marqueTabCommand;
            }
        }
        #endregion

        #region RemarquesTabCommand
        private RelayCommand _remarquesTabCommand;

        /// <summary>
        /// Obtenir la commande RemarquesTabCommand
        /// </summary>
        public ICommand RemarquesTabCommand {
            get {
                if(_remarquesTabCommand == null)
                    _remarquesTabCommand = new RelayCommand(param => RemarquesTab(), param => CanRemarquesTab);
                return _remarquesTabCommand;
            }
        }
        #endregion

        #region PositionsTirsTabCommand
        private RelayCommand _positionsTirsTabCommand;

        /// <summary>
        /// Obtenir la commande PositionsTirsTabCommand
        /// </summary>
        public ICommand PositionsTirsTabCommand {
            get {
                if(_positionsTirsTabCommand == null)
                    _positionsTirsTabCommand = new RelayCommand(param => PositionsTirsTab(), param => CanPositionsTirsTab);
                return _positionsTirsTabCommand;
            }
        }
        #endregion

        #region ShowReglementCommand

        private ICommand _showReglementCommand;

        /// <summary>
        /// This field backs ClotureTabCommand below even though it is declared in the ShowReglement
        /// region.
        /// </summary>
        private RelayCommand _clotureTabCommand;

        /// <summary>
        /// Commande d'affichage de la boîte de dialogue permettant de changer le règlement sélectionné.
        /// </summary>
        public ICommand ShowReglementCommand {
            get {
                if(_showReglementCommand == null) {
                    // Available only with a loaded match and the start tab hidden, since
                    // ShowReglement dereferences _rencontre.Reglement.
                    _showReglementCommand = new RelayCommand(param => ShowReglement(), param => HasMatch);
                }

                return _showReglementCommand;
            }
        }
        #endregion

        #region ClotureTabCommand
        /// <summary>
        /// Obtenir la commande ClotureTabCommand
        /// </summary>
        public ICommand ClotureTabCommand {
            get {
                if(_clotureTabCommand == null)
                    _clotureTabCommand = new RelayCommand(param => ClotureTab(), param => true);
                return _clotureTabCommand;
            }
        }
        #endregion

        #region NouveauMatchCommand
        private RelayCommand _nouveauMatchCommand;

        /// <summary>
        /// Obtenir la commande NouveauMatch
        /// </summary>
        public ICommand NouveauMatchCommand {
            get {
                if(_nouveauMatchCommand == null)
                    _nouveauMatchCommand = new RelayCommand(param => NouveauMatch(), param => CanNouveauMatch);
                return _nouveauMatchCommand;
            }
        }
        #endregion

        #region OuvrirCommand
        private RelayCommand _ouvrirCommand;

        /// <summary>
        /// Obtenir la commande Ouvrir
        /// </summary>
        public ICommand OuvrirCommand {
            get {
                if(_ouvrirCommand == null)
                    _ouvrirCommand = new RelayCommand(param => Ouvrir(), param => CanOuvrir);
                return _ouvrirCommand;
            }
        }
        #endregion

        #region EnregistrerSousCommand
        private RelayCommand _enregistrerSousCommand;

        /// <summary>
        /// Obtenir la commande EnregistrerSousCommand
        /// </summary>
        public ICommand EnregistrerSousCommand {
            get {
                if(_enregistrerSousCommand == null)
                    _enregistrerSousCommand = new RelayCommand(param => EnregistrerSous(), param => HasMatch);
                return _enregistrerSousCommand;
            }
        }
        #endregion

        #region ExporterDonneesCommand
        private RelayCommand _exporterDonneesCommand;

        /// <summary>
        /// Obtenir la commande ExporterCommand
        /// </summary>
        public ICommand ExporterDonneesCommand {
            get {
                if(_exporterDonneesCommand == null)
                    _exporterDonneesCommand = new RelayCommand(param => ExporterDonnees(), param => HasMatch);
                return _exporterDonneesCommand;
            }
        }
        #endregion

        #region EnregistrerCommand
        private RelayCommand _enregistrerCommand;

        /// <summary>
        /// Obtenir la commande Enregistrer
        /// </summary>
        public ICommand EnregistrerCommand {
            get {
                if(_enregistrerCommand == null)
                    _enregistrerCommand = new RelayCommand(param => Enregistrer(), param => HasMatch);
                return _enregistrerCommand;
            }
        }
        #endregion

        #region CloturerCommand
        private RelayCommand _cloturerCommand;

        /// <summary>
        /// Obtenir la commande Cloturer
        /// </summary>
        public ICommand CloturerCommand {
            get {
                if(_cloturerCommand == null)
                    _cloturerCommand = new RelayCommand(param => Cloturer(), param => CanCloturer);
                return _cloturerCommand;
            }
        }
        #endregion

        #region InternetCommand
        private RelayCommand _internetCommand;

        /// <summary>
        /// Obtenir la commande Internet
        /// </summary>
        public ICommand InternetCommand {
            get {
                if(_internetCommand == null)
                    _internetCommand = new RelayCommand(param => Internet(), param => CanInternet);
                return _internetCommand;
            }
        }
        #endregion

        #region QuitterCommand
        private RelayCommand _quitterCommand;

        /// <summary>
        /// Obtenir la commande Quitter
        /// </summary>
        public ICommand QuitterCommand {
            get {
                if(_quitterCommand == null)
                    _quitterCommand = new RelayCommand(param => Quitter(), param => CanQuitter);
                return _quitterCommand;
            }
        }
        #endregion

        #region InverserBancsEquipeCommand
        private RelayCommand _invBancsEquipeCommand;

        /// <summary>
        /// Obtenir la commande InverserBancsEquipe
        /// </summary>
        public ICommand InverserBancsEquipeCommand {
            get {
                if(_invBancsEquipeCommand == null)
                    _invBancsEquipeCommand = new RelayCommand(param => InverserBancsEquipe(), param => CanInverserBancsEquipe);
                return _invBancsEquipeCommand;
            }
        }
        #endregion

        #region InverserPaniersCommand
        private RelayCommand _invPaniersCommand;

        /// <summary>
        /// Obtenir la commande InverserPaniers
        /// </summary>
        public ICommand InverserPaniersCommand {
            get {
                if(_invPaniersCommand == null)
                    _invPaniersCommand = new RelayCommand(param => InverserPaniers(), param => CanInverserPaniers);
                return _invPaniersCommand;
            }
        }
        #endregion

        #region ReserveCommand
        private RelayCommand _reserveCommand;

        /// <summary>
        /// Obtenir la commande Reserve
        /// </summary>
        public ICommand ReserveCommand {
            get {
                if(_reserveCommand == null)
                    _reserveCommand = new RelayCommand(param => Reserve(), param => CanReserve);
                return _reserveCommand;
            }
        }
        #endregion

        #region IncidentCommand
        private RelayCommand _incidentCommand;

        /// <summary>
        /// Obtenir la commande Incident
        /// </summary>
        public ICommand IncidentCommand {
            get {
                if(_incidentCommand == null)
                    _incidentCommand = new RelayCommand(param => Incident(), param => CanIncident);
                return _incidentCommand;
            }
        }
        #endregion

        #region FauteEquipeCommand
        private RelayCommand _fauteEquipeCommand;

        /// <summary>
        /// Obtenir la commande FauteEquipe
        /// </summary>
        public ICommand FauteEquipeCommand {
            get {
                if(_fauteEquipeCommand == null)
                    _fauteEquipeCommand = new RelayCommand(param => FauteEquipe(), param => CanFauteEquipe);
                return _fauteEquipeCommand;
            }
        }
        #endregion

        #region ReclamationCommand
        private RelayCommand _reclamationCommand;

        /// <summary>
        /// Obtenir la commande Reclamation
        /// </summary>
        public ICommand ReclamationCommand {
            get {
                if(_reclamationCommand == null)
                    _reclamationCommand = new RelayCommand(param => Reclamation(), param => CanReclamation);
                return _reclamationCommand;
            }
        }
        #endregion

        #region PerteRencontreDefautCommand
        private RelayCommand _perteRencontreDefautCommand;

        /// <summary>
        /// Obtenir la commande PerteRencontreDefaut
        /// </summary>
        public ICommand PerteRencontreDefautCommand {
            get {
                if(_perteRencontreDefautCommand == null)
                    _perteRencontreDefautCommand = new RelayCommand(param => PerteRencontreDefaut(), param => CanPerteRencontreDefaut);
                return _perteRencontreDefautCommand;
            }
        }
        #endregion

        #region PerteRencontreForfaitCommand
        private RelayCommand _perteRencontreForfaitCommand;

        /// <summary>
        /// Obtenir la commande PerteRencontreForfait
        /// </summary>
        public ICommand PerteRencontreForfaitCommand {
            get {
                if(_perteRencontreForfaitCommand == null)
                    _perteRencontreForfaitCommand = new RelayCommand(param => PerteRencontreForfait(), param => CanPerteRencontreForfait);
                return _perteRencontreForfaitCommand;
            }
        }
        #endregion

        #region AideCommand
        private RelayCommand _aideCommand;

        /// <summary>
        /// Obtenir la commande Aide
        /// </summary>
        public ICommand AideCommand {
            get {
                if(_aideCommand == null)
                    _aideCommand = new RelayCommand(param => Aide(), param => CanAide);
                return _aideCommand;
            }
        }
        #endregion

        #region AProposCommand
        private RelayCommand _aProposCommand;

        /// <summary>
        /// Obtenir la commande AProposCommand
        /// </summary>
        public ICommand AProposCommand {
            get {
                if(_aProposCommand == null)
                    _aProposCommand = new RelayCommand(param => APropos(), param => CanAPropos);
                return _aProposCommand;
            }
        }
        #endregion

        #region LecteurUSBCommand
        private RelayCommand _lecteurUSBCommand;

        /// <summary>
        /// Obtenir la commande LecteurUSBCommand
        /// </summary>
        public ICommand LecteurUSBCommand {
            get {
                if(_lecteurUSBCommand == null)
                    _lecteurUSBCommand = new RelayCommand(param => LecteurUSB(), param => true);
                return _lecteurUSBCommand;
            }
        }
        #endregion

        #region OptionsCommand
        private RelayCommand _optionsCommand;

        /// <summary>
        /// Obtenir la commande OptionsCommand
        /// </summary>
        public ICommand OptionsCommand {
            get {
                if(_optionsCommand == null)
                    _optionsCommand = new RelayCommand(param => Options(), param => true);

                return _optionsCommand;
            }
        }
        #endregion

        #region SwitchBoardCommand

        private RelayCommand _switchBoardCommand;

        /// <summary>
        /// Commande de switch le tableau
        /// </summary>
        public ICommand SwitchBoardCommand {
            get {
                if(_switchBoardCommand == null)
                    _switchBoardCommand = new RelayCommand(param => SwitchBoard(), param => HasMatch);
                return _switchBoardCommand;
            }
        }

        /// <summary>
        /// Delegates directly to the game tab view model.
        /// </summary>
        public void SwitchBoard() {
            _jeuTabViewModel.SwitchBoard();
        }
        #endregion

        #region PatchCommand

        private RelayCommand _patchRencontreCommand;

        /// <summary>
        /// Commande de patch le rencontre
        /// </summary>
        public ICommand PatchRencontreCommand {
            get {
                if(_patchRencontreCommand == null)
                    _patchRencontreCommand = new RelayCommand(param => PatchMatch(), param => HasMatch && CanPatchMatch);
                return _patchRencontreCommand;
            }
        }

        /// <summary>
        /// Asks for an archive path through the Mediator and passes the string overload as the
        /// callback that does the work.
        /// </summary>
        public void PatchMatch() {
            Mediator.Instance.SendMessage(Strings.OuvrirArchiveCommand, new Action<string>(PatchMatch));
        }

        /// <summary>
        /// Reads an import file and copies its header data onto the current match, then auto-saves.
        /// Teams, players, events and the rules themselves are left as they are. Any exception,
        /// such as an unreadable file or a missing regulation key, is reported in a warning box,
        /// and the assignments made before the failure stay in place.
        /// </summary>
        public void PatchMatch(string path) {
            try {
                //Get Export with path    
                using(FileStream fileStream = File.OpenRead(path)) {
                    // load
                    ImportFile file = new ImportFile(fileStream);

                    // apply on current data
                    Reglement newReglement = file.reglements[file.rencontre.reglement];
                    // The regulation is looked up with the key carried by the imported match, and
                    // only these four information fields are copied onto the current Reglement.
                    _rencontre.Reglement.informations.categorie = newReglement.informations.categorie;
                    _rencontre.Reglement.informations.championnat = newReglement.informations.championnat;
                    _rencontre.Reglement.informations.coordonnees = newReglement.informations.coordonnees;
                    _rencontre.Reglement.informations.image = newReglement.informations.image;

                    // The fbi element is optional; when it is absent, FbiTag keeps its previous
                    // value.
                    if(file.rencontre.fbi != null)
                        _rencontre.FbiTag = file.rencontre.fbi.Any;
                    _rencontre.NumRencontre = file.rencontre.id;
                    _rencontre.Lieu = file.rencontre.lieu;
                    _rencontre.DateRencontre = file.rencontre.dateHeure;
                    _rencontre.Poule = file.rencontre.poule;

                }

                // save
                _rencontre.SauvegardeAuto();

                // For a closed match, the PDF files are rebuilt so they carry the patched header
                // data.
                if(_rencontre.Closured) {
                    this.FinTabViewModel.CreatePdfFile();
                }

            } catch(Exception e) {
                // Covers both the parsing and the save, because both sit inside the same try.
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la lecture du fichier import : " + e.Message);
            }
        }

        #endregion

        #region UnlockRencontreCommand

        private RelayCommand _unlockRencontreCommand;
        /// <summary>
        /// Commande de déverrouillage de la rencontre
        /// </summary>
        public ICommand UnlockRencontreCommand {
            get {
                if(_unlockRencontreCommand == null)
                    _unlockRencontreCommand = new RelayCommand(param => UnlockRencontre(), param => HasMatch && CanUnlockMatch && Rencontre.Closured);
                return _unlockRencontreCommand;
            }
        }

        public void UnlockRencontre() {
            Rencontre.Unlock();
        }

        #endregion




        /// <summary>
        /// Obtient ou definit l'etat OnLine de la connexion au server
        /// </summary>
        public bool ForceOffline {
            // Stored on the match itself: it reads false with no match, and assignments are
            // ignored, without raising, when none is loaded.
            get { if(_rencontre == null) return false; else return _rencontre.ForceOffline; }
            set { if(_rencontre != null) { _rencontre.ForceOffline = value; OnPropertyChanged("ForceOffline"); } }
        }

        #endregion

        /// <summary>
        /// Déchargement d'un match précédemment chargé
        /// </summary>
        private void DechargerRencontre() {
            // Event handlers are removed before the reference is cleared so the old match's
            // closure, save and property events no longer reach this window.
            if(_rencontre != null) {
                //Désinscription des evenements de la rencontre courante
                _rencontre.FinMatch -= OnClotureMatch;
                _rencontre.SauvegardeEffectuee -= OnSauvegardeRencontre;
                _rencontre.PropertyChanged -= _rencontre_PropertyChanged;
                DesinscrireViewModels();
            }

            // The tab view models still reference the old match, but HasMatch and the other
            // predicates turn false, so commands that would use them are disabled.
            _rencontre = null;

            AfficherOngletFin = false;

            // The start tab is shown before its index is selected; SelectedTab.DemarrageTab is 7.
            AfficherOngletDemarrage = true;
            SelectedTabIndex = (int)SelectedTab.DemarrageTab;

            // With _rencontre now null, all four CacherOnglet getters return true.
            OnPropertyChanged("CacherOngletMarque");
            OnPropertyChanged("CacherOngletRemarques");
            OnPropertyChanged("CacherOngletStatsD");
            OnPropertyChanged("CacherOngletStats");

            OnPropertyChanged("TitreFenetre");

            (DemarrageTabViewModel as DemarrageTabViewModel).ResetTab();
        }

        /// <summary>
        /// Les ViewModels de la rencontre remplacée ne répondent plus aux messages du Mediator.
        /// </summary>
        private void DesinscrireViewModels() {
            // Only these three view models are asked to unsubscribe from the Mediator; the
            // null-conditional calls cover the first load, when they are still null, and a failed
            // as-cast.
            _jeuTabViewModel?.Desinscrire();
            (_histoTabViewModel as HistoTabViewModel)?.Desinscrire();
            (_adminTabViewModel as AdminTabViewModel)?.Desinscrire();
        }

        /// <summary>
        /// Expects a non-null match: it is dereferenced right after the swap. It is reached from
        /// the start-tab callback and from OuvertureFichier. The old match is unhooked before the
        /// new one is hooked, so a reloaded match is never subscribed twice.
        /// </summary>
        private void ChargerRencontre(Rencontre r) {
            if(_rencontre != null) {
                //Désinscription des evenements de l'ancienne rencontre
                _rencontre.FinMatch -= OnClotureMatch;
                _rencontre.SauvegardeEffectuee -= OnSauvegardeRencontre;
                _rencontre.PropertyChanged -= _rencontre_PropertyChanged;
                DesinscrireViewModels();
            }

            _rencontre = r;

            OnPropertyChanged("Rencontre");

            // FinMatch switches to the end tab, SauvegardeEffectuee refreshes the status bar, and
            // PropertyChanged relays rule changes to the tab visibility flags.
            _rencontre.FinMatch += OnClotureMatch;
            _rencontre.SauvegardeEffectuee += OnSauvegardeRencontre;
            _rencontre.PropertyChanged += _rencontre_PropertyChanged;

            OnPropertyChanged("PhaseTestsEnCours");
            // The global backup drive is copied only into a match that has none; a match saved
            // with its own drive keeps it.
            if(string.IsNullOrEmpty(r.LettreLecteurCleUsb)) {
                r.LettreLecteurCleUsb = LettreLecteurCleUsb; //On définit le port usb extérieur = à celui de la globalité
            }

            OnPropertyChanged("StatutSauvExtOK");
            OnPropertyChanged("LettreLecteurCleUsb");

            //Creation des viewModels
            JeuTabViewModel = new JeuTabViewModel(_rencontre);
            // Every tab view model is built on the same match instance; MarqueTabViewModel also
            // receives this window.
            HistoTabViewModel = new HistoTabViewModel(_rencontre);
            AdminTabViewModel = new AdminTabViewModel(_rencontre);
            StatDetailsTabViewModel = new StatDetailleeViewModel(_rencontre);
            ApercuTabViewModel = new ApercuTabViewModel(_rencontre);
            MarqueTabViewModel = new MarqueTabViewModel(_rencontre, this);
            ListeRemarquesTabViewModel = new ListeRemarquesTabViewModel(_rencontre);
            FinTabViewModel = new FinTabViewModel(_rencontre);

            //Envoi des couleurs Maillot pour le score Panel
            Mediator.Instance.SendMessage(Strings.ChangeColorEquipeA, _rencontre.EquipeA.CouleurMaillot);
            Mediator.Instance.SendMessage(Strings.ChangeColorEquipeB, _rencontre.EquipeB.CouleurMaillot);

            // Both flags are reset first so the switch only turns on what each phase needs.
            AfficherOngletFin = false;
            AfficherOngletDemarrage = false;

            // Admin entry selects the admin tab (0); before and during the game select the game
            // tab (1); after the game shows and selects the end tab (8); any other phase selects
            // the admin tab with both the end and start tabs shown.
            switch(_rencontre.PhaseRencontre) {
                case TypePhaseRencontre.SaisieAdministrative:
                    SelectedTabIndex = (int)SelectedTab.AdminTab;
                    break;
                case TypePhaseRencontre.AvantMatch:
                case TypePhaseRencontre.Match:
                    SelectedTabIndex = (int)SelectedTab.JeuTab;
                    break;
                case TypePhaseRencontre.ApresMatch:
                    AfficherOngletFin = true;
                    SelectedTabIndex = (int)SelectedTab.FinTab;
                    break;
                default:
                    SelectedTabIndex = (int)SelectedTab.AdminTab;
                    AfficherOngletFin = true;
                    AfficherOngletDemarrage = true;
                    break;
            }

            // Raised again because the new match's rules now drive all four tab flags.
            OnPropertyChanged("CacherOngletMarque");
            OnPropertyChanged("CacherOngletRemarques");
            OnPropertyChanged("CacherOngletStatsD");
            OnPropertyChanged("CacherOngletStats");

            OnPropertyChanged("TitreFenetre");
        }

        /// <summary>
        /// Only "Reglement" changes are relayed, because the four CacherOnglet getters read
        /// Reglement.regles; other property names are ignored.
        /// </summary>
        private void _rencontre_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            string property = e.PropertyName;
            switch(property) {
                case "Reglement":
                    OnPropertyChanged("CacherOngletMarque");
                    OnPropertyChanged("CacherOngletRemarques");
                    OnPropertyChanged("CacherOngletStatsD");
                    OnPropertyChanged("CacherOngletStats");
                    break;
            }
        }

        /// <summary>
        /// The dialog is built on the current regulation and shown through the Mediator's
        /// ShowDialog message.
        /// </summary>
        private void ShowReglement() {
            Window r = new ReglementView(_rencontre.Reglement);
            Mediator.Instance.SendMessage(Strings.ShowDialog, r);
        }

        /// <summary>
        /// Refreshes both teams' member lists, then warns during admin entry when either team has
        /// fewer than 2 players in play. Example: team A with 3 players IsEnJeu and team B with 1
        /// gives the warning. The casts assume EquipeJeuTabViewModel, and JeuTabViewModel must
        /// already exist.
        /// </summary>
        public void JeuTab() {
            var vmodel = JeuTabViewModel;
            (vmodel.Equipe1ViewModel as EquipeJeuTabViewModel).Membres.UpdateData();
            (vmodel.Equipe2ViewModel as EquipeJeuTabViewModel).Membres.UpdateData();

            // The warning applies only in the SaisieAdministrative phase; later phases skip the
            // count.
            if(_rencontre != null && _rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative) {
                if(_rencontre.EquipeA.Joueurs.Count(j => j.IsEnJeu) < 2 || _rencontre.EquipeB.Joueurs.Count(j => j.IsEnJeu) < 2) {
                    vmodel.Notification = new View.Notification(NotificationLevel.WARNING, "Sélectionner au moins 2 joueurs par équipe pour valider les entrées en jeu", NotificationButton.OK);
                }
            }
            Mediator.Instance.SendMessage(Strings.ResizeList, null);
        }

        /// <summary>
        /// The history and admin tabs only ask the views to resize their lists.
        /// </summary>
        public void HistoTab() {
            Mediator.Instance.SendMessage(Strings.ResizeList, null);
        }

        public void AdminTab() {
            Mediator.Instance.SendMessage(Strings.ResizeList, null);
        }

        /// <summary>
        /// Shows the wait message, reads ExportFDM on the calling thread and hands it to a new
        /// thread. This catch covers only that preparation; errors on the worker are handled in
        /// GenerePDFStats.
        /// </summary>
        public void ApercuTab() {
            try {
                //on met à visible le message pour faire attendre
                ((ApercuTabViewModel)ApercuTabViewModel).WaitMsgVisible = true;

                // The worker receives the value read here, not _rencontre itself.
                var stats = _rencontre.ExportFDM;
                var t2 = new Thread(new ParameterizedThreadStart(GenerePDFStats));
                t2.Start(stats);
            } catch(Exception e) {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de statistiques : " + e.Message);
            }
        }

        /// <summary>
        /// Runs on the worker thread; "as" gives null for any other argument type. The path is sent
        /// with PdfStats on success, and both branches clear the wait message.
        /// </summary>
        private void GenerePDFStats(object data) {
            try {
                string path = StatsPDF.genere(data as dataFDM);
                Mediator.Instance.SendMessage(Strings.PdfStats, path);
                ((ApercuTabViewModel)ApercuTabViewModel).WaitMsgVisible = false;
            } catch(Exception e) {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de statistiques : " + e.Message);
                ((ApercuTabViewModel)ApercuTabViewModel).WaitMsgVisible = false;
            }
        }

        /// <summary>
        /// Same pattern as ApercuTab, for the score sheet; its error messages also include the
        /// stack trace.
        /// </summary>
        public void MarqueTab() {
            try {
                //on met à visible le message pour faire attendre
                ((MarqueTabViewModel)MarqueTabViewModel).WaitMsgVisible = true;

                var stats = _rencontre.ExportFDM;
                var t2 = new Thread(new ParameterizedThreadStart(GenerePDFMarque));
                t2.Start(stats);
            } catch(Exception e) {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de marque : " + e.Message + "\n\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Worker for the score sheet: on success the generated path goes out with PdfMarques, and
        /// the wait message is cleared on both paths.
        /// </summary>
        private void GenerePDFMarque(object data) {
            try {
                string path = PDFMarque.genere(data as dataFDM);
                Mediator.Instance.SendMessage(Strings.PdfMarques, path);
                ((MarqueTabViewModel)MarqueTabViewModel).WaitMsgVisible = false;
            } catch(Exception e) {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de marque : " + e.Message + "\n\n" + e.StackTrace);
                ((MarqueTabViewModel)MarqueTabViewModel).WaitMsgVisible = false;
            }
        }

        /// <summary>
        /// Same pattern again, for the remarks sheet built by GenerePDFRemarques.
        /// </summary>
        public void RemarquesTab() {
            try {
                //on met à visible le message pour faire attendre
                ((ListeRemarquesTabViewModel)ListeRemarquesTabViewModel).WaitMsgVisible = true;

                var stats = _rencontre.ExportFDM;
                var t2 = new Thread(new ParameterizedThreadStart(GenerePDFRemarques));
                t2.Start(stats);
            } catch(Exception e) {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de remarques : " + e.Message);
            }
        }

        /// <summary>
        /// Worker for the remarks sheet; the path is sent with PdfListeRemarques.
        /// </summary>
        private void GenerePDFRemarques(object data) {
            try {
                string path = PDFRemarques.genere(data as dataFDM);
                Mediator.Instance.SendMessage(Strings.PdfListeRemarques, path);
                ((ListeRemarquesTabViewModel)ListeRemarquesTabViewModel).WaitMsgVisible = false;
            } catch(Exception e) {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de remarques : " + e.Message);
                ((ListeRemarquesTabViewModel)ListeRemarquesTabViewModel).WaitMsgVisible = false;
            }
        }

        /// <summary>
        /// No thread and no data: it only sends the PdfStatsDetaillees message with a null payload.
        /// </summary>
        public void PositionsTirsTab() {
            Mediator.Instance.SendMessage(Strings.PdfStatsDetaillees, null);
        }

        /// <summary>
        /// Builds the end-tab PDFs at most once per FinTabViewModel: only for a closed match whose
        /// list is not yet initialized. A reload creates a new FinTabViewModel, so they are built
        /// again.
        /// </summary>
        public void ClotureTab() {
            FinTabViewModel viewTab = FinTabViewModel;

            if(_rencontre.Closured && !viewTab.PdfFileListInitialized) {
                viewTab.CreatePdfFile();
            }
        }

        /// <summary>
        /// Creation d'une nouvelle rencontre
        /// </summary>
        public void NouveauMatch() {
            // Saves the current match first; Sauvegarde does nothing when no match is loaded.
            Sauvegarde();

            ConfirmationNouveauMatch(false);
        }

        /// <summary>
        /// Confirmation nouveau match
        /// </summary>
        /// <param name="param"></param>
        public void ConfirmationNouveauMatch(bool param) {
            // The parameter is ignored; it always unloads the match and returns to the start tab.
            DechargerRencontre();
        }

        public void Ouvrir() {
            // The current match is saved before another file can replace it.
            Sauvegarde();

            Mediator.Instance.SendMessage(Strings.OuvrirFichierCommand, new Action<string>(OuvertureFichier));
        }

        /// <summary>
        /// A null or empty path is ignored, and a file that cannot be deserialized gives null,
        /// leaving the current match in place. Loading is cleared only after ChargerRencontre has
        /// wired the new match.
        /// </summary>
        private void OuvertureFichier(string path) {
            if(!string.IsNullOrEmpty(path)) {
                Rencontre r = DeserialiseRencontre(path);
                if(r != null) {
                    ChargerRencontre(r);
                    r.Loading = false;
                }
            }
        }

        /// <summary>
        /// Enregistrer un match
        /// </summary>        
        public void EnregistrerSous() {
            // Proposes the match folder name plus ".em" as the default file name, with
            // Pre_SauvegardeManuelle as the callback for the chosen path.
            SaveFileDialogParam param = new SaveFileDialogParam(_rencontre.NomDossierRencontre + ".em", Pre_SauvegardeManuelle);

            Mediator.Instance.SendMessage(Strings.SauvegarderFichierCommand, param);
        }

        /// <summary>
        /// Any save failure is reported with the full exception text, including its stack trace.
        /// </summary>
        private void Pre_SauvegardeManuelle(string path) {
            try {
                _rencontre.SauvegardeManuelle(path);
                Console.WriteLine("Fin sauvegarde");
            } catch(Exception e) {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "La sauvegarde a échoué !\n\nReason : " + e.ToString());
            }
        }

        public void Enregistrer() {
            if(_rencontre != null) {
                // Automatic save to the match's own location, with no dialog.
                _rencontre.SauvegardeAuto();
            }
        }

        /// <summary>
        /// Exporte les résultats de la rencontre en cours sur le réseau
        /// </summary>        
        public void ExporterDonnees() {
            if(_rencontre != null) {
                // The method group binds ExportEquipesToXml to the match loaded at this moment,
                // with "ExportFile" as the default name.
                Mediator.Instance.SendMessage(Strings.ExporterFichierCommand, new SaveFileDialogParam("ExportFile", _rencontre.ExportEquipesToXml));
            }
        }

        public void Cloturer() {
        }

        public void LecteurUSB() {
            // Opens a folder chooser whose callback, CheminSauvegardeLecteur, records the chosen
            // folder as the backup drive.
            Mediator.Instance.SendMessage(Strings.OuvrirDossierCommand, new Action<string>(CheminSauvegardeLecteur));
        }

        public void Options() {
            // After the configuration dialog message, HasAdvancedFeature is raised so patch and
            // unlock availability are read again from ConfigLocale.
            Mediator.Instance.SendMessage(Strings.ConfigurationCommand, new ConfigurationViewModel());
            OnPropertyChanged("HasAdvancedFeature");
        }

        /// <summary>
        /// Records the chosen folder as the shared backup drive, marks the external save as
        /// working, offers to copy the installer, and updates the loaded match. It is also the
        /// callback given to DemarrageTabViewModel.
        /// </summary>
        private void CheminSauvegardeLecteur(string path) {
            Rencontre._staticLettreLecteurUsb = path;
            StatutSauvExtOK = true;
            OnPropertyChanged("LettreLecteurCleUsb");
            OnPropertyChanged("StatutSupportSauvExt");

            // The target name embeds the running assembly's version; the source is installer.msi
            // two directories above the current working directory, because Path.GetFullPath
            // resolves relative paths from there.
            string cheminCopieFichierCourant = Path.Combine(path, "eMarque_" + Assembly.GetExecutingAssembly().GetName().Version + ".msi");
            string cheminCopieFichierSauvegarde = Path.GetFullPath(@"..\..\installer.msi");

            bool isPresentSaveCourante = File.Exists(cheminCopieFichierCourant);
            bool isPresentSaveSauvegarde = File.Exists(cheminCopieFichierSauvegarde);

            // The copy is offered only when a folder was given, the source installer exists and
            // the versioned copy is not already on the drive.
            if(!string.IsNullOrEmpty(path) & isPresentSaveSauvegarde && !isPresentSaveCourante) {
                string message = "L'installateur de eMarque "+Assembly.GetExecutingAssembly().GetName().Version +" n'a pas été trouve sur la clé USB.";
                message += "\n\nSouhaitez-vous le copier ?";
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage(message, CopyInstallerCallback));
            }

            // The loaded match, if any, also takes the new folder, so its LettreLecteurCleUsb
            // matches the shared value.
            if(Rencontre != null) {
                Rencontre.LettreLecteurCleUsb = path;
            }
        }
        /// <summary>
        /// Runs after the yes/no box; the paths are rebuilt from the static drive value. File.Copy
        /// without overwrite throws if the target exists, and that ends in the warning box.
        /// </summary>
        public void CopyInstallerCallback(bool result) {
            if(result) {
                try {
                    string cheminCopieFichierCourant = Path.Combine(Rencontre._staticLettreLecteurUsb, "eMarque_" + Assembly.GetExecutingAssembly().GetName().Version + ".msi");
                    string cheminCopieFichierSauvegarde = Path.GetFullPath(@"..\..\installer.msi");
                    File.Copy(cheminCopieFichierSauvegarde, cheminCopieFichierCourant);
                    Mediator.Instance.SendMessage(Strings.OkMessageBox, "L'installateur a été copié sur la clé USB.");

                } catch(Exception e) {
                    Mediator.Instance.SendMessage(Strings.WarningMessageBox,
                        "Une erreur s'est produite lors de la copie de l'installateur eMarque sur la clé USB :\n" + e.Message);
                    Console.WriteLine(e);
                }
            }
        }

        public void Internet() {
        }

        public void Quitter() {
            // Follows the same path as the Mediator's quit confirmation: auto-save, then close
            // everything.
            ConfirmationQuitter(null);
        }

        /// <summary>
        /// Inverser les bancs des équipes
        /// </summary>
        public void InverserBancsEquipe() {
            // Records a bench-swap event on the match; the predicate limits it to admin entry,
            // before the game and during the game.
            _rencontre.EvtConfigBancEquipe(true);
        }

        /// <summary>
        /// Inverser les paniers
        /// </summary>
        public void InverserPaniers() {
            // The predicate ensures ConfigBancEquipe is non-null before ModifierEvt is called on
            // it.
            _rencontre.ConfigBancEquipe.ModifierEvt(true, true);
        }

        /// <summary>
        /// Envoi la dialog box pour ajouter une reserve
        /// </summary>
        public void Reserve() {
            // Reserve, incident, team foul and claim all send RIICommand, each with a different
            // dialog view model built on the current match.
            Mediator.Instance.SendMessage(Strings.RIICommand, new ReserveViewModel(_rencontre));
        }

        /// <summary>
        /// Envoi la dialog box pour ajouter un incident
        /// </summary>
        public void Incident() {
            Mediator.Instance.SendMessage(Strings.RIICommand, new IncidentViewModel(_rencontre));
        }

        /// <summary>
        /// Envoi la dialog box pour ajouter une faute d'équipe
        /// </summary>
        public void FauteEquipe() {
            // Writes a console trace only, then sends the team-foul dialog.
            Console.WriteLine("Calling FauteEquipe from BackerWindowsViewModel");
            Mediator.Instance.SendMessage(Strings.RIICommand, new FauteEquipeViewModel(_rencontre));
        }

        /// <summary>
        /// Envoi la dialog box pour ajouter une reclamation
        /// </summary>
        public void Reclamation() {
            Mediator.Instance.SendMessage(Strings.RIICommand, new ReclamationViewModel(_rencontre));
        }

        public void PerteRencontreDefaut() {
            // Each team's view model is found by its team: after a reload with swapped benches,
            // Equipe1ViewModel is team B's.
            EquipeJeuTabViewModel[] equipes = { (EquipeJeuTabViewModel)_jeuTabViewModel.Equipe1ViewModel, (EquipeJeuTabViewModel)_jeuTabViewModel.Equipe2ViewModel };
            // Each team with fewer than 2 players in play loses by default, so both can lose.
            // Example: A with 1 and B with 4 calls only A's view model. First throws if no view
            // model belongs to that team.
            if(_rencontre.EquipeA.Joueurs.Count(j => j.IsEnJeu == true) < 2) {
                equipes.First(e => e.Equipe == Model.EquipeAB.EquipeA).PerteRencontreDefaut(this, EventArgs.Empty);
            }
            if(_rencontre.EquipeB.Joueurs.Count(j => j.IsEnJeu == true) < 2) {
                equipes.First(e => e.Equipe == Model.EquipeAB.EquipeB).PerteRencontreDefaut(this, EventArgs.Empty);
            }
        }

        public void PerteRencontreForfait() {
            // Forfeit entry is a dialog sent through the Mediator, with no player count check.
            Mediator.Instance.SendMessage(Strings.NouvellePerteCommmand, new PerteRencontreViewModel(_rencontre));
        }

        /// <summary>
        /// Declenche l'ouverture du fichier d'aide
        /// </summary>
        public void Aide() {
            try {
                // The help path is resolved from the current working directory; failures go only
                // to the console, with no message box.
                var aide = Process.Start(Path.GetFullPath(Strings.CheminFichierAideUtilisateur));
            } catch(Exception e) {
                Console.WriteLine("Problème lors de l'ouverture du fichier d'aide utilisateur\n" + e.Message);
            }
        }

        /// <summary>
        /// Ouvre la fenetre d'information aproposnue
        /// </summary>
        public void APropos() {
            // Sends AProposCommand with no payload.
            Mediator.Instance.SendMessage(Strings.AProposCommand, null);
        }

        #region CanCommand

        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanJeuTab {
            // Several predicates in this region are constant true, so those commands are always
            // enabled.
            get { return true; }
        }

        private bool CanHistoTab {
            get { return true; }
        }

        private bool CanAdminTab {
            get { return true; }
        }

        private bool CanApercuTab {
            get { return true; }
        }

        private bool CanPositionsTirsTab {
            get { return true; }
        }

        private bool CanMarqueTab {
            get { return true; }
        }

        private bool CanRemarquesTab {
            get { return true; }
        }

        private bool CanNouveauMatch {
            // Starting a new match makes sense only when one is shown, that is when the start tab
            // is hidden.
            get { return !AfficherOngletDemarrage; }
        }

        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanOuvrir {
            get { return true; }
        }

        /// <summary>
        /// Both parts are needed: after DechargerRencontre _rencontre is null, and while the start
        /// tab is shown the tab view models are not usable.
        /// </summary>
        private bool HasMatch {
            get { return _rencontre != null && !AfficherOngletDemarrage; }
        }

        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanCloturer {
            get { return true; }
        }

        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanInternet {
            get { return true; }
        }

        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanQuitter {
            get { return true; }
        }

        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanInverserBancsEquipe {
            get {
                if(_rencontre == null) return false;

                // Allowed in three phases only (admin entry, before the game, during the game),
                // and never while the start tab is shown.
                return !AfficherOngletDemarrage && (_rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative || _rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch || _rencontre.PhaseRencontre == TypePhaseRencontre.Match);
            }
        }
        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanInverserPaniers {
            get {
                if(_rencontre == null) return false;

                // Allowed in every phase except after the game, including phases outside the named
                // ones, as long as a bench configuration exists.
                return _rencontre.ConfigBancEquipe != null && !(_rencontre.PhaseRencontre == TypePhaseRencontre.ApresMatch);
            }
        }
        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanReserve {
            // Reserves, incidents, team fouls and claims are all refused once the match is closed.
            get {
                if(_rencontre == null) return false;
                return !_rencontre.Closured;
            }
        }
        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanIncident {
            get {
                if(_rencontre == null) return false;
                return !_rencontre.Closured;
            }
        }
        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanFauteEquipe {
            get {
                if(_rencontre == null) return false;
                return !_rencontre.Closured;
            }
        }
        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanReclamation {
            get {
                if(_rencontre == null) return false;
                return !_rencontre.Closured;
            }
        }

        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanPerteRencontreDefaut {
            get {
                if(_rencontre == null) return false;

                // Uses the same fewer-than-2 count as PerteRencontreDefaut, so the command is
                // enabled only when at least one team would lose.
                return !AfficherOngletDemarrage && !_rencontre.Closured &&
                    (_rencontre.EquipeA.Joueurs.Count(j => j.IsEnJeu == true) < 2 ||
                    _rencontre.EquipeB.Joueurs.Count(j => j.IsEnJeu == true) < 2);
            }
        }

        private bool CanPerteRencontreForfait {
            get {
                if(_rencontre == null) return false;
                // Unlike default, forfeit needs no player count, only an open match and the start
                // tab hidden.
                return !AfficherOngletDemarrage && !_rencontre.Closured;
            }
        }
        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanAide {
            get { return true; }
        }

        /// <summary>
        /// Definit si la commande peut etre executer
        /// </summary>
        private bool CanAPropos {
            get { return true; }
        }

        private bool CanInsererLF {
            get {
                if(_rencontre == null) return false;
                return !_rencontre.Closured;
            }
        }

        public bool CanPatchMatch {
            get {
                // Read from the static local configuration on every query, so a change made in
                // Options takes effect after HasAdvancedFeature is raised.
                return ConfigLocale.CanPatchMatch;
            }
        }

        public bool CanUnlockMatch {
            get {
                return ConfigLocale.CanEditMatch;
            }
        }

        public bool HasAdvancedFeature {
            // True when at least one of patching or unlocking is permitted.
            get { return CanPatchMatch || CanUnlockMatch; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gére le switch vers l'onglet administratif après la selection d'une nouvelle rencontre depuis l'onglet démarrage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNewRencontreChoisie(object sender, EventArgs e) {
            // Assumes _rencontre is already set. Only a match in admin entry switches to the admin
            // tab and sends its teams as a MatchViewModel; other phases leave the selected tab as
            // it was.
            AfficherOngletDemarrage = false;
            if(_rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative) {
                SelectedTabIndex = (int)SelectedTab.AdminTab;
                //Envoi des équipes sélectionnées au tab Administrateur
                Mediator.Instance.SendMessage(Strings.NouvellePersonneCommand, new MatchViewModel(_rencontre, _rencontre.EquipeA, _rencontre.EquipeB, true));
            }
        }

        /// <summary>
        /// Gére le switch vers l'onglet fin quand le match est cloturé
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClotureMatch(object sender, EventArgs e) {
            //Affiche la tab Fin quand le match est terminé
            AfficherOngletFin = true;
            // Raised by the match's FinMatch event, which ChargerRencontre subscribes.
            SelectedTabIndex = (int)SelectedTab.FinTab;
        }

        /// <summary>
        /// Every status-bar value derived from the last save is raised again, along with the title.
        /// </summary>
        private void OnSauvegardeRencontre(object sender, EventArgs e) {
            OnPropertyChanged("StatutSauvegarde");
            OnPropertyChanged("StatutDernierEvt");
            OnPropertyChanged("StatutSauvExtOK");
            OnPropertyChanged("TitreFenetre");
        }

        /// <summary>
        /// Opening the file sits outside the try, so a missing or locked file throws to the caller;
        /// deserialization and AfterLoad failures are swallowed and give null. A custom binder from
        /// Modules.Backup is installed before Deserialize, and the finally block always closes the
        /// stream.
        /// </summary>
        public Rencontre DeserialiseRencontre(string path) {
            Rencontre r = null;

            //Ouverture du fichier
            FileStream streamFichier = new FileStream(path, FileMode.Open, FileAccess.Read);
            try {
                //Creation du Deserializer
                BinaryFormatter deserializer = new BinaryFormatter();
                deserializer.Binder = new Modules.Backup.RencontreBinder();

                //Deserializer la rencontre a partir du fichier
                r = (Rencontre)deserializer.Deserialize(streamFichier);

                // Perform after load actions
                r.AfterLoad();
            } catch(Exception) {
                //Rencontre à nul par defaut
            } finally {
                // Runs on success and on failure, so the file is released even when null is
                // returned.
                streamFichier.Close();
            }
            return r;
        }

        /// <summary>
        /// Gére le cas de la fermeture de l'application sans sauvegarde
        /// </summary>
        /// <param name="param"></param>
        private void ConfirmationQuitter(object param) {
            // Registered with the Mediator in the constructor and called by Quitter; the parameter
            // is ignored, the match is auto-saved if present, and everything is closed.
            if(_rencontre != null) {
                _rencontre.SauvegardeAuto();
            }

            Mediator.Instance.SendMessage(Strings.CloseAllCommand, null);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructeur
        /// </summary>
        public BasketWindowsViewModel() {

            //Creation de la view model onglet Demarrage
            DemarrageTabViewModel = new DemarrageTabViewModel(ChargerRencontre, CheminSauvegardeLecteur);
            (DemarrageTabViewModel as DemarrageTabViewModel).NouvelleRencontreChoisie += OnNewRencontreChoisie;

            //Ouverture en premier sur la page démarrage
            SelectedTabIndex = (int)SelectedTab.DemarrageTab;
            // The window opens on the start tab with no match loaded, so HasMatch is false until a
            // match is chosen.
            AfficherOngletDemarrage = true;

            // Lets another part of the application trigger the save-and-close sequence through the
            // Mediator.
            Mediator.Instance.Register(Strings.ConfirmationQuitterCommand, ConfirmationQuitter);
        }

        /// <summary>
        /// Ignores its parameter and only re-raises ForceOffline.
        /// </summary>
        private void _online_connectionStatusUpdate(bool connected) {
            OnPropertyChanged("ForceOffline");
        }

        /// <summary>
        /// Saves under the match folder name plus ".em", passing false as the second argument;
        /// errors are shown in a warning box and not rethrown, so NouveauMatch and Ouvrir carry on.
        /// </summary>
        internal void Sauvegarde() {
            //Sauvegarde si necessaire
            if(_rencontre != null) {
                try {
                    _rencontre.SauvegardeManuelle(_rencontre.NomDossierRencontre + ".em", false);
                } catch(Exception e) {
                    Mediator.Instance.SendMessage(Strings.WarningMessageBox, "La sauvegarde a échoué !\n\nReason : " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Its values are used directly as SelectedTabIndex: HistoTab through RemarqueTab take 2 to
        /// 6 implicitly, followed by DemarrageTab 7 and FinTab 8.
        /// </summary>
        enum SelectedTab
        {
            AdminTab = 0,
            JeuTab = 1,
            HistoTab,
            MarqueTab,
            PositionTirsTab,
            ApercuTab,
            RemarqueTab,
            DemarrageTab = 7,
            FinTab = 8
        }
        #endregion
    }
}
