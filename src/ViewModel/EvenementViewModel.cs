/*
 * Wraps one recorded match event (BaseEventArgs) for an event list. It formats the event's time,
 * game clock, period code, team letter and icon path, and falls back to neutral values when the
 * event has no team. Modifier routes the event, according to its runtime type, to an editing view
 * model through the Mediator. Supprimer asks for confirmation, and ValiderSupprimer then cancels
 * the event, saves the match and asks for the game tab sequence to be reset. Both commands take
 * their availability from the event's own IsSupprimable and IsModifiable flags.
 */
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Modules.Utils;
using Basket2.Properties;
using JetBrains.Annotations;

namespace Basket2.ViewModel
{
    [UsedImplicitly]
    class EvenementViewModel : ViewModelBase
    {
        private BaseEventArgs _evenement;
        private RelayCommand _modifierCommand;
        private RelayCommand _supprimerCommand;

        private bool _isSelected;

        public BaseEventArgs Evenement
        {
            get { return _evenement; }
        }

        public bool Has4Fautes
        {
            // Constant false, so no row is flagged by this property.
            get { return false; }
        }

        public ICommand SupprimerCommand
        {
            get
            {
                // Both commands are built on first read; their CanExecute re-reads the event's
                // flags each time.
                return _supprimerCommand ?? (_supprimerCommand = new RelayCommand(_ => Supprimer(), _ => CanSupprimer));
            }
        }

        public ICommand ModifierCommand
        {
            get
            {
                return _modifierCommand ?? (_modifierCommand = new RelayCommand(_ => Modifier(), _ => CanModifier));
            }
        }

        public int ID
        {
            get { return _evenement.IdEvt; }
        }

        public string Message
        {
            get { return _evenement.MessageEvt; }
        }

        public string BriefMessage
        {
            get { return _evenement.BriefMsgEvt; }
        }

        public string Temps
        {
            get { return _evenement.TempsToString(); }
        }

        public string Icon
        {
            get
            {
                var icon = _evenement.GetIcon();
                // Example: an icon name "abc" gives "/View/Images/Events/abc.png"; a null icon
                // gives null, so no image is shown.
                return icon != null ? ("/View/Images/Events/" + icon + ".png") : null;
            }
        }

        public string Chrono
        {
            // The game clock is shown as min:sec only for events of the Match phase; other phases
            // show an empty string.
            get { return _evenement.Phase == TypePhaseRencontre.Match ? _evenement.TpsJeu.timeSpanToMinSec() : ""; }
        }

        public string Time
        {
            get { return _evenement.Heure.dateTimeToHour(); }
        }

        public string Periode
        {
            get
            {
                // Both pre-match phases show "AvM" and the after-match phase shows "ApM". During
                // the match, the event's period value is shown as text. Any other phase shows
                // "err".
                switch (_evenement.Phase)
                {
                    case TypePhaseRencontre.SaisieAdministrative:
                        return "AvM";
                    case TypePhaseRencontre.AvantMatch:
                        return "AvM";
                    case TypePhaseRencontre.Match:
                        return _evenement.Periode.ToString();
                    case TypePhaseRencontre.ApresMatch:
                        return "ApM";
                    default:
                        return "err";
                }
            }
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

        public char EquipeOut
        {
            get
            {
                // Events without a team show '-' instead of a team letter.
                if (_evenement.Equipe != null)
                {
                    return _evenement.Equipe.GetLettreEquipe();
                }
                return '-';
            }
        }

        public EquipeAB Equipe
        {
            get
            {
                if (_evenement.Equipe != null)
                {
                    return _evenement.Equipe.LettreEquipe;
                }
                // Without a team the event reports EquipeAB.None, and CouleurMaillot below falls
                // back to Couleur.Blanc.
                return EquipeAB.None;
            }
        }
        public Couleur CouleurMaillot
        {
            get
            {
                if (_evenement.Equipe != null)
                {
                    return _evenement.Equipe.CouleurMaillot;
                }
                return Couleur.Blanc;
            }
        }


        /// <summary>
        /// The type tests run in order and the first match wins, so a derived event type must be
        /// tested before its base. Bench configuration events are edited in place with (true,
        /// false). Any type not listed falls back to the event's own ModifierEvt(true).
        /// </summary>
        public void Modifier()
        {
            if (_evenement is TirEventArgs)
            {
                // The shot editor is opened on the event's own match. Player and coach fouls share
                // the NouvelleFauteCommand message but get distinct view models. Reserve and
                // incident events share RIICommand.
                Mediator.Instance.SendMessage(Strings.ModifierTirOpen, new ModifierTirViewModel(_evenement.Rencontre, _evenement as TirEventArgs));
            }
            else if (_evenement is FauteJoueurEventArgs)
            {
                Mediator.Instance.SendMessage(Strings.NouvelleFauteCommand, new FautesJoueurViewModel(_evenement as FauteJoueurEventArgs));
            }
            else if (_evenement is FauteEntraineurEventArgs)
            {
                Mediator.Instance.SendMessage(Strings.NouvelleFauteCommand, new FautesEntraineurViewModel(_evenement as FauteEntraineurEventArgs));
            }
            else if (_evenement is TempsMortEventArgs)
            {
                Mediator.Instance.SendMessage(Strings.TempsMortCommand, new TempsMortViewModel(_evenement as TempsMortEventArgs));
            }
            else if (_evenement is ReserveEventArgs)
            {
                Mediator.Instance.SendMessage(Strings.RIICommand, new ReserveViewModel(_evenement as ReserveEventArgs));
            }
            else if (_evenement is IncidentEventArgs)
            {
                Mediator.Instance.SendMessage(Strings.RIICommand, new IncidentViewModel(_evenement as IncidentEventArgs));
            }
            else if (_evenement is ConfigBancEquipeEventArgs)
            {
                (_evenement as ConfigBancEquipeEventArgs).ModifierEvt(true, false);
            }
            else
            {
                _evenement.ModifierEvt(true);
            }
        }

        public void Supprimer()
        {
            // The event's ToString text is embedded in the question; the answer arrives in
            // ValiderSupprimer.
            Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                  new MessageBoxMessage("Vous êtes sur le point d'annuler l'événement suivant ?\n\n" + _evenement +
                                      "\n\nVoulez-vous continuer ?", ValiderSupprimer));
        }

        public void ValiderSupprimer(bool param)
        {
            if (param)
            {
                // The event is cancelled only on a yes.
                _evenement.AnnulerEvt(true);
            }
            // The auto-save and the tab sequence reset run for both answers, so a "no" still saves
            // the match and resets the sequence.
            _evenement.Rencontre.SauvegardeAuto();
            Mediator.Instance.SendMessage(Strings.ResetJeuTabSequence, null);
        }

        private bool CanSupprimer
        {
            get { return _evenement.IsSupprimable; }
        }

        private bool CanModifier
        {
            get { return _evenement.IsModifiable; }
        }

        public EvenementViewModel(BaseEventArgs evenement)
        {
            _evenement = evenement;
        }
    }
}
