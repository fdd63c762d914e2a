/*
 * Serves as a base view model for a form that adds or edits a licencie. Each bound property reads
 * and writes the wrapped Licencie and raises its own change notification. Validation is passed
 * through IDataErrorInfo to that object. Save, Rechercher and Cancel are empty virtual hooks meant
 * for derived classes, which can also swap or update the licencie and then refresh the bindings
 * through the protected helpers.
 */
using Basket2.Biblio;
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    class NouvellePersonneViewModel : ViewModelBase, IDataErrorInfo
    {
        #region private properties

        protected Rencontre _rencontre;
        private Licencie _licencie;
        private RelayCommand _saveCommand;
        private RelayCommand _cancelCommand;
        private RelayCommand _closeCommand;
        protected List<ValueAndText<LicenciesLicencie>> _listLicencies;
        protected bool _modifOk;
        private String _numLicenceText;

        // flag positionné par le setter de NumLicence pour que le setter de NumLicenceText
        // ne réécrive pas le numéro de licence
        private Boolean _writtenFlag;


        #endregion

        #region Constructor

        /// <summary>
        /// Edit mode starts the textbox text from the existing licence number, so the field opens
        /// filled in.
        /// </summary>
        public NouvellePersonneViewModel(Rencontre rencontre, Licencie licencie)
        {
            _rencontre = rencontre;
            _licencie = licencie;
            TypeFenetre = TypeFenetre.Modif; // pour le texte des boutons
            
            _listLicencies = new List<ValueAndText<LicenciesLicencie>>();

            _numLicenceText = licencie.NumLicence;
        }

        /// <summary>
        /// In add mode _licencie stays null until SetLicencie or ResetLicencie assigns it, and
        /// every forwarding getter dereferences it, so one of those must run before bindings read
        /// this object.
        /// </summary>
        public NouvellePersonneViewModel(Rencontre rencontre)
        {
            _rencontre = rencontre;
            TypeFenetre = TypeFenetre.Ajout; // pour le texte des boutons
            _listLicencies = new List<ValueAndText<LicenciesLicencie>>();
        }

        /// <summary>
        /// SetLicencie reaffecte _licencie for constructor
        /// </summary>
        /// <param name="licencie"></param>
        protected void SetLicencie(Licencie licencie)
        {
            _licencie = licencie;
        }
        #endregion

        #region publics properties
        public List<ValueAndText<LicenciesLicencie>> ListeLicencies
        {
            get { return _listLicencies; }
        }

        public TypeFenetre TypeFenetre { get; set; }

        public String TypeFenetreString
        {
            get {
                if (TypeFenetre == TypeFenetre.Ajout)
                    return "Ajouter"; else
                    return "Modifier";
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // The command is created on first access; CanSave is its can-execute test, so
                    // the Save button follows the licencie's validity.
                    _saveCommand = new RelayCommand(param => this.Save(), param => this.CanSave);
                }
                return _saveCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new RelayCommand(param => Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel, null));
                return _cancelCommand;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                    _closeCommand = new RelayCommand(param => Cancel());
                return _closeCommand;
            }
        }

        public String NumNational
        {
            get
            {
                return _licencie.NumNational;
            }
            set
            {
                if (value == _licencie.NumNational) return;
                _licencie.NumNational = value;
                OnPropertyChanged("NumNational");
            }
        }

        /// <summary>
        /// NumLicenceText : propriété liée au texte saisi dans le control textbox
        /// </summary>
        public String NumLicenceText
        {
            get
            {
                return _numLicenceText;
            }
            set
            {
                // When the value is unchanged, the method returns before _writtenFlag is checked,
                // so a pending flag stays set for a later edit.
                if (value == _numLicenceText) return;
                // Example: NumLicence is set to "123", which stores it and raises the flag; the
                // binding then pushes "123" here, so the flag is cleared and the licencie is not
                // written a second time. Only NumLicenceText is notified on that path.
                if (_writtenFlag)
                {
                    // cette sequence ne doit pas déclenché d'update.
                    // on reset juste le flag
                    _writtenFlag = false;
                }
                else
                {
                    // Typed text goes straight into the model, while _numLicenceText keeps the raw
                    // text for display.
                    _licencie.NumLicence = value;
                    OnPropertyChanged("NumLicence");
                }
                OnPropertyChanged("NumLicenceText");
            }
        }
        /// <summary>
        /// NumLicence : numéro de licence du licencié
        /// une valeur nulle réinitialise les propriétés du licencié
        /// </summary>
        public String NumLicence
        {
            get
            {
                return _licencie.NumLicence;
            }
            set
            {
                if (value == _licencie.NumLicence) return;
                // A non-null number also sets _writtenFlag, so the next textbox echo into
                // NumLicenceText does not write it back.
                if (value != null)
                {
                    _licencie.NumLicence = value;
                    _writtenFlag = true;
                }
                else
                {
                    // A null number clears the whole person rather than storing null in the model.
                    ResetProperties();
                }
                OnPropertyChanged("NumLicence");
            }
        }

        public String Nom
        {
            get
            {
                return _licencie.Nom;
            }
            set
            {
                if (value == _licencie.Nom) return;
                _licencie.Nom = value;
                OnPropertyChanged("Nom");
            }
        }

        public String Prenom
        {
            get
            {
                return _licencie.Prenom;
            }
            set
            {
                if (value == _licencie.Prenom) return;
                _licencie.Prenom = value;
                OnPropertyChanged("Prenom");
            }
        }

        public Boolean LicenceNonPresentee
        {
            get
            {
                return _licencie.LicenceNonPresentee;
            }
            set
            {
                if (value == _licencie.LicenceNonPresentee) return;
                _licencie.LicenceNonPresentee = value;
                OnPropertyChanged("LicenceNonPresentee");
            }
        }

        public Boolean CanLicenceNonPresentee
        {
            get
            {
                // Once the rencontre is closured, the "licence not presented" flag can no longer
                // be edited.
                return !_rencontre.Closured;
            }
        }

        #endregion

        // a implanter dans les classes dérivées
        public virtual void Save()
        {
        }

        public virtual void Rechercher()
        {
        }

        public virtual void Cancel()
        {

        }

        protected virtual bool CanSave
        {
            get
            {
                // The model's own validity decides whether saving is allowed; derived classes may
                // add their own conditions.
                return  _licencie.IsValide;
            }
        }


        // placé en dehors du base car seules les sous classes lancent rechercheLicencie
        protected virtual bool CanRechercher
        {
            get {
                // A null error string from the licencie's validator means the licence number is
                // valid, so a search may start.
                return ((IDataErrorInfo)_licencie)["NumLicence"] == null;
            }
        }

        protected virtual void ResetProperties()
        {
            // Name fields are cleared through their setters so each raises a notification, but the
            // licence number is written directly to the model. NumLicence therefore relies on the
            // caller's own notification.
            Nom = string.Empty;
            Prenom = string.Empty;
            NumNational = string.Empty;
            _licencie.NumLicence = string.Empty;
        }

        protected void passageHorsLigne(Boolean res)
        {
            // Lets a derived form force the rencontre into offline mode, for example after a
            // failed lookup.
            _rencontre.ForceOffline = res;
        }

        /// <summary>
        /// ResetLicencie pourrait être un constructeur....Mais à cause des binding qui émettent des messages
        /// ce n'est pas possible
        /// </summary>
        /// <param name="licencie"></param>
        protected void ResetLicencie(Licencie licencie)
        {
            // The object is replaced and the text is cleared, but only NumLicenceText is notified;
            // callers need AllPropertyChanged to refresh the other fields.
            _licencie = licencie;
            _numLicenceText = string.Empty;
            OnPropertyChanged("NumLicenceText");
        }

        /// <summary>
        /// ModifierLidencie met à jour l'instance existante et non l'objet (un une nouvelle instance est remplacé) 
        /// </summary>
        /// <param name="l"></param>
        protected void ModifierLicencie(Licencie l)
        {
            // Copying values into the current instance keeps the same object, so existing
            // references and bindings to it stay valid.
            _licencie.ModifierProprietes(l);
        }

        protected virtual void AllPropertyChanged()
        {
            // Raises every model-backed property so the view rereads them after a swap or bulk
            // update; NumLicenceText is not included.
            OnPropertyChanged(("NumNational"));
            OnPropertyChanged(("NumLicence"));
            OnPropertyChanged(("Nom"));
            OnPropertyChanged(("Prenom"));
            OnPropertyChanged(("LicenceNonPresentee"));
        }


        #region IDataErrorInfo Members

        string IDataErrorInfo.Error
        {
            // Errors come entirely from the licencie, so this view model adds no validation rules
            // of its own.
            get { return ((IDataErrorInfo)_licencie).Error; }
        }

        string IDataErrorInfo.this[string propertyName]
        {
            get { return ((IDataErrorInfo)_licencie)[propertyName]; }
        }

        #endregion
    }
}
