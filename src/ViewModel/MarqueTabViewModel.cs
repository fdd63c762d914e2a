/*
 * Drives the closing of a match from the score-sheet tab. CanCloturer allows closing only after
 * the match and only while it is not yet closed. It also requires that no non-cancelled foul,
 * incident or reserve still lacks a signature and that no non-cancelled claim lacks its
 * confirmation. If the match is unlocked, Cloturer locks it, auto-saves, builds the PDF through
 * the parent window's end tab and asks for tab index 8; otherwise it requests the end-of-match
 * signature view. The constructor listens for phase changes so the visibility of the close action
 * stays current.
 */
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Properties;
using System.Windows.Input;
using Basket2.Biblio;
using System.Windows;

namespace Basket2.ViewModel
{
    class MarqueTabViewModel : ViewModelBase
    {
        protected Rencontre _rencontre;
        private RelayCommand _cloturerCommand;
        private bool _waitMsgVisible;
        /// <summary>
        /// Parent window view model; Cloturer reaches its end tab through it to create the PDF
        /// file.
        /// </summary>
        private BasketWindowsViewModel parent;

        public bool WaitMsgVisible
        {
            get
            {
                return _waitMsgVisible;
            }
            set
            {
                _waitMsgVisible = value;
                OnPropertyChanged("WaitMsgVisible");
            }
        }

        #region Entités
        public ICommand CloturerCommand
        {
            get
            {
                // Created once on first read; later reads return the same command.
                if (_cloturerCommand == null)
                {
                    _cloturerCommand = new RelayCommand(param => this.Cloturer(),
                                                        param => this.CanCloturer);
                }
                return _cloturerCommand;
            }
        }
        #endregion

        #region Conditions
        public bool CanCloturer
        {
            get
            {
                if (_rencontre.PhaseRencontre == TypePhaseRencontre.ApresMatch && !_rencontre.Closured)
                {
                    // Fouls block closing only when BesoinSignature says a signature is needed,
                    // while incidents, reserves and claims block whatever their kind; one matching
                    // event is enough to forbid closing.
                    return !_rencontre.Historique.Evenements.Exists(evt => evt is FauteEventArgs && ((evt as FauteEventArgs).BesoinSignature() && (evt as FauteEventArgs).ManqueSignature() && evt.Etat != TypeEtatEvt.Annule) ||
                                                                      evt is IncidentEventArgs && ((evt as IncidentEventArgs).ManqueSignature() && evt.Etat != TypeEtatEvt.Annule) ||
                                                                      evt is ReclamationEventArgs && ((evt as ReclamationEventArgs).ConfirmationReclamation == null && evt.Etat != TypeEtatEvt.Annule) ||
                                                                      evt is ReserveEventArgs && ((evt as ReserveEventArgs).ManqueSignature() && evt.Etat != TypeEtatEvt.Annule));
                }

                return false;
            }
        }
        public bool CanCloturerVisible
        {
            get
            {
                return _rencontre.PhaseRencontre == TypePhaseRencontre.ApresMatch;
            }
        }
        #endregion

        #region Méthodes
        public void Cloturer()
        {
            // The order is lock, save, then PDF, so the saved match is already locked.
            if (_rencontre.Unlocked)
            {
                _rencontre.Lock();
                _rencontre.SauvegardeAuto();
                parent.FinTabViewModel.CreatePdfFile();
                Mediator.Instance.SendMessage(Strings.ChangeTabIndexCommand, 8);
            }
            else
            {                
                // The match stays unclosed here; only the signature view is requested.
                Mediator.Instance.SendMessage(Strings.SignatureFinCommand, new SignatureFinViewModel(_rencontre));
            }
        }
        #endregion

        public MarqueTabViewModel(Rencontre rencontre, BasketWindowsViewModel parent)
        {
            this.parent = parent;
            _rencontre = rencontre;
            // Only the visibility is notified on a phase change, not CanCloturer itself.
            _rencontre.PhaseRencontreChanged += (x, y) =>
            {
                OnPropertyChanged("CanCloturerVisible");
            };
        }
    }
}
