/*
 * Records that a team lost the match, and the kind of loss. The user picks a side through Equipe
 * and a loss type through TypePerte. ValiderCommand is enabled only when the side is not None and
 * the type is not NonDuree. Valider sends NouvellePerteCancel through the Mediator and then
 * reports the loss to the Rencontre for that team; FermerCommand only sends the cancel message.
 */
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    class PerteRencontreViewModel : ViewModelBase
    {
        private readonly Rencontre _rencontre;
        private RelayCommand _validerCommand;
        private RelayCommand _annulerCommand;
        private EquipeAB _equipe;
        private TypePerteRencontre _typePerte;

        public PerteRencontreViewModel(Rencontre r)
        {
            _rencontre = r;
            // Starts with no team, so CanValider is false until the user picks one.
            _equipe = EquipeAB.None;
        }

        public string EquipeANom
        {
            get
            {
                return _rencontre.EquipeA._nom;
            }
        }

        public string EquipeBNom
        {
            get
            {
                return _rencontre.EquipeB._nom;
            }
        }

        public EquipeAB Equipe
        {
            get { return _equipe; }
            set
            {
                if (value == this._equipe)
                    return;
                this._equipe = value;
                OnPropertyChanged("Equipe");
            }
        }
        public TypePerteRencontre TypePerte
        {
            get
            {
                return _typePerte;
            }
            set
            {
                if (value == this._typePerte)
                    return;
                this._typePerte = value;
                OnPropertyChanged("TypePerte");
            }
        }

        public ICommand ValiderCommand
        {
            get
            {
                if (_validerCommand == null)
                {
                    _validerCommand = new RelayCommand(
                         param => Valider(),
                            param => CanValider);
                }
                return _validerCommand;
            }
        }

        public ICommand FermerCommand
        {
            get
            {
                if (_annulerCommand == null)
                {
                    _annulerCommand = new RelayCommand(
                         param => Fermer(), param => 
                         CanFermer);
                }
                return _annulerCommand;
            }
        }

        public void Valider()
        {
            // The cancel message goes out before the loss is recorded, so it is sent even if
            // EvtPerteRencontre throws.
            Mediator.Instance.SendMessage(Strings.NouvellePerteCancel, null);
            // With EquipeAB.None neither branch runs and nothing is recorded; CanValider keeps the
            // command from reaching that case.
            if (_equipe == EquipeAB.EquipeA)
            {
                _rencontre.EvtPerteRencontre(_rencontre.EquipeA, _typePerte);
                return;
            }
            if (_equipe == EquipeAB.EquipeB)
            {
                _rencontre.EvtPerteRencontre(_rencontre.EquipeB, _typePerte);
            }
        }

        public void Fermer()
        {
            Mediator.Instance.SendMessage(Strings.NouvellePerteCancel, null);
        }


        protected bool CanFermer
        {
            get
            {
                return true;
            }
        }

        protected bool CanValider
        {
            get
            {
                // Both a chosen team and a loss type other than NonDuree are required.
                return (_equipe != EquipeAB.None && _typePerte != TypePerteRencontre.NonDuree );
            }
        }
    }
}
