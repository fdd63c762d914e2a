/*
 * Presents one coach on top of the shared licence-holder view model, exposing the diploma, a
 * display label for the function and an ordering key. Its delete command raises RequestDelete
 * straight away, with no confirmation step and no availability check.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using Basket2.Model.Licencies;
using Basket2.Properties;
using JetBrains.Annotations;

namespace Basket2.ViewModel
{
    [UsedImplicitly]
    internal class EntraineurViewModel : LicencieViewModel
    {
        private Entraineur _entraineur;
        private RelayCommand _deleteCommand;

        public Entraineur Entraineur
        {
            get { return _entraineur; }
        }

        public int Diplome
        {
            // The diploma is an int written straight to the model before the change is announced.
            get { return _entraineur.Diplome; }
            set
            {
                _entraineur.Diplome = value;
                OnPropertyChanged("Diplome");
            }
        }

        /// <summary>
        /// Any function other than EntraineurPrincipal is shown as "Entraineur Adjoint".
        /// </summary>
        public string Fonction
        {
            get { return _entraineur.Fonction == TypeFonctionEntraineur.EntraineurPrincipal ? "Entraineur" : "Entraineur Adjoint"; }
        }

        public int Ordre
        {
            // The numeric value of the function enum serves as an ordering key, as in the staff
            // view model.
            get { return (int) _entraineur.Fonction; }
        }

        public ICommand DeleteCommand
        {
            get
            {
                // No CanExecute predicate is passed, unlike the staff delete command, which checks
                // match phase and closure.
                return _deleteCommand ??
                       (_deleteCommand = new RelayCommand(_ => OnRequestDelete()));
            }
        }

        public EntraineurViewModel(Entraineur entraineur)
            : base(entraineur)
        {
            _entraineur = entraineur;
        }

        public event EventHandler RequestDelete;
        // Réponse à la demande de suppression 
        private void OnRequestDelete()
        {
            // With no subscriber attached, the request is silently dropped.
            if (RequestDelete != null)
                RequestDelete(this, EventArgs.Empty);
        }
    }
}
