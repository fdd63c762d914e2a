/*
 * Base view model for any licence holder: it reads name and licence fields from the Licencie model
 * and relays every PropertyChanged of the model under the same property name. Equality and hash
 * code delegate to the wrapped model, so two view models over the same licence holder compare
 * equal, for example in list lookups.
 */
using System;
using Basket2.Model.Licencies;
using JetBrains.Annotations;

namespace Basket2.ViewModel
{
    [UsedImplicitly]
    class LicencieViewModel : ViewModelBase
    {
        private Licencie _licencie;
        private bool _isSelected;

        public Licencie Licenci
        {
            get { return _licencie; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string Nom
        {
            // The name is shown upper-cased; a null Nom makes ToUpper throw.
            get { return _licencie.Nom.ToUpper(); }
            set
            {
                // This setter ignores the assigned value and only raises notifications for Nom and
                // the derived NomP. The Prenom, NumLicence, LicenceNonPresentee, NumLicenceNP and
                // NumNational setters behave the same way, so the model is not written through
                // them.
                OnPropertyChanged("Nom");
                OnPropertyChanged("NomP");
            }
        }

        public string Prenom
        {
            get { return _licencie.Prenom; }
            set
            {
                OnPropertyChanged("Prenom");
                OnPropertyChanged("NomP");
            }
        }

        public string NomP
        {
            get { return _licencie.NomP; }
        }

        public string NomPCap
        {
            get { return _licencie.NomPCap; }
        }

        public string NumLicence
        {
            get { return _licencie.NumLicence; }
            set
            {
                OnPropertyChanged("NumLicence");
                OnPropertyChanged("NumLicenceNP");
            }
        }

        public bool LicenceVerifiee
        {
            get { return _licencie.LicenceVerifiee; }
            set
            {
                // Of the properties here, only LicenceVerifiee writes the assigned value to the
                // model.
                _licencie.LicenceVerifiee = value;
                OnPropertyChanged("LicenceVerifiee");
            }
        }

        public bool LicenceNonPresentee
        {
            get { return _licencie.LicenceNonPresentee; }
            set
            {
                OnPropertyChanged("LicenceNonPresentee");
                OnPropertyChanged("NumLicenceNP");
            }
        }

        public string NumLicenceNP
        {
            get { return _licencie.NumLicenceNP; }
            set
            {
                OnPropertyChanged("NumLicenceNP");
            }

        }

        public string NumNational
        {
            get { return _licencie.NumNational; }
            set
            {
                OnPropertyChanged("NumNational");
            }
        }

        public LicencieViewModel(Licencie licencie)
        {
            _licencie = licencie;
            // Every model notification is re-raised with its name unchanged, so only view-model
            // properties with the same names as the model's refresh this way.
            licencie.PropertyChanged += (o, e) =>
                {
                    OnPropertyChanged(e.PropertyName);
                };
        }

        #region Equals

        public bool Equals(LicencieViewModel other)
        {
            // Equals(object) calls this only after the type check, so null never reaches it from
            // there; a direct call with null throws.
            return _licencie.Equals(other._licencie);
        }

        public override bool Equals(object obj)
        {
            return obj is LicencieViewModel && Equals((LicencieViewModel) obj);
        }

        public override int GetHashCode()
        {
            // Uses the same model as Equals, so equal view models always give equal hash codes.
            return _licencie.GetHashCode();
        }

        #endregion
    }
}
