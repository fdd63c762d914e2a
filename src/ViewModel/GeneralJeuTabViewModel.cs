/*
 * Drives the match-control tab: it exposes the clock, period label, phase and possession-arrow
 * state of one Rencontre to bindings, and turns button presses into match events. The constructor
 * subscribes to the match's events and re-raises the matching property names, so the view
 * refreshes whenever the model changes. Each command is a lazily built RelayCommand that pairs an
 * action with a Can… property. Match events are confirmed first through a Mediator yes/no message
 * box, and the Validation… callback then records the event on the Rencontre and calls
 * SauvegardeAuto. Clock adjustments change the chrono directly without saving.
 */
using Basket2.Biblio;
using Basket2.Model;
using System;
using System.Windows.Input;
using Basket2.Model.Evenements;
using System.Collections.Generic;
using Basket2.Model.Licencies;
using System.ComponentModel;
using Basket2.Properties;
using System.Windows;

namespace Basket2.ViewModel
{
    class GeneralJeuTabViewModel : ViewModelBase
    {
        #region Champs
        /// <summary>
        /// The single match model that the properties read from and the commands write to; it is
        /// set once in the constructor.
        /// </summary>
        Rencontre _rencontre;
        #region Command
        /// <summary>
        /// Each command field starts null and is built on the first read of its property, so the
        /// view binds to the same instance afterwards.
        /// </summary>
        RelayCommand _debutCommand;
        RelayCommand _startStopCommand;
        RelayCommand _periodeSuivCommand;
        RelayCommand _finCommand;
        RelayCommand _possessionDCommand;
        RelayCommand _possessionGCommand;
        RelayCommand _plus1minCommand;
        RelayCommand _moins1minCommand;
        #endregion
        #region DependencyProperty
        private TypePhaseRencontre _phaseRencontre;
        #endregion
        #endregion
        #region Proprietes
        public String Chrono
        {
            get 
            {                
                // Only the TimeSpan Minutes and Seconds components are shown, zero-padded: 9 min 5
                // s gives "09:05", and 1 h 5 min gives "05:00" because hours are dropped.
                return String.Format("{0:D2}:{1:D2}",_rencontre.Chrono.Minutes,_rencontre.Chrono.Seconds);
            }
        }

        public bool EtatChronoON
        {
            get { return _rencontre.EtatChronoON; }
        }
        public String Periode
        {
            get
            {
                // Both pre-match phases share the "AV. MATCH" label, during the match the period's
                // own ToString is shown, and an unlisted phase gives an empty string.
                switch (PhaseRencontre)
                {
                    case TypePhaseRencontre.SaisieAdministrative:
                    case TypePhaseRencontre.AvantMatch:
                        return "AV. MATCH";
                    case TypePhaseRencontre.Match:
                        return _rencontre.Periode.ToString();
                    case TypePhaseRencontre.ApresMatch:
                        return "AP. MATCH";
                    default:
                        return "";
                }
            }
        }
        public String Chrono24s
        {
            get { return _rencontre.ChronoPossession; }
        }

        public TypePhaseRencontre PhaseRencontre
        {
            // The getter reads the phase straight from the match; the constructor raises
            // PhaseRencontre whenever the match reports a phase change.
            get { return _rencontre.PhaseRencontre; }
            set
            {
                if (_phaseRencontre != value)
                {
                    _phaseRencontre = value;
                    OnPropertyChanged("PhaseRencontre");
                }
            }
        }

