/*
 * Runs the start tab where the user chooses how to begin a match (Rencontre): an empty match with
 * optional XML rules, a saved binary file, an unfinished match recovered from the automatic
 * backup, or an import that is downloaded by code or read from an archive. Each choice method sets
 * the panel visibility flags, writes a description for the view and records a ChoixRencontreType.
 * OK then builds or loads the Rencontre for that type, passes it to the callback given to the
 * constructor, and raises NouvelleRencontreChoisie. File and folder dialogs and message boxes are
 * requested through Mediator.Instance messages that carry callbacks, so loaded data arrives in
 * OuvertureFichier, OuvrirChargerReglement, OuvrirArchiveRenc and onResponse. The fields
 * _reglement, _import, _rencontre, _rencontreRecup and _choixRencontreType carry state from those
 * callbacks to OK.
 */
using log4net;
using Basket2.Backup;
using Basket2.Biblio;
using Basket2.Import;
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Modules.Async;
using Basket2.Modules.Backup;
using Basket2.Modules.Configuration;
using Basket2.Modules.HTTP;
using Basket2.Properties;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using Basket2.View;

namespace Basket2.ViewModel
{
    class DemarrageTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Logger named after this class; it is used only for debug output in the error handlers of
        /// the import and rules loaders.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region VAR
		
		// Rencontre
        private Model.Rencontre _rencontre;

		// Fichiers
        private backupFile _rencontreRecup;

		// Commandes
        private RelayCommand _okCommand, _lecteurUSBCommand, _resetLecteurUSBCommand, _resetReglementCommand;
        /// <summary>
        /// Each command field stays null until its public getter first builds it, and the same
        /// instance is returned after that.
        /// </summary>
        private RelayCommand _telechargerRencCommand, _ouvrirArchiveRencCommand, _chargerReglementCommand;
        private RelayCommand _choixRencVideCommand, _choixRencImportCommand, _choixRencRecupCommand, _choixRencOuvrirCommand;
        
		// Methods
        private Action<Model.Rencontre> _nouvelleRenc;
        /// <summary>
        /// Callback from the constructor that receives a folder path for the backup location; it is
        /// passed as the reply to the folder dialog, and ResetLecteurUSB calls it with String.Empty
        /// to clear the location.
        /// </summary>
        private Action<String> _initLecteurUSB;

		// View
        private string _codeRencontre, _descriptifRencontre, _descriptifReglement;
		
		// Reglement
		private ImportFile _import;
		/// <summary>
		/// Rules loaded from XML by OuvrirChargerReglement; null means default rules, and when the
		/// choice is FromEmpty, OK uses this value to choose between the two Rencontre
		/// constructors.
		/// </summary>
		private Import.Model.Reglement _reglement;

		// Type rencontre
        private ChoixRencontreType _choixRencontreType;

		// DataTriggers
        private bool _borderImportVisible;
        private bool _borderChargementReglementVisible;
        private bool _borderDetailsRencontreVisible;
        private bool _borderDescriptifVisible;
        /// <summary>
        /// Master switch: each Border*Visible getter returns its own flag ANDed with this one, so
        /// setting it to false hides every panel without clearing their individual flags.
        /// </summary>
        private bool _borderCommonVisible;
		
		#endregion

        #region EVENTS

        /// <summary>
        /// Raised by ConfirmationOK only after a non-null Rencontre has been handed to the
        /// constructor callback.
        /// </summary>
        public event EventHandler NouvelleRencontreChoisie;

        #endregion

        #region GETTERS & SETTERS

        public String CodeRencontre { 
            get { return _codeRencontre; }
            // Also notifies CanTelechargerRenc, because whether the download command is enabled
            // depends only on this code being non-empty.
            set { _codeRencontre = value; OnPropertyChanged("CodeRencontre"); OnPropertyChanged("CanTelechargerRenc"); }
        }
        public String DescriptifRencontre { 
            get { return _descriptifRencontre; }
            set { _descriptifRencontre = value; OnPropertyChanged("DescriptifRencontre"); }
        }
        public String DescriptifReglement
        {
            get { return _descriptifReglement; }
            set { _descriptifReglement = value; OnPropertyChanged("DescriptifReglement"); }
        }

