/*
 * Edits the local configuration's working-directory path and feature string for a configuration
 * dialog. The constructor copies both values from Modules.Configuration.ConfigLocale into the view
 * model. The browse command asks the mediator for a folder and receives the chosen path through
 * SetChemin. Valider writes both values back to ConfigLocale and then, like Fermer, sends
 * ConfigurationCancel so the dialog closes.
 */
using Basket2.Biblio;
using Basket2.Properties;
using Basket2.ViewModel;
using System;
using System.Windows.Input;


namespace Basket2.ViewModel
{
    class ConfigurationViewModel : ViewModelBase
    {
        RelayCommand _validerCommand;
        RelayCommand _fermerCommand;
        RelayCommand _parcourirCommand;
        String _workingDirectroryPath;
        String _features;
        bool _modified;

        /// <summary>
        /// Loading goes through the property setters, so change notifications fire and _modified is
        /// already true once the constructor returns. Valider therefore writes both values back
        /// even when the user changed nothing.
        /// </summary>
        public ConfigurationViewModel()
        {
            Features = Modules.Configuration.ConfigLocale.Features;
            WorkingDirectoryPath = Modules.Configuration.ConfigLocale.userPath;
        }

        public String Version
        {
            get
            {
                return String.Empty;
            }
        }

        public String WorkingDirectoryPath
        {
            get
            {
                return _workingDirectroryPath;
            }
            set
            {
                _workingDirectroryPath = value;

                _modified = true;

                OnPropertyChanged("WorkingDirectoryPath");
            }
        }

        public String Features
        {
            get
            {
                return _features;
            }
            set
            {
                _features = value;
                _modified = true;
                OnPropertyChanged("Features");
            }
        }

        public ICommand ParcourirCommand
        {
            get
            {
                if (_parcourirCommand == null)
                    _parcourirCommand = new RelayCommand(param => this.Parcourir(), param => true);

                return _parcourirCommand;
            }
        }

        public ICommand ValiderCommand
        {
            get
            {
                if (_validerCommand == null)
                    _validerCommand = new RelayCommand(param => this.Valider(), param => this.CanValider);

                return _validerCommand;
            }
        }

        public ICommand FermerCommand
        {
            get
            {
                if (_fermerCommand == null)
                    _fermerCommand = new RelayCommand(param => this.Fermer(), param => true);

                return _fermerCommand;
            }
        }

        public void Parcourir()
        {
            // Passes SetChemin as the message payload. Whatever handler calls it with a folder
            // path updates WorkingDirectoryPath through its setter, which raises the change notice
            // and sets _modified.
            Mediator.Instance.SendMessage(Strings.OuvrirDossierCommand, new Action<String>(SetChemin));
        }

        public void Valider()
        {
            // Values are copied to ConfigLocale only when a setter has run since construction,
            // while the close message is sent either way.
            if (_modified)
            {
                Modules.Configuration.ConfigLocale.userPath = _workingDirectroryPath;
                Modules.Configuration.ConfigLocale.Features = _features;
            }
            Mediator.Instance.SendMessage(Strings.ConfigurationCancel, null);
        }

        public void Fermer()
        {
            Mediator.Instance.SendMessage(Strings.ConfigurationCancel, null);
        }

        private bool CanValider
        {
            get
            {
                return true;
            }
        }

        private void SetChemin(String param)
        {
            WorkingDirectoryPath = param;
        }
    }
}
