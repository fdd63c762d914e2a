/*
 * View model for a match's finalisation tab. It reports which fouls, incidents, claims and
 * reserves still lack a signature, and offers commands to sign them, end the match, and print,
 * mail, export, send or open its documents. Each *Poss property scans the match history for
 * non-cancelled events still waiting. Each *Exis property checks whether such events exist at all,
 * and the *Img properties combine the two into an icon path. Commands are built lazily as
 * RelayCommands whose can-execute reads the private Can* properties. Dialogs, messages and tab
 * changes are requested through Mediator rather than opened here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

using Basket2.Biblio;
using Basket2.Biblio.PDF;

using Basket2.Import.Model;

using Basket2.Model;
using Basket2.Model.Evenements;

using Basket2.Modules;
using Basket2.Modules.Async;
using Basket2.Modules.HTTP;

using Basket2.Properties;

namespace Basket2.ViewModel
{
    /// <summary>
    /// Model for finalisation tab.
    /// </summary>
    internal partial class FinTabViewModel : TabViewModel<ViewModelBase>
    {
        #region Backing store

        /// <summary>
        /// Each command field stays null until its property is first read, then holds the same
        /// RelayCommand for the life of the view model.
        /// </summary>
        private RelayCommand _signatureFauteCommand;
        private RelayCommand _signatureIncidentCommand;
        private RelayCommand _signatureReclamationCommand;
        private RelayCommand _signatureReserveCommand;
        private RelayCommand _signatureFinCommand;
        private RelayCommand _mailCommand;
        private RelayCommand _sendExportFileCommand;
        private RelayCommand _imprimerCommand;
        private RelayCommand _quitterCommand;
        private RelayCommand _ouvrirDossierRencontreCommand;
        private RelayCommand _exporterDocumentsRencontreCommand;

        /// <summary>
        /// Document chosen for printing, which Imprimer uses to pick the PDF generator.
        /// </summary>
        private TypeImpression _impression;
        /// <summary>
        /// Backs both WaitMsgVisible and its inverse BorderEnvoiFichierExportVisible.
        /// </summary>
        private bool _waitMsgVisible = false;

        #endregion

        #region Constructors

        public FinTabViewModel(Rencontre rencontre)
            : base(rencontre)
        {
            // Starts with no Source; UpdatePdfFileList supplies one once generation succeeds.
            PdfFileList = new CollectionViewSource();

            // While the match is not closed, the wait message shows and the export-sending border
            // is hidden.
            WaitMsgVisible = !rencontre.Closured;
            // Setting the property raises a change notification, so the print selector starts on
            // the score sheet.
            Impression = TypeImpression.FeuilleDeMarque;

            // A foul, incident, claim or reserve recorded, cancelled or changed later changes what
            // is left to sign.
            EventHandler<BaseEventArgs> aSigner = (sender, e) =>
            {
                OnPropertyChanged("FautesPoss");
                OnPropertyChanged("IncidentPoss");
                OnPropertyChanged("ReclamationPoss");
                OnPropertyChanged("ReservePoss");
            };
            // Only the four *Poss flags are raised here; the icon properties are raised when a
            // signature command's can-execute is evaluated.
            rencontre.Historique.EvenementAddedToHistorique += aSigner;
            rencontre.Historique.EvenementRemovedFromHistorique += aSigner;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Source is replaced as a whole by UpdatePdfFileList, never edited item by item.
        /// </summary>
        public CollectionViewSource PdfFileList { get; private set; }

        /// <summary>
        /// Stays false until the first PDF generation succeeds, and nothing here sets it back.
        /// </summary>
        public bool PdfFileListInitialized { get; private set; }

        /// <summary>
        /// Mirrors the match's closed state; CreatePdfFile raises its notification.
        /// </summary>
        public bool Fin
        {
            get { return _rencontre.Closured; }
        }

        /// <summary>
        /// True when at least one non-cancelled foul needs a signature and still lacks one.
        /// SignatureFaute uses the same filter, so the two must change together.
        /// </summary>
        public bool FautesPoss
        {
            get { return _rencontre.Historique.Evenements.Exists(evt => evt is FauteEventArgs && (evt as FauteEventArgs).BesoinSignature() && (evt as FauteEventArgs).ManqueSignature() && evt.Etat != TypeEtatEvt.Annule); }
        }

        /// <summary>
        /// Counts non-cancelled fouls that need a signature, whether or not they are signed.
        /// </summary>
        public bool FauteExis
        {
            get { return _rencontre.Historique.Evenements.Exists(evt => evt is FauteEventArgs && (evt as FauteEventArgs).BesoinSignature() && evt.Etat != TypeEtatEvt.Annule); }
        }

        public bool WaitMsgVisible
        {
            get { return _waitMsgVisible; }
            // Notifies both properties on every assignment, even an unchanged one, since the
            // border's visibility is derived from the same field.
            set
            {
                _waitMsgVisible = value;
                OnPropertyChanged("WaitMsgVisible");
                OnPropertyChanged("BorderEnvoiFichierExportVisible");
            }
        }

        public bool BorderEnvoiFichierExportVisible
        {
            get { return !_waitMsgVisible; }
        }

        public bool IncidentPoss
        {
            // Unlike fouls, incidents are not filtered through BesoinSignature: any non-cancelled
            // incident missing a signature counts.
            get { return _rencontre.Historique.Evenements.Exists(evt => evt is IncidentEventArgs && (evt as IncidentEventArgs).ManqueSignature() && evt.Etat != TypeEtatEvt.Annule); }
        }

        public bool IncidentExis
        {
            get { return _rencontre.Historique.Evenements.Exists(evt => evt is IncidentEventArgs && evt.Etat != TypeEtatEvt.Annule); }
        }

        public bool ReclamationPoss
        {
            // A claim counts as pending while it has no ConfirmationReclamation, whatever that
            // confirmation's outcome would be.
            get { return _rencontre.Historique.Evenements.Exists(evt => evt is ReclamationEventArgs && (evt as ReclamationEventArgs).ConfirmationReclamation == null && evt.Etat != TypeEtatEvt.Annule); }
        }

        public bool ReclamationExis
        {
            // Matches a claim in any state, so a cancelled claim alone makes this true and, with
            // nothing pending, ReclamationImg shows the validated icon.
            get { return _rencontre.Historique.Evenements.Exists(evt => evt is ReclamationEventArgs); }
        }

        public bool ReservePoss
        {
            get { return _rencontre.Historique.Evenements.Exists(evt => evt is ReserveEventArgs && (evt as ReserveEventArgs).ManqueSignature() && evt.Etat != TypeEtatEvt.Annule); }
        }

        public bool ReserveExis
        {
            get { return _rencontre.Historique.Evenements.Exists(evt => evt is ReserveEventArgs && evt.Etat != TypeEtatEvt.Annule); }
        }

        public string FautesImg
        {
            // The checks run in order: anything pending gives the triangle; otherwise no such
            // event gives the blue icon; otherwise the validated icon. Example: one signed foul
            // and one cancelled foul means FautesPoss is false and FauteExis is true, so the
            // validated icon is returned.
            get
            {
                if (FautesPoss) return "/Basket2;Component/View/Images/Boutons/triangle.png";
                if (!FauteExis) return "/Basket2;Component/View/Images/Boutons/icon-bleu.png";
                return "/Basket2;Component/View/Images/Boutons/Validate_icon.png";
            }
        }

        public string IncidentImg
        {
            get
            {
                if (IncidentPoss) return "/Basket2;Component/View/Images/Boutons/triangle.png";
                if (!IncidentExis) return "/Basket2;Component/View/Images/Boutons/icon-bleu.png";
                return "/Basket2;Component/View/Images/Boutons/Validate_icon.png";
            }
        }

        public string ReclamationImg
        {
            get
            {
                if (ReclamationPoss) return "/Basket2;Component/View/Images/Boutons/triangle.png";
                if (!ReclamationExis) return "/Basket2;Component/View/Images/Boutons/icon-bleu.png";
                return "/Basket2;Component/View/Images/Boutons/Validate_icon.png";
            }
        }

        public string ReserveImg
        {
            get
            {
                if (ReservePoss) return "/Basket2;Component/View/Images/Boutons/triangle.png";
                if (!ReserveExis) return "/Basket2;Component/View/Images/Boutons/icon-bleu.png";
                return "/Basket2;Component/View/Images/Boutons/Validate_icon.png";
            }
        }

        public IEnumerable<ValueAndText<TypeImpression>> ImpressionValues
        {
            // Yields three fresh pairs on every enumeration, each holding the enum value and the
            // text from EnumDescriptor.GetDescription.
            get
            {
                yield return new ValueAndText<TypeImpression>(TypeImpression.FeuilleDeMarque, EnumDescriptor.GetDescription(TypeImpression.FeuilleDeMarque));
                yield return new ValueAndText<TypeImpression>(TypeImpression.FeuilleDeStat, EnumDescriptor.GetDescription(TypeImpression.FeuilleDeStat));
                yield return new ValueAndText<TypeImpression>(TypeImpression.Histo, EnumDescriptor.GetDescription(TypeImpression.Histo));
            }
        }

        public TypeImpression Impression
        {
            get { return _impression; }
            set
            {
                // Assigning the current value raises no notification.
                if (_impression == value) return;
                _impression = value;

                OnPropertyChanged("Impression");
            }
        }

        #endregion

        #region Commands

        public ICommand OuvrirDossierRencontreCommand
        {
            get
            {
                // Each command follows this pattern: it is created on first read, its execute
                // action calls the matching method, and its can-execute predicate reads the
                // matching Can* property every time it is evaluated.
                if (_ouvrirDossierRencontreCommand == null)
                {
                    _ouvrirDossierRencontreCommand = new RelayCommand(param =>
                    {
                        this.OuvrirDossierRencontre();
                    },
                    param =>
                    {
                        return this.CanOuvrirDossierRencontre;
                    });
                }
                return _ouvrirDossierRencontreCommand;
            }
        }

        public ICommand SignatureFauteCommand
        {
            get
            {
                if (_signatureFauteCommand == null)
                {
                    _signatureFauteCommand = new RelayCommand(param =>
                    {
                        this.SignatureFaute();
                    },
                    param =>
                    {
                        // Reading CanSignatureFaute also raises FautesImg, which keeps the icon in
                        // step with the button state.
                        return this.CanSignatureFaute;
                    });
                }
                return _signatureFauteCommand;
            }
        }

        public ICommand SignatureIncidentCommand
        {
            get
            {
                if (_signatureIncidentCommand == null)
                {
                    _signatureIncidentCommand = new RelayCommand(param =>
                    {
                        this.SignatureIncident();
                    },
                    param =>
                    {
                        return this.CanSignatureIncident;
                    });
                }
                return _signatureIncidentCommand;
            }
        }

        public ICommand SignatureReclamationCommand
        {
            get
            {
                if (_signatureReclamationCommand == null)
                {
                    _signatureReclamationCommand = new RelayCommand(param =>
                    {
                        this.SignatureReclamation();
                    },
                    param =>
                    {
                        return this.CanSignatureReclamation;
                    });
                }
                return _signatureReclamationCommand;
            }
        }

        public ICommand SignatureReserveCommand
        {
            get
            {
                if (_signatureReserveCommand == null)
                {
                    _signatureReserveCommand = new RelayCommand(param =>
                    {
                        this.SignatureReserve();
                    },
                    param =>
                    {
                        return this.CanSignatureReserve;
                    });
                }
                return _signatureReserveCommand;
            }
        }

        public ICommand SignatureFinCommand
        {
            get
            {
                if (_signatureFinCommand == null)
                {
                    _signatureFinCommand = new RelayCommand(param =>
                    {
                        this.SignatureFin();
                    },
                    param =>
                    {
                        // Enabled only when nothing is left to sign and the match is not yet
                        // closed.
                        return this.CanSignatureFin;
                    });
                }
                return _signatureFinCommand;
            }
        }

        public ICommand ImprimerCommand
        {
            get
            {
                if (_imprimerCommand == null)
                {
                    _imprimerCommand = new RelayCommand(param =>
                    {
                        this.Imprimer();
                    },
                    param =>
                    {
                        return this.CanImprimer;
                    });
                }
                return _imprimerCommand;
            }
        }

        public ICommand MailCommand
        {
            get
            {
                if (_mailCommand == null)
                {
                    _mailCommand = new RelayCommand(param =>
                    {
                        this.Mail();
                    },
                    param =>
                    {
                        return this.CanMail;
                    });
                }
                return _mailCommand;
            }
        }

        public ICommand SendExportFileCommand
        {
            get
            {
                if (_sendExportFileCommand == null)
                {
                    _sendExportFileCommand = new RelayCommand(param =>
                    {
                        this.EnvoyerExportFile();
                    },
                    param =>
                    {
                        // Sending the export requires a closed match, as do printing, mailing,
                        // opening and exporting.
                        return this.CanEnvoyerExportFile;
                    });
                }
                return _sendExportFileCommand;
            }
        }

        public ICommand QuitterCommand
        {
            get
            {
                if (_quitterCommand == null)
                {
                    _quitterCommand = new RelayCommand(param =>
                    {
                        this.Quitter();
                    },
                    param =>
                    {
                        return this.CanQuitter;
                    });
                }
                return _quitterCommand;
            }
        }

        public ICommand ExporterDocumentsRencontreCommand
        {
            get
            {
                if (_exporterDocumentsRencontreCommand == null)
                {
                    _exporterDocumentsRencontreCommand = new RelayCommand(param =>
                    {
                        this.ExporterDocuments();
                    },
                    param =>
                    {
                        // This command's can-execute reads CanEnregistrerDocuments, not a property
                        // named after the command.
                        return this.CanEnregistrerDocuments;
                    });
                }
                return _exporterDocumentsRencontreCommand;
            }
        }
        #endregion

        #region Methods

        public void OuvrirDossierRencontre()
        {
            try
            {
                // Process.Start on a folder path opens it in the shell. Only a Win32Exception,
                // such as for a missing folder, is turned into the warning; other exception types
                // propagate.
                Process.Start(_rencontre.CheminSauvegardePC);
            }
            catch (Win32Exception e)
            {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Le chemin d’accès à ce dossier a été modifié ou n’existe plus");
            }
        }
        
        /// <summary>
        /// Asks for the folder where the match documents are saved
        /// </summary>
        public void ExporterDocuments()
        {
            // The folder-browser listener receives SaveDocumentsToFolder as a callback and calls
            // it with the chosen path.
            Mediator.Instance.SendMessage(Strings.FolderBrowserCommand, new Action<string>(this.SaveDocumentsToFolder));
        }

        private void SaveDocumentsToFolder(string path)
        {
            try
            {
                // The target is the chosen path, a directory separator, then the match folder
                // name. For example, "D:\docs" and "M1" give "D:\docs\M1" on Windows. The same
                // string is rebuilt for each of the three steps.
                System.IO.Directory.CreateDirectory(path + System.IO.Path.DirectorySeparatorChar + _rencontre.NomDossierRencontre);
                // run() is called rather than start(), so the PDFs are written on the calling
                // thread before the folder is opened. None of CreatePdfFile's callbacks or list
                // updates take part.
                new Modules.ExportRencontreToPDFTask(_rencontre, path + System.IO.Path.DirectorySeparatorChar + _rencontre.NomDossierRencontre).run();
                Process.Start(path + System.IO.Path.DirectorySeparatorChar + _rencontre.NomDossierRencontre);
            }
            catch (Exception e)
            {
                // Any failure in creating, exporting or opening gives this single warning, and
                // whatever files were already written stay in place.
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Le chemin d’accès à ce dossier a été modifié ou n’existe plus");
            }
        }

        public void SignatureFaute()
        {
            // The filter matches FautesPoss, and OfType narrows the base events to FauteEventArgs
            // so that the whole list can be passed on.
            List<FauteEventArgs> found = _rencontre.Historique.Evenements.FindAll(evt => evt is FauteEventArgs && (evt as FauteEventArgs).BesoinSignature() && (evt as FauteEventArgs).ManqueSignature() && evt.Etat != TypeEtatEvt.Annule).OfType<FauteEventArgs>().ToList();
            foreach (FauteEventArgs fte in found)
            {
                // Sends one confirmation view model per pending foul, then one summary view model
                // with all of them, all through the same command key and in that order.
                Mediator.Instance.SendMessage(Strings.SignatureFautesCommand, new ConfirmationFauteViewModel(fte));
            }
            Mediator.Instance.SendMessage(Strings.SignatureFautesCommand, new SignatureFautesViewModel(_rencontre, found));
            // The flag and icon are raised after the messages have been sent, so bindings read the
            // history again.
            OnPropertyChanged("FautesPoss");
            OnPropertyChanged("FautesImg");
        }

        public void SignatureIncident()
        {
            // Incidents get the same filter as IncidentPoss.
            List<BaseEventArgs> found = _rencontre.Historique.Evenements.FindAll(evt => evt is IncidentEventArgs && (evt as IncidentEventArgs).ManqueSignature() && evt.Etat != TypeEtatEvt.Annule);
            foreach (BaseEventArgs inc in found)
            {
                // The cast holds because the filter only keeps IncidentEventArgs. Each incident
                // gets its own dialog.
                Mediator.Instance.SendMessage(Strings.SignatureIncidentCommand, new SignatureIncidentViewModel((IncidentEventArgs)inc, _rencontre));
            }
            OnPropertyChanged("IncidentPoss");
            OnPropertyChanged("IncidentImg");
        }

        public void SignatureReclamation()
        {
            // Every non-cancelled claim that still has no confirmation gets a dialog.
            List<BaseEventArgs> found = _rencontre.Historique.Evenements.FindAll(evt => evt is ReclamationEventArgs && (evt as ReclamationEventArgs).ConfirmationReclamation == null && evt.Etat != TypeEtatEvt.Annule);
            foreach (BaseEventArgs rec in found)
            {
                // Each claim is passed as a base event with the match; its dialog view model
                // receives it uncast.
                Mediator.Instance.SendMessage(Strings.SignatureReclamationCommand, new SignatureReclamationViewModel(rec, _rencontre));
            }
            OnPropertyChanged("ReclamationPoss");
            OnPropertyChanged("ReclamationImg");
        }

        public void SignatureReserve()
        {
            List<BaseEventArgs> found = _rencontre.Historique.Evenements.FindAll(evt => evt is ReserveEventArgs && (evt as ReserveEventArgs).ManqueSignature() && evt.Etat != TypeEtatEvt.Annule);
            // Unlike incidents, all pending reserves go to a single view model in one message.
            Mediator.Instance.SendMessage(Strings.SignatureReserveCommand, new SignatureReserveViewModel(_rencontre, found));
            OnPropertyChanged("ReservePoss");
            OnPropertyChanged("ReserveImg");
        }

        public void SignatureFin()
        {
            // Only asks the listener to switch to tab index 2; the match is not closed here.
            Mediator.Instance.SendMessage(Strings.ChangeTabIndexCommand, 2);
        }

        /// <summary>
        /// Function to send export file
        /// </summary>
        public void EnvoyerExportFile()
        {
            // A match without FBI data needs a yes/no answer first, and DoEnvoyerExportFile
            // receives that answer. Otherwise the send goes ahead as if confirmed.
            if (_rencontre.FbiTag == null)
            {
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("La rencontre en cours ne contient aucune information FBI. Votre rencontre ne sera probablement pas traitée automatiquement par la JALSAVIA.\n\nVoulez-vous quand même envoyer le fichier export ?", this.DoEnvoyerExportFile));
                return;
            }
            this.DoEnvoyerExportFile(true);
        }

        /// <summary>
        /// Sends the export file to the server when confirmed
        /// </summary>
        /// <param name="ok">true to send the file</param>
        public void DoEnvoyerExportFile(bool ok)
        {
            // A false answer does nothing.
            if (ok)
            {
                // The export is not saved with the match: a closed match opened again from its
                // file builds it here.
                _rencontre.GenereExport(null);
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary["numRencontre"] = _rencontre.NumRencontre;
                // "o" is the .NET round-trip format, an ISO 8601 string with the full time part.
                dictionary["date"] = _rencontre.DateRencontre.ToString("o");
                // The category and championship are sent by id, taken from the match's rules.
                dictionary["categorie"] = _rencontre.Reglement.informations.categorie.id;
                dictionary["championnat"] = _rencontre.Reglement.informations.championnat.id;
                dictionary["place"] = _rencontre.Lieu;
                // The export content goes out as a file part named export.zip.
                dictionary["export"] = new FileParameter(_rencontre.Export, "export.zip");

                // A URI stored on the match takes priority. A null or empty one falls back to the
                // configured external send address.
                HTTPExportTask httpet = new HTTPExportTask(String.IsNullOrEmpty(_rencontre.exportURI) ? Import.Model.Configuration.getInstance().external.send : _rencontre.exportURI, dictionary);

                // The loading window is given the task before it starts and is shown just after,
                // so it can follow the task from its first step.
                LoadingWindowViewModel<Object> lwvm = new LoadingWindowViewModel<Object>("Envoi du fichier export", "Connexion au serveur...", httpet, null, null);

                httpet.start();
                Mediator.Instance.SendMessage(Strings.LoadingWindowCommand, lwvm);
            }
        }

        /// <summary>
        /// Prépare un mail avec la feuille de marque en pièce jointe
        /// </summary>
        public void Mail()
        {          
            // Only writes a path to the console; the attachment added below uses a different file
            // name.
            Console.WriteLine(System.IO.Path.Combine(_rencontre.CheminSauvegardePC, "pdfMarque.pdf"));
            // Subject: short date, championship name, then each team's name and score, for example
            // "Feuille de marque : <date> - <championship> - A : 70 / B : 65".
            string sujet =  "Feuille de marque : " + _rencontre.DateRencontre.ToShortDateString() + " - " + _rencontre.Reglement.informations.championnat.Value + " - " +
                            _rencontre.EquipeA.Nom + " : " + _rencontre.EquipeA.Stats.Score + " / " +  _rencontre.EquipeB.Nom + " : " + _rencontre.EquipeB.Stats.Score;
            string body =  "Bonjour,\n\nVous trouverez ci-joint la feuille de marque de la rencontre du " + _rencontre.DateRencontre.ToShortDateString() + " opposant les équipes " +
                            _rencontre.EquipeA.Nom + " et " + _rencontre.EquipeB.Nom + " à " + _rencontre.Lieu + ".\n\n";

            if (ReclamationExis)
            {
                // Only confirmed claims are listed, so ReclamationExis can be true while this list
                // stays empty and adds no section.
                List<BaseEventArgs> reclamations = this._rencontre.Historique.Evenements.FindAll(evt => evt is ReclamationEventArgs && (evt as ReclamationEventArgs).ConfirmationReclamation != null && (evt as ReclamationEventArgs).ConfirmationReclamation.IsConfirme);
                if (reclamations.Count > 0)
                {
                    body += "Les réclamations suivantes ont été déposées et confirmées lors de la rencontre:\n";
                    // The cast holds because the filter only keeps ReclamationEventArgs, with a
                    // non-null, confirmed ConfirmationReclamation.
                    foreach (ReclamationEventArgs req in reclamations)
                    {
                        body += "-" + req.Motif + "\n";
                    }
                    body += "\n";
                }
            }
            if (IncidentExis)
            {
                body += "Les incidents suivants ont été enregistrés lors de la rencontre :\n";
                // Every non-cancelled incident is listed, signed or not.
                foreach (IncidentEventArgs inc in this._rencontre.Historique.Evenements.FindAll(evt => evt is IncidentEventArgs && evt.Etat != TypeEtatEvt.Annule))
                {
                    body += "-" + inc.Motif + "\n";
                }
                body += "\n";
            }

            body += "\n\nMessage généré automatiquement par l'application e-Marque";
            try
            {
                MapiMailMessage mail = new MapiMailMessage(sujet, body);

                // Only addresses that pass IsValidEmail are added, so the message can open with no
                // recipients.
                if (Modules.Utils.StringsUtils.IsValidEmail(_rencontre.EquipeA.MailAdresse)) { mail.Recipients.Add(_rencontre.EquipeA.MailAdresse); }
                if (Modules.Utils.StringsUtils.IsValidEmail(_rencontre.EquipeB.MailAdresse)) { mail.Recipients.Add(_rencontre.EquipeB.MailAdresse); }

                // The attachment is expected in the match save folder, named after
                // NomDossierRencontre inside square brackets.
                mail.Files.Add(System.IO.Path.Combine(_rencontre.CheminSauvegardePC, "Feuille_de_Marque_[" + _rencontre.NomDossierRencontre + "].pdf"));
                // After ShowDialog, the user is told that sending is still up to their mail
                // program.
                mail.ShowDialog();
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Le mail est prêt à être envoyé. Utiliser la commande Envoyer de votre gestionnaire de messagerie pour finaliser l'envoi.");
            }
            catch (Exception e)
            {
                // Any exception, such as one from building the message, adding the attachment or
                // opening the dialog, gives this single warning.
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "La préparation du mail a échoué");
            }
        }

        /// <summary>
        /// Imprimer un des documents : Feuille de marque / feuille de statistique / historique
        /// </summary>
        public void Imprimer()
        {
            string nomFichierGenerer = null;
            // All three generators read the same ExportFDM data; only the chosen generator
            // differs.
            Import.Model.dataFDM datasPDF = _rencontre.ExportFDM;
            if (Impression == TypeImpression.FeuilleDeMarque)
            {
                nomFichierGenerer = PDFMarque.genere(datasPDF);
            }
            else if (Impression == TypeImpression.FeuilleDeStat)
            {
                nomFichierGenerer = StatsDPDF.genere(datasPDF);
            }
            else if (Impression == TypeImpression.Histo)
            {
                nomFichierGenerer = PDFHisto.genere(datasPDF);
            }

            // If Impression matched none of the three values, null is sent as the file name.
            Mediator.Instance.SendMessage(Strings.ImprimerCommand, nomFichierGenerer);
        }

        public void Quitter()
        {
            // Quitting is left to the confirmation listener; this sends no data.
            Mediator.Instance.SendMessage(Strings.ConfirmationQuitterCommand, null);
        }

        #endregion

        #region Private Helpers

        private bool CanOuvrirDossierRencontre
        {
            // Opening the folder is allowed only once the match is closed.
            get { return _rencontre.Closured; }
        }

        private bool CanSignatureFaute
        {
            get
            {
                // This getter raises a notification each time can-execute is evaluated, which
                // refreshes FautesImg; the other three signature getters do the same for their
                // icons.
                OnPropertyChanged("FautesImg");
                return this.FautesPoss;
            }
        }

        private bool CanSignatureIncident
        {
            get
            {
                OnPropertyChanged("IncidentImg");
                return this.IncidentPoss;
            }
        }

        private bool CanSignatureReclamation
        {
            get
            {
                OnPropertyChanged("ReclamationImg");
                return this.ReclamationPoss;
            }
        }

        private bool CanSignatureReserve
        {
            get
            {
                OnPropertyChanged("ReserveImg");
                return this.ReservePoss;
            }
        }

        private bool CanSignatureFin
        {
            // All four pending checks scan the history again on each evaluation, and the match
            // must still be open.
            get { return !FautesPoss && !IncidentPoss && !ReclamationPoss && !ReservePoss && !_rencontre.Closured; }
        }

        private bool CanMail
        {
            get { return _rencontre.Closured; }
        }

        private bool CanEnvoyerExportFile
        {
            get { return _rencontre.Closured; }
        }

        private bool CanImprimer
        {
            get { return _rencontre.Closured; }
        }

        private bool CanQuitter
        {
            // Quitting is always enabled.
            get { return true; }
        }

        private bool CanEnregistrerDocuments
        {
            get { return _rencontre.Closured; }
        }

        #endregion
    }
}