		public bool BorderImportVisible
        {
            // A panel is shown only if its own flag is true and the common flag is also true; for
            // example, import true with common false gives false.
            get { return _borderImportVisible && _borderCommonVisible; }
            set { _borderImportVisible = value; OnPropertyChanged("BorderImportVisible"); }
        }

        public bool BorderChargementReglementVisible
        {
            get { return _borderChargementReglementVisible && _borderCommonVisible; }
            set { _borderChargementReglementVisible = value; OnPropertyChanged("BorderChargementReglementVisible"); }
        }

        public bool BorderDetailsRencontreVisible
        {
            get { return _borderDetailsRencontreVisible && _borderCommonVisible; }
            set { _borderDetailsRencontreVisible = value; OnPropertyChanged("BorderDetailsRencontreVisible"); }
        }
        public bool BorderDescriptifVisible
        {
            get { return _borderDescriptifVisible && _borderCommonVisible; }
            set { _borderDescriptifVisible = value; OnPropertyChanged("BorderDescriptifVisible"); }
        }

        public bool BorderCommonVisible
        {
            get { return _borderCommonVisible; }
            // Re-notifies all four dependent properties, because their getters read this field;
            // without this, the view would keep showing panels from the previous state.
            set { _borderCommonVisible = value;
                OnPropertyChanged("BorderCommonVisible");
                OnPropertyChanged("BorderImportVisible");
                OnPropertyChanged("BorderDetailsRencontreVisible");
                OnPropertyChanged("BorderChargementReglementVisible");
                OnPropertyChanged("BorderDescriptifVisible");
            }
        }

        public String CheminSauvegardeSecours
        {
            // Reads the static drive letter shared through Model.Rencontre; when it is null or
            // empty, placeholder text is shown instead.
            get { if (!String.IsNullOrEmpty(Model.Rencontre._staticLettreLecteurUsb)) return Model.Rencontre._staticLettreLecteurUsb; 
                else return "Emplacement non défini"; }
        }

        #endregion

        #region COMMANDS

        public ICommand ChoixRencVideCommand
        {
            get
            {
                if (_choixRencVideCommand == null)
                {
                    _choixRencVideCommand = new RelayCommand(param => this.ChoixRencVide());
                }
                return _choixRencVideCommand;
            }
        }

        public ICommand ChoixRencRecupCommand
        {
            get
            {
                if (_choixRencRecupCommand == null)
                {
                    // Enabled only when the constructor found a recoverable backup (see
                    // CanChoixRencRecup).
                    _choixRencRecupCommand = new RelayCommand(param => this.ChoixRencRecup(), param => this.CanChoixRencRecup);
                }
                return _choixRencRecupCommand;
            }
        }

        public ICommand ChoixRencOuvrirCommand
        {
            get
            {
                if (_choixRencOuvrirCommand == null)
                {
                    _choixRencOuvrirCommand = new RelayCommand(param => this.ChoixRencOuvrir());
                }
                return _choixRencOuvrirCommand;
            }
        }

        public ICommand ChoixRencImportCommand
        {
            get
            {
                if (_choixRencImportCommand == null)
                {
                    _choixRencImportCommand = new RelayCommand(param => this.ChoixRencImport());
                }
                return _choixRencImportCommand;
            }
        }