        /// <summary>
        /// ChronoManuOn and ContentButtonStartStop both derive from DecChronoOn and are re-raised
        /// together when the match reports that property.
        /// </summary>
        public bool ChronoManuOn { get { return _rencontre.DecChronoOn; } }
        /// <summary>
        /// Le texte du boutton Start/Stop
        /// </summary>
        public String ContentButtonStartStop { get { if (ChronoManuOn) return "STOP"; return "START"; } }
        #endregion
        #region Constructeur
        public GeneralJeuTabViewModel(Rencontre rencontre, Action cancelInputSeq)
        {
            _rencontre = rencontre;
            // Handlers run in subscription order on each phase change: bindings refresh first,
            // then the pending input sequence is cancelled, then the bench and basket question may
            // be asked.
            rencontre.PhaseRencontreChanged += (x, y) => { OnPropertyChanged("PhaseRencontre"); };
            rencontre.PhaseRencontreChanged += (x, y) => { cancelInputSeq(); };
            rencontre.PhaseRencontreChanged += DemandeConfigBancEquipe;

            // The match raises its own property names, and these handlers translate them to this
            // view model's names, so a DecChronoOn change updates both the state flag and the
            // button text.
            rencontre.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
                {
                    if (e.PropertyName.Equals("DecChronoOn")) { OnPropertyChanged("ChronoManuOn"); OnPropertyChanged("ContentButtonStartStop"); }
                };
            rencontre.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
                {
                    if (e.PropertyName.Equals("Chrono")) OnPropertyChanged("Chrono");
                };
            rencontre.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
                {
                    // CanFin and CanPeriodeSuiv are raised here too, so the command buttons
                    // re-query their state when the clock starts or stops.
                    if (e.PropertyName.Equals("EtatChronoON"))
                    {
                        OnPropertyChanged("EtatChronoON");
                        OnPropertyChanged("CanFin");
                        OnPropertyChanged("CanPeriodeSuiv");
                    }
                };

            // The possession buttons depend on whether the period is in the first half, so they
            // are re-evaluated on each period change and when another basket configuration is
            // chosen.
            rencontre.PeriodeChanged += (object sender, EventArgs e) =>
            {
                OnPropertyChanged("CanPossessionD");
                OnPropertyChanged("CanPossessionG");
            };

            rencontre.ChoixAutreConfigPanierEquipe += (object sender, EventArgs e) =>
                {
                    OnPropertyChanged("CanPossessionG");
                    OnPropertyChanged("CanPossessionD"); 
                };
        }
        private void ActuChrono24s(object o, EventArgs e)
        {
            OnPropertyChanged("Chrono24s");
        }
        #endregion
        #region Methodes
        #region Commandes
        /// <summary>
        /// Left and right possession commands: which team each press gives the arrow to depends on
        /// the bench configuration and the half, as worked out in PossessionG and PossessionD.
        /// </summary>
        public ICommand PossessionDCommand
        {
            get
            {
                if (_possessionDCommand == null)
                {
                    _possessionDCommand = new RelayCommand(param => this.PossessionD(),
                        param => this.CanPossessionD);
                }
                return _possessionDCommand;
            }
        }
        public ICommand PossessionGCommand
        {
            get
            {
                if (_possessionGCommand == null)
                {
                    _possessionGCommand = new RelayCommand(param => this.PossessionG(),
                        param => this.CanPossessionG);
                }
                return _possessionGCommand;
            }
        }
        public ICommand DebutCommand
        {
            get
            {
                if (_debutCommand == null)
                {
                    _debutCommand = new RelayCommand(param => this.Debut(),
                        param => this.CanDebut);
                }
                return _debutCommand;
            }
        }
        public ICommand StartStopCommand
        {
            get
            {
                if (_startStopCommand == null)
                {
                    _startStopCommand = new RelayCommand(param => this.StartStop(),
                        param => this.CanStartStop);
                }
                return _startStopCommand;
            }
        }
        public ICommand PeriodeSuivCommand
        {
            get
            {
                if (_periodeSuivCommand == null)
                {
                    _periodeSuivCommand = new RelayCommand(param => this.PeriodeSuiv(),
                        param => this.CanPeriodeSuiv);
                }
                return _periodeSuivCommand;
            }
        }
        public ICommand FinCommand
        {
            get
            {
                if (_finCommand == null)
                {
                    _finCommand = new RelayCommand(param => this.Fin(),
                        param => this.CanFin);
                }
                return _finCommand;
            }
        }
        public ICommand Plus1minCommand
        {
            get
            {
                if (_plus1minCommand == null)
                {
                    _plus1minCommand = new RelayCommand(param => this.Plus1min(),
                        param => this.CanPlus1min);
                }
                return _plus1minCommand;
            }
        }
        public ICommand Moins1minCommand
        {
            get
            {
                if (_moins1minCommand == null)
                {
                    _moins1minCommand = new RelayCommand(param => this.Moins1min(),
                        param => this.CanMoins1min);
                }
                return _moins1minCommand;
            }
        }
        #endregion

