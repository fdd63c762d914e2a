/*
 * Five view models drive the signature dialogs at the end of a match, for a protest, for an
 * incident, and for confirming a foul. Four of them extend SignatureViewModel, which supplies the
 * captain and referee signature blocks, the Valider/Annuler commands and the base completion
 * check. Each subclass overrides Valider to copy the signatures from the blocks onto the model
 * object and hand it to the Rencontre. Both Valider and Annuler end by sending a Mediator message.
 * Rencontre state is shared with every block and with the base class through the protected
 * _rencontre field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    /// <summary>
    /// Adds the scorer, assistant scorer, timekeeper, shot-clock operator and commissioner blocks
    /// to the base blocks; captain signatures are set to Modality.Cannot.
    /// </summary>
    class SignatureFinViewModel : SignatureViewModel
    {
        /// <summary>
        /// One block per table official, each built in the constructor and exposed through a
        /// read-only property.
        /// </summary>
        private BlocSignatureViewModel _blocSignMarqueur;
        private BlocSignatureViewModel _blocSignAideMarqueur;
        private BlocSignatureViewModel _blocSignChronometreur;
        private BlocSignatureViewModel _blocSignOperateur24;
        private BlocSignatureViewModel _blocSignCommissaire;
        /// <summary>
        /// For each official, the block receives whether the match's Encadrants list holds someone
        /// with that function, as the base class does for the referees.
        /// </summary>
        public SignatureFinViewModel(Rencontre r) : base(r, Modality.Cannot)
        {
            _blocSignMarqueur = new BlocSignatureViewModel(_rencontre, "Marqueur", _rencontre.Encadrants.Exists((x) => x.Fonction == TypeFonctionEncadrant.Marqueur), false);
            _blocSignAideMarqueur = new BlocSignatureViewModel(_rencontre, "Aide-Marqueur", _rencontre.Encadrants.Exists((x) => x.Fonction == TypeFonctionEncadrant.AideMarqueur), false);
            _blocSignChronometreur = new BlocSignatureViewModel(_rencontre, "Chronométreur", _rencontre.Encadrants.Exists((x) => x.Fonction == TypeFonctionEncadrant.Chronometreur), false);
            _blocSignOperateur24 = new BlocSignatureViewModel(_rencontre, "Chronométreur des tirs", _rencontre.Encadrants.Exists((x) => x.Fonction == TypeFonctionEncadrant.Operateur24s), false);
            _blocSignCommissaire = new BlocSignatureViewModel(_rencontre, "Commissaire", _rencontre.Encadrants.Exists((x) => x.Fonction == TypeFonctionEncadrant.Commissaire), false);
        }

        /// <summary>
        /// Read-only accessors, presumably bound by the view; the blocks are never replaced after
        /// construction.
        /// </summary>
        public BlocSignatureViewModel BlocSignatureMarqueur { get { return _blocSignMarqueur; } }
        public BlocSignatureViewModel BlocSignatureAideMarqueur { get { return _blocSignAideMarqueur; } }
        public BlocSignatureViewModel BlocSignatureChronometreur { get { return _blocSignChronometreur; } }
        public BlocSignatureViewModel BlocSignatureOperateur24 { get { return _blocSignOperateur24; } }
        public BlocSignatureViewModel BlocSignatureCommissaire { get { return _blocSignCommissaire; } }

        /// <summary>
        /// Closes the match: it stores every signature, closes the dialog, records the closure
        /// event, exports, saves, then switches tab.
        /// </summary>
        public override void Valider(object parameter)
        {
            // All eight signatures are written onto the Rencontre before ClotureMatch,
            // GenereExport and SauvegardeAuto are called.
            _rencontre.SignArb1 = BlocSignatureArbitre.Signature;
            _rencontre.SignArb2 = BlocSignatureAideArbitre1.Signature;
            _rencontre.SignArb3 = BlocSignatureAideArbitre2.Signature;
            _rencontre.SignMarq = BlocSignatureMarqueur.Signature;
            _rencontre.SignChrono = BlocSignatureChronometreur.Signature;
            _rencontre.SignOp24s = BlocSignatureOperateur24.Signature;
            _rencontre.SignAideMarqueur = BlocSignatureAideMarqueur.Signature;
            _rencontre.SignCommissaire = BlocSignatureCommissaire.Signature;

            // The dialog is closed before the closure event is raised, and both happen before the
            // export and automatic save.
            Mediator.Instance.SendMessage(Strings.SignatureFinCancel);
            _rencontre.EvtDeroulementRencontre(TypeEvtDeroulementRencontre.ClotureMatch);
            _rencontre.GenereExport(null);
            _rencontre.SauvegardeAuto();
            // Sends the tab-change command with index 8 as its argument.
            Mediator.Instance.SendMessage(Strings.ChangeTabIndexCommand, 8);
        }

        /// <summary>
        /// Closes the dialog without touching the Rencontre.
        /// </summary>
        public override void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.SignatureFinCancel);
        }

        /// <summary>
        /// Replaces the base check entirely: the captain blocks are left out, since they are Cannot
        /// here, and all eight official blocks must report IsCompleted.
        /// </summary>
        public override bool CanValider
        {
            get
            {
                return BlocSignatureArbitre.IsCompleted
                    && BlocSignatureAideArbitre1.IsCompleted
                    && BlocSignatureAideArbitre2.IsCompleted
                    && BlocSignatureOperateur24.IsCompleted
                    && BlocSignatureMarqueur.IsCompleted
                    && BlocSignatureChronometreur.IsCompleted
                    && BlocSignatureAideMarqueur.IsCompleted
                    && BlocSignatureCommissaire.IsCompleted;
            }
        }
    }

    /// <summary>
    /// Protest dialog; captain signatures are Must, and validation depends on whether the protest
    /// is confirmed.
    /// </summary>
    class SignatureReclamationViewModel : SignatureViewModel
    {
        /// <summary>
        /// Edited in place: every binding below reads and writes this object directly.
        /// </summary>
        private ReclamationEventArgs _reclamation;
        /// <summary>
        /// Bound through ConfirmationB; starts false.
        /// </summary>
        private bool _confirmation;

        /// <summary>
        /// The explicit cast throws InvalidCastException if the argument is not a
        /// ReclamationEventArgs.
        /// </summary>
        public SignatureReclamationViewModel(BaseEventArgs ar, Rencontre r) : base(r, Modality.Must)
        {
            _reclamation = (ReclamationEventArgs)ar;
            _confirmation = false;

            // Payment fields are reset on every opening, so values entered earlier on the same
            // protest object are lost.
            _reclamation.Somme = "";
            _reclamation.NomBanque = "";
            _reclamation.NumCheque = "";
            // The reason text is seeded with the protest's own ToString output.
            _reclamation.Motif = _reclamation.ToString();
        }

        #region Barre de Titre
        /// <summary>
        /// The null branch can only be reached if the cast in the constructor received null.
        /// </summary>
        public String TitreFenetre
        {
            get
            {
                if (_reclamation == null)
                    return "Signature d'une réclamation";

                return "Signature de la réclamation n°" + _reclamation.Numero;
            }
        }

        /// <summary>
        /// Builds one summary line: team, depositor initials, period, minute, score, both captains'
        /// initials, and the moment's description.
        /// </summary>
        public String Intitule
        {
            get
            {
                return "Equipe déposante: " + _reclamation.Equipe.Nom
                    + " | Déposant: " + _reclamation.Deposant.initiales()
                    + " | Période: " + _reclamation.NumPeriode
                    + " | Minute: " + _reclamation.MinutePeriode
                    + " | A: " + _reclamation.ScoreEquipeA + " - B: " + _reclamation.ScoreEquipeB
                    + " | Cap en jeu A:" + _reclamation.CapitaineEnJeuA.initiales()
                    + " | Cap en jeu B:" + _reclamation.CapitaineEnJeuB.initiales()
                    + " | Posé: " + _reclamation.MomentRecla.GetDescription();
            }
        }
        #endregion

        #region Bindings
        /// <summary>
        /// Changing the value raises PropertyChanged, and the check above stops a rebind from
        /// re-raising it; each real change also writes a summary of the protest to the console.
        /// </summary>
        public bool ConfirmationB
        {
            get
            {
                return _confirmation;
            }
            set
            {
                if (value == _confirmation)
                    return;

                _confirmation = value;
                base.OnPropertyChanged("ConfirmationB");

                Console.WriteLine(_reclamation.Equipe.ToString()
                    + " | " + _reclamation.Deposant.initiales()
                    + " | Période: " + _reclamation.Periode.Numero
                    + " | Minute: " + _reclamation.TempsToString()
                    + " | A:" + _reclamation.ScoreEquipeA + " - B:" + _reclamation.ScoreEquipeB
                    + " | Cap en jeu A:" + _reclamation.CapitaineEnJeuA.initiales()
                    + " | Cap en jeu B:" + _reclamation.CapitaineEnJeuB.initiales()
                    + " | Posé: " + _reclamation.MomentRecla.GetDescription());
            }
        }

        /// <summary>
        /// Somme, NomBanque, NumCheque and Motif follow the same pattern: they skip when unchanged,
        /// write through to the protest, then raise PropertyChanged.
        /// </summary>
        public String Somme
        {
            get
            {
                return _reclamation.Somme;
            }
            set
            {
                if (value == _reclamation.Somme)
                    return;

                _reclamation.Somme = value;
                base.OnPropertyChanged("Somme");
            }
        }

        public String NomBanque
        {
            get
            {
                return _reclamation.NomBanque;
            }
            set
            {
                if (value == _reclamation.NomBanque)
                    return;

                _reclamation.NomBanque = value;
                base.OnPropertyChanged("NomBanque");
            }
        }

        public String NumCheque
        {
            get
            {
                return _reclamation.NumCheque;
            }
            set
            {
                if (value == _reclamation.NumCheque)
                    return;

                _reclamation.NumCheque = value;
                base.OnPropertyChanged("NumCheque");
            }
        }

        public String Motif
        {
            get
            {
                return _reclamation.Motif;
            }
            set
            {
                if (value == _reclamation.Motif)
                    return;

                _reclamation.Motif = value;
                base.OnPropertyChanged("Motif");
            }
        }
        #endregion

        /// <summary>
        /// Signatures are copied only when the protest is confirmed; either way the Rencontre is
        /// told the outcome before the dialog closes.
        /// </summary>
        public override void Valider(object param)
        {
            if (_confirmation == true)
            {
                _reclamation.SignCapA = BlocSignatureCapA.Signature;
                _reclamation.SignCapB = BlocSignatureCapB.Signature;

                _reclamation.SignArb1 = BlocSignatureArbitre.Signature;
                _reclamation.SignArb2 = BlocSignatureAideArbitre1.Signature;
                _reclamation.SignArb3 = BlocSignatureAideArbitre2.Signature;
                _rencontre.EvtConfirmRecla(_reclamation, true);
            }
            else
                _rencontre.EvtConfirmRecla(_reclamation, false);

            Mediator.Instance.SendMessage(Strings.SignatureReclamationCancel);
        }

        public override void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.SignatureReclamationCancel);
        }

        public override bool CanValider
        {
            get
            {
                // Equivalent to !_confirmation || base.CanValider: an unconfirmed protest can
                // always be validated, and a confirmed one needs all five base blocks complete.
                return !_confirmation || (_confirmation && base.CanValider);
            }
        }
    }

    /// <summary>
    /// Incident dialog: stores the signatures on the incident and passes it to the Rencontre.
    /// </summary>
    class SignatureIncidentViewModel : SignatureViewModel
    {
        private IncidentEventArgs _incident;

        /// <summary>
        /// Captains must sign only when the incident sets CapitaineSignatureRequired to true; false
        /// or otherwise gives Cannot.
        /// </summary>
        public SignatureIncidentViewModel(IncidentEventArgs i, Rencontre r) : base(r, (i.CapitaineSignatureRequired == true ? Modality.Must : Modality.Cannot))
        {
            _incident = i;
        }

        #region Barre de Titre
        public String TitreFenetre
        {
            get
            {
                if (_incident == null)
                    return "Signature d'un incident";

                return "Signature de l'incident n°" + _incident.Numero;
            }
        }
        #endregion

        #region Binding
        /// <summary>
        /// Maps the phase to a label: SaisieAdministrative and AvantMatch both give Avant-Match,
        /// and any phase not listed gives an empty string.
        /// </summary>
        public String Moment
        {
            get
            {
                String s = "";

                switch (_incident.Phase)
                {
                    case TypePhaseRencontre.SaisieAdministrative:
                    case TypePhaseRencontre.AvantMatch:
                        s += "Avant-Match";
                        break;
                    case TypePhaseRencontre.Match:
                        s += "Match";
                        break;
                    case TypePhaseRencontre.ApresMatch:
                        s += "Après-Match";
                        break;
                }

                return s;
            }
        }

        public String Motif
        {
            get
            {
                return _incident.Motif;
            }
            set
            {
                if (value == _incident.Motif)
                    return;

                _incident.Motif = value;
                base.OnPropertyChanged("Motif");
            }
        }
        #endregion

        /// <summary>
        /// Captain and referee signatures are copied unconditionally, then the incident is sent as
        /// a one-element list, the form EvtSignature takes.
        /// </summary>
        public override void Valider(object param)
        {
            _incident.SignCapA = BlocSignatureCapA.Signature;
            _incident.SignCapB = BlocSignatureCapB.Signature;

            _incident.SignArb1 = BlocSignatureArbitre.Signature;
            _incident.SignArb2 = BlocSignatureAideArbitre1.Signature;
            _incident.SignArb3 = BlocSignatureAideArbitre2.Signature;

            List<RRIEventArgs> liste = new List<RRIEventArgs>();
            liste.Add(_incident);
            _rencontre.EvtSignature(liste);

            Mediator.Instance.SendMessage(Strings.SignatureIncidentCancel);
        }

        public override void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.SignatureIncidentCancel);
        }
    }

    /// <summary>
    /// Foul confirmation dialog; it has no signature blocks and derives directly from
    /// ViewModelBase.
    /// </summary>
    class ConfirmationFauteViewModel : ViewModelBase
    {
        private FauteEventArgs _faute;
        /// <summary>
        /// True unless the constructor finds a technical-type foul.
        /// </summary>
        private bool _fauteNonTechn = true;

        #region Commandes
        RelayCommand _validerCommand;
        RelayCommand _annulerCommand;

        /// <summary>
        /// Both commands are created lazily on first access and cached; Annuler is always
        /// executable.
        /// </summary>
        public ICommand AnnulerCommand
        {
            get
            {
                if (_annulerCommand == null)
                    _annulerCommand = new RelayCommand(param => this.Annuler(), param => { return true; });
                return _annulerCommand;
            }
        }

        public ICommand ValiderCommand
        {
            get
            {
                if (_validerCommand == null)
                    _validerCommand = new RelayCommand(param => this.Valider(), param => { return CanValider; });

                return _validerCommand;
            }
        }
        #endregion

        /// <summary>
        /// _fauteNonTechn is set to false for coach faults of type B or C and for player faults of
        /// type T; every other foul keeps true.
        /// </summary>
        public ConfirmationFauteViewModel(FauteEventArgs f)
        {
            _faute = f;

            if (f is FauteEntraineurEventArgs)   // Si Fte Technique
            {
                if ((f as FauteEntraineurEventArgs).Type == TypeFauteEntraineur.B || (f as FauteEntraineurEventArgs).Type == TypeFauteEntraineur.C)
                    _fauteNonTechn = false;
            }
            else if(f is FauteJoueurEventArgs)   // Si Fte Technique
            {
                if ((f as FauteJoueurEventArgs).Type == TypeFauteJoueur.T)
                    _fauteNonTechn = false;
            }
        }

        #region Binding
        public String Description
        {
            get
            {
                return _faute.ToString();
            }
        }

        /// <summary>
        /// For a coach fault, the name comes from Entraineur when the personalised holder differs,
        /// otherwise from PersonalisationFteTechnique; any other fault is treated as a player
        /// fault, and an object of neither type gives null from the as cast and throws.
        /// </summary>
        public String Nom
        {
            get
            {
                if (_faute is FauteEntraineurEventArgs)
                {
                    FauteEntraineurEventArgs fararr = _faute as FauteEntraineurEventArgs;
                    if (fararr.PersonalisationFteTechnique != fararr.Entraineur)
                        return fararr.Entraineur.NomP;
                    else
                        return fararr.PersonalisationFteTechnique.NomP;
                }

                return (_faute as FauteJoueurEventArgs).Joueur.NomP;
            }
        }

        /// <summary>
        /// NumLicence picks its source by the same rule as Nom.
        /// </summary>
        public String NumLicence
        {
            get
            {
                if (_faute is FauteEntraineurEventArgs)
                {
                    FauteEntraineurEventArgs fararr = _faute as Model.Evenements.FauteEntraineurEventArgs;
                    if (fararr.PersonalisationFteTechnique != fararr.Entraineur)
                        return fararr.Entraineur.NumLicence;
                    else
                        return fararr.PersonalisationFteTechnique.NumLicence;
                }

                return (_faute as FauteJoueurEventArgs).Joueur.NumLicence;
            }
        }

        public String Motif
        {
            get
            {
                return _faute.Motif;
            }
            set
            {
                if (value == _faute.Motif)
                    return;

                _faute.Motif = value;
                base.OnPropertyChanged("Motif");
            }
        }

        /// <summary>
        /// Binds the report checkbox directly to AvecRapport on the fault.
        /// </summary>
        public bool RapportCheked
        {
            get
            {
                return _faute.AvecRapport;
            }
            set
            {
                if (value == _faute.AvecRapport)
                    return;

                _faute.AvecRapport = value;
                base.OnPropertyChanged("RapportCheked");
            }
        }

        /// <summary>
        /// Read-only, so the view can only observe the value computed in the constructor.
        /// </summary>
        public bool NonTechnique
        {
            get
            {
                return _fauteNonTechn;
            }
        }
        #endregion

        /// <summary>
        /// Edits to Motif and AvecRapport have already been written into the fault by the setters;
        /// validating only logs the flag and closes the dialog.
        /// </summary>
        public void Valider()
        {
            Console.WriteLine(_fauteNonTechn);
            Mediator.Instance.SendMessage(Strings.ConfirmationFauteCancel);
        }

        public void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.ConfirmationFauteCancel);
        }

        /// <summary>
        /// Always true, so ValiderCommand is always enabled.
        /// </summary>
        public bool CanValider
        {
            get
            {
                return true;
            }
        }
    }
}
