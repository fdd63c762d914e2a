/*
 * Gathers the fields of a ReclamationEventArgs and records it on the Rencontre through EvtORRI.
 * The fields are who files it, the playing captain of each team, the moment, the period number and
 * the game minute. The period and minute start from the current match clock. The depositor and the
 * captains are chosen in separate dialogs, opened by sending ChoixPersonneCommand or
 * ChoixJoueurCommand through the Mediator with a callback that stores the pick here.
 * ValiderCommand stays disabled until all three people are set; both validating and closing send
 * RIICancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    class ReclamationViewModel : ViewModelBase
    {
        private readonly Rencontre _rencontre;

        private Joueur _capEnJeuA;
        private Joueur _capEnJeuB;

        private Licencie _deposant;
        private MomentReclamation _momentReclamation;
        private int _minuteJeu;
        private int _numPeriode;

        private RelayCommand _annulerCommand;
        private RelayCommand _validerCommand;
        private RelayCommand _deposantCommand;
        private RelayCommand _capACommand;
        private RelayCommand _capBCommand;

        public ReclamationViewModel(Rencontre rencontre)
        {
            _rencontre = rencontre;
            // Before the match the team captains are taken as the playing captains; in any other
            // phase both stay null and must be picked through CapA and CapB.
            if (_rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch)
            {
                _capEnJeuA = _rencontre.EquipeA.Capitaine;
                _capEnJeuB = _rencontre.EquipeB.Capitaine;
            }
            // Rounds the elapsed period time up to whole minutes. For example, 4 min 10 s is 4.17
            // minutes and becomes 5, while exactly 4 min stays 4.
            _minuteJeu = (int)Math.Ceiling(_rencontre.TempsJeuPeriode.TotalMinutes);
            // Assigned through the property so that bindings are told of the value.
            NPeriode = _rencontre.Periode.getRawNumero(TypePhaseRencontre.Match);
        }

        /// <summary>
        /// Lists periods from 1 to the current raw period number. Periods within the two halves'
        /// combined count keep their number, and later ones are labelled P1, P2 and so on. With 2
        /// periods per half and a raw number of 6, the labels are 1, 2, 3, 4, P1, P2.
        /// </summary>
        public Dictionary<int, string> NPeriodeValues
        {
            get
            {
                Dictionary<int, string> dico = new Dictionary<int, string>();
                for (int i = 1; i <= _rencontre.Periode.getRawNumero(TypePhaseRencontre.Match); i++)
                {
                    if (i <= _rencontre.Periode.NbPeriodePremiereMiTps + _rencontre.Periode.NbPeriodeDeuxiemeMiTps)
                    {
                        dico.Add(i, i.ToString());
                    }
                    else
                    {
                        dico.Add(i, "P" + (i - _rencontre.Periode.NbPeriodePremiereMiTps - _rencontre.Periode.NbPeriodeDeuxiemeMiTps));
                    }
                }
                return dico;
            }
        }

        public int NPeriode
        {
            get { return _numPeriode; }
            set
            {
                if (value == _numPeriode)
                    return;
                _numPeriode = value;
                OnPropertyChanged("NPeriode");
            }
        }
        public string MomPeriode
        {
            get
            {
                return _minuteJeu.ToString();
            }
            set
            {
                // The text must parse as an integer: Convert.ToInt32 throws FormatException on
                // other text and returns 0 for null.
                _minuteJeu = Convert.ToInt32(value);
                OnPropertyChanged("MomPeriode");
            }
        }

        public string Score
        {
            get
            {
                // Produces text such as "A:45 - B:38".
                return "" + "A:" + _rencontre.EquipeA.Stats.Score + " - B:" + _rencontre.EquipeB.Stats.Score;
            }
        }

        public string DeposantString
        {
            get
            {
                if (_deposant != null)
                {
                    return _deposant.NomP;
                }
                return "";
            }
        }


        public string CapitaineJeuAString
        {
            get
            {
                if (_capEnJeuA != null)
                {
                    
                    return _capEnJeuA.NomP;
                }
                return "";
            }
        }

        public string CapitaineJeuBString
        {
            get
            {
                if (_capEnJeuB != null)
                {
                    return _capEnJeuB.NomP;
                }
                return "";
            }
        }

        public MomentReclamation Moment
        {
            get { return _momentReclamation; }
            set
            {
                if (value == _momentReclamation)
                    return;
                _momentReclamation = value;
                OnPropertyChanged("Moment");
            }
        }

        public bool IsEnabledMinuteJeu
        {
            get
            {
                return true;
            }
        }

        public ICommand FermerCommand
        {
            get
            {
                if (_annulerCommand == null)
                {
                    _annulerCommand = new RelayCommand(
                         param => Annuler(), param => true);
                }
                return _annulerCommand;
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

        public ICommand DeposantCommand
        {
            get
            {
                if (_deposantCommand == null)
                {
                    _deposantCommand = new RelayCommand(
                         param => Deposant(), param => true);
                }
                return _deposantCommand;
            }
        }

        public ICommand CapACommand
        {
            get
            {
                if (_capACommand == null)
                {
                    _capACommand = new RelayCommand(
                         param => CapA(), param => true);
                }
                return _capACommand;
            }
        }

        public ICommand CapBCommand
        {
            get
            {
                if (_capBCommand == null)
                {
                    _capBCommand = new RelayCommand(
                         param => CapB(), param => true);
                }
                return _capBCommand;
            }
        }

        public void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.RIICancel, null);
        }

        public void Valider()
        {

            Equipe e;
            // The depositor must be a MembreEquipe, or the cast throws InvalidCastException; any
            // team other than EquipeA is taken as EquipeB.
            if (((MembreEquipe)_deposant).Equipe == _rencontre.EquipeA)
            {
                e = _rencontre.EquipeA;
            }
            else
            {
                e = _rencontre.EquipeB;
            }
            ReclamationEventArgs args = new ReclamationEventArgs(_rencontre, e, _deposant, _momentReclamation, _numPeriode, _minuteJeu);
            // The captains are set after construction because the ReclamationEventArgs constructor
            // does not take them.
            args.CapitaineEnJeuA = _capEnJeuA;
            args.CapitaineEnJeuB = _capEnJeuB;
            _rencontre.EvtORRI(args);
            Mediator.Instance.SendMessage(Strings.RIICancel, null);
        }

        public void Deposant()
        {
            Mediator.Instance.SendMessage(Strings.ChoixPersonneCommand, new ChoixMembreEquipeViewModel(_rencontre, "Veuillez choisir le déposant", choixDeposant));
            // This is the only change notification for DeposantString, since choixDeposant raises
            // none. The shown name updates here only if the pick was stored before SendMessage
            // returned.
            OnPropertyChanged("DeposantString");
        }

        private void choixDeposant(MembreEquipe me)
        {
            _deposant = me;
        }

        public void CapA()
        {
            // The chooser lists EquipeA; the callback stores the pick and refreshes its displayed
            // name.
            Mediator.Instance.SendMessage(Strings.ChoixJoueurCommand, new ChoixCapitaineEnJeu(_rencontre.EquipeA, _rencontre, choixCapitaineEnJeuA));
        }

        private void choixCapitaineEnJeuA(Joueur j)
        {
            _capEnJeuA = j;
            OnPropertyChanged("CapitaineJeuAString");
        }

        public void CapB()
        {
            Mediator.Instance.SendMessage(Strings.ChoixJoueurCommand, new ChoixCapitaineEnJeu(_rencontre.EquipeB, _rencontre, choixCapitaineEnJeuB));
        }

        private void choixCapitaineEnJeuB(Joueur j)
        {
            _capEnJeuB = j;
            OnPropertyChanged("CapitaineJeuBString");
        }


        private bool CanValider
        {
            get
            {
                // All three people are required, while moment, period and minute always hold a
                // value.
                return _deposant != null && _capEnJeuA != null && _capEnJeuB != null;
            }
        }
    }
}
