/*
 * Edits the general data of one match. Every setter writes straight through to a Rencontre and its
 * Reglement, so there is no separate draft to discard. The constructor re-raises each
 * PropertyChanged of the match under the same name, and the match also answers IDataErrorInfo.
 * Closing goes through Fermer, which may first ask the user to confirm an unusual date via the
 * Mediator; ValiderFermer then notifies, refreshes and autosaves. The Fermer command is enabled
 * only while the match is valid, and the Quitter command only while it is not.
 */
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows;


namespace Basket2.ViewModel
{
    class MatchViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// The match being edited; the business properties below read and write its fields
        /// directly.
        /// </summary>
        Rencontre _rencontre;
        Equipe _equipeA;
        Equipe _equipeB;
        EquipeViewModel _equipeAVM;
        EquipeViewModel _equipeBVM;
        private string _catChampionnat;
        /// <summary>
        /// Set when the match date is edited to a different value, or by the constructor for a new
        /// match; Fermer checks the date only when it is true.
        /// </summary>
        private Boolean DateWasChanged;
        #endregion //fields

        #region business properties
        /// <summary>
        /// True only while the match is in the administrative-entry or before-match phase and its
        /// rules were not imported; imported rules lock the championship choice.
        /// </summary>
        public Boolean AllowChampionnatModif
        {
            get
            {
                return !_rencontre.HasReglementImporte && ((_rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative) || (_rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch));
            }
        }
        /// <summary>
        /// Same phase test as AllowChampionnatModif but without the imported-rules condition, so
        /// options stay editable when the rules were imported.
        /// </summary>
        public Boolean AllowOptionsModif
        {
            get
            {
                return (_rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative) || (_rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch);
            }
        }
        public string CatChampText => _rencontre.Reglement.informations.categorie.Value;
        public string ChampText => _rencontre.Reglement.informations.championnat.Value;

        /// <summary>
        /// Becomes false once the match is closed.
        /// </summary>
        public bool Enabled
        {
            get { return !_rencontre.Closured; }
        }
        /// <summary>
        /// Built on first read and then reused, so bindings always see the same EquipeViewModel
        /// instance for team A; EquipeB works the same way.
        /// </summary>
        public EquipeViewModel EquipeA
        {
            get
            {
                if (_equipeAVM == null)
                {
                    _equipeAVM = new EquipeViewModel(_equipeA, _rencontre);
                }
                return _equipeAVM;
            }
        }
        public EquipeViewModel EquipeB
        {
            get
            {
                if (_equipeBVM == null)
                {
                    _equipeBVM = new EquipeViewModel(_equipeB, _rencontre);
                }
                return _equipeBVM;
            }
        }
        /// <summary>
        /// Writing the same date again leaves DateWasChanged untouched, while any different value
        /// arms the date check in Fermer. Date is notified too because its text is derived from the
        /// same DateRencontre.
        /// </summary>
        public DateTime SelectedDateCalendar
        {
            get { return _rencontre.DateRencontre; }
            set
            {
                if (_rencontre.DateRencontre != value)
                {
                    DateWasChanged = true;
                }
                _rencontre.DateRencontre = value;
                OnPropertyChanged("SelectedDateCalendar");
                OnPropertyChanged("Date");
            }
        }

        /// <summary>
        /// The twelve multiples of five offered for the minute; MinuteMatch rounds down so its
        /// value is always one of them.
        /// </summary>
        public IEnumerable<string> MinutesValues
        {
            get
            {
                yield return "00";
                yield return "05";
                yield return "10";
                yield return "15";
                yield return "20";
                yield return "25";
                yield return "30";
                yield return "35";
                yield return "40";
                yield return "45";
                yield return "50";
                yield return "55";
            }
        }

