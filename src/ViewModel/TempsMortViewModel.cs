/*
 * Holds the state of a dialog that records a timeout or edits one already logged. The creation
 * constructor takes the match and prefills the minute from the current period's playing time. The
 * edit constructor takes the event and copies its minute and team. Valider resolves the team,
 * computes a navigation method value of 1 or 2 from four conditions, and then modifies or creates
 * the event. It then warns when one timeout remains, autosaves the match, and sends
 * TempsMortCancel to close the dialog; Annuler sends only that message.
 */
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Properties;
using Basket2.View;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    internal class TempsMortViewModel : ViewModelBase
    {
        protected Rencontre _rencontre;
        RelayCommand _validerCommand;
        RelayCommand _annulerCommand;
        /// <summary>
        /// EquipeAB.None until a team is chosen, which keeps CanValider false.
        /// </summary>
        EquipeAB _equipe;
        int _minuteJeu;
        /// <summary>
        /// Null in creation mode; otherwise the timeout event being edited.
        /// </summary>
        TempsMortEventArgs _tmEvt;

        public TempsMortViewModel(Rencontre rencontre)
        {
            _rencontre = rencontre;
            // Rounded up through the string setter: 3.2 minutes played gives 4.
            MinuteJeu = Math.Ceiling(rencontre.TempsJeuPeriode.TotalMinutes).ToString();
        }

        public TempsMortViewModel(TempsMortEventArgs tmEvt)
        {
            _tmEvt = tmEvt;
            _rencontre = tmEvt.Rencontre;
            _minuteJeu = tmEvt.MinuteQT;
            // In edit mode the event's team is preselected, so validation is available at once.
            _equipe = tmEvt.Equipe.LettreEquipe;
        }

        public bool IsEnabledEquipeANom
        {
            // In edit mode the team is always selectable; in creation mode only if that team has
            // timeouts left.
            get { return _tmEvt != null || _rencontre.EquipeA.Stats.NbTMRestant > 0; }
        }
        public bool IsEnabledEquipeBNom
        {
            get { return _tmEvt != null || _rencontre.EquipeB.Stats.NbTMRestant > 0; }
        }
        public bool IsEnabledMinuteJeu
        {
            get { return true; }
        }

        public string EquipeANom
        {
            get { return _rencontre.EquipeA._nom; }
        }

        public string EquipeBNom
        {
            get { return _rencontre.EquipeB._nom; }
        }

        public EquipeAB Equipe
        {
            get
            {
                return _equipe;
            }
            set
            {
                if (value == _equipe)
                {
                    return;
                }

                _equipe = value;

                base.OnPropertyChanged("Equipe");
            }
        }

        public string PeriodeJeu
        {
            get
            {
                // Edit mode shows the event's own period, not the match's current one.
                return _tmEvt != null ? _tmEvt.Periode.ToString() : _rencontre.Periode.ToString();
            }
        }

        public string MinuteJeu
        {
            get
            {
                return _minuteJeu.ToString();
            }
            set
            {
                // Parsed with Convert.ToInt32: null gives 0 and text that is not an integer throws
                // FormatException.
                _minuteJeu = Convert.ToInt32(value);
                OnPropertyChanged("MinuteJeu");
            }
        }

        public string ValiderText
        {
            get
            {
                return _tmEvt != null ? "Modifier" : "Valider";
            }
        }

        public ICommand ValiderCommand
        {
            get
            {
                if (_validerCommand == null)
                {
                    _validerCommand = new RelayCommand(
                        param => this.Valider(),
                        param => this.CanValider
                    );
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
                        param => this.Annuler(),
                        param => this.CanAnnuler
                    );
                }
                return _annulerCommand;
            }
        }
        
        public void Valider()
        {
            // Any value other than EquipeA maps to team B; CanValider has already ruled out None.
            Equipe e = _equipe == EquipeAB.EquipeA ? _rencontre.EquipeA : _rencontre.EquipeB;

            Import.Model.Regles r = _rencontre.Reglement.regles;

            var periode = _tmEvt != null ? _tmEvt.Periode : _rencontre.Periode;
            // True when the period number equals the first-half plus second-half period counts,
            // e.g. 2 + 2 gives period 4, the last regulation period.
            bool cond1 = periode.Numero == (long) (r.phases.premiereMT.nbPeriodes + r.phases.secondeMT.nbPeriodes);
            // The team's timeouts in this half must equal 0 when creating, or the edited event's
            // Count when editing.
            bool cond2 = e.Stats.NbTempsMortParMiTps( periode ) == (_tmEvt != null ? _tmEvt.Count : 0);
            // The minute must exceed the period length minus 2, e.g. 10-minute periods require
            // minute 9 or 10.
            bool cond3 = _minuteJeu > ( r.dureePeriode_TS.TotalMinutes - 2 );
            // More than two timeouts must remain.
            bool cond4 = e.Stats.NbTMRestant > 2;

            // 2 only when all four conditions hold, otherwise 1; the value goes to the event in
            // both branches.
            int methodeNavigation = (cond1 && cond2 && cond3 && cond4) ? 2 : 1;
            
            if (_tmEvt != null)
            {
                _tmEvt.ModifierEvt(e, _minuteJeu, methodeNavigation);
            }
            else
            {
                e.EvtTempsMort(_minuteJeu, methodeNavigation);
            }
            
            // Checked after recording, so it reflects the count that includes this timeout.
            if (e.Stats.NbTMRestant == 1)
            {
                Mediator.Instance.SendMessage(
                    Strings.DisplayNotificationCommand,
                    new Notification(
                        NotificationLevel.WARNING,
                        "Plus qu'un temps-mort restant pour l'équipe " + (_equipe == EquipeAB.EquipeA ? "A" : "B")
                    )
                );
            }
            // Saved before the close message is sent.
            _rencontre.SauvegardeAuto();
            Mediator.Instance.SendMessage(Strings.TempsMortCancel, null);
        }

        public void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.TempsMortCancel, null);
        }

        protected bool CanValider
        {
            get
            {
                // Validation requires a chosen team.
                return _equipe != EquipeAB.None;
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
