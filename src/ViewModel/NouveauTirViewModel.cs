/*
 * Collects the outcome of up to three free throws for one player and records them. The caller
 * supplies the shot position, target, number of free throws and the player. The view binds one
 * checkbox per throw, with the second and third shown only when NbLF allows them. Points counts
 * made throws live, and Validate sends one EvtTir per allowed throw to the player, then asks the
 * mediator to reset the game tab sequence.
 */
using Basket2.Biblio;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.ViewModel;
using System;
using System.Linq;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    class NouveauTirViewModel : ViewModelBase
    {
        Position _pos;
        Position _cible;

        Joueur _joueur;
        RelayCommand _validateCommand;
        private bool _isChecked1;
        private bool _isChecked2;
        private bool _isChecked3;
        private int _nbLF;

        public NouveauTirViewModel(Position pos, Position cible, int nbLF, Joueur joueur)
        {
            this._joueur = joueur;
            this._pos = pos;
            this._cible = cible;

            // The throw count is clamped to 0 to 3, so 5 becomes 3 and -1 becomes 0. All
            // checkboxes start unchecked.
            _nbLF = Math.Max(0, Math.Min(3, nbLF));
            _isChecked1 = false;
            _isChecked2 = false;
            _isChecked3 = false;
        }

        public ICommand ValidateCommand
        {
            get
            {
                if (_validateCommand == null)
                    _validateCommand = new RelayCommand(param => this.Validate(), param => this.CanValidateCommand);

                return _validateCommand;
            }
        }

        public int Points
        {
            get
            {
                // Throws beyond NbLF are not counted even if their box stayed checked. With NbLF
                // at 2 and all three boxes checked, Points is 2.
                return (IsChecked1 ? 1 : 0)
                    + (((IsChecked2) && (NbLF >= 2)) ? 1 : 0)
                    + (((IsChecked3) && (NbLF >= 3)) ? 1 : 0);
            }
        }


        public Joueur Joueur
        {
            get { return _joueur; }
            set
            {
                if (_joueur != value)
                {
                    this._joueur = value;
                    OnPropertyChanged("Joueur");
                    OnPropertyChanged("NomJoueur");
                }

            }

        }

        public Position Pos
        {
            get { return _pos; }
            set
            {
                if (_pos != value)
                {
                    this._pos = value;
                    OnPropertyChanged("Pos");
                }
            }
        }


        public Position Cible
        {
            get { return _cible; }
            set
            {
                if (_cible != value)
                {
                    this._cible = value;
                    OnPropertyChanged("Cible");
                }
            }
        }

        public bool IsChecked1
        {
            get { return _isChecked1; }
            set
            {
                this._isChecked1 = value;
                OnPropertyChanged("IsChecked1");
                OnPropertyChanged("Points");
            }
        }

        public bool IsChecked2
        {
            get { return _isChecked2; }
            set
            {
                _isChecked2 = value;
                OnPropertyChanged("IsChecked2");
                OnPropertyChanged("Points");
            }
        }

        public bool IsChecked3
        {
            get { return _isChecked3; }
            set
            {
                _isChecked3 = value;
                OnPropertyChanged("IsChecked3");
                OnPropertyChanged("Points");
            }
        }

        public int NbLF
        {
            get { return _nbLF; }
            set
            {
                // Changing the count re-announces every property derived from it, including the
                // visibility flags and Points.
                this._nbLF = value;
                OnPropertyChanged("NbLF");
                OnPropertyChanged("CanLF1Command");
                OnPropertyChanged("CanLF2Command");
                OnPropertyChanged("CanLF3Command");

                OnPropertyChanged("LF2Visible");
                OnPropertyChanged("LF3Visible");

                OnPropertyChanged("Points");
            }
        }

        public string NomJoueur
        {
            get
            {
                // Formats the team letter, jersey number and NomP, so team A and jersey 7 give
                // "A7, " followed by NomP. With no player it shows "Joueur".
                return (this._joueur != null) ? this._joueur.Equipe.GetLettreEquipe().ToString() + this._joueur.NumMaillot + ", " + this._joueur.NomP : "Joueur";
            }
        }

        public void Validate()
        {
            // Each throw is recorded separately with value 1 and its checkbox as the success flag.
            // NbLF 3 with only the first box checked records one made and two missed throws. NbLF
            // 0 records nothing but still resets the sequence.
            if (_nbLF >= 1) _joueur.EvtTir(_pos, _cible, 1, IsChecked1);
            if (_nbLF >= 2) _joueur.EvtTir(_pos, _cible, 1, IsChecked2);
            if (_nbLF >= 3) _joueur.EvtTir(_pos, _cible, 1, IsChecked3);

            Mediator.Instance.SendMessage(Strings.ResetJeuTabSequence, null);
        }

        private bool CanValidateCommand
        {
            get
            {
                // Validate dereferences the player for any throw, so the command stays disabled
                // until a player is set.
                return (this._joueur != null);
            }
        }

        private bool CanLF1Command
        {
            get
            {
                // Each per-throw check requires a player and a throw count that reaches that
                // throw's index.
                return (this._joueur != null) && (NbLF >= 1);
            }
        }

        private bool CanLF2Command
        {
            get
            {
                return (this._joueur != null) && (NbLF >= 2);
            }
        }
        public bool LF2Visible
        {
            get
            {
                return NbLF >= 2;
            }
        }
        private bool CanLF3Command
        {
            get
            {
                return (this._joueur != null) && (NbLF >= 3);
            }
        }
        public bool LF3Visible
        {
            get
            {
                return NbLF >= 3;
            }
        }
    }

}