        /// <summary>
        /// The minute is rounded down to a multiple of five and padded to two digits. For example,
        /// 37 gives 35 → "35" and 3 gives 0 → "00", so a time off the five-minute grid still
        /// selects an entry of MinutesValues.
        /// </summary>
        public String MinuteMatch
        {
            get
            {
                int minute = (_rencontre.HeureRencontre.Minute / 5) * 5;
                String minuteok = "";
                if (minute < 10)
                {
                    minuteok += "0";
                }
                minuteok += minute.ToString();
                return minuteok;
            }
            // Rebuilds the time on 1 January of year 1, keeping the hour and zeroing the seconds,
            // so only the time of day of HeureRencontre carries meaning. Int32.Parse throws on
            // text that is not a number.
            set
            {
                _rencontre.HeureRencontre = new DateTime(1, 1, 1, _rencontre.HeureRencontre.Hour, Int32.Parse(value), 0);
            }
        }

        /// <summary>
        /// The hour is padded to two digits (9 → "09") to match the entries of HeuresValues.
        /// </summary>
        public string HeureMatch
        {
            get
            {
                String heure = "";
                if (_rencontre.HeureRencontre.Hour < 10)
                {
                    heure += "0";
                }
                heure += _rencontre.HeureRencontre.Hour.ToString();
                return heure;
            }
            // Keeps the current minute unrounded and zeroes the seconds; like MinuteMatch, it
            // throws on non-numeric text.
            set
            {
                _rencontre.HeureRencontre = new DateTime(1, 1, 1, Int32.Parse(value), _rencontre.HeureRencontre.Minute, 0);
            }
        }

        public IEnumerable<string> HeuresValues
        {
            get
            {
                yield return "00";
                yield return "01";
                yield return "02";
                yield return "03";
                yield return "04";
                yield return "05";
                yield return "06";
                yield return "07";
                yield return "08";
                yield return "09";
                yield return "10";
                yield return "11";
                yield return "12";
                yield return "13";
                yield return "14";
                yield return "15";
                yield return "16";
                yield return "17";
                yield return "18";
                yield return "19";
                yield return "20";
                yield return "21";
                yield return "22";
                yield return "23";
            }
        }

        /// <summary>
        /// Text of the date part only, in day/month/year order; SelectedDateCalendar raises its
        /// notification.
        /// </summary>
        public String Date
        {
            get { return _rencontre.DateRencontre.Date.ToString("dd/MM/yyyy"); }   //Pour etre sur que le format sera correct
            set { }
        }

        /// <summary>
        /// Equal values return early without raising PropertyChanged; Poule, ChaineTV, NbSpectateur
        /// and Lieu follow the same pattern.
        /// </summary>
        public String NumRencontre
        {
            get
            {
                return _rencontre.NumRencontre;
            }
            set
            {
                if (value == _rencontre.NumRencontre) return;
                _rencontre.NumRencontre = value;
                OnPropertyChanged("NumRencontre");
            }
        }
        /// <summary>
        /// Read-only display of HeureRencontre as hours and minutes, without the five-minute
        /// rounding of MinuteMatch.
        /// </summary>
        public String Heure
        {
            get
            {
                return _rencontre.HeureRencontre.ToString("HH:mm");
            }
        }
        public String Poule
        {
            get
            {
                return _rencontre.Poule;
            }
            set
            {
                if (value == _rencontre.Poule) return;
                _rencontre.Poule = value;
                OnPropertyChanged("Poule");
            }
        }

        public String ChaineTV
        {
            get
            {
                return _rencontre.ChaineTV;
            }
            set
            {
                if (value == _rencontre.ChaineTV) return;
                _rencontre.ChaineTV = value;
                OnPropertyChanged("ChaineTV");
            }
        }

        public String NbSpectateur
        {
            get
            {
                return _rencontre.NbSpectateur;
            }
            set
            {
                if (value == _rencontre.NbSpectateur) return;
                _rencontre.NbSpectateur = value;
                OnPropertyChanged("NbSpectateur");
            }
        }