        private void PossessionG()
        {
            // Without a bench configuration the arrow is left as it is, but the notification is
            // still hidden, the buttons refreshed and an auto-save made.
            if (_rencontre.ConfigBancEquipe != null)
            {
                // The condition is an exclusive-or of ConfigParDefaut and PaniersInverses. With
                // the default configuration and baskets not swapped it is true, so the left button
                // gives the arrow to EquipeA in the first half and to EquipeB after it. With both
                // flags set, or both clear, the teams are swapped.
                if((_rencontre.ConfigBancEquipe.ConfigParDefaut && !_rencontre.ConfigBancEquipe.PaniersInverses ) || (!_rencontre.ConfigBancEquipe.ConfigParDefaut && _rencontre.ConfigBancEquipe.PaniersInverses))
                {
                    if (_rencontre.Periode.IsPremiereMiTemps) _rencontre.EvtChgtFlechePossession(_rencontre.EquipeA);
                    else _rencontre.EvtChgtFlechePossession(_rencontre.EquipeB);
                }
                else
                {
                    if (_rencontre.Periode.IsPremiereMiTemps) _rencontre.EvtChgtFlechePossession(_rencontre.EquipeB);
                    else _rencontre.EvtChgtFlechePossession(_rencontre.EquipeA);
                }
            }
            Mediator.Instance.SendMessage(Strings.HideNotificationCommand);
            // Both flags are raised so the two buttons swap their enabled state once the arrow has
            // moved.
            OnPropertyChanged("CanPossessionG");
            OnPropertyChanged("CanPossessionD");
            _rencontre.SauvegardeAuto();
        }
        private void PossessionD()
        {
            if(_rencontre.ConfigBancEquipe!=null)
            {
                // Under the same exclusive-or, the right button gives the arrow to EquipeB in the
                // first half and to EquipeA afterwards, the opposite of the left button.
                if ((_rencontre.ConfigBancEquipe.ConfigParDefaut && !_rencontre.ConfigBancEquipe.PaniersInverses) || (!_rencontre.ConfigBancEquipe.ConfigParDefaut && _rencontre.ConfigBancEquipe.PaniersInverses))
                {
                    if (_rencontre.Periode.IsPremiereMiTemps) _rencontre.EvtChgtFlechePossession(_rencontre.EquipeB);
                    else _rencontre.EvtChgtFlechePossession(_rencontre.EquipeA);
                }
                else
                {
                    if (_rencontre.Periode.IsPremiereMiTemps) _rencontre.EvtChgtFlechePossession(_rencontre.EquipeA);
                    else _rencontre.EvtChgtFlechePossession(_rencontre.EquipeB);
                }
            }
            Mediator.Instance.SendMessage(Strings.HideNotificationCommand);
            OnPropertyChanged("CanPossessionD");
            OnPropertyChanged("CanPossessionG");
            _rencontre.SauvegardeAuto();
        }
        private void Debut()
        {
                // VerifOfficielDbtRencontre returns the officials still missing. A non-empty list
                // turns the confirmation into a question about entering them, with each one listed
                // by its enum description.
                List<TypeFonctionEncadrant> val = _rencontre.VerifOfficielDbtRencontre();
                if (val.Count > 0)
                {
                    string message = "Il manque le(s) officiel(s) suivant :\n";

                    foreach (TypeFonctionEncadrant typeF in val)
                    {
                        message += "    - " + EnumDescriptor.GetDescription(typeF) + "\n";
                    }
                    message += "\nVoulez vous les renseigner maintenant?";

                    // The message box passes the answer back to the callback as a bool, and that
                    // answer decides what happens; nothing is recorded here.
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage(message,ValidationDebutSansOfficiel));
                }
                else
            {
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                    new MessageBoxMessage("Le match est sur le point de commencer.\nVoulez-vous continuer ?",ValidationDebut));
            }
        }
        /// <summary>
        /// Only a positive answer records DebutMatch and saves. Periode is raised because the label
        /// changes from the pre-match text to the period.
        /// </summary>
        private void ValidationDebut(bool param)
        {
            if(param)
            {
                _rencontre.EvtDeroulementRencontre(TypeEvtDeroulementRencontre.DebutMatch);

                _rencontre.SauvegardeAuto();
                OnPropertyChanged("Periode");
            }
        }
        private void ValidationDebutSansOfficiel(bool param)
        {
            if(param)
            {
                Mediator.Instance.SendMessage (Strings.ChangeTabIndexCommand, 0);
                Mediator.Instance.SendMessage(Strings.NouvellePersonneCommand, new NouveauEncadrantViewModel(_rencontre));
            }
            // The question was whether to enter the officials now. Yes switches to tab 0 and opens
            // a new-official form without starting the match, while No starts the match through
            // ValidationDebut(true) despite the missing officials.
            ValidationDebut(!param);
        }
        public void StartStop()
        {
            // Checked again here because the method is public and can be called without going
            // through the command's can-execute test.
            if (CanStartStop)
            {
                // Toggles the manual clock and copies the same value into EtatChronoON, so the two
                // flags are equal after each press.
                _rencontre.DecChronoOn = !_rencontre.DecChronoOn;
                _rencontre.EtatChronoON = _rencontre.DecChronoOn;
                OnPropertyChanged("ChronoManuOn");
            }
        }
        private void PeriodeSuiv()
        {
            // Events recorded during the current period, used to detect a period in which nothing
            // was entered.
            List<BaseEventArgs> evt = _rencontre.Historique.ofPeriode(_rencontre.Periode);

            // The checks run in this order: a first overtime with unequal scores is warned about
            // first, then a period whose only events are player entries and exits, and otherwise a
            // plain confirmation is shown. For example, 70-68 before a first overtime gives the
            // score warning even if the period was empty.
            if (_rencontre.Periode.NextIsFirstProlongation && _rencontre.EquipeA.Stats.Score != _rencontre.EquipeB.Stats.Score)
            {
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                        new MessageBoxMessage("Vous vous apprêtez à lancer une prolongation.\nCependant, les scores des équipes ne sont pas égaux, voulez-vous continuer ?",
                            "Je confirme la prolongation", ValidationPeriodeSuiv));
            }
            else if (evt.FindAll(e => !(e is EntreeSortieTerrainEventArgs)).Count == 0)
            {
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                    new MessageBoxMessage("Vous vous apprêtez à changer de période.\nCependant, aucune action n'a été réalisée pendant cette période, voulez-vous continuer ?",
                        "Je confirme le changement de période", ValidationPeriodeSuiv));
            }
            else
            {
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                    new MessageBoxMessage("Vous vous apprêtez à changer de période.\nVoulez-vous continuer ?",ValidationPeriodeSuiv));
            }
        }
        private void ValidationPeriodeSuiv(bool param)
        {
            if(param)
            {
                // After the period change the manual clock is stopped, so the new period begins
                // with the clock halted; Periode and Chrono are raised so the display shows the
                // new values.
                _rencontre.EvtDeroulementRencontre(TypeEvtDeroulementRencontre.ChgtPeriode);

                _rencontre.DecChronoOn = false;
            OnPropertyChanged("ChronoManuOn");
                _rencontre.SauvegardeAuto();
            OnPropertyChanged("Periode");
            OnPropertyChanged("Chrono");
        }
        }
        private void Fin()
        {
            Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                new MessageBoxMessage("Vous vous apprêtez à cloturer le match.\nVoulez-vous continuer?",ValidationFin));
        }
        private void ValidationFin(bool param)
        {
            if (param)
            {
                // Closing the match also stops the manual clock before saving, and the Periode
                // label then reflects the after-match phase.
                _rencontre.EvtDeroulementRencontre(TypeEvtDeroulementRencontre.FinMatch);
                _rencontre.DecChronoOn = false;
                OnPropertyChanged("ChronoManuOn");
                _rencontre.SauvegardeAuto();
                OnPropertyChanged("Periode");
            }
        }
        public void Plus1min()
        {
            PlusDuree(new TimeSpan(0, 1, 0));   // pas de sauvegarde automatique car pas un événement enregistré
        }
        /// <summary>
        /// Returns the clock after clamping: it never goes below zero, and during Match it never
        /// goes above DureePeriodeCourante. With a 10:00 period, 9:30 plus 1 min gives 10:30, which
        /// is capped to 10:00 with TempsJeuPeriode 0. In the same period, 0:40 minus 1 min goes to
        /// 0 and TempsJeuPeriode becomes 10:00.
        /// </summary>
        public TimeSpan PlusDuree(TimeSpan inc)
        {
            _rencontre.Chrono += inc;
            if (_rencontre.Chrono < TimeSpan.Zero)
            {
                _rencontre.Chrono = TimeSpan.Zero;
            }
            else
            {
                // The upper bound applies only during the match; in other phases the clock can be
                // raised without limit.
                if (_rencontre.PhaseRencontre == TypePhaseRencontre.Match)
                {
                    if (_rencontre.Chrono > _rencontre.DureePeriodeCourante)
                    {
                        _rencontre.Chrono = _rencontre.DureePeriodeCourante;
                    }
                }
            }
            // Recomputed after clamping, so the played time agrees with the displayed clock.
            if(_rencontre.PhaseRencontre == TypePhaseRencontre.Match)
            {
                // mise a jour du temps de jeu (mi-temps courante)
                _rencontre.TempsJeuPeriode = _rencontre.DureePeriodeCourante - _rencontre.Chrono;
            }
            return _rencontre.Chrono;
        }
        public void Moins1min()
        {
            PlusDuree(new TimeSpan(0, -1, 0));  // pas de sauvegarde automatique car pas un événement enregistré
        }
        /// <summary>
        /// Negates inc and goes through PlusDuree, so the same bounds apply.
        /// </summary>
        public TimeSpan MoinsDuree(TimeSpan inc)
        {
            return PlusDuree(-inc);
        }
        private void DemandeConfigBancEquipe(object sender, EventArgs evt)
        {
            // Asked only when the phase has just become AvantMatch and no configuration exists
            // yet, so the question is not repeated once a configuration is set.
            if (PhaseRencontre == TypePhaseRencontre.AvantMatch && _rencontre.ConfigBancEquipe == null)
            {
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage(
                    "Souhaitez vous inverser les bancs d'équipe et paniers ?", ValidationConfigBancEquipe));
            }
        }

        private void ValidationConfigBancEquipe(bool param)
        {
            // The answer is passed on as the swap choice whether it is yes or no, and an auto-save
            // follows.
            _rencontre.EvtConfigBancEquipe(param);
            _rencontre.SauvegardeAuto();
        }

        #region CanExecute

        /// <summary>
        /// With no arrow set, both buttons are enabled. Otherwise the left button is enabled only
        /// while the arrow points at the team a left press would not give it to, so pressing it
        /// always moves the arrow. Without a bench configuration it stays enabled.
        /// </summary>
        public bool CanPossessionG
        {
            get
            {
                if (_rencontre.FlechePossessionAlternee == null) return true;

                if (_rencontre.ConfigBancEquipe != null)
                {
                    if ((_rencontre.ConfigBancEquipe.ConfigParDefaut && !_rencontre.ConfigBancEquipe.PaniersInverses) || (!_rencontre.ConfigBancEquipe.ConfigParDefaut && _rencontre.ConfigBancEquipe.PaniersInverses))
                    {
                        return (_rencontre.FlechePossessionAlternee == (_rencontre.Periode.IsPremiereMiTemps ? _rencontre.EquipeB : _rencontre.EquipeA));
                    }
                    else
                    {                        
                        return (_rencontre.FlechePossessionAlternee == (_rencontre.Periode.IsPremiereMiTemps ? _rencontre.EquipeA : _rencontre.EquipeB));
                    }
                }
                else
                    return true;
            }
        }
        public bool CanPossessionD
        {
            get
            {
                // Once the arrow is set, the right button is the opposite of the left, so exactly
                // one of the two is enabled.
                if (_rencontre.FlechePossessionAlternee == null) return true;

                return !CanPossessionG;
            }
        }
        bool CanDebut
        {
            get { return _rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch; }
        }
        public bool CanStartStop
        {
            get { return _rencontre.PhaseRencontre == TypePhaseRencontre.Match; }
        }
        /// <summary>
        /// RencontreProlongeable returns true, so this reduces to the phase being Match.
        /// </summary>
        bool CanPeriodeSuiv { get { return (_rencontre.PhaseRencontre == TypePhaseRencontre.Match) && RencontreProlongeable(); } }

        private bool RencontreProlongeable()
        {
            return true;
        }
        bool CanFin { get { return _rencontre.PhaseRencontre == TypePhaseRencontre.Match; } }
        bool CanEntreDeux { get { return true; } }
        /// <summary>
        /// Clock adjustments are allowed in every phase, and PlusDuree applies the bounds.
        /// </summary>
        bool CanPlus1min { get { return true; } }
        bool CanMoins1min { get { return true; } }
        #endregion
        #endregion
    }
}
