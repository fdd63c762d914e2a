/*
 * Creates or edits an incident entry of a match. One constructor starts a new incident from a
 * Rencontre and derives the default moment from the match phase; the other loads an existing
 * IncidentEventArgs so that its phase and text can be changed. The view binds Motif, and Moment
 * with its choices from MomentValues. ValiderCommand stays disabled until Motif has text. Valider
 * then either updates the existing event or hands a new one to the Rencontre through EvtORRI. Both
 * validating and cancelling send RIICancel through the Mediator.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    class IncidentViewModel : ViewModelBase
    {
        /// <summary>
        /// Null for a new incident and set when editing; Valider uses this null check to choose
        /// between modifying and creating.
        /// </summary>
        private readonly IncidentEventArgs _incident;
        private readonly Rencontre _rencontre;
        private RelayCommand _validerCommand;
        private RelayCommand _annulerCommand;

        private string _motif;
        private TypePhaseRencontre _phase;

        public IncidentViewModel(Rencontre r)
        {
            _rencontre = r;
            // Folds SaisieAdministrative into AvantMatch, because MomentValues offers only three
            // moments; any phase not listed leaves _phase at its default value.
            switch (_rencontre.PhaseRencontre)
            { 
                case TypePhaseRencontre.SaisieAdministrative:
                case TypePhaseRencontre.AvantMatch:
                    _phase = TypePhaseRencontre.AvantMatch;
                    break;
                case TypePhaseRencontre.Match:
                    _phase = TypePhaseRencontre.Match;
                    break;
                case TypePhaseRencontre.ApresMatch:
                    _phase = TypePhaseRencontre.ApresMatch;
                    break;
            }
        }
        public IncidentViewModel(IncidentEventArgs evenement)
        {
            _incident = evenement;
            _rencontre = evenement.Rencontre;
            _phase = evenement.Phase;
            _motif = evenement.Motif;
        }

        public string Motif
        {
            get { return _motif; }
            set
            {
                if (value == this._motif)
                    return;
                this._motif = value;
                OnPropertyChanged("Motif");
            }
        }

        /// <summary>
        /// Built afresh on each read. The keys are the values Moment may take and the strings are
        /// the labels shown for them.
        /// </summary>
        public Dictionary<TypePhaseRencontre, string> MomentValues
        {
            get
            {
                return new Dictionary<TypePhaseRencontre, string>()
                {
                    { TypePhaseRencontre.AvantMatch, "AVANT-MATCH"},
                    { TypePhaseRencontre.Match, "MATCH" },
                    { TypePhaseRencontre.ApresMatch, "APRES-MATCH" },
                };
            }
        }

        public TypePhaseRencontre Moment
        {
            get { return _phase; }
            set
            {
                if (value == _phase)
                    return;
                _phase = value;
                OnPropertyChanged("Moment");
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
            if(_incident != null)
            {
                // Editing keeps the same event object and passes it the moment and text, whether
                // changed or not.
                _incident.ModifierEvt(_phase, Motif);
            }
            else
            {
                IncidentEventArgs args = new IncidentEventArgs(_rencontre, _phase, Motif);
                _rencontre.EvtORRI(args);
            }
            Mediator.Instance.SendMessage(Strings.RIICancel, null);
        }

        public void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.RIICancel, null);

        }


        protected bool CanValider
        {
            get
            {
                // Both null and empty text block validation; text made only of whitespace is
                // accepted.
                return (_motif != "" && _motif != null);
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