        public String Lieu
        {
            get
            {
                return _rencontre.Lieu;
            }
            set
            {
                if (value == _rencontre.Lieu) return;
                _rencontre.Lieu = value;
                OnPropertyChanged("Lieu");
            }
        }

        /// <summary>
        /// The inverse of the match's ChoixReglementEquipeEnabled flag.
        /// </summary>
        public bool ComboBoxChampionnatEnabled
        {
            get { return !_rencontre.ChoixReglementEquipeEnabled; }
        }

        /// <summary>
        /// Each *Choix property returns the values allowed by ReglementsOptions, while the matching
        /// value property reads and writes the current Reglement.regles.
        /// </summary>
        public TimeSpan[] DureePeriodeChoix
        {
            get { return _rencontre.ReglementsOptions.dureePeriodeChoix_TS; }
        }
        public TimeSpan DureePeriode
        {
            get { return _rencontre.Reglement.regles.dureePeriode_TS; }
            // Of the three duration setters, only this one calls UpdateChrono on the match after
            // storing the value; the prolongation and time-out setters just store it. No
            // PropertyChanged is raised here.
            set
            {
                _rencontre.Reglement.regles.dureePeriode_TS = value;
                _rencontre.UpdateChrono();
                ;
            }
        }

        public TimeSpan[] DureeProlongationsChoix
        {
            get { return _rencontre.ReglementsOptions.dureeProlongationsChoix_TS; }
        }
        public TimeSpan DureeProlongations
        {
            get { return _rencontre.Reglement.regles.dureeProlongations_TS; }
            set
            {
                _rencontre.Reglement.regles.dureeProlongations_TS = value;

            }
        }


        public TimeSpan[] DureeTMChoix
        {
            get { return _rencontre.ReglementsOptions.dureeTMChoix_TS; }
        }
        public TimeSpan DureeTM
        {
            get { return _rencontre.Reglement.regles.dureeTM_TS; }
            set
            {
                _rencontre.Reglement.regles.dureeTM_TS = value;

            }
        }

        /// <summary>
        /// Read from the first half; writing sets both halves, so their period counts stay equal.
        /// </summary>
        public uint NbPeriodes
        {
            get
            {
                return _rencontre.Reglement.regles.phases.premiereMT.nbPeriodes;
            }
            set
            {
                _rencontre.Reglement.regles.phases.premiereMT.nbPeriodes = value;
                _rencontre.Reglement.regles.phases.secondeMT.nbPeriodes = value;
            }
        }

        /// <summary>
        /// Time-outs and team fouls are stored per phase: the first half, the second half and the
        /// prolongations each keep their own value.
        /// </summary>
        public uint NbTMMT1
        {
            get
            {
                return _rencontre.Reglement.regles.phases.premiereMT.nbTpsMorts;
            }
            set
            {
                _rencontre.Reglement.regles.phases.premiereMT.nbTpsMorts = value;

            }
        }


        public uint NbTMMT2
        {
            get
            {
                return _rencontre.Reglement.regles.phases.secondeMT.nbTpsMorts;
            }
            set
            {
                _rencontre.Reglement.regles.phases.secondeMT.nbTpsMorts = value;

            }
        }

        public uint NbTMProlongations
        {
            get
            {
                return _rencontre.Reglement.regles.phases.prolongations.nbTpsMorts;
            }
            set
            {
                _rencontre.Reglement.regles.phases.prolongations.nbTpsMorts = value;
            }
        }

        public uint[] NbPeriodesChoix
        {
            get { return _rencontre.ReglementsOptions.nbPeriodesChoix; }
        }
        public uint[] NbTMMT1Choix
        {
            get { return _rencontre.ReglementsOptions.nbTpsMortsMT1Choix; }
        }

        public uint[] NbTMMT2Choix
        {
            get { return _rencontre.ReglementsOptions.nbTpsMortsMT2Choix; }
        }

        public uint[] NbTMProlongationsChoix
        {
            get { return _rencontre.ReglementsOptions.nbTpsMortsProlongationsChoix; }
        }

