/*
 * Backs the dialog that adds or edits a team coach, on top of the shared person-editing view
 * model. The add constructor builds a fresh coach, flags it as added during the match once past
 * the administrative entry phase, and fills the pick list from the match's licence list for team A
 * or B. The edit constructor keeps a copy for Cancel to restore. GetEntraineur caches the team's
 * current head and assistant coaches, and Save uses them to decide the coach's role, asking
 * through a yes/no message when that slot is taken. The four Nouv callbacks apply the answer by
 * swapping roles or reverting the role choice.
 */
using Basket2.Biblio;
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using EquipeAB = Basket2.Model.EquipeAB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Basket2.ViewModel
{
    class NouveauEntraineurViewModel : NouvellePersonneViewModel, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Team the coach belongs to; its Entraineurs list is searched by GetEntraineur and
        /// LinkedPlayerValues.
        /// </summary>
        private Equipe _equipe;
        /// <summary>
        /// Coach being edited; ResetEntraineur replaces it with a new instance after each add.
        /// </summary>
        private Entraineur _entraineur;
        /// <summary>
        /// Copy made by the edit constructor; Cancel copies its values back unless the edit was
        /// kept. Stays null in add mode.
        /// </summary>
        private Entraineur _entraineurTmp;
        /// <summary>
        /// Team's head coach as last found by GetEntraineur, or null when there is none.
        /// </summary>
        private Entraineur _entraineurPrinci;
        /// <summary>
        /// Team's assistant coach as last found by GetEntraineur, or null when there is none.
        /// </summary>
        private Entraineur _entraineurAdjoint;
        /// <summary>
        /// Role picked in the form: true means assistant, false means head coach.
        /// </summary>
        private bool _isAdjoint;
        /// <summary>
        /// Role when editing began; Save compares it with _isAdjoint to tell whether the role
        /// changed.
        /// </summary>
        private bool _isAdjointTmp;

        public NouveauEntraineurViewModel(Equipe equipe, Rencontre rencontre) : base(rencontre)
        {
            _equipe = equipe;
            _entraineur = new Entraineur();
            // A coach added after the administrative entry is flagged as added during the match.
            _entraineur.IsAjoutPendantMatch = rencontre.PhaseRencontre != TypePhaseRencontre.SaisieAdministrative;
            SetLicencie(_entraineur);
            _entraineur.SetEquipe(equipe);
            GetEntraineur();

            // The form defaults to assistant when the team already has a head coach, and to head
            // coach otherwise.
            _isAdjoint = _entraineurPrinci != null;

            // Only teams A and B get a pick list; any other letter leaves it empty.
            if (equipe.LettreEquipe == EquipeAB.EquipeA)
            {
                foreach (LicenciesLicencie ll in _rencontre.listeLicenciesA)
                {
                    // The display text is the upper-cased surname, then the first name, then " - "
                    // and the licence number.
                    _listLicencies.Add(new ValueAndText<LicenciesLicencie>(ll, ll.nom.ToUpper() + " " + ll.prenom + " - " + ll.licence));
                }
            }
            else if (equipe.LettreEquipe == EquipeAB.EquipeB)
            {
                foreach (LicenciesLicencie ll in _rencontre.listeLicenciesB)
                {
                    _listLicencies.Add(new ValueAndText<LicenciesLicencie>(ll, ll.nom.ToUpper() + " " + ll.prenom + " - " + ll.licence));
                }
            }
        }

        public NouveauEntraineurViewModel(Equipe equipe, Rencontre rencontre, Entraineur entraineur) : base(rencontre, entraineur)
        {
            _equipe = equipe;
            _entraineur = entraineur;
            _entraineurTmp = new Entraineur(entraineur);
            GetEntraineur();

            // This is a reference comparison, so only the exact head coach instance counts as
            // head; any other coach, including one with no role, is treated as assistant.
            if (_entraineur == _entraineurPrinci)
            {
                _isAdjoint = false;
                _isAdjointTmp = false;
            }
            else
            {
                _isAdjoint = true;
                _isAdjointTmp = true;
            }
        }

        /// <summary>
        /// Any mode other than add or edit gets the generic title.
        /// </summary>
        public string TitreFenetre
        {
            get
            {
                if (TypeFenetre == TypeFenetre.Ajout)
                {
                    return "Ajout d'un nouvel entraîneur";
                }
                else if (TypeFenetre == TypeFenetre.Modif)
                {
                    return "Modification d'un entraîneur";
                }
                else
                {
                    return "Gestion entraîneur";
                }
            }
        }

        public int Diplome
        {
            get
            {
                return _entraineur.Diplome;
            }
            set
            {
                Console.WriteLine(value);
                if (value == _entraineur.Diplome)
                    return;

                _entraineur.Diplome = value;
                OnPropertyChanged("Diplome");
            }
        }

        public Dictionary<int, string> DiplomeValues
        {
            get
            {
                // A new dictionary is built on each read from the coach's diploma list, keeping
                // each entry's inner Value text.
                var t = new Dictionary<int, string>(_entraineur.ListeDiplome.ToDictionary(e => e.Key, e => e.Value.Value));
                // A 0 "not specified" entry is added unless key 0 already exists;
                // LoadEntraineurFields falls back to 0 when its lookup fails.
                if (!t.ContainsKey(0))
                    t.Add(0, "Non renseigné");
                return t;
            }
        }

        public bool IsAdjoint
        {
            get
            {
                return _isAdjoint;
            }
            set
            {
                if (value == _isAdjoint)
                    return;

                _isAdjoint = value;
                OnPropertyChanged("IsAdjoint");
            }
        }

        public string TypeLicence {
            get {
                return _entraineur.TypeLicence;
            }
            set {
                if (value == _entraineur.TypeLicence)
                    return;

                _entraineur.TypeLicence = value;
                OnPropertyChanged("TypeLicence");
            }
        }

        public Joueur LinkedPlayer
        {
            get
            {
                return _entraineur.LinkedPlayer;
            }

            set
            {
                if (value == _entraineur.LinkedPlayer)
                    return;

                _entraineur.LinkedPlayer = value;
                OnPropertyChanged("LinkedPlayer");
            }
        }

        public IEnumerable<ValueAndText<string>> TypeLicenceValues {
            get {
                // Each licence type comes from a key of the match's licences, used as both value
                // and text.
                foreach (var l in _rencontre.licences)
                    yield return new ValueAndText<string>(l.Key, l.Key);
            }
        }
        
        public IEnumerable<ValueAndText<Joueur>> LinkedPlayerValues
        {
            get
            {
                // Players already linked to another coach of the team are left out. The edited
                // coach's own linked player stays selectable.
                var playersAlreadyAssigned = _equipe.Entraineurs.FindAll(e => e != _entraineur).Select(e => e.LinkedPlayer);
                // The first entry pairs a null player with empty text, so the link can be cleared.
                yield return new ValueAndText<Joueur>(null, "");
                foreach (var l in _equipe.Joueurs) {
                    if(!playersAlreadyAssigned.Contains(l))
                        yield return new ValueAndText<Joueur>(l, l.NumMaillot + " " + l.PrenomNOM);
                }
            }
        }

        #region Conditions Ajout
        public bool Enabled {
            get { return true; }
        }

        /// <summary>
        /// Whether the linked player may change is decided by the coach model.
        /// </summary>
        public bool CanModifyLinkedPlayer {
            get { return _entraineur.LinkedPlayerCanBeModified; }
        }
        #endregion

        #region Méthodes
        public override void Save()
        {
            if (TypeFenetre == TypeFenetre.Ajout)
            {
                if (_isAdjoint)
                {
                    if (_entraineurAdjoint != null)
                    {
                        // The slot is taken, so the decision goes to NouvAdjoint through a yes/no
                        // message and nothing changes here.
                        Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Il existe déjà un entraîneur adjoint dans cette équipe.\nVoulez vous le remplacer, l'entraîneur adjoint actuel deviendra entraîneur principal ?", NouvAdjoint));
                    }
                    else
                    {
                        _entraineur.Fonction = TypeFonctionEntraineur.EntraineurAdjoint;
                        // The coach is added to the team, then a blank coach replaces it so the
                        // form can take another entry.
                        _equipe.EvtAjoutEntraineur(_entraineur);
                        ResetEntraineur(new Entraineur());
                    }
                }
                else
                {
                    if (_entraineurPrinci != null)
                    {
                        // The decision goes to NouvPrinci; nothing changes here.
                        Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Il existe déjà un entraîneur principal dans cette équipe.\nVoulez vous le remplacer, l'entraîneur principal actuel deviendra entraîneur adjoint ?", NouvPrinci));
                    }
                    else
                    {
                        _entraineur.Fonction = TypeFonctionEntraineur.EntraineurPrincipal;
                        _equipe.EvtAjoutEntraineur(_entraineur);
                        ResetEntraineur(new Entraineur());
                    }
                }

                // The cached coaches are refreshed after the add. The dialog closes once both
                // slots are filled, and the role defaults to assistant when a head coach exists.
                GetEntraineur();
                if (_entraineurAdjoint != null && _entraineurPrinci != null) Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
                if (_entraineurPrinci == null) _isAdjoint = false;
                else _isAdjoint = true;
                AllPropertyChanged();
            }
            else
            {
                // In edit mode, the head and assistant slots are checked only when the role
                // changed.
                if (_isAdjoint != _isAdjointTmp)
                {
                    if (_isAdjoint)
                    {
                        if (_entraineurAdjoint != null)
                        {
                            Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Il existe déjà un entraîneur adjoint dans cette équipe.\nVoulez vous le remplacer, l'entraîneur adjoint actuel deviendra entraîneur principal ?", NouvAdjointMod));
                        }
                        else
                        {
                            _entraineur.Fonction = TypeFonctionEntraineur.EntraineurAdjoint;
                            // _modifOk marks the edit as kept, so a later Cancel call leaves the
                            // edited values in place.
                            _modifOk = true;
                            // définition du nouvel entraineur en poste
                            _equipe.EntraineurEnPoste = null;
                            Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
                        }
                    }
                    else
                    {
                        if (_entraineurPrinci != null)
                        {
                            Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Il existe déjà un entraîneur principal dans cette équipe.\nVoulez vous le remplacer, l'entraîneur principal actuel deviendra entraîneur adjoint ?", NouvPrinciMod));
                        }
                        else
                        {
                            _entraineur.Fonction = TypeFonctionEntraineur.EntraineurPrincipal;
                            _modifOk = true;
                            // définition du nouvel entraineur en poste
                            _equipe.EntraineurEnPoste = _entraineur;
                            Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
                        }
                    }
                }
                else
                {
                    // With the role unchanged, only the field edits are kept.
                    _modifOk = true;
                    Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
                }
            }
            // These steps run on every path, including those that only sent a yes/no message.
            Mediator.Instance.SendMessage(Strings.ResizeList);
            Mediator.Instance.SendMessage(Strings.UpdateDataList);
            _rencontre.SauvegardeAuto();
        }

        public override void Cancel()
        {
            Console.WriteLine(_entraineur.Diplome);
            // Original values are restored only in edit mode and only when no save was kept; in
            // add mode nothing is restored.
            if (TypeFenetre == TypeFenetre.Modif)
            {
                if (!_modifOk)
                {
                    _entraineur.ModifierProprietes(_entraineurTmp);
                }
            }
            Mediator.Instance.SendMessage(Strings.ResizeList);
        }

        public void choixEntraineur(Basket2.Model.Licencies.MembreEquipe m)
        {
            // The cast throws if m is not an Entraineur.
            ResetEntraineur((Entraineur)m);
        }

        public void LoadEntraineurFields(LicenciesLicencie ll)
        {
            // Values go through the properties, so each change raises its notification.
            NumLicence = ll.licence;
            NumNational = ll.numNational;
            Prenom = ll.prenom;
            Nom = ll.nom;
            TypeLicence = ll.typeLicence;
            try
            {
                // The diploma level is looked up in the configuration by the record's diploma id.
                // When no item matches, First throws, and that or any other failure sets 0, the
                // "not specified" entry.
                Diplome = (int)Configuration.getInstance().diplomes.First(item => item.id == ll.diplome).level;
            }
            catch(Exception)
            {
                Diplome = 0;
            }

            // Suspension is set directly on the coach, without a notification.
            _entraineur.IsSuspendu = ll.suspendu;

        }
        #endregion

        /// <summary>
        /// On yes, the current assistant becomes head coach and coach in charge, the new coach is
        /// added as assistant, and the form resets. On no, the form switches back to head coach.
        /// </summary>
        private void NouvAdjoint(bool param)
        {
            if (param)
            {
                _entraineurAdjoint.Fonction = TypeFonctionEntraineur.EntraineurPrincipal;
                _entraineur.Fonction = TypeFonctionEntraineur.EntraineurAdjoint;
                _equipe.EvtAjoutEntraineur(_entraineur);
                _equipe.EntraineurEnPoste = _entraineurAdjoint;
                ResetEntraineur(new Entraineur());
            }
            else
            {
                _isAdjoint = false;
                AllPropertyChanged();
            }
        }

        /// <summary>
        /// On yes, the old head coach becomes assistant, the new coach is added as head coach, and
        /// the form resets. On no, the form switches back to assistant.
        /// </summary>
        private void NouvPrinci(bool param)
        {
            if (param)
            {
                _entraineurPrinci.Fonction = TypeFonctionEntraineur.EntraineurAdjoint;
                _entraineur.Fonction = TypeFonctionEntraineur.EntraineurPrincipal;
                _equipe.EvtAjoutEntraineur(_entraineur);
                ResetEntraineur(new Entraineur());
            }
            else
            {
                _isAdjoint = true;
                AllPropertyChanged();
            }
        }

        /// <summary>
        /// Edit-mode answer. On yes, roles are swapped with the existing assistant, who becomes
        /// coach in charge, and the dialog closes with the edit kept. On no, the head-coach choice
        /// is restored.
        /// </summary>
        private void NouvAdjointMod(bool param)
        {
            if (param)
            {
                _entraineurAdjoint.Fonction = TypeFonctionEntraineur.EntraineurPrincipal;
                _entraineur.Fonction = TypeFonctionEntraineur.EntraineurAdjoint;
                _modifOk = true;
                // définition du nouvel entraineur en poste
                _equipe.EntraineurEnPoste = _entraineurAdjoint;
                Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
            }
            if (!param)
            {
                _isAdjoint = false;
                AllPropertyChanged();
            }
        }

        /// <summary>
        /// Edit-mode answer. On yes, the edited coach takes the head role and becomes coach in
        /// charge, the old head becomes assistant, and the dialog closes. On no, the assistant
        /// choice is restored.
        /// </summary>
        private void NouvPrinciMod(bool param)
        {
            if (param)
            {
                _entraineurPrinci.Fonction = TypeFonctionEntraineur.EntraineurAdjoint;
                _entraineur.Fonction = TypeFonctionEntraineur.EntraineurPrincipal;
                _modifOk = true;
                _equipe.EntraineurEnPoste = _entraineur;
                Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel);
            }
            if (!param)
            {
                _isAdjoint = true;
                AllPropertyChanged();
            }
        }

        public void ResetEntraineur(Entraineur ent)
        {
            // The base reset runs before the field is pointed at the new coach and the coach is
            // attached to the team.
            ResetLicencie(ent);
            _entraineur = ent;
            _entraineur.SetEquipe(_equipe);
            AllPropertyChanged();
        }

        protected override void ResetProperties()
        {
            // After the base reset, the coach-specific licence type and diploma are cleared too.
            base.ResetProperties();
            TypeLicence = "";
            Diplome = -2;
        }

        /// <summary>
        /// Declared without override, so it hides the base method. Only calls made through this
        /// class also notify Diplome and IsAdjoint.
        /// </summary>
        protected void AllPropertyChanged()
        {
            base.AllPropertyChanged();
            OnPropertyChanged("Diplome");
            OnPropertyChanged("IsAdjoint");
        }

        private void GetEntraineur()
        {
            // Each lookup takes the first coach with that role in the team's list, or null.
            _entraineurPrinci = _equipe.Entraineurs.Find(EntrainPrinci);
            _entraineurAdjoint = _equipe.Entraineurs.Find(EntrainAdjoint);
        }

        /// <summary>
        /// Predicates used by List.Find in GetEntraineur.
        /// </summary>
        private static bool EntrainPrinci(Entraineur e)
        {
            if (e.Fonction == TypeFonctionEntraineur.EntraineurPrincipal)
            {
                return true;
            }
            return false;
        }

        private static bool EntrainAdjoint(Entraineur e)
        {
            if (e.Fonction == TypeFonctionEntraineur.EntraineurAdjoint)
            {
                return true;
            }
            return false;
        }

        protected override bool CanSave {
            // In tournament mode, when modeTournois is set, saving is allowed even if the coach is
            // not valid.
            get { return (_rencontre.Reglement.regles.modeTournois != null || (_entraineur.IsValide)); }
        }

        protected override bool CanRechercher {
            // Licence search is offered only when adding, before the match or during the
            // administrative entry.
            get { return (_rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch || _rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative) && TypeFenetre == TypeFenetre.Ajout; }
        }
    }
}
