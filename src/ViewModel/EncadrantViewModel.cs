/*
 * Presents one staff entry (EncadrantRencontre) of a match, adding address, group and function to
 * the shared licence-holder fields. Its modify and delete commands depend on the match's closure
 * flag and phase. Modify hands a new editing view model to the Mediator. Delete first asks through
 * a yes/no message box and raises RequestDelete only on a yes, leaving the removal itself to the
 * subscribers.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using JetBrains.Annotations;

namespace Basket2.ViewModel
{
    [UsedImplicitly]
    internal class EncadrantViewModel : LicencieViewModel
    {
        private RelayCommand _deleteCommand;
        private RelayCommand _modifyCommand;
        private EncadrantRencontre _encadrant;

        public int Ordre
        {
            // The numeric value of the function enum serves as an ordering key.
            get { return (int) _encadrant.Fonction; }
        }

        public EncadrantRencontre Encadrant
        {
            get { return _encadrant; } 
        }

        [Required]
        public string Adresse 
        {
            get { return _encadrant.Adresse; }
            set
            {
                _encadrant.Adresse = value;
                OnPropertyChanged("Adresse");
            }

        }

        public string GroupeAppartenance
        {
            get { return _encadrant.GroupeAppartenance; }
            set
            {
                _encadrant.GroupeAppartenance = value;
                OnPropertyChanged("GroupeAppartenance");
            }
        }

        [UsedImplicitly]
        public string Fonction
        {
            get { return _encadrant.Fonction.GetDescription(); }
        }

        [UsedImplicitly]
        public ICommand DeleteCommand
        {
            get
            {
                // Created once on first read; its CanExecute is re-evaluated from CanDelete.
                return _deleteCommand ??
                       (_deleteCommand = new RelayCommand(_ => OnRequestDelete(), _ => CanDelete));
            }
        }

        [UsedImplicitly]
        public ICommand ModifyCommand
        {
            get
            {
                return _modifyCommand ??
                       (_modifyCommand = new RelayCommand(_ => Modify(), _ => CanModify));
            }
        }

        public void Modify()
        {
            // The editor receives this existing entry together with its match, so it edits the
            // entry rather than creating a new one.
            Mediator.Instance.SendMessage(Strings.ModifierPersonneCommand,
                                          new NouveauEncadrantViewModel(_encadrant.Rencontre, _encadrant));
        }

        public EncadrantViewModel(EncadrantRencontre encadrant)
            : base(encadrant)
        {
            _encadrant = encadrant;
        }

        private bool CanModify
        {
            // Editing is allowed until the match is closed, in any phase.
            get { return !_encadrant.Rencontre.Closured; }
        }


        private bool CanDelete
        {
            get
            {
                // Example: during the Match phase, a staff member whose function is in
                // FonctionIndispensables can't be deleted, while one with any other function can.
                // In SaisieAdministrative or AvantMatch, any function can be deleted as long as
                // the match isn't closed.
                return !_encadrant.Rencontre.Closured &&
                       (_encadrant.Rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative ||
                        _encadrant.Rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch ||
                        !EncadrantRencontre.FonctionIndispensables.Contains(_encadrant.Fonction));
            }
        }

        public event EventHandler RequestDelete;
        // Réponse à la demande de suppression 
        private void OnRequestDelete()
        {
            // The question names the person through TypeLicencieToString(true, false, false);
            // ValiderOnRequestDelete receives the answer.
            Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                new MessageBoxMessage("Voulez vous supprimer " + _encadrant.TypeLicencieToString(true, false, false) + " ?",
                ValiderOnRequestDelete));
        }

        private void ValiderOnRequestDelete(bool param)
        {
            // A "no" answer changes nothing.
            if (param)
            { 
                if (RequestDelete != null)
                    RequestDelete(this, EventArgs.Empty);
            }
        }
    }
}
