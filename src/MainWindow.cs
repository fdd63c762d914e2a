/*
 * Hosts the main window and acts as the view side of the Mediator. The constructor binds one
 * handler to each message key. View models send those keys with a parameter to open modal windows,
 * message boxes and file or folder dialogs, and usually get the answer back through a callback
 * carried in that parameter. The team colours live in two resource dictionaries merged into a
 * common one, which replaces the application's merged resources; a colour change rebuilds that
 * common dictionary. DialogPath is shared by the file dialogs, so each one opens in the folder
 * last accepted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;
using Basket2.Biblio;
using System.Windows.Interop;
using Basket2.View;
using Basket2.Properties;
using Basket2.ViewModel;
using log4net.Config;
using System.Windows.Input;
using Basket2.Model;
using System.Windows.Threading;
using System.Media;
using Basket2.Modules;
using Basket2.Import;

namespace Basket2
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Colour dictionary for team A; replaced by ChangeColorEquipeA and merged again by
        /// ReloadDico.
        /// </summary>
        private ResourceDictionary EquipeA;
        /// <summary>
        /// Colour dictionary for team B, handled like EquipeA through ChangeColorEquipeB.
        /// </summary>
        private ResourceDictionary EquipeB;
        /// <summary>
        /// The Basket2RD dictionary currently merged into the application resources; ReloadDico
        /// keeps this reference so it can remove it after merging its replacement.
        /// </summary>
        private ResourceDictionary rd;

        /// <summary>
        /// Starting folder of the file dialogs, under the user profile; each accepted open, save or
        /// export dialog overwrites it with the chosen file's folder.
        /// </summary>
        private string DialogPath = Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"), Strings.NomDossierRacineUtilisateur);

		public MainWindow()
        {
            // Shows any exception left unhandled on the UI thread with its full text; Handled is
            // not set, so the exception then takes WPF's default course.
            Dispatcher.UnhandledException += (x, y) =>
                {
                    MessageBox.Show("Erreur !\n\n" + y.Exception.ToString(), "Erreur", MessageBoxButton.OK, MessageBoxImage.Error); 
                };

            // Any exception raised during setup, including the expiration check, lands in the
            // catch below, which shows the message as a warning and closes the window.
            try
            {
                DateTime dateExpiration = new DateTime(2020, 8, 31);
                // Once the current time is past the fixed expiration, the constructor refuses to
                // go further.
                if (dateExpiration != null && DateTime.Now > dateExpiration)
                {
                    throw new Exception("Date d'expiration dépassée, impossible de lancer le logiciel");
                }

                HwndSource hWndSource = new HwndSource(default(HwndSourceParameters));

                this.InitializeComponent();

                // Starts a timer that repaints the window every three seconds; see
                // ForceRefresh_Tick.
                EnableForceRefresh();

                // Team A starts red and team B blue; these are the same files that CouleurToString
                // yields for Rouge and Bleu.
                Uri EquipeA_path = new Uri("CouleursEquipe/EquipeA_Rouge.xaml", UriKind.Relative);
                EquipeA = Application.LoadComponent(EquipeA_path) as ResourceDictionary;

                Uri EquipeB_path = new Uri("CouleursEquipe/EquipeB_Bleu.xaml", UriKind.Relative);
                EquipeB = Application.LoadComponent(EquipeB_path) as ResourceDictionary;

                Uri RD = new Uri("Basket2RD.xaml", UriKind.Relative);
                rd = Application.LoadComponent(RD) as ResourceDictionary;
                // The common dictionary is emptied of its own merged dictionaries and given the
                // two team dictionaries, A then B; for a key defined in both, WPF takes the value
                // from B, the later one.
                rd.MergedDictionaries.Clear();
                rd.MergedDictionaries.Add(EquipeA);
                rd.MergedDictionaries.Add(EquipeB);
                // All application merged dictionaries are replaced by the common one, so the team
                // brushes come only from these files.
                Application.Current.Resources.MergedDictionaries.Clear();
                Application.Current.Resources.MergedDictionaries.Add(rd);

                // log4net reads its configuration from App.config two folders above the working
                // directory, which depends on how the program was launched.
                XmlConfigurator.Configure(new FileInfo(Path.Combine(Directory.GetCurrentDirectory(), "..\\..\\App.config")));

                // The view model is set before any handler can run, since several handlers cast
                // DataContext to BasketWindowsViewModel.
                DataContext = new BasketWindowsViewModel();

                // Each message key is bound to one handler of this window. Handlers that cast the
                // parameter directly throw on a parameter of another type, while those that test
                // it with is just ignore it.
                Mediator.Instance.Register(Strings.WarningMessageBox, WarningMessageBox);
                Mediator.Instance.Register(Strings.YesNoMessageBox, YesNoMessageBox);
                Mediator.Instance.Register(Strings.YesNoCancelMessageBox, YesNoCancelMessageBox);
                Mediator.Instance.Register(Strings.OkCancelMessageBox, OkCancelMessageBox);
                Mediator.Instance.Register(Strings.ConfigurationCommand, this.ShowReglement);
                Mediator.Instance.Register(Strings.NouvellePerteCommmand, this.ShowNouvellePerte);
                Mediator.Instance.Register(Strings.RIICommand, this.ShowRII);
                Mediator.Instance.Register(Strings.TempsMortCommand, this.ShowTempsMort);
                Mediator.Instance.Register(Strings.NouvelleValidationCommand, this.ShowValidation);
                Mediator.Instance.Register(Strings.SignatureFautesCommand, this.ShowSignatureFautes);
                Mediator.Instance.Register(Strings.SignatureFinCommand, this.ShowSignatureFin);
                Mediator.Instance.Register(Strings.SignatureIncidentCommand, this.ShowSignatureIncident);
                Mediator.Instance.Register(Strings.SignatureReclamationCommand, this.ShowSignatureReclamation);
                Mediator.Instance.Register(Strings.SignatureReserveCommand, this.ShowSignatureReserve);
                Mediator.Instance.Register(Strings.ChoixPersonneCommand, this.ShowChoixPersonne);
                Mediator.Instance.Register(Strings.ChoixJoueurCommand, this.ShowChoixJoueur);
                Mediator.Instance.Register(Strings.ImprimerCommand, this.Imprimer);
                Mediator.Instance.Register(Strings.OuvrirFichierCommand, ShowOpenFileDialog);
                Mediator.Instance.Register(Strings.OuvrirArchiveCommand, ShowOpenArchiveDialog);
                Mediator.Instance.Register(Strings.ChargerReglementCommand, ShowOpenReglementDialog);
                Mediator.Instance.Register(Strings.SauvegarderFichierCommand, ShowSaveFileDialog);
                Mediator.Instance.Register(Strings.ExporterFichierCommand, ShowExportFileDialog);
                Mediator.Instance.Register(Strings.CloseAllCommand, CloseAll);
                Mediator.Instance.Register(Strings.ChangeColorEquipeA, ChangeColorEquipeA);
                Mediator.Instance.Register(Strings.ChangeColorEquipeB, ChangeColorEquipeB);
                Mediator.Instance.Register(Strings.OuvrirDossierCommand, OpenBrowserFolder);
                Mediator.Instance.Register(Strings.FolderBrowserCommand, FolderBrowserDialog);
                Mediator.Instance.Register(Strings.AProposCommand, ShowAPropos);
                Mediator.Instance.Register(Strings.NouvelleRencontreCommand, ShowNouvelleRencontre);
                Mediator.Instance.Register(Strings.ChangeTabIndexCommand, this.ChangeTabIndex);
                Mediator.Instance.Register(Strings.LoadingWindowCommand, ShowLoadingWindow);
                Mediator.Instance.Register(Strings.ShowDialog, ShowDialog);
                Mediator.Instance.Register(Strings.OkMessageBox, OkMessageBox);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Avertissement", MessageBoxButton.OK, MessageBoxImage.Warning);
                Close();
            }
        }

        /// <summary>
        /// Expects the message text as a string.
        /// </summary>
        private void WarningMessageBox(object param)
        {
            MessageBox.Show((string)param, "Attention", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void OkMessageBox(object param)
        {
            MessageBox.Show((string)param, "Succès", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Reports the answer through mbm.Action, which is called in every case: true for Yes or
        /// OK, false otherwise, so the caller's mbm.Button decides which buttons count as
        /// agreement.
        /// </summary>
        private void YesNoMessageBox(object param)
        {
            MessageBoxMessage mbm = (MessageBoxMessage)param;
            bool yes = false;

            // A checkbox caption switches to CheckboxConfirmationDialog, whose boolean result is
            // passed on as is.
            if (mbm.CheckboxCaption == null)
            {
                MessageBoxResult r = MessageBox.Show(mbm.Message, "Question", mbm.Button, MessageBoxImage.Question);
                yes = (r == MessageBoxResult.Yes || r == MessageBoxResult.OK);
            }
            else
            {
                yes = View.Dialogs.CheckboxConfirmationDialog.ShowDialog(mbm.Message, mbm.CheckboxCaption);
            }

            mbm.Action(yes);
        }

        /// <summary>
        /// Yes gives true and No gives false; Cancel, which is also what closing a YesNoCancel box
        /// returns, skips the callback entirely.
        /// </summary>
        private void YesNoCancelMessageBox(object param)
        {
            MessageBoxMessage mbm = (MessageBoxMessage)param;
            MessageBoxResult r = MessageBox.Show(mbm.Message, "Question", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (r != MessageBoxResult.Cancel)
            {
                mbm.Action(r == MessageBoxResult.Yes);
            }
        }

        /// <summary>
        /// Asks for an .em file and passes its full path to the Action&lt;string&gt; parameter; a
        /// cancelled dialog calls nothing and leaves DialogPath unchanged.
        /// </summary>
        private void ShowOpenFileDialog(object param)
        {
            Action<string> action = (Action<string>)param;
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.InitialDirectory = DialogPath;
            openFileDialog.Filter = "Fichier e-Marque (.em)|*.em|All Files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            // RestoreDirectory puts back the process working directory after the dialog, so
            // browsing does not shift relative paths.
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DialogPath = Path.GetDirectoryName(openFileDialog.FileName);
                action(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Same flow as ShowOpenFileDialog, filtered on zip archives.
        /// </summary>
        private void ShowOpenArchiveDialog(object param)
        {
            Action<string> action = (Action<string>)param;
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.InitialDirectory = DialogPath;
            openFileDialog.Filter = "Archive Zip (.zip)|*.zip|All Files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DialogPath = Path.GetDirectoryName(openFileDialog.FileName);
                action(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Same flow, filtered on rule files; the first filter entry covers both .emreg and .xml.
        /// </summary>
        private void ShowOpenReglementDialog(object param)
        {
            Action<string> action = (Action<string>)param;
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.InitialDirectory = DialogPath;
            openFileDialog.Filter = "Fichier règlement eMarque (*.emreg, *.xml)|*.emreg;*.xml|All Files|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DialogPath = Path.GetDirectoryName(openFileDialog.FileName);
                action(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Expects a SaveFileDialogParam: CheminParDefaut prefills the file name and Action
        /// receives the chosen path, only when the dialog is accepted.
        /// </summary>
        private void ShowSaveFileDialog(object param)
        {
            Action<string> action = ((SaveFileDialogParam)param).Action;

            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.DefaultExt = "emarque";
            saveFileDialog.InitialDirectory = DialogPath;
            saveFileDialog.Filter = "Fichier e-Marque (.em)|*.em|All Files (*.*)|*.*";
            saveFileDialog.FileName = ((SaveFileDialogParam)param).CheminParDefaut;
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Console.WriteLine("Chemin de sauvegarde : " + saveFileDialog.FileName);
                DialogPath = Path.GetDirectoryName(saveFileDialog.FileName);
                action(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Same flow as ShowSaveFileDialog, filtered on XML for export.
        /// </summary>
        private void ShowExportFileDialog(object param)
        {
            Action<string> action = ((SaveFileDialogParam)param).Action;

            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.DefaultExt = "xml";
            saveFileDialog.InitialDirectory = DialogPath;
            saveFileDialog.Filter = "Fichier XML (.xml)|*.xml|All Files (*.*)|*.*";
            saveFileDialog.FileName = ((SaveFileDialogParam)param).CheminParDefaut;
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Console.WriteLine("Exportation des données : " + saveFileDialog.FileName);
                DialogPath = Path.GetDirectoryName(saveFileDialog.FileName);
                action(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Lets the user pick a folder, starting from the computer root with new-folder creation
        /// allowed, and passes its path to the Action&lt;string&gt;; DialogPath is not touched.
        /// </summary>
        private void OpenBrowserFolder(object param)
        {
            Action<string> action = (Action<string>)param;
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description = "Choix de l'emplacement pour la sauvegarde de secours";
            folderBrowserDialog.ShowNewFolderButton = true;
            folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                action(folderBrowserDialog.SelectedPath);
            }
        }

        /// <summary>
        /// Same as OpenBrowserFolder except for the description text.
        /// </summary>
        private void FolderBrowserDialog(object param)
        {
            Action<string> action = (Action<string>)param;
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description = "Choisir un dossier";
            folderBrowserDialog.ShowNewFolderButton = true;
            folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                action(folderBrowserDialog.SelectedPath);
            }
        }

        private void OkCancelMessageBox(object param)
        {
        }

        /// <summary>
        /// Each Show handler from here on opens its window only when the parameter has the expected
        /// view model type and ignores anything else; ShowDialog blocks until that window closes.
        /// </summary>
        private void ShowReglement(object param)
        {
            if (param is ConfigurationViewModel)
            {
                new ConfigurationWindow() { DataContext = (ConfigurationViewModel)param }.ShowDialog();
            }
        }

        private void ShowNouvellePerte(object param)
        {
            if (param is PerteRencontreViewModel)
            {
                new PerteRencontre() { DataContext = (PerteRencontreViewModel)param }.ShowDialog();
            }
        }

        /// <summary>
        /// Reserves, incidents, claims and team fouls share RIICommand; the view model type picks
        /// the window. For an unknown type no window opens.
        /// </summary>
        private void ShowRII(object param)
        {
            Window w = null;
            if (param is ReserveViewModel)
            {
                w = new Reserve();
                w.DataContext = (ReserveViewModel)param;
            }
            else if (param is IncidentViewModel)
            {
                w = new Incident();
                w.DataContext = (IncidentViewModel)param;
            }
            else if (param is ReclamationViewModel)
            {
                w = new Reclamation();
                w.DataContext = (ReclamationViewModel)param;
            }
            else if (param is FauteEquipeViewModel)
            {
                w = new FauteEquipe();
                w.DataContext = (FauteEquipeViewModel)param;
            }
            if (w != null)
            {
                w.ShowDialog();
            }
        }

        private void ShowTempsMort(object param)
        {
            if (param is TempsMortViewModel)
            {
                new TempsMort() { DataContext = (TempsMortViewModel)param }.ShowDialog();
            }
        }

        private void ShowValidation(object param)
        {
            if (param is ValidationViewModel)
            {
                new Validation() { DataContext = (ValidationViewModel)param }.ShowDialog();
            }
        }

        /// <summary>
        /// The closing tab sends one ConfirmationFauteViewModel per foul, then the
        /// SignatureFautesViewModel; each window is modal, so they follow one another.
        /// </summary>
        private void ShowSignatureFautes(object param)
        {
            Window w = null;
            if (param is SignatureFautesViewModel)
            {
                w = new SignatureFautes();
                w.DataContext = (SignatureFautesViewModel)param;
            }
            else if (param is ConfirmationFauteViewModel)
            {
                w = new ConfirmationFaute();
                w.DataContext = (ConfirmationFauteViewModel)param;
            }
            if (w != null)
            {
                w.ShowDialog();
            }
        }

        private void ShowSignatureFin(object param)
        {
            if (param is SignatureFinViewModel)
            {
                new SignatureFin() { DataContext = (SignatureFinViewModel)param }.ShowDialog();
            }
        }

        private void ShowSignatureIncident(object param)
        {
            if (param is SignatureIncidentViewModel)
            {
                new SignatureIncident() { DataContext = (SignatureIncidentViewModel)param }.ShowDialog();
            }
        }

        private void ShowSignatureReclamation(object param)
        {
            if (param is SignatureReclamationViewModel)
            {
                new SignatureReclamation() { DataContext = (SignatureReclamationViewModel)param }.ShowDialog();
            }
        }

        private void ShowSignatureReserve(object param)
        {
            if (param is SignatureReserveViewModel)
            {
                new SignatureReserve() { DataContext = (SignatureReserveViewModel)param }.ShowDialog();
            }
        }

        private void ShowChoixPersonne(object param)
        {
            // ChoixPersonneViewModel and ChoixOfficielViewModel share the ChoixPersonne window;
            // only ChoixMembreEquipeViewModel gets ChoixMembreEquipes.
            Window w = null;
            if (param is ChoixPersonneViewModel)
            {
                w = new ChoixPersonne();
                w.DataContext = (ChoixPersonneViewModel)param;
            }
            else if (param is ChoixMembreEquipeViewModel)
            {
                w = new ChoixMembreEquipes();
                w.DataContext = (ChoixMembreEquipeViewModel)param;
            }
            else if (param is ChoixOfficielViewModel)
            {
                w = new ChoixPersonne();
                w.DataContext = (ChoixOfficielViewModel)param;
            }
            if (w != null)
            {
                w.ShowDialog();
            }
        }

        /// <summary>
        /// Every picker of the ChoixMembreViewModel family (ChoixCapitaineViewModel,
        /// ChoixCapitaineEnJeu, ChoixPersoFauteViewModel...) opens ChoixJoueur.
        /// </summary>
        private void ShowChoixJoueur(object param)
        {
            if (param is ChoixMembreViewModel)
            {
                new ChoixJoueur() { DataContext = (ChoixMembreViewModel)param }.ShowDialog();
            }
        }

        /// <summary>
        /// The PDF file is handed to the system's print verb; a failure is shown as a warning.
        /// </summary>
        private void Imprimer(object param)
        {
            try
            {
                // UseShellExecute must be true for a Verb to apply; the string parameter goes
                // through AvecExtensionPdf before it is handed to the shell.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = Modules.Utils.Files.AvecExtensionPdf((string)param), Verb = "print", UseShellExecute = true });
            }
            catch (Exception e)
            {
                WarningMessageBox("Impossible d'imprimer le document :\n" + e.Message);
            }
        }

        private void ShowAPropos(object param)
        {
            APropos ap = new APropos();
            ap.ShowDialog();
        }

        /// <summary>
        /// Only the two closed generic types that LoadingWindow itself checks are recognised here,
        /// compared by exact type.
        /// </summary>
        private void ShowLoadingWindow(object param)
        {
            Window w = new LoadingWindow();

            if (param.GetType() == typeof(LoadingWindowViewModel<ImportFile>))
            {
                w.DataContext = (LoadingWindowViewModel<ImportFile>)param;
            }
            else if (param.GetType() == typeof(LoadingWindowViewModel<object>))
            {
                w.DataContext = (LoadingWindowViewModel<object>)param;
            }
            if (w != null)
            {
                w.ShowDialog();
            }
        }

        /// <summary>
        /// Shows an already built window modally; a null or non-Window parameter only writes a line
        /// to the console.
        /// </summary>
        private void ShowDialog(object param)
        {
            if (param != null && param is Window)
            {
                ((Window)param).ShowDialog();
            }
            else
            {
                Console.WriteLine("ShowDialog failed : param is either null or not a valid Window object");
            }
        }

        /// <summary>
        /// The parameter is ignored; the view model's new-match confirmation starts with false.
        /// </summary>
        private void ShowNouvelleRencontre(object param)
        {
            ((BasketWindowsViewModel)DataContext).ConfirmationNouveauMatch(false);
        }

        /// <summary>
        /// Expects a boxed int; setting SelectedTabIndex to 1 is what lets the Space key reach
        /// StartStop in Window_KeyDown.
        /// </summary>
        private void ChangeTabIndex(object param)
        {
            ((BasketWindowsViewModel)DataContext).SelectedTabIndex = (int)param;
        }

		/// <summary>
		/// Closing goes through Window_Closing, so the save prompt still applies.
		/// </summary>
		private void CloseAll(object param)
		{
			Close();
		}

        /// <summary>
        /// Maps a colour to the suffix of its team dictionary file; a value outside the listed
        /// cases falls back to Rouge.
        /// </summary>
        private string CouleurToString(Couleur col)
        {
            string nom = "";
            switch (col)
            {
                case Couleur.Bleu:
                    nom = "Bleu";
                    break;
                case Couleur.Vert:
                    nom = "Vert";
                    break;
                case Couleur.Jaune:
                    nom = "Jaune";
                    break;
                case Couleur.Rouge:
                    nom = "Rouge";
                    break;
                case Couleur.Marron:
                    nom = "Marron";
                    break;
                case Couleur.Turquoise:
                    nom = "Turquoise";
                    break;
                case Couleur.Orange:
                    nom = "Orange";
                    break;
                case Couleur.Noir:
                    nom = "Noir";
                    break;
                case Couleur.Gris:
                    nom = "Gris";
                    break;
                case Couleur.Violet:
                    nom = "Violet";
                    break;
                case Couleur.Rose:
                    nom = "Rose";
                    break;
                case Couleur.Blanc:
                    nom = "Blanc";
                    break;
                default:
                    nom = "Rouge";
                    break;
            }
            return nom;
        }

        /// <summary>
        /// Expects a Couleur. Example: Couleur.Vert loads CouleursEquipe/EquipeA_Vert.xaml into
        /// EquipeA, then ReloadDico rebuilds the common dictionary so the bound brushes change.
        /// </summary>
        private void ChangeColorEquipeA(object param)
        {
            Couleur col = (Couleur)param;
            Uri un = new Uri("CouleursEquipe/EquipeA_" + CouleurToString(col) + ".xaml", UriKind.Relative);
            EquipeA = Application.LoadComponent(un) as ResourceDictionary;

            ReloadDico();
        }

        /// <summary>
        /// Same as ChangeColorEquipeA, for team B's files; team A's dictionary stays as it is.
        /// </summary>
        private void ChangeColorEquipeB(object param)
        {
            Couleur col = (Couleur)param;
            Uri un = new Uri("CouleursEquipe/EquipeB_" + CouleurToString(col) + ".xaml", UriKind.Relative);
            EquipeB = Application.LoadComponent(un) as ResourceDictionary;

            ReloadDico();
        }

        /// <summary>
        /// Builds a fresh Basket2RD holding the current EquipeA and EquipeB, in that order.
        /// </summary>
        private void ReloadDico()
        {
            ResourceDictionary olddico = rd;
            Uri RD = new Uri("Basket2RD.xaml", UriKind.Relative);
            rd = Application.LoadComponent(RD) as ResourceDictionary;
            rd.MergedDictionaries.Clear();
            rd.MergedDictionaries.Add(EquipeA);
            rd.MergedDictionaries.Add(EquipeB);
            // The new dictionary is merged before the old one is removed, so the team resources
            // are present in the application at every step.
            Application.Current.Resources.MergedDictionaries.Add(rd);
            Application.Current.Resources.MergedDictionaries.Remove(olddico);
        }

        /// <summary>
        /// The prompt appears only when AfficherOngletDemarrage is false. Yes saves through
        /// EnregistrerSous and then closes, No closes without saving, and Cancel keeps the window
        /// open.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DataContext != null && !((BasketWindowsViewModel)this.DataContext).AfficherOngletDemarrage)
            {
                MessageBoxResult r = MessageBox.Show("Sauvegarder la rencontre manuellement avant de quitter ?", "Sauvegarde manuelle", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                e.Cancel = r == MessageBoxResult.Cancel;
                if (r == MessageBoxResult.Yes)
                {
                    ((BasketWindowsViewModel)this.DataContext).EnregistrerSous();
                }
                else if (r == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
            // Statics.close runs only when the close goes ahead, never after a cancelled prompt.
            if (!e.Cancel)
            {
                Statics.close();
            }
        }

        /// <summary>
        /// Space calls StartStop on the game tab's general view model only while tab 1 is selected;
        /// Handled keeps the key from also reaching the focused control.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Space && ((BasketWindowsViewModel)this.DataContext).SelectedTabIndex == 1)
                {
                    ((BasketWindowsViewModel)this.DataContext).JeuTabViewModel.GeneralViewModel.StartStop();
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
                // Any exception here, such as a DataContext of another type, is written as a bare
                // line to the console and the key event goes on.
                Console.WriteLine("Error");
            }
        }

        private void EnableForceRefresh()
        {
            // Once started, the timer keeps ticking through the dispatcher even though no field
            // holds it.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Tick += new EventHandler(ForceRefresh_Tick);
            timer.Interval = new TimeSpan(0, 0, 3);
            timer.Start();
        }

        private void ForceRefresh_Tick(object sender, EventArgs e)
        {
            // Marks the window's rendering invalid, so WPF redraws it on each tick.
            this.InvalidateVisual();
        }
    }
}