        public uint[] NbFautesEquipeMT1Choix
        {
            get { return _rencontre.ReglementsOptions.nbFautesEquipeMT1Choix; }
        }
        public uint[] NbFautesEquipeMT2Choix
        {
            get { return _rencontre.ReglementsOptions.nbFautesEquipeMT2Choix; }
        }
        public uint[] NbFautesEquipePChoix
        {
            get { return _rencontre.ReglementsOptions.nbFautesEquipeProlongationsChoix; }
        }

        public uint NbFautesEquipeMT1
        {
            get
            {
                return _rencontre.Reglement.regles.phases.premiereMT.fautesEquipe;
            }
            set
            {
                _rencontre.Reglement.regles.phases.premiereMT.fautesEquipe = value;

            }
        }

        public uint NbFautesEquipeMT2
        {
            get
            {
                return _rencontre.Reglement.regles.phases.secondeMT.fautesEquipe;
            }
            set
            {
                _rencontre.Reglement.regles.phases.secondeMT.fautesEquipe = value;

            }
        }

        public uint NbFautesEquipeP
        {
            get
            {
                return _rencontre.Reglement.regles.phases.prolongations.fautesEquipe;
            }
            set
            {
                _rencontre.Reglement.regles.phases.prolongations.fautesEquipe = value;

            }
        }

        /// <summary>
        /// Plain pass-through to the match with no equality check and no notification from this
        /// class; any notification has to come through the relay set up in the constructor.
        /// </summary>
        public String ChampionnatNom
        {
            get
            {
                return _rencontre.ChampionnatNom;
            }
            set
            {
                _rencontre.ChampionnatNom = value;
            }
        }
        public String CategorieNom
        {
            get
            {
                return _rencontre.CategorieNom;
            }
            set
            {
                _rencontre.CategorieNom = value;
            }
        }


        #endregion //business properties

        #region ControlViewModel

        RelayCommand _fermerCommand;
        RelayCommand _quitterCommand;

        /// <summary>
        /// Created on first read; the command can execute only while CanFermer is true.
        /// </summary>
        public ICommand FermerCommand
        {
            get
            {
                if (_fermerCommand == null)
                {
                    _fermerCommand = new RelayCommand(param => this.Fermer(), param => this.CanFermer);
                }
                return _fermerCommand;
            }
        }

        /// <summary>
        /// Enabled by CanQuitter, the negation of CanFermer, so exactly one of the two commands can
        /// run at any moment.
        /// </summary>
        public ICommand QuitterCommand
        {
            get
            {
                if (_quitterCommand == null)
                {
                    _quitterCommand = new RelayCommand(param => this.Quitter(), param => this.CanQuitter);
                }
                return _quitterCommand;
            }
        }
        #endregion //ControlViewModel

        #region IDataErrorInfo Members
        /// <summary>
        /// Validation is delegated to the match through its IDataErrorInfo implementation.
        /// </summary>
        String IDataErrorInfo.Error
        {
            get { return (_rencontre as IDataErrorInfo).Error; }
        }

        String IDataErrorInfo.this[string propertyName]
        {
            get { return (_rencontre as IDataErrorInfo)[propertyName]; }
        }

        #endregion // IDataErrorInfo Members

        /// <summary>
        /// Used for an existing match: with IsNew false, the date is checked on close only after it
        /// has been edited.
        /// </summary>
        public MatchViewModel(Rencontre rencontre, Equipe equipeA, Equipe equipeB) : this(rencontre, equipeA, equipeB, false) { }

        /// <summary>
        /// IsNew true arms DateWasChanged, so a newly created match always has its date checked on
        /// close.
        /// </summary>
        public MatchViewModel(Rencontre rencontre, Equipe equipeA, Equipe equipeB, bool IsNew)
        {
            _rencontre = rencontre;
            _equipeA = equipeA;
            _equipeB = equipeB;
            // Every property change raised by the match is re-raised here under the same name, so
            // model-side updates reach bindings on this view model.
            rencontre.PropertyChanged += new PropertyChangedEventHandler((o, e) => OnPropertyChanged(e.PropertyName));
            _catChampionnat = _rencontre.Reglement.informations.categorie.id;
            DateWasChanged = IsNew;
        }

