/*
 * View models for a match's administration tab: a dialog model that adds or edits one team's
 * player, a general tab model showing match details and staff, a per-team tab model with
 * add-player and add-coach commands, and the container that builds them. Dialogs are opened by
 * sending a NouvellePersonneCommand message through the Mediator with a fresh view model.
 * Questions go out as YesNoMessageBox messages that carry a callback (ConfirmationSave,
 * ChangmentNumMaillot, Checked or CheckedM), and that callback finishes the save. Edits are
 * written straight into the Joueur. The copy taken when editing starts lets Cancel roll them back
 * unless a step has set _modifOk.
 */
using Basket2.Biblio;
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using EquipeAB = Basket2.Model.EquipeAB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    /// <summary>
    /// Works on one Joueur of one Equipe. The two-argument-plus-player constructor edits an
    /// existing player, and the other prepares a new player and the licence list to pick from.
    /// </summary>
    class NouveauJoueurViewModel : NouvellePersonneViewModel, IDataErrorInfo
    {
        private Equipe _equipe;
        private Joueur _joueur;
        /// <summary>
        /// Built from the player before any edit. Cancel restores from it, and Save takes the old
        /// shirt number and the player's label for the log from it.
        /// </summary>
        private Joueur _joueurTmp;
        /// <summary>
        /// Shirt number as typed, kept apart from the player's int so that non-numeric text stays
        /// visible while the player holds -1.
        /// </summary>
        private string _numMaillot;
        /// <summary>
        /// Requested captain state. The team's captain only changes when Save or one of its
        /// callbacks applies it.
        /// </summary>
        private bool _isCapitaine;
        private bool _is5Depart;
        /// <summary>
        /// Captain state at opening, compared in Save to tell whether the captain question arises
        /// at all.
        /// </summary>
        private bool _isCapitaineTmp;
        /// <summary>
        /// Set only by the add constructor. It makes Enabled true whatever the match phase.
        /// </summary>
        private bool _isNew;

        /// <summary>
        /// Edit constructor: the licence list stays empty because only the add constructor fills
        /// it.
        /// </summary>
        public NouveauJoueurViewModel(Equipe equipe, Rencontre rencontre, Joueur joueur)
            : base(rencontre, joueur)
        {
            _equipe = equipe;
            _joueur = joueur;
            _joueurTmp = new Joueur(joueur);

            SetLicencie(_joueur);
            // The player counts as captain when it equals the team's current captain.
            _isCapitaine = _joueur == _equipe.Capitaine ? true : false;
            _is5Depart = _joueur.Stats.IsCinqDpt;
            _isCapitaineTmp = _isCapitaine;
            _isNew = false;
            _numMaillot = joueur.NumMaillot.ToString();
        }


        /// <summary>
        /// Add constructor: builds a new player attached to the team and proposes a free shirt
        /// number.
        /// </summary>
        public NouveauJoueurViewModel(Equipe equipe, Rencontre rencontre)
            : base(rencontre)
        {
            this._equipe = equipe;
            _joueur = new Joueur();
            // A player created while the team's ConfirmEntreesJeu is set is flagged as added
            // during the match.
            _joueur.IsAjoutPendantMatch = equipe.ConfirmEntreesJeu != null;
            _joueur.SetEquipe(equipe);
            _isNew = true;

            // Proposes the highest existing number plus one, never below 4. For example, numbers
            // 4, 7 and 5 give 8, and an empty team gives 4. ResetJoueur starts from 0 instead.
            int maxnumber = 3;
            foreach (Joueur joueur in _equipe.Joueurs)
            {
                if (joueur.NumMaillot > maxnumber)
                    maxnumber = joueur.NumMaillot;
            }
            _joueur.NumMaillot = maxnumber + 1;
            _numMaillot = _joueur.NumMaillot.ToString();
            SetLicencie(_joueur);
            _isCapitaine = _joueur == _equipe.Capitaine ? true : false;
            _is5Depart = _joueur.Stats.IsCinqDpt;

            // Fills the pick list from the licence list of the team's side. Each entry is shown as
            // upper-cased surname, first name, " - ", then the licence.
            if (equipe.LettreEquipe == EquipeAB.EquipeA)
            {
                foreach (LicenciesLicencie _licenciesLicencie in _rencontre.listeLicenciesA)
                {
                    _listLicencies.Add(new ValueAndText<LicenciesLicencie>(_licenciesLicencie, _licenciesLicencie.nom.ToUpper() + " " + _licenciesLicencie.prenom + " - " + _licenciesLicencie.licence));
                }
            }
            else if (equipe.LettreEquipe == EquipeAB.EquipeB)
            {
                foreach (LicenciesLicencie _licenciesLicencie in _rencontre.listeLicenciesB)
                {
                    _listLicencies.Add(new ValueAndText<LicenciesLicencie>(_licenciesLicencie, _licenciesLicencie.nom.ToUpper() + " " + _licenciesLicencie.prenom + " - " + _licenciesLicencie.licence));
                }

            }
        }

        public string TitreFenetre
        {
            get
            {
                switch(TypeFenetre)
                {
                    case TypeFenetre.Ajout:
                        return "Ajout d'un nouveau joueur";
                    case TypeFenetre.Modif:
                        return "Modification d'un joueur";
                    default:
                        return "Gestion joueur";
                }
            }
        }

        /// <summary>
        /// New players are always editable. Existing ones are editable only during the
        /// administrative entry or before the match.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _isNew || _rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative 
                    || _rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch;
            }
        }

        public bool CapitaineEnabled
        {
            get
            {
                return true;
            }
        }

        public string TypeLicence
        {
            get { return _joueur.TypeLicence; }
            set
            {
                if (value == _joueur.TypeLicence) return;
                _joueur.TypeLicence = value;
                base.OnPropertyChanged("TypeLicence");
            }
        }

        /// <summary>
        /// One entry per key of the match's licence map, with the key as both value and text. It is
        /// rebuilt on each enumeration.
        /// </summary>
        public IEnumerable<ValueAndText<string>> TypeLicenceValues
        {
            get
            {
                foreach (var key in _rencontre.licences)
                {
                    yield return new ValueAndText<string>(key.Key, key.Key);
                }
            }
        }

        public TypeSurclassement Surclassement
        {
            get { return _joueur.Surclassement; }
            set
            {
                if (value == _joueur.Surclassement) return;
                _joueur.Surclassement = value;
                base.OnPropertyChanged("Surclassement");
            }
        }

        /// <summary>
        /// The four upgrade levels in fixed order, each labelled by EnumDescriptor.
        /// </summary>
        public IEnumerable<ValueAndText<TypeSurclassement>> TypeSurclassementValues
        {
            get
            {
                yield return new ValueAndText<TypeSurclassement>(TypeSurclassement.None, EnumDescriptor.GetDescription(TypeSurclassement.None));
                yield return new ValueAndText<TypeSurclassement>(TypeSurclassement.D, EnumDescriptor.GetDescription(TypeSurclassement.D));
                yield return new ValueAndText<TypeSurclassement>(TypeSurclassement.R, EnumDescriptor.GetDescription(TypeSurclassement.R));
                yield return new ValueAndText<TypeSurclassement>(TypeSurclassement.N, EnumDescriptor.GetDescription(TypeSurclassement.N));
            }
        }

        public string NumMaillot
        {
            get
            {
                return _numMaillot;
            }
            // The text is stored as typed and parsed into the player. "12" gives 12, "-5" gives
            // -5, and "", "1a" or "12.0" all give -1.
            set
            {
                if (value == _numMaillot)
                    return;
                _numMaillot = value;
                int a;
                if (Int32.TryParse(value, out a))
                {
                    _joueur.NumMaillot = a;
                }
                else
                    _joueur.NumMaillot = -1;
                base.OnPropertyChanged("NumMaillot");
            }
        }

        /// <summary>
        /// Only changes the flag. The team captain is updated when the player is saved.
        /// </summary>
        public bool IsCapitaine
        {
            get
            {
                return _isCapitaine;
            }
            set
            {
                if (value == _isCapitaine)
                    return;
                _isCapitaine = value;
                base.OnPropertyChanged("IsCapitaine");
            }
        }

        /// <summary>
        /// Initialised from the player's Stats.IsCinqDpt and stored only in this view model.
        /// </summary>
        public bool Is5Depart
        {
            get
            {
                return _is5Depart;
            }
            set
            {
                if (value == _is5Depart)
                    return;
                _is5Depart = value;
                base.OnPropertyChanged("Is5Depart");
            }
        }

        /// <summary>
        /// True while another player of the team wears the edited player's shirt number.
        /// </summary>
        private bool MaillotPris()
        {
            // Compares against every team member except the edited player itself. A new player
            // isn't in the list yet, so any equal number counts.
            return _equipe.Joueurs.Exists((jr) => { return (jr.NumMaillot == _joueur.NumMaillot && jr != _joueur); });
        }

        /// <summary>
        /// Looks for a licence entry whose display text equals the player's NumLicence. It matches
        /// only when NumLicence holds a whole "NAME first - licence" text, and it returns null when
        /// nothing matches or when editing, where the list is empty.
        /// </summary>
        private LicenciesLicencie findMatchFromImport()
        {
            foreach (ValueAndText < LicenciesLicencie > vaal in ListeLicencies)
            {
                if (vaal.Text == _joueur.NumLicence)
                {
                    return vaal.Value;
                }
            }
            return null;
        }

        #region Command
        /// <summary>
        /// Adding checks, in this order, a duplicate national number (a warning, nothing added), a
        /// duplicate licence (a yes/no question whose answer goes to ConfirmationSave), and a shirt
        /// clash (a warning). Only if all three pass is the player added directly. Editing settles
        /// the shirt number and then the captain change. Every path except the early return after a
        /// refused shirt swap ends with the list refresh messages and an autosave.
        /// </summary>
        public override void Save()
        {
            // Replaces a full display text picked from the list with the bare licence number
            // before the duplicate checks run.
            LicenciesLicencie _liclic = findMatchFromImport();
            if (_liclic != null)
                _joueur.NumLicence = _liclic.licence;
            if (TypeFenetre == TypeFenetre.Ajout)
            {
                // Each duplicate check applies only when the new player's value is non-empty, so
                // blank licence or national numbers never count as duplicates.
                bool exist = _equipe.Joueurs.Exists((j) => { return !string.IsNullOrEmpty(_joueur.NumLicence) &&  j.NumLicence == _joueur.NumLicence; });
                if (_equipe.Joueurs.Exists((j) => { return !string.IsNullOrEmpty(_joueur.NumNational) &&  j.NumNational == _joueur.NumNational; }))
                {
                    Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Un joueur avec le numéro national \"" + _joueur.NumNational + "\" existe déjà.");
                }
                else if (exist)
                {
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Un joueur avec le numéro de licence \"" + _joueur.NumLicence + "\" existe déjà.\nVoulez tout de même l'ajouter ? ", ConfirmationSave));
                }
                else if (MaillotPris())
                {
                    Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Le numéro " + _joueur.NumMaillot + " est déjà pris par un autre joueur.");
                }
                else
                {
                    ConfirmationSave(true);
                }
            }
            else
            {

                // When editing, a shirt clash asks whether to swap. The answer arrives in
                // ChangmentNumMaillot; a refused swap keeps the clash and stops the save here,
                // an accepted one goes on to the captain steps below.
                if (MaillotPris())
                {
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Le numéro " + _joueur.NumMaillot + " est déjà pris par un autre joueur.\nVoulez-vous échanger les maillots ?", ChangmentNumMaillot));
                    if (MaillotPris())
                        return;
                }
                else
                {
                    // With no shirt clash, the edit is marked as kept so that Cancel won't roll it
                    // back.
                    _modifOk = true;
                }
                // The captain question is handled only when the flag differs from its state when
                // the dialog opened.
                if (_isCapitaine != _isCapitaineTmp)
                {

                    if (_isCapitaine)
                    {
                        // Another captain exists, so the player is designated only if the callback
                        // CheckedM receives a yes. Without another captain, the player is
                        // designated at once.
                        if (_equipe.Capitaine != null && !_joueur.Equals(_equipe.Capitaine))
                        {
                            Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Il existe déjà un capitaine dans cette équipe.\nVoulez vous le remplacer ?", CheckedM));
                        }
                        else
                        {
                            _equipe.EvtDesignationCapitaine(_joueur);
                            _modifOk = true;
                            Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
                        }
                    }
                    else
                    {
                        // Dropping the captaincy logs a team event with the player's label, then
                        // clears the team's captain.
                        _equipe.EvtModifierMembreEquipe(_joueur.TypeLicencieToString(true, true, false) + " n'est plus capitaine d'équipe");
                        _equipe.Capitaine = null;
                        _modifOk = true;
                        Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
                    }
                }
                else
                {
                    _modifOk = true;
                    Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
                }

                // A shirt change is logged in every phase except the administrative entry, and the
                // message names the player from the snapshot.
                if (_rencontre.PhaseRencontre != TypePhaseRencontre.SaisieAdministrative && _joueur.NumMaillot != _joueurTmp.NumMaillot)
                {
                    _joueur.Equipe.EvtModifierMembreEquipe(_joueurTmp.TypeLicencieToString(true, true, false) + " porte maintenant le numéro de maillot : " + _joueur.NumMaillot);
                }
            }
            // Refresh and autosave also run after an addition warning, where nothing was added.
            Mediator.Instance.SendMessage(Strings.ResizeList);
            Mediator.Instance.SendMessage(Strings.UpdateDataList);
            _rencontre.SauvegardeAuto();
        }

        /// <summary>
        /// Callback for the duplicate-licence question and the direct path of an addition. A false
        /// answer leaves everything unchanged. After an addition, the form is reset to a fresh
        /// player so that the next one can be entered.
        /// </summary>
        public void ConfirmationSave(bool param)
        {
            if (param)
            {
                if (_isCapitaine)
                {
                    if (_equipe.Capitaine != null && !_joueur.Equals(_equipe.Capitaine))
                    {
                        // Replacing the existing captain is deferred to Checked. The player is not
                        // added until that answer comes back.
                        Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Il existe déjà un capitaine dans cette équipe.\nVoulez vous le remplacer ?", Checked));
                    }
                    else
                    {
                        // The player is added before being designated captain.
                        _equipe.EvtAjoutJoueur(_joueur);
                        _equipe.EvtDesignationCapitaine(_joueur);
                        _isCapitaine = false;
                        ResetJoueur(new Joueur());
                    }
                }
                else
                {
                    _equipe.EvtAjoutJoueur(_joueur);
                    _isCapitaine = false;
                    ResetJoueur(new Joueur());
                }
                // Sends NouvellePersonneCancel once the team holds exactly 12 players.
                if (_equipe.Joueurs.Count() == 12)
                {
                    Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
                }
            }
        }

        /// <summary>
        /// Answer to the shirt swap question. For example, if the player moves from 5 to 7 and
        /// another player wears 7, that player is given 5 from the snapshot. A refusal only
        /// refreshes the bindings and leaves the clash and _modifOk as they were.
        /// </summary>
        private void ChangmentNumMaillot(bool param)
        {
            if (param)
            {
                // Find must succeed here because the question is only asked after MaillotPris
                // found a clash.
                _equipe.Joueurs.Find(jr => { return (jr.NumMaillot == _joueur.NumMaillot && jr != _joueur); }).NumMaillot = _joueurTmp.NumMaillot;
                _modifOk = true;
            }
            else
            {
                AllPropertyChanged();
            }
        }

        /// <summary>
        /// An edit that no step marked as kept is rolled back from the snapshot. Additions need no
        /// rollback because the player joins the team only on confirmation.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
            if (TypeFenetre == TypeFenetre.Modif && !_modifOk)
            {
                _joueur.ModifierProprietes(_joueurTmp);
            }
            Mediator.Instance.SendMessage(Strings.ResizeList);
        }

        private void choixJoueur(MembreEquipe me)
        {
            // The cast throws if the member is not a Joueur.
            ResetJoueur((Joueur)me);
        }

        /// <summary>
        /// Copies a licence entry into the form. Name, national number, upgrade and licence type go
        /// through properties and raise notifications. Charter, birth date, nationality and
        /// suspension are written straight to the player without any.
        /// </summary>
        public void LoadJoueurFields(LicenciesLicencie ll)
        {
            #region From Lincies
            NumNational = ll.numNational;
            Prenom = ll.prenom;
            Nom = ll.nom;
            // An upgrade that isn't specified, or any value other than the three known ones, maps
            // to None.
            if (ll.surclassementSpecified)
            {
                switch (ll.surclassement)
                {
                    case Import.Model.Surclassement.Departemental:
                        Surclassement = TypeSurclassement.D;
                        break;
                    case Import.Model.Surclassement.Regional:
                        Surclassement = TypeSurclassement.R;
                        break;
                    case Import.Model.Surclassement.National:
                        Surclassement = TypeSurclassement.N;
                        break;
                    default:
                        Surclassement = TypeSurclassement.None;
                        break;
                }
            }
            else
            {
                Surclassement = TypeSurclassement.None;
            }

            TypeLicence = ll.typeLicence;
            _joueur.CharteJoueur = ll.charteJoueur;
            _joueur.DateNaissance = ll.naissance;
            _joueur.Nationalite = ll.nationalite;
            _joueur.IsSuspendu = ll.suspendu;
            #endregion
        }
        #endregion

        #region ICommand

        /// <summary>
        /// Searching the licence lists is offered only for additions, and only before the match or
        /// during the administrative entry.
        /// </summary>
        protected override bool CanRechercher => (_rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch ||
                _rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative) &&
                TypeFenetre == TypeFenetre.Ajout;

        protected override bool CanSave
        {
            get
            {
                // Saving is allowed exactly when the player reports itself valid.
                return _joueur.IsValide;
            }
        }
        #endregion


        /// <summary>
        /// Callback for replacing the captain during an addition. Yes designates the player, adds
        /// it and resets the form. No drops the captain flag and refreshes the bindings, so the
        /// player can be saved again as a non-captain.
        /// </summary>
        private void Checked(bool param)
        {
            if (param)
            {
                // Here the designation comes before the addition, the reverse of ConfirmationSave.
                _equipe.EvtDesignationCapitaine(_joueur);
                _equipe.EvtAjoutJoueur(_joueur);
                _isCapitaine = false;
                ResetJoueur(new Joueur());
            }
            if (!param)
            {
                _isCapitaine = false;
                AllPropertyChanged();
            }

        }

        /// <summary>
        /// Callback for replacing the captain during an edit. Yes designates the player and marks
        /// the edit as kept. No clears the requested flag and refreshes the bindings.
        /// </summary>
        private void CheckedM(bool param)
        {
            if (param)
            {
                _equipe.EvtDesignationCapitaine(_joueur);
                _modifOk = true;
                Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
            }
            if (!param)
            {
                _isCapitaine = false;
                AllPropertyChanged();
            }
        }

        /// <summary>
        /// Resets the licence fields before swapping in the new player, then attaches it to the
        /// team and proposes the highest number plus one, starting from 0. After players 4 to 8,
        /// for example, it proposes 9.
        /// </summary>
        public void ResetJoueur(Joueur joueur)
        {
            ResetLicencie(joueur);
            _joueur = joueur;
            _joueur.SetEquipe(_equipe);
            // The during-match flag follows the same rule as in the add constructor.
            _joueur.IsAjoutPendantMatch = _equipe.ConfirmEntreesJeu != null;
            int maxnumber = 0;
            foreach (Joueur jr in _equipe.Joueurs)
            {
                if (jr.NumMaillot > maxnumber)
                    maxnumber = jr.NumMaillot;
            }
            _joueur.NumMaillot = maxnumber + 1;
            _numMaillot = _joueur.NumMaillot.ToString();
            _joueur.CharteJoueur = null;
            AllPropertyChanged();
        }

        /// <summary>
        /// Clears the player-specific fields on top of the base reset. The birth date becomes the
        /// current time rather than empty.
        /// </summary>
        protected override void ResetProperties()
        {
            base.ResetProperties();
            TypeLicence = "";
            Surclassement = TypeSurclassement.None;
            _joueur.DateNaissance = DateTime.Now;
            _joueur.Nationalite = String.Empty;
            _joueur.IsSuspendu = false;
            _joueur.CharteJoueur = null;
        }

        /// <summary>
        /// Extends the base refresh with the properties this class adds.
        /// </summary>
        protected void AllPropertyChanged()
        {
            base.AllPropertyChanged();
            OnPropertyChanged("NumMaillot");
            OnPropertyChanged("Surclassement");
            OnPropertyChanged("TypeLicence");
            OnPropertyChanged("IsCapitaine");
        }
    }

    /// <summary>
    /// Shows the match's details read-only, relays the Rencontre's change notifications under the
    /// names bound here, and keeps Encadrants in step with the Rencontre's staff events.
    /// </summary>
    class GeneralAdminTabViewModel : ViewModelBase
    {
        private Rencontre _rencontre;
        private RelayCommand _ajEncadrantCommand;
        private RelayCommand _modifierCommand;

        public string NomChampionnat { get { return _rencontre.Reglement.informations.championnat.Value; } }
        public string NomCategorie { get { return _rencontre.Reglement.informations.categorie.Value; } }
        public string NumRencontre { get { return _rencontre.NumRencontre; } }
        public string Lieu { get { return _rencontre.Lieu; } }
        /// <summary>
        /// Both parts use the current culture's short date and time formats.
        /// </summary>
        public string DateHeure { get { return _rencontre.DateRencontre.ToShortDateString() + " - " + _rencontre.HeureRencontre.ToShortTimeString(); } }
        public string ChaineTV { get { return _rencontre.ChaineTV; } }
        public string NbSpectateur { get { return _rencontre.NbSpectateur; } }

        public UpdateObservableCollection<EncadrantViewModel> Encadrants { get; private set; }

        #region Command
        /// <summary>
        /// The command is created on first access and reused afterwards, and CanAjEncadrant is
        /// re-evaluated whenever the command is queried.
        /// </summary>
        public System.Windows.Input.ICommand AjEncadrantCommand
        {
            get
            {
                if (_ajEncadrantCommand == null)
                {
                    _ajEncadrantCommand = new RelayCommand(param => AjEncadrant(), (param) =>
                    {
                        return this.CanAjEncadrant;
                    });
                }
                return _ajEncadrantCommand;
            }
        }

        public System.Windows.Input.ICommand ModifierCommand
        {
            get
            {
                if (_modifierCommand == null)
                {
                    _modifierCommand = new RelayCommand(param => Modifier(), (param) =>
                    {
                        return this.CanModifier;
                    });
                }
                return _modifierCommand;
            }
        }
        #endregion

        public GeneralAdminTabViewModel(Rencontre rencontre)
        {
            _rencontre = rencontre;
            // Subscribes to the match's change events so that the properties and staff list stay
            // current for the lifetime of this object.
            rencontre.PropertyChanged += OnRencontrePropertyChanged;
            _rencontre.EncadrantAddedToRencontre += OnEncadrantAdded;
            _rencontre.EncadrantRemovedFromRencontre += OnEncadrantDeleted;
            CreerEncadrants();
        }

        #region EventHandler for Rencontre Changes
        /// <summary>
        /// Date or time changes surface as DateHeure, and championship or rules changes refresh
        /// both names. Any other property name is forwarded unchanged.
        /// </summary>
        private void OnRencontrePropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DateRencontre" || e.PropertyName == "HeureRencontre")
            {
                this.OnPropertyChanged("DateHeure");
            }
            else if (e.PropertyName == "Championnat" || e.PropertyName == "Reglement")
            {
                this.OnPropertyChanged("NomCategorie");
                this.OnPropertyChanged("NomChampionnat");
            }
            else
            {
                OnPropertyChanged(e.PropertyName);
            }
        }
        #endregion

        #region EventHandler for Encadrants Changes
        /// <summary>
        /// The CollectionChanged handler is attached before the items are added, so every initial
        /// staff view model also gets its RequestDelete handler.
        /// </summary>
        private void CreerEncadrants()
        {
            List<EncadrantViewModel> liste = _rencontre.Encadrants.Select(
                encadrant => new EncadrantViewModel(encadrant)).ToList();

            Encadrants = new UpdateObservableCollection<EncadrantViewModel>();
            Encadrants.CollectionChanged += this.OnEncadrantChanged;
            foreach (EncadrantViewModel encadrantViewModel in liste)
            {
                Encadrants.Add(encadrantViewModel);
            }
        }
        #endregion

        #region Commands
        public void AjEncadrant()
        {
            // Opens the staff dialog with a new view model for this match.
            Mediator.Instance.SendMessage(Strings.NouvellePersonneCommand, new NouveauEncadrantViewModel(_rencontre));
        }

        public void Modifier()
        {
            Mediator.Instance.SendMessage(Strings.NouvellePersonneCommand, new MatchViewModel(_rencontre, _rencontre.EquipeA, _rencontre.EquipeB) );
        }
        #endregion

        #region ICommand
        /// <summary>
        /// Staff can be added while the match is not closed and has fewer than 11 staff members.
        /// </summary>
        private bool CanAjEncadrant { get { return !_rencontre.Closured && _rencontre.Encadrants.Count < 11; } }
        private bool CanModifier { get { return true; } }
        #endregion

        #region Rencontre Encadrants Listener
        private void OnEncadrantAdded(object sender, LicencieEventArgs<EncadrantRencontre> e)
        {
            EncadrantViewModel encadrant = new EncadrantViewModel(e.Licencie);
            Encadrants.Add(encadrant);
        }

        /// <summary>
        /// Removes the stored item that compares equal to a fresh wrapper of the deleted staff
        /// member.
        /// </summary>
        private void OnEncadrantDeleted(object sender, LicencieEventArgs<EncadrantRencontre> e)
        {
            EncadrantViewModel encadrant = new EncadrantViewModel(e.Licencie);
            Encadrants.Remove(encadrant);
        }
        #endregion

        #region EventHandler for EncadrantViewModel Changes
        /// <summary>
        /// Ties each staff view model's delete request to this tab while it is in the collection,
        /// and drops that link when it leaves.
        /// </summary>
        public void OnEncadrantChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (EncadrantViewModel newItem in e.NewItems)
                {
                    //Listen to RequestDelete on the new item
                    newItem.RequestDelete += OnEncadrantRequestDelete;
                }
            }

            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (EncadrantViewModel oldItem in e.OldItems)
                {
                    //Stop listening to RequestDelete on the old item
                    oldItem.RequestDelete -= OnEncadrantRequestDelete;
                }
            }
        }

        private void OnEncadrantRequestDelete(object sender, EventArgs e)
        {
            // The sender is cast with "as", so a sender that isn't an EncadrantViewModel produces
            // a NullReferenceException.
            _rencontre.EvtSuppressionEncadrantRencontre((sender as EncadrantViewModel).Encadrant);
        }
        #endregion
    }

    /// <summary>
    /// Per-team tab. It relies on the base class for _equipe and _rencontre and adds the two
    /// commands that open the player and coach dialogs.
    /// </summary>
    class EquipeAdminTabViewModel : EquipeViewModel
    {
        #region Fields
        private RelayCommand _ajJoueurCommand;
        private RelayCommand _ajEntraineurCommand;
        #endregion

        public EquipeAdminTabViewModel(Equipe equipe, Rencontre rencontre)
            : base(equipe, rencontre)
        { }

        #region Command
        public System.Windows.Input.ICommand AjJoueurCommand
        {
            get
            {
                if (_ajJoueurCommand == null)
                {
                    _ajJoueurCommand = new RelayCommand(param => AjJoueur(), (param) =>
                    {
                        return this.CanAjJoueur;
                    });
                }
                return _ajJoueurCommand;
            }
        }

        public System.Windows.Input.ICommand AjEntraineurCommand
        {
            get
            {
                if (_ajEntraineurCommand == null)
                {
                    _ajEntraineurCommand = new RelayCommand(param => AjEntraineur(), (param) =>
                    {
                        return this.CanAjEntraineur;
                    });
                }
                return _ajEntraineurCommand;
            }
        }
        #endregion

        #region Commands
        public void AjJoueur()
        {
            // Each request builds a new player dialog model in add mode for this team.
            Mediator.Instance.SendMessage(Strings.NouvellePersonneCommand, new NouveauJoueurViewModel(_equipe, _rencontre));
        }

        public void AjEntraineur()
        {
            Mediator.Instance.SendMessage(Strings.NouvellePersonneCommand, new NouveauEntraineurViewModel(_equipe, _rencontre));
        }
        #endregion

        #region ICommand
        /// <summary>
        /// Players can be added up to 12 per team while the match is open, matching the limit at
        /// which ConfirmationSave stops.
        /// </summary>
        private bool CanAjJoueur { get { return _equipe.Joueurs.Count < 12 && !_rencontre.Closured; } }

        /// <summary>
        /// Coaches can be added up to 2 per team while the match is open.
        /// </summary>
        private bool CanAjEntraineur { get { return _equipe.Entraineurs.Count < 2 && !_rencontre.Closured; } }
        #endregion
    }

    /// <summary>
    /// Fills the base tab's three slots: team A, team B and the general match view.
    /// </summary>
    class AdminTabViewModel : TabViewModel<GeneralAdminTabViewModel>
    {
        public AdminTabViewModel(Rencontre rencontre)
            :base (rencontre)
        {
            _equipe1ViewModel = new EquipeAdminTabViewModel(rencontre.EquipeA, rencontre);
            _equipe2ViewModel = new EquipeAdminTabViewModel(rencontre.EquipeB, rencontre);
            _generalViewModel = new GeneralAdminTabViewModel(rencontre);
        }
    }
}
