/*
 * Holds the state of a dialog that records a new coach foul or edits one already logged. The
 * constructor chosen sets the mode, and whether _evtFE is null then drives the window titles,
 * whether the validate command is available, and which branch Valider takes. The view binds Faute
 * and Reparation. Valider either has the coach record the foul and shows an announcement, or hands
 * the new values to the event's ModifierEvt. In both cases it then sends list-resize and
 * tab-sequence-reset messages through the Mediator and hides the control. Closing only hides the
 * control.
 */
using System.Windows;
using System.Windows.Input;
using System.Linq;

using Basket2.Biblio;
using Basket2.View;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    internal class FautesEntraineurViewModel : ViewModelBase
    {
        /// <summary>
        /// Only ever set in edit mode, where it gates CanValider so an edit with no change cannot
        /// be submitted.
        /// </summary>
        bool _isModifie;
        /// <summary>
        /// Null in creation mode; otherwise the logged event being edited, which the setters
        /// compare against.
        /// </summary>
        FauteEntraineurEventArgs _evtFE;
        Rencontre _rencontre;
        Equipe _equipe;
        Entraineur _entraineur;
        TypeFauteEntraineur _faute;
        TypeReparationEntraineur _reparation;
        RelayCommand _fermerCommand;
        RelayCommand _validerCommand;
        /// <summary>
        /// Backing field for the flag the view watches; setting it false is how both Valider and
        /// Fermer dismiss the control.
        /// </summary>
        bool _fauteEntraineurControlVisible;

        public FautesEntraineurViewModel(Entraineur entraineur, Rencontre rencontre, Equipe equipe)
        {
            _equipe = equipe;
            _entraineur = entraineur;
            _rencontre = rencontre;
            // Creation mode: Faute and Reparation keep their enum default values until the user
            // picks.
            _evtFE = null;
                        
            WindowTitle = "Saisie d'une faute entraîneur";
            ValiderButtonTitle = "Valider";
            FauteEntraineurControlVisible = true;
        }

        public FautesEntraineurViewModel(FauteEntraineurEventArgs evtFE)
        {
            _equipe = evtFE.Equipe;
            _entraineur = evtFE.Entraineur;
            _rencontre = evtFE.Equipe.Rencontre;
            _evtFE = evtFE;
            // Seeded from the event so the setters can detect a change relative to what was
            // logged, and _isModifie starts false so "Modifier" stays disabled until something
            // differs.
            _faute = evtFE.Type;
            _reparation = evtFE.Reparation;
            _isModifie = false;

            WindowTitle = "Modification d'une faute entraîneur";
            ValiderButtonTitle = "Modifier";
            FauteEntraineurControlVisible = true;
        }

        public string EventString
        {
            get
            {
                // One-line summary of the edited event (id, time, period, team, message); in
                // creation mode there is no event, so a dash is shown.
                return _evtFE != null
                    ? _evtFE.IdEvt + " | " + _evtFE.TempsToString() + " | " + _evtFE.Periode + " | Equipe " + _evtFE.Equipe.GetLettreEquipe() + " | " + _evtFE.MessageEvt
                    : " - ";
            }
        }

        public bool FauteEntraineurControlVisible
        {
            get
            {
                return _fauteEntraineurControlVisible;
            }
            set
            {
                _fauteEntraineurControlVisible = value;
                OnPropertyChanged("FauteEntraineurControlVisible");
            }
        }

        public string WindowTitle { get; set; }
        public string ValiderButtonTitle { get; set; }

        public Entraineur Entraineur
        {
            get
            {
                return _entraineur;
            }
            set
            {
                if (_entraineur != value)
                {
                    _entraineur = value;
                    OnPropertyChanged("Entraineur");
                    // Nom is built from the coach's function and name, so it is re-raised whenever
                    // the coach changes.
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
                    OnPropertyChanged("Equipe");
                    OnPropertyChanged("Nom");
                }
            }
        }

        public string Nom
        {
            get
            {
                // Builds the label from the function, e.g. an assistant coach gives "Ent. Adj. : "
                // followed by NomP, a player-coach gives "Ent. Cap. : ", and any other function
                // gives "Ent. : ".
                string nom = "Ent. ";
                
                if (_entraineur.Fonction == TypeFonctionEntraineur.EntraineurAdjoint)
                    nom += "Adj. ";
                if (_entraineur.Fonction == TypeFonctionEntraineur.EntraineurJoueur)
                    nom += "Cap. ";

                nom += ": " + _entraineur.NomP;

                return nom;
            }
        }
        
        public string FautesPers
        {
            get
            {
                return "Fautes : " + _entraineur.FautesEntraineur.Count;
            }
        }

        public string FautesCoach
        {
            get
            {
                // Counts only the coach's fouls whose type is C.
                return "Fautes technique coach : " + _entraineur.FautesEntraineur.Count(evt => evt.Type == TypeFauteEntraineur.C);
            }
        }

        public string FautesBanc
        {
            get
            {
                // Counts only the coach's fouls whose type is B.
                return "Fautes technique banc : " + _entraineur.FautesEntraineur.Count( evt => evt.Type == TypeFauteEntraineur.B);
            }
        }

        public TypeFauteEntraineur Faute
        {
            get
            {
                return _faute;
            }
            set
            {
                // Setting the same value returns early with no notification and no change to
                // _isModifie.
                if (value == _faute)
                {
                    return;
                }

                _faute = value;

                // In edit mode any change of Faute sets _isModifie to true, without comparing the
                // new type against the event's original one.
                if (_evtFE != null)
                {
                    _isModifie = true;
                }

                base.OnPropertyChanged("Faute");
            }
        }

        public TypeReparationEntraineur Reparation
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

                if (_evtFE != null)
                {
                    // Recomputed from both fields: for example, if the type is unchanged and
                    // Reparation is set back to the event's value, this yields false and Modifier
                    // is disabled again.
                    _isModifie = _evtFE.Reparation != value || _evtFE.Type != _faute;
                }

                base.OnPropertyChanged("Reparation");
            }
        }

        public string DetailsFautes
        {
            get
            {
                // For example, DetailsFautes plus the count gives "Fautes : <details> (3)" for a
                // coach with three fouls.
                string details = "Fautes : ";
                details += _entraineur.DetailsFautes;
                details += " (" + _entraineur.FautesEntraineur.Count + ")";
                return details;
            }
        }

        public ICommand FermerCommand
        {
            get
            {
                // Created on first read, so every later binding gets the same command instance.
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
                // Same lazy creation; the command's CanExecute reads CanValider on each query.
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

        public void Valider()
        {
            if (_evtFE == null)
            {
                // No captain is passed when recording or modifying a coach foul.
                MembreEquipe capitaine = null;
                // Recording goes through the coach object; the count and elimination flags read
                // below are read after this call.
                _entraineur.EvtFauteEntraineur(Faute, Reparation, capitaine);

                Mediator.Instance.SendMessage(Strings.ResizeList);
                Mediator.Instance.SendMessage(Strings.ResetJeuTabSequence);

                // The announcement starts with the foul type's enum name plus a suffix of 2, 1 or
                // C for the three listed reparations; any other reparation adds nothing. Example:
                // type C with DeuxLFPlusPossession and a count of 2 gives "ANNONCE : C2 à
                // entraîneur, 2ème faute personnelle".
                string str = "ANNONCE : " + Faute.ToString();
                switch (Reparation)
                {
                    case TypeReparationEntraineur.DeuxLFPlusPossession: str += "2"; break;
                    case TypeReparationEntraineur.UnLFPlusPossession: str += "1"; break;
                    case TypeReparationEntraineur.Cancelled: str += "C"; break;
                }

                str += " à ";

                // Only the assistant function is worded differently; a player-coach is announced
                // as "entraîneur".
                if (this.Entraineur.Fonction == TypeFonctionEntraineur.EntraineurAdjoint)
                {
                    str = str + "entraîneur adjoint";
                }
                else
                {
                    str = str + "entraîneur";
                }

                // Ordinal suffix: a count of 1 gives "ère"; a count above 1 gives "ème".
                str = str + ", " + this.Entraineur.FautesEntraineur.Count + ((this.Entraineur.FautesEntraineur.Count > 1) ? "ème" : "ère") + " faute personnelle";

                // DANGER level when the coach is now eliminated or disqualified, INFO otherwise.
                NotificationLevel lvl = (_entraineur.IsElimine || _entraineur.IsDisqualifie) ? NotificationLevel.DANGER : NotificationLevel.INFO;
                Mediator.Instance.SendMessage(Strings.DisplayNotificationCommand, new Notification(lvl, str, NotificationButton.OK));
            }
            else
            {
                MembreEquipe capitaine = null;
                // Edit path: the current coach, type and reparation replace those of the event,
                // and no announcement is shown.
                _evtFE.ModifierEvt(this.Entraineur, Faute, Reparation, capitaine);
                Mediator.Instance.SendMessage(Strings.ResizeList);
                Mediator.Instance.SendMessage(Strings.ResetJeuTabSequence);
            }

            // Reached in both modes, so the control closes after either a creation or an edit.
            FauteEntraineurControlVisible = false;
        }
        
        public void Fermer()
        {
            FauteEntraineurControlVisible = false;
        }

        protected bool CanFermer
        {
            get
            {
                return true;
            }
        }

        protected bool CanValider
        {
            get
            {
                // Creation is always allowed; an edit is allowed only once _isModifie is true.
                return _evtFE == null || _isModifie;
            }
        }
    }
}