        /// <summary>
        /// When the date was changed, a date before today or more than 15 days ahead shows an
        /// OK/Cancel prompt whose answer goes to ValiderFermer, and the method returns at once. For
        /// example, with today the 10th, the 8th prompts, the 25th (exactly 15 days) passes and the
        /// 26th prompts. Any other case confirms directly.
        /// </summary>
        public void Fermer()
        {
            if (DateWasChanged)
            {
                if (_rencontre.DateRencontre < DateTime.Today)
                {
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                        new MessageBoxMessage("La date saisie est dans le passé.\n\nÊtes-vous sûr d’avoir chargé la bonne rencontre ?", null, ValiderFermer, MessageBoxButton.OKCancel));
                    return;
                }
                else
                {
                    if (_rencontre.DateRencontre > DateTime.Today.AddDays(15))
                    {
                        Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                            new MessageBoxMessage("Il y a plus de 15 jours entre la date de la rencontre et la date du jour.\n\nÊtes-vous sûr d’avoir chargé la bonne rencontre ?", null, ValiderFermer, MessageBoxButton.OKCancel));
                        return;
                    }
                }
            }
            ValiderFermer(true);
        }

        /// <summary>
        /// Only a true confirmation acts: it sends NouvellePersonneCancel, refreshes the bound
        /// properties and then autosaves the match. A false answer changes nothing.
        /// </summary>
        public void ValiderFermer(bool confirmation)
        {
            if (confirmation)
            {
                Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel, null);
                AllPropertyChanged();
                _rencontre.SauvegardeAuto();
            }

        }

        /// <summary>
        /// Sends the same message as a confirmed close, but without the notification refresh and
        /// without the autosave.
        /// </summary>
        public void Quitter()
        {
            Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel, null);

        }
        #region private

        /// <summary>
        /// Re-raises notifications for the championship, match-detail and rules properties;
        /// ValiderFermer calls it before the autosave.
        /// </summary>
        protected void AllPropertyChanged()
        {
            OnPropertyChanged("CategorieChampionnat");
            OnPropertyChanged("ChampionnatDispute");
            OnPropertyChanged("NumRencontre");
            OnPropertyChanged("Poule");
            OnPropertyChanged("ChaineTV");
            OnPropertyChanged("NBSpectateur");
            OnPropertyChanged("Lieu");
            OnPropertyChanged("DureePeriodeChoix");
            OnPropertyChanged("DureePeriode");
            OnPropertyChanged("DureeProlongationsChoix");
            OnPropertyChanged("DureeProlongations");
            OnPropertyChanged("DureeTMChoix");
            OnPropertyChanged("DureeTM");
            OnPropertyChanged("NbFautesEquipeMT1Choix");
            OnPropertyChanged("NbFautesEquipeMT2Choix");
            OnPropertyChanged("NbFautesEquipePChoix");
            OnPropertyChanged("NbFautesEquipeMT1");
            OnPropertyChanged("NbFautesEquipeMT2");
            OnPropertyChanged("NbFautesEquipeP");
            OnPropertyChanged("NbTMMT1");
            OnPropertyChanged("NbTMMT2");
            OnPropertyChanged("NbTMProlongations");
            OnPropertyChanged("NbTMMT1Choix");
            OnPropertyChanged("NbTMMT2Choix");
            OnPropertyChanged("NbTMProlongationsChoix");
        }
        #endregion

        #region IsValid
        /// <summary>
        /// Closing requires the match to be valid.
        /// </summary>
        public bool CanFermer
        {
            get { return _rencontre.IsValide; }
        }

        private bool CanQuitter
        {
            get { return !_rencontre.IsValide; }
        }

        #endregion // IsValid

    }
}