        public ICommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    // Enabled once any choice has set _choixRencontreType to something other than
                    // Unselected.
                    _okCommand = new RelayCommand(param => this.OK(), param => this.CanOK);
                }
                return _okCommand;
            }
        }
        public ICommand LecteurUSBCommand
        {
            get
            {
                if (_lecteurUSBCommand == null)
                {
                    _lecteurUSBCommand = new RelayCommand(param => this.LecteurUSB());
                }
                return _lecteurUSBCommand;
            }
        }

        public ICommand ResetLecteurUSBCommand
        {
            get
            {
                if (_resetLecteurUSBCommand == null)
                {
                    _resetLecteurUSBCommand = new RelayCommand(param => this.ResetLecteurUSB(), param => this.CanResetLecteurUSB);
                }
                return _resetLecteurUSBCommand;
            }
        }

        public ICommand ResetReglementCommand
        {
            get
            {
                if (_resetReglementCommand == null)
                {
                    _resetReglementCommand = new RelayCommand(param => this.ResetReglement(), param => this.CanResetReglement);
                }
                return _resetReglementCommand;
            }
        }

        public ICommand TelechargerRencontreCommand
        {
            get
            {
                if (_telechargerRencCommand == null)
                {
                    _telechargerRencCommand = new RelayCommand(param => this.TelechargerRenc(), param => this.CanTelechargerRenc);
                }
                return _telechargerRencCommand;
            }
        }

        public ICommand OuvrirArchiveRencontreCommand {
            get {
                if(_ouvrirArchiveRencCommand == null){
                    // This command is built without a CanExecute predicate, so it is always
                    // enabled.
                    _ouvrirArchiveRencCommand = new RelayCommand(param => this.ExtractRenc());
                }
                return _ouvrirArchiveRencCommand;
            }
        }
        
        public ICommand ChargerReglementCommand
        {
            get
            {
                if (_chargerReglementCommand == null)
                {
                    _chargerReglementCommand = new RelayCommand(param => this.ChargementReglement());
                }
                return _chargerReglementCommand;
            }
        }

        #endregion

        #region CONSTRUCT

        /// <summary>
        /// Stores both callbacks, starts with no choice selected, then asks the backup service for
        /// an unfinished match so that the recovery command can be enabled right away.
        /// </summary>
        public DemarrageTabViewModel(Action<Model.Rencontre> nouveau, Action<String> lecteurUSB)
        {
            _nouvelleRenc = nouveau;
            _initLecteurUSB = lecteurUSB;
            _choixRencontreType = ChoixRencontreType.Unselected;

            RecuperationRencontre();
        }

        /// <summary>
        /// Clears the current match and its description and hides the panels; it leaves
        /// _choixRencontreType, _reglement, _import and the descriptif panel flag unchanged.
        /// </summary>
        public void ResetTab()
        {
            _rencontre = null;
            DescriptifRencontre = String.Empty;

            // Setting the common flag to false is already enough to make every Border*Visible
            // getter return false; the later lines also clear the individual flags.
            BorderCommonVisible = false;
            BorderImportVisible = false;
            BorderChargementReglementVisible = false;
            BorderDetailsRencontreVisible = false;
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Créer une nouvelle Rencontre
        /// </summary>
        public Model.Rencontre NouvelleRencontre()
        {
            // Builds a Rencontre with its parameterless constructor; ConfirmationOK uses this for
            // an empty match when no rules file was loaded.
            return new Model.Rencontre();
        }

		/// <summary>
		/// Recupérer une rencontre
		/// </summary>
        public void RecuperationRencontre() {
            // The AutoBackup singleton returns backup metadata, or null when there is nothing to
            // recover.
            _rencontreRecup = AutoBackup.getInstance().rencontreRecuperee();
            if (_rencontreRecup != null)
            {
                // A change is raised only when a backup exists, so that the command bound to
                // CanChoixRencRecup re-queries its state.
                OnPropertyChanged("CanChoixRencRecup");
            }
        }
        #region CHOIX TYPE RENCONTRE
		/// <summary>
		/// Choix d'une nouvelle rencontre
		/// </summary>
        private void ChoixRencVide()
        {
            // Shows the rules-loading panel and hides the details and import panels.
            BorderCommonVisible = true;
            BorderChargementReglementVisible = true;
            BorderDetailsRencontreVisible = false;
            BorderImportVisible = false;

            DescriptifRencontre = "Rencontre vide";
            // Resets the rules label to the default, matching the _reglement = null below.
            DescriptifReglement = "Fichier par défaut";

            // Any rules loaded earlier are dropped, so OK will call NouvelleRencontre unless a
            // rules file is loaded again after this choice.
            _choixRencontreType = ChoixRencontreType.FromEmpty;
            _reglement = null;

        }

        /// <summary>
        /// Ouverture du fichier d'un rencontre
        /// </summary>
        private void ChoixRencOuvrir()
        {
            // Asks the view for a file dialog; the chosen path comes back through
            // OuvertureFichier.
            Mediator.Instance.SendMessage(Strings.OuvrirFichierCommand, new Action<string>(OuvertureFichier));
        }

        private void OuvertureFichier(string path)
        {
            // A null or empty path does nothing, so panels and the current choice stay as they
            // were.
            if (!String.IsNullOrEmpty(path)){
                Model.Rencontre rencontre = null;
                    
                try
                {
                    using (FileStream fichierRencontre = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        BinaryFormatter formatteur = new BinaryFormatter();
                        // RencontreBinder is the SerializationBinder that the formatter uses to
                        // map the type names stored in the file to types when it deserializes.
                        formatteur.Binder = new RencontreBinder();

                        rencontre = (Model.Rencontre)formatteur.Deserialize(fichierRencontre);
                        // AfterLoad runs on the deserialized match, and Loading is cleared, before
                        // the match is shown or handed on.
                        rencontre.AfterLoad();

                        // On affiche la rencontre
                        BorderCommonVisible = true;
                        BorderImportVisible = false;
                        BorderDetailsRencontreVisible = true;
                        BorderChargementReglementVisible = false;

                        _rencontre = rencontre;
                        _rencontre.Loading = false;


                        // The description chains through Reglement.informations, the dates, both
                        // teams and the phase; a null anywhere in that chain throws and is handled
                        // by the catch below.
                        DescriptifRencontre = _rencontre.Reglement.informations.categorie.id + " - " + _rencontre.Reglement.informations.championnat.id + "\n" + 
                            _rencontre.DateRencontre.ToShortDateString() + " - " + _rencontre.HeureRencontre.ToShortTimeString() + "\n" +
                            _rencontre.EquipeA.Nom + " / " + _rencontre.EquipeB.Nom + " [" + EnumDescriptor.GetDescription(_rencontre.PhaseRencontre) + "]\n";

                        // For FromFile, _rencontre is already set here, so ConfirmationOK only
                        // forwards it.
                        _choixRencontreType = ChoixRencontreType.FromFile;
                    }
                } catch (Exception) {
                	// Any failure, whether an unreadable stream, a wrong cast or missing data,
                	// hides every panel and shows a warning; _choixRencontreType is not changed by
                	// this path.
                	BorderCommonVisible = false;
                    BorderImportVisible = false;
                    BorderChargementReglementVisible = false;
                    BorderDetailsRencontreVisible = false;
                    
                    Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Cette rencontre ne peut pas être ouverte : fichier illisible");
                }
            }
        }
        
		/// <summary>
		/// Ouverture du fichier reglement
		/// </summary>
        private void ChargementReglement(){
            // Asks the view for a rules file dialog; the path comes back through
            // OuvrirChargerReglement.
            Mediator.Instance.SendMessage(Strings.ChargerReglementCommand, new Action<String>(OuvrirChargerReglement));
        }
        
        /// <summary>
		/// Ouverture du fichier reglement
		/// </summary>
        public void OuvrirChargerReglement(String path){
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Import.Model.Reglement));

            // The XML reader settings come from ImportFile, so rules files are read with the same
            // settings as import files.
            XmlReaderSettings setting = ImportFile.getXmlSettings();

            try
            {
                using (var stream = File.OpenRead(path))
                {
                    // If Deserialize throws, _reglement keeps its earlier value; on success, the
                    // label shows the category and championship values.
                    _reglement = (Import.Model.Reglement)xmlSerializer.Deserialize(System.Xml.XmlReader.Create(stream, setting));

                    DescriptifReglement = _reglement.informations.categorie.Value + "\n" + _reglement.informations.championnat.Value;
                }
            }
            catch (FileNotFoundException)
            {
                // FileNotFoundException derives from IOException, so it must be caught first to
                // get its own message.
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Impossible de trouver le fichier spécifié");
                Console.WriteLine("Impossible de trouver le fichier spécifié");
                
            }
            catch (IOException)
            {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la lecture du fichier");
                Console.WriteLine("Erreur lors de la lecture du fichier");
                
            }
            catch (InvalidOperationException e)
            {
                // XmlSerializer reports malformed or unexpected XML as InvalidOperationException.
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la lecture du fichier, les données sont illisibles");
                Console.WriteLine("Erreur lors de la lecture du fichier, les données sont illisibles\n" + e.Message);
                
                log.Debug(e.Message);
            }
            catch (Exception e)
            {
                // Anything else ends up here, including the argument exception that File.OpenRead
                // throws for a null or empty path.
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur inconnue lors de l'importation du fichier");
                Console.WriteLine("Erreur inconnue lors de l'importation du fichier");
                
                log.Debug(e.Message);
            }
        }

		/// <summary>
		/// Choix de recuperation d'une rencontre non cloturée
		/// </summary>
        private void ChoixRencRecup()
        {
            // Shows the details panel; only the backup metadata is displayed here, and the match
            // file itself is deserialized later in ConfirmationOK.
            BorderCommonVisible = true;
            BorderImportVisible = false;
            BorderDetailsRencontreVisible = true;
            BorderChargementReglementVisible = false;


            // The description is written only when backup metadata exists; the choice type is set
            // either way.
            if (_rencontreRecup != null)
            {
                DescriptifRencontre = "Rencontre non cloturée : \n" + _rencontreRecup.catChampionnat + " " + _rencontreRecup.championnat + "\n" +
                    _rencontreRecup.date.ToShortDateString() + " - " + _rencontreRecup.date.ToShortTimeString() + "\n" +
                    _rencontreRecup.equipeA + " / " + _rencontreRecup.equipeB + " [" + _rencontreRecup.phaseRencontre + "]\n";
            }

            _choixRencontreType = ChoixRencontreType.FromRecup;
        }

		/// <summary>
		/// Choix d'importation d'une rencontre
		/// </summary>
        private void ChoixRencImport()
        {
            // Clears any earlier match, then shows the import and details panels; the choice type
            // becomes FromImport later, only when onResponse or OuvrirArchiveRenc succeeds.
            ResetTab();

            BorderCommonVisible = true;
            BorderImportVisible = true;
            BorderChargementReglementVisible = false;
            BorderDetailsRencontreVisible = true;
        }
        #endregion

		/// <summary>
		/// Valider selection
		/// </summary>
        private void OK()
        {
            // Sauvegarde de secours
            if (String.IsNullOrEmpty(Model.Rencontre._staticLettreLecteurUsb))
            {
                // With no backup location set, the user is asked first; ConfirmationOK receives
                // the yes/no answer.
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Souhaitez vous configurer la sauvegarde de secours ?", this.ConfirmationOK));
            }
            else
            {
                // A location is already set, so the flow goes straight on as if the user had
                // answered no.
                ConfirmationOK(false);
            }
        }

		/// <summary>
		/// Confirmation choix
		/// </summary>
        private void ConfirmationOK(bool param)
        {
            // A yes answer opens the folder dialog and returns without building the match, so OK
            // must be pressed again afterwards.
            if (param)
            {
                LecteurUSB();

                return;
            }
            // Selon le type de rencontre, on fait la manip correspondante
            switch (_choixRencontreType)
            {
                case ChoixRencontreType.FromEmpty:
                    // Uses the loaded rules if there are any, otherwise a default match.
                    if (_reglement != null) {
                        _rencontre = new Model.Rencontre(_reglement, null);
                    }
                    else {
                        _rencontre = NouvelleRencontre();
                    }
                    break;
                case ChoixRencontreType.FromImport:
                    // Builds the match from the import held in _import, which onResponse or
                    // OuvrirArchiveRenc set.
                    _rencontre = new Model.Rencontre(null, _import);
                    break;
                case ChoixRencontreType.FromRecup:
                    FileStream file = null;

                    // On deserialize la rencontre
                    try
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Binder = new RencontreBinder();

                        // The backup is read from the first path listed in the metadata; on any
                        // failure, a warning is shown and _rencontre is not assigned.
                        file = File.Open(_rencontreRecup.paths[0], FileMode.Open);
                        _rencontre = (Model.Rencontre)formatter.Deserialize(file);
                        _rencontre.AfterLoad();
                        _rencontre.Loading = false;
                    }
                    catch (Exception)
                    {
                        Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Une erreur s'est produite lors de la récupération de la rencontre");
                    }
                    finally
                    {
                        // The stream is disposed whether or not deserialization succeeded; file is
                        // still null if File.Open itself threw.
                        if(file != null)
                            file.Dispose();
                    }
                    break;
                case ChoixRencontreType.FromFile:
                    // _rencontre was already loaded by OuvertureFichier.
                    break;
                case ChoixRencontreType.Unselected:
                default:
                    // No choice made, so nothing is forwarded; CanOK already keeps the command
                    // disabled in this state.
                    return;
            }

            if (_rencontre != null) {
                // The match is handed to the owner first, and only then is the event raised.
                _nouvelleRenc(_rencontre);

                // The null check avoids invoking the event when nothing is subscribed.
                if (NouvelleRencontreChoisie != null) {
                    NouvelleRencontreChoisie(this, EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Selection du lecteur USB
		/// </summary>
        private void LecteurUSB()
        {
            // The folder dialog replies straight to _initLecteurUSB; the path label is then told
            // to re-read the static drive letter.
            Mediator.Instance.SendMessage(Strings.OuvrirDossierCommand, _initLecteurUSB);
            OnPropertyChanged("CheminSauvegardeSecours");
        }

		/// <summary>
		/// Reset du lecteur USB
		/// </summary>
        private void ResetLecteurUSB()
        {
            // An empty path clears the backup location, after which CanResetLecteurUSB becomes
            // false.
            _initLecteurUSB(String.Empty);
            OnPropertyChanged("CheminSauvegardeSecours");
        }

		/// <summary>
		/// Reset du reglement
		/// </summary>
        private void ResetReglement()
        {
            _reglement = null;
            // With _reglement null, a later FromEmpty OK builds the match with the parameterless
            // constructor.
            DescriptifReglement = "Fichier par défaut";
        }

		/// <summary>
		/// Telecharger une rencontre
		/// </summary>
        public void TelechargerRenc()
        {
            HTTPImportTask task = new HTTPImportTask(CodeRencontre);
            // onResponse is given to the loading window as the completion callback for the
            // download task.
            LoadingWindowViewModel<ImportFile> loadingWindow = new LoadingWindowViewModel<ImportFile>("Téléchargement du fichier Import " + CodeRencontre, "Connexion au serveur de téléchargement...", task, null, this.onResponse);

            // The task is started before the loading window is requested through the Mediator.
            task.start();

            // Affichage de la fenêtre de chargement
            Mediator.Instance.SendMessage(Strings.LoadingWindowCommand, loadingWindow);
        }

        public void onResponse(ASyncTask<ImportFile> task, ImportFile response)
        {
            try
            {
                // _import is stored before the description is built, so it stays assigned even if
                // building the text throws.
                _import = response;

                // Reads equipes[0] and equipes[1]; an import with fewer than two teams throws here
                // and ends in the catch, before the choice type is set.
                DescriptifRencontre = _import.rencontre.reglement + "\n"
                        + _import.rencontre.dateHeure.ToShortDateString() + " - " + _import.rencontre.dateHeure.ToShortTimeString() + "   à   " + _import.rencontre.lieu + "\n"
                        + _import.rencontre.equipes[0].nom + "/" + _import.rencontre.equipes[1].nom + "   (Poule : " + _import.rencontre.poule + ")";

                // FromImport is recorded only after the description has been built successfully.
                _choixRencontreType = ChoixRencontreType.FromImport;

                // Update
                if (_import.configuration != null && Import.Model.Configuration.UpdateConfig(_import.configuration))
                {
                    // UpdateConfig is called only when the import carries a configuration; the
                    // message is shown only when it returns true.
                    Mediator.Instance.SendMessage(Strings.WarningMessageBox, "La configuration de e-Marque a été mise à jour automatiquement avec les données du fichier import.");
                }
            }
            catch (Exception e)
            {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur inconnue lors de l'importation du fichier");
                Console.WriteLine("Erreur inconnue lors de l'importation du fichier");

                log.Debug(e.Message);
            }
        }

        public Notification NewVersionNotification
        {
            get
            {
                // Compares the running entry assembly's version with the latest version stored in
                // ConfigLocale.
                Version appVersion = Assembly.GetEntryAssembly().GetName().Version;

                // The update warning takes priority over the information message; null is returned
                // when neither applies.
                if (ConfigLocale.latestVersion != null && appVersion < ConfigLocale.latestVersion)
                {
                    // Uses the stored update message if there is one, otherwise a generic text
                    // that includes the version number.
                    return new Notification(NotificationLevel.WARNING, ConfigLocale.latestVersionMessage != null ? ConfigLocale.latestVersionMessage : "Une nouvelle version de e-Marque est disponible (" + ConfigLocale.latestVersion +"), merci de mettre à jour l'application");
                }

                if (ConfigLocale.information != null) {
                    return new Notification(NotificationLevel.INFO, ConfigLocale.information);
                }

                return null;
            }
        }

        public void OuvrirArchiveRenc(string path) {
            try
            {
                using (FileStream file = File.OpenRead(path))
                {
                    // ImportFile reads the package from the open stream; a corrupted package
                    // surfaces as the ZipException caught below.
                    _import = new ImportFile(file);

                    if (_import.latestVersion != null) {
                        if (_import.latestVersion == new Version(0, 0, 0, 0))
                        {
                            ConfigLocale.latestVersion = null;
                            ConfigLocale.latestVersionMessage = null;
                        }
                        else if (ConfigLocale.latestVersion == null || ConfigLocale.latestVersion <= _import.latestVersion)
                        {
                            ConfigLocale.latestVersion = _import.latestVersion;
                            ConfigLocale.latestVersionMessage = _import.updateMessage;
                        }
                    }

                    // Equal versions also replace the text: stored 3 with archive 3 copies the
                    // archive's information.
                    if (ConfigLocale.informationVersion <= _import.informationVersion) { 
                        ConfigLocale.informationVersion = _import.informationVersion;
                        ConfigLocale.information = _import.information;
                    }

                    // Refreshes the notification binding, because the ConfigLocale values it reads
                    // may have just changed.
                    OnPropertyChanged("NewVersionNotification");

                    // Same description as onResponse; it also throws if the import has fewer than
                    // two teams.
                    DescriptifRencontre = _import.rencontre.reglement + "\n"
                            + _import.rencontre.dateHeure.ToShortDateString() + " - " + _import.rencontre.dateHeure.ToShortTimeString() + "   à   " + _import.rencontre.lieu + "\n"
                            + _import.rencontre.equipes[0].nom + "/" + _import.rencontre.equipes[1].nom + "   (Poule : " + _import.rencontre.poule + ")";

                    _choixRencontreType = ChoixRencontreType.FromImport;

                    // Update
                    if (_import.configuration != null && Import.Model.Configuration.UpdateConfig(_import.configuration))
                    {
                        Mediator.Instance.SendMessage(Strings.WarningMessageBox, "La configuration de e-Marque a été mise à jour automatiquement avec les données du fichier import.");
                    }
                }
            }
            catch (FileNotFoundException e)
            {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Impossible de trouver le fichier spécifié");
                Console.WriteLine("Impossible de trouver le fichier spécifié");

                log.Debug(e.Message, e);
            }
            catch (IOException e)
            {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la lecture du fichier");
                Console.WriteLine("Erreur lors de la lecture du fichier");

                log.Debug(e.Message, e);
            }
            catch (InvalidOperationException e)
            {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la lecture du fichier, les données sont illisibles.\n\nVérifiez que la version du fichier importé est compatible avec cette version de eMarque.");
                Console.WriteLine("Erreur lors de la lecture du fichier, les données sont illisibles\n" + e.Message);

                log.Debug(e.Message, e);
            }
            catch (ICSharpCode.SharpZipLib.Zip.ZipException e)
            {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Le package est corrompu, les données sont illisibles");
                Console.WriteLine("Le package est corrompu, les données sont illisibles");

                log.Debug(e.Message, e);
            }
            catch (Exception e)
            {
                // Unlike the handlers above, this message includes the full exception text.
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur inconnue lors de l'importation du fichier : " + e + "\n\nVérifiez que la version du fichier importé est compatible avec cette version de eMarque");
                
                log.Debug(e.Message, e);
            }
        }

        public void ExtractRenc()
        {
            // Asks the view for an archive file dialog; the chosen path comes back through
            // OuvrirArchiveRenc.
            Mediator.Instance.SendMessage(Strings.OuvrirArchiveCommand, new Action<string>(OuvrirArchiveRenc));
        }

        #region BINDING

        public bool CanChoixRencRecup{
            get {
                // True once the constructor's call to RecuperationRencontre has found backup
                // metadata.
                return (_rencontreRecup != null);
            }
        }
        
		private bool CanOK{
            get { return _choixRencontreType != ChoixRencontreType.Unselected; }
        }

        private bool CanResetLecteurUSB
        {
            // True while a backup location is set; ResetLecteurUSB clears it by passing an empty
            // string.
            get { return (!String.IsNullOrEmpty(Model.Rencontre._staticLettreLecteurUsb)); }
        }
        
        private bool CanResetReglement
        {
            // True while rules loaded from XML are held; ResetReglement sets _reglement back to
            // null.
            get { return (_reglement != null); }
        }

        private bool CanTelechargerRenc
        {
            // Refreshed through the CodeRencontre setter, which raises a change for this property.
            get { return (!String.IsNullOrEmpty(_codeRencontre)); }
        }
        #endregion

        #endregion
    }
}
