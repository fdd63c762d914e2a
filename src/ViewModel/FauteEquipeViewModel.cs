/*
 * Records a team foul for whichever side the user picks. Equipe holds the chosen side, and every
 * change re-raises CanValider, which the ValiderCommand predicate reads so that validation is
 * enabled only once EquipeA or EquipeB is chosen. Valider calls EvtFauteEquipe on that team of the
 * Rencontre and then sends RIICancel through the Mediator.
 */
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    class FauteEquipeViewModel : ViewModelBase
    {
        protected readonly Rencontre _rencontre;
        private RelayCommand _validerCommand;
        private RelayCommand _annulerCommand;
        private EquipeAB _equipe;
        

        public FauteEquipeViewModel(Rencontre rencontre)
        {
            this._rencontre = rencontre;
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

        /// <summary>
        /// Raising "CanValider" alongside "Equipe" lets bindings on that property refresh whenever
        /// the side changes.
        /// </summary>
        public EquipeAB Equipe
        {
            get { return _equipe; }
            set
            {
                if (value == this._equipe)
                    return;
                this._equipe = value;
                OnPropertyChanged("Equipe");
                OnPropertyChanged("CanValider");
            }
        }

        /// <summary>
        /// Command used for validate the team window
        /// </summary>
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

        public ICommand AnnulerCommand
        {
            get
            {
                if (_annulerCommand == null)
                {
                    _annulerCommand = new RelayCommand(
                         param => Annuler(), param => 
                         CanAnnuler);
                }
                return _annulerCommand;
            }
        }

        public void Valider()
        {
            // Only EquipeA and EquipeB are handled; any other value throws
            // InvalidOperationException, a case the CanValider predicate keeps out by disabling
            // the command.
            switch (_equipe)
            {
                case EquipeAB.EquipeA:
                    _rencontre.EquipeA.EvtFauteEquipe();
                    break;
                case EquipeAB.EquipeB:
                    _rencontre.EquipeB.EvtFauteEquipe();
                    break;
                default:
                    throw new System.InvalidOperationException("_equipe is not defined to either EquipeA or EquipeB");
            }
            // Sent only after the foul is recorded; when the switch throws, no message goes out.
            Mediator.Instance.SendMessage(Strings.RIICancel, null);
        }

        public void Annuler()
        {
            
        }


        protected bool CanValider
        {
            get
            {
                // Matches the switch in Valider: true for exactly the two cases that Valider can
                // handle.
                switch(_equipe)
                {
                    case EquipeAB.EquipeA:
                        return true;
                    case EquipeAB.EquipeB:
                        return true;
                    default:
                        return false;
                }
            }
        }

        protected bool CanAnnuler
        {
            get
            {
                return true;
            }
        }
    }
}
