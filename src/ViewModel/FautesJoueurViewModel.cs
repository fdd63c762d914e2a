/*
 * Holds the state of a dialog for a player foul, used either to record a new one or to edit one
 * already logged. It works like the coach version but adds the player's on-court flag and personal
 * and team foul counts. Change tracking is centralized in updateIsModifie, which every editable
 * setter calls to compare player, type, reparation and on-court flag against the edited event. In
 * creation mode, Valider has the player record the foul and keeps the returned event args to pick
 * the notification level. It shows an announcement only when the player and the team both have at
 * least one foul. In edit mode it passes the four values to ModifierEvt. Both paths hide the
 * control and reset the tab sequence.
 */
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.View;
using System.Windows;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    internal class FautesJoueurViewModel : ViewModelBase
    {
        /// <summary>
        /// Only set in edit mode, by updateIsModifie, and it gates CanValider.
        /// </summary>
        bool _isModifie;
        /// <summary>
        /// Null in creation mode; otherwise the event under edit, also passed to getDetailsFautes
        /// and used to bound the team-foul count.
        /// </summary>
        FauteJoueurEventArgs _evtFJ;
        Joueur _joueur;
        Equipe _equipe;
        Rencontre _rencontre;
        TypeFauteJoueur _faute;
        TypeReparationJoueur _reparation;
        RelayCommand _fermerCommand;
        RelayCommand _validerCommand;
        bool _joueurEnJeu;
        bool _displayJoueurEnJeu;
        bool _fauteJoueurControlVisible;

        public FautesJoueurViewModel(Joueur joueur, Rencontre rencontre, Equipe equipe)
        {
            _equipe = equipe;
            _joueur = joueur;
            _rencontre = rencontre;
            _evtFJ = null;
            // A new foul defaults to the player being on court.
            _joueurEnJeu = true;
            // In creation mode the on-court choice is shown only when the player is not currently
            // on court; in edit mode it is always shown.
            _displayJoueurEnJeu = !joueur.IsEnJeu;
            
            WindowTitle = "Saisie d'une faute joueur";
            ValiderButtonTitle = "Valider";
            FauteJoueurControlVisible = true;
        }

        public FautesJoueurViewModel(FauteJoueurEventArgs evtFJ)
        {
            _equipe = evtFJ.Equipe;
            _joueur = evtFJ.Joueur;
            _rencontre = evtFJ.Equipe.Rencontre;
            _evtFJ = evtFJ;
            _faute = evtFJ.Type;
            _reparation = evtFJ.Reparation;
            _isModifie = false;
            // Restores the on-court flag stored with the event so an untouched dialog compares
            // equal to it.
            _joueurEnJeu = evtFJ.JoueurEnJeu;
            _displayJoueurEnJeu = true;

            WindowTitle = "Modification d'une faute joueur";
            ValiderButtonTitle = "Modifier";
            FauteJoueurControlVisible = true;
        }

        public string EventString
        {
            get
            {
                return _evtFJ != null
                    ? _evtFJ.IdEvt + " | " + _evtFJ.TempsToString() + " | " + _evtFJ.Periode + " | Equipe " + _evtFJ.Equipe.GetLettreEquipe() + " | " + _evtFJ.MessageEvt
                    : " - ";
            }
        }

        public bool FauteJoueurControlVisible
        {
            get
            {
                return _fauteJoueurControlVisible;
            }
            set
            {
                _fauteJoueurControlVisible = value;
                OnPropertyChanged("FauteJoueurControlVisible");
            }
        }

        public string WindowTitle { get; set; }
        public string ValiderButtonTitle { get; set; }

        public Joueur Joueur
        {
            get
            {
                return _joueur;
            }
            set
            {
                if (_joueur != value)
                {
                    _joueur = value;
                    // The player is one of the four values compared in edit mode, so a change of
                    // player alone can enable Modifier.
                    updateIsModifie();
                    OnPropertyChanged("Joueur");
                    OnPropertyChanged("Nom");
                }
            }
        }

        public Equipe Equipe
        {
            get
            {
                return _equipe;
            }
            set
            {
                if (_equipe != value)
                {
                    _equipe = value;
                    // Nom includes the value from GetLettreEquipe(), so a change of team re-raises
                    // it.
                    OnPropertyChanged("Equipe");
                    OnPropertyChanged("Nom");
                }
            }
        }

        public TypeFauteJoueur Faute
        {
            get
            {
                return _faute;
            }
            set
            {
                if (value == _faute)
                {
                    return;
                }

                _faute = value;

                // Unlike the coach dialog, every change is compared back to the original event, so
                // returning to the logged values disables Modifier again.
                updateIsModifie();

                base.OnPropertyChanged("Faute");
            }
        }

        public TypeReparationJoueur Reparation
        {
            get
            {
                return _reparation;
            }
            set
            {
                if (value == _reparation)
                {
                    return;
                }

                _reparation = value;

                updateIsModifie();

                base.OnPropertyChanged("Reparation");
            }
        }

        public bool JoueurEnJeu
        {
            get
            {
                return _joueurEnJeu;
            }
            set
            {
                if (value == _joueurEnJeu)
                    return;

                _joueurEnJeu = value;

                // JoueurHorsJeu is derived from this flag, so it is notified along with it.
                base.OnPropertyChanged("JoueurEnJeu");
                base.OnPropertyChanged("JoueurHorsJeu");
                base.OnPropertyChanged("FauteChoice");

                // Runs after the notifications; the flag itself is already updated, so the
                // comparison sees the new value.
                updateIsModifie();
            }
        }

        public bool JoueurHorsJeu
        {
            get
            {
                return !JoueurEnJeu;
            }
        }
        
        public bool DisplayJoueurEnJeu
        {
            get
            {
                return _displayJoueurEnJeu;
            }
        }

        public string Nom
        {
            get
            {
                // Concatenates the GetLettreEquipe() value, the jersey number, a comma and NomP.
                return _equipe.GetLettreEquipe().ToString() + _joueur.NumMaillot + ", " + _joueur.NomP;
            }
        }
        
        public string FautesPers
        {
            get
            {
                // _evtFJ is null in creation mode and is passed as is to getDetailsFautes.
                return "Fautes personnelles : " + _joueur.getDetailsFautes(_evtFJ);
            }
        }

        public string FautesEqui
        {
            get
            {
                // Edit mode: counts the team fouls of the event's period that come before the
                // edited foul, walking the list until an entry equals _evtFJ. If it is third in
                // the list, the result is 2; if it is never found, every foul of the period is
                // counted.
                if (_evtFJ != null)
                {
                    var fautesEquipe = _rencontre.Historique.fetchFautesEquipe(_equipe, _evtFJ.Periode);
                    int nbFautes = 0;
                    foreach (FauteEventArgs faute in fautesEquipe)
                    {
                        if (faute == _evtFJ)
                            break;
                        nbFautes++;
                    }
                    return "Fautes d'équipe : " + nbFautes;
                }

                // Creation mode uses the team's current foul count.
                return "Fautes d'équipe : " + _equipe.Stats.NbFteEquipe;
            }
        }

        public ICommand FermerCommand
        {
            get
            {
                if (_fermerCommand == null)
                {
                    _fermerCommand = new RelayCommand(
                        param => this.Fermer(),
                        param => this.CanFermer
                    );
                }
                return _fermerCommand;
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

        public void Fermer()
        {
            FauteJoueurControlVisible = false;
        }

        public void Valider()
        {
            if (_evtFJ == null)
            {
                // The returned event args are kept so the notification level can be read from them
                // below.
                FauteJoueurEventArgs fteArgs = _joueur.EvtFauteJoueur(Faute, Reparation, JoueurEnJeu);
                // Hidden before the announcement, so the notification appears after the control is
                // gone.
                FauteJoueurControlVisible = false;                
                Mediator.Instance.SendMessage(Strings.ResetJeuTabSequence);

                // No announcement unless the player and the team both have at least one foul
                // recorded.
                if (_joueur.Stats.Fautes.Count > 0 && _joueur.Equipe.Stats.NbFteEquipe > 0)
                {
                    // Suffix 1, 2 or 3 for one, two or three free throws; any other reparation
                    // adds nothing.
                    string str = "ANNONCE : " + Faute.ToString();
                    switch (Reparation)
                    {
                        case TypeReparationJoueur.UnLF: str += "1"; break;
                        case TypeReparationJoueur.DeuxLF: str += "2"; break;
                        case TypeReparationJoueur.TroisLF: str += "3"; break;
                    }

                    str += " à " + _joueur.TypeLicencieToString(false, false, true);
                    // Ordinal suffix: a count of 1 gives "ère"; a count above 1 gives "ème".
                    str += ", " + _joueur.Stats.Fautes.Count + ((_joueur.Stats.Fautes.Count > 1) ? "ème" : "ère") + " faute personnelle";

                    // The team-foul part is added only when the count is within the limit the
                    // rules set for the current phase (first half, second half or overtime). For
                    // example, with a first-half limit of 4 and a count of 3, ", 3ème faute
                    // d'équipe" is appended; at 5 it is left out.
                    if (_rencontre.Periode.IsPremiereMiTemps && _joueur.Equipe.Stats.NbFteEquipe <= (int)_rencontre.Reglement.regles.phases.premiereMT.fautesEquipe ||
                        _rencontre.Periode.IsDeuxiemeMiTemps && _joueur.Equipe.Stats.NbFteEquipe <= (int)_rencontre.Reglement.regles.phases.secondeMT.fautesEquipe ||
                        _rencontre.Periode.IsProlongation && _joueur.Equipe.Stats.NbFteEquipe <= (int)_rencontre.Reglement.regles.phases.prolongations.fautesEquipe
                    )
                    {
                        str += ", " + _joueur.Equipe.Stats.NbFteEquipe + ((_joueur.Equipe.Stats.NbFteEquipe <= 1) ? "ère" : "ème") + " faute d'équipe";
                    }

                    // DANGER when the foul is disqualifying or caused the player to leave, INFO
                    // otherwise.
                    NotificationLevel lvl = (fteArgs.EstDisqualifiante() || fteArgs.AProvoqueUneSortie) ? NotificationLevel.DANGER : NotificationLevel.INFO;
                    Mediator.Instance.SendMessage(Strings.DisplayNotificationCommand, new Notification(lvl, str, NotificationButton.OK));
                }
            }
            else
            {
                // Edit path: player, type, reparation and on-court flag all overwrite the event's
                // values, and no announcement is shown.
                _evtFJ.ModifierEvt(Joueur, Faute, Reparation, JoueurEnJeu);
                FauteJoueurControlVisible = false;
                Mediator.Instance.SendMessage(Strings.ResetJeuTabSequence);
            }
        }
        
        protected bool CanValider
        {
            get
            {
                // Creation is always allowed; an edit only once at least one value differs from
                // the event.
                return _evtFJ == null || _isModifie;
            }
        }

        protected bool CanFermer
        {
            get
            {
                return true;
            }
        }

        private void updateIsModifie()
        {
            if (_evtFJ != null)
            {
                // True when any of the four values differs from the event; creation mode leaves
                // _isModifie untouched.
                _isModifie = _evtFJ.Reparation != _reparation || _evtFJ.Type != _faute || _evtFJ.Joueur != _joueur || _evtFJ.JoueurEnJeu != _joueurEnJeu;
            }
        }
    }
}
