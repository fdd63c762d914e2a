/*
 * Backs the window that adds or modifies one official of a match. In add mode it works on a fresh
 * EncadrantRencontre attached to the match and fills a selection list from the match's licensed
 * officials. In modify mode it edits the existing instance directly and keeps a copy so Cancel can
 * roll back. Save refuses a function already held by another official, or offers to swap it, then
 * asks the lists to refresh and autosaves. The function choices are rebuilt on every read from the
 * window type and the match phase.
 */
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Basket2.Import.Model;

namespace Basket2.ViewModel
{
    internal class NouveauEncadrantViewModel : NouvellePersonneViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Reused collection: TypeFonctionEncadrantValues clears and refills it on every read, so
        /// the bound instance never changes.
        /// </summary>
        private ObservableCollection<KeyValuePair<TypeFonctionEncadrant, String>> typefctvalues;

        #region cTor

        /// <summary>
        /// The official being edited. In add mode ResetEncadrant replaces it; in modify mode it is
        /// the instance already held by the match.
        /// </summary>
        private EncadrantRencontre _encadrant;
        /// <summary>
        /// Snapshot taken in modify mode; Cancel restores from it, and ChangmentFct gives its
        /// original function to the swapped official.
        /// </summary>
        private EncadrantRencontre _encadrantTmp;

        /// <summary>
        /// nouvel encadrant
        /// </summary>
        /// <param name="rencontre"></param>
        public NouveauEncadrantViewModel(Rencontre rencontre)
            : base(rencontre)
        {
            _encadrant = new EncadrantRencontre();
            _encadrant.Rencontre = rencontre;
            SetLicencie(_encadrant);
            typefctvalues = new ObservableCollection<KeyValuePair<TypeFonctionEncadrant, string>>();
            // Only the add constructor fills the selection list; each entry shows the upper-cased
            // last name, the first name and the licence number.
            foreach (LicenciesLicencie l in _rencontre.listeLicenciesEncadrant)
            {
                _listLicencies.Add(new ValueAndText<LicenciesLicencie>(l, l.nom.ToUpper() + " " + l.prenom + " - " + l.licence));
            }
        }

        /// <summary>
        /// Constructeur pour la modif d'un officiel
        /// </summary>
        /// <param name="rencontre"></param>
        /// <param name="encadrant"></param>
        public NouveauEncadrantViewModel(Rencontre rencontre, EncadrantRencontre encadrant)
            : base(rencontre, encadrant)
        {
            _encadrant = encadrant;
            // Copy taken before any edit, so the original values survive changes made through the
            // setters.
            _encadrantTmp = new EncadrantRencontre(encadrant);
            typefctvalues = new ObservableCollection<KeyValuePair<TypeFonctionEncadrant, string>>();
        }
        #endregion //cTor

        #region fields
        #endregion //fields

        #region business properties

        public string TitreFenetre
        {
            get
            {
                if (TypeFenetre == TypeFenetre.Ajout)
                    return "Ajout d'un nouvel officiel";
                else
                    if (TypeFenetre == TypeFenetre.Modif)
                    return "Modification d'un officiel";
                    else
                        return "Gestion officiel";
            }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public TypeFonctionEncadrant Fonction
        {
            get { return _encadrant.Fonction; }
            set
            {
                if (value == _encadrant.Fonction) return;
                _encadrant.Fonction = value;
                OnPropertyChanged("Fonction");
            }
        }

        /// <summary>
        /// In add mode the list comes from the match's own dictionary after InitDicoFctEncadrant.
        /// Otherwise, once the match has left the administrative-entry and before-match phases, an
        /// official holding an indispensable function is offered only the indispensable functions;
        /// every other case gets the fixed list of twelve functions.
        /// </summary>
        public ObservableCollection<KeyValuePair<TypeFonctionEncadrant, string>> TypeFonctionEncadrantValues
        {
            get
            {
                typefctvalues.Clear();
                if (TypeFenetre == TypeFenetre.Ajout)
                {
                    _rencontre.InitDicoFctEncadrant();
                    foreach (var fc in _rencontre.DicoFctEncadrant)
                    {
                        typefctvalues.Add(fc);
                    }

                }
                else
                {
                    Dictionary<TypeFonctionEncadrant, string> typefct = new Dictionary<TypeFonctionEncadrant, string>();
                    // The Count test checks whether the current function is one of
                    // FonctionIndispensables.
                    if (_rencontre.PhaseRencontre != TypePhaseRencontre.SaisieAdministrative && _rencontre.PhaseRencontre != TypePhaseRencontre.AvantMatch 
                        && EncadrantRencontre.FonctionIndispensables.Count(f => _encadrant.Fonction == f) > 0)
                    {
                        foreach (var d in EncadrantRencontre.FonctionIndispensables)
                        {
                            typefct.Add(d, EnumDescriptor.GetDescription(d));
                        }
                    }
                    else
                    {
                        typefct.Add(TypeFonctionEncadrant.NonRenseigne, EnumDescriptor.GetDescription(TypeFonctionEncadrant.NonRenseigne));
                        typefct.Add(TypeFonctionEncadrant.Arbitre, EnumDescriptor.GetDescription(TypeFonctionEncadrant.Arbitre));
                        typefct.Add(TypeFonctionEncadrant.AideArbitre1, EnumDescriptor.GetDescription(TypeFonctionEncadrant.AideArbitre1));
                        typefct.Add(TypeFonctionEncadrant.AideArbitre2, EnumDescriptor.GetDescription(TypeFonctionEncadrant.AideArbitre2));
                        typefct.Add(TypeFonctionEncadrant.DelegueFederal, EnumDescriptor.GetDescription(TypeFonctionEncadrant.DelegueFederal));
                        typefct.Add(TypeFonctionEncadrant.Commissaire, EnumDescriptor.GetDescription(TypeFonctionEncadrant.Commissaire));
                        typefct.Add(TypeFonctionEncadrant.Chronometreur, EnumDescriptor.GetDescription(TypeFonctionEncadrant.Chronometreur));
                        typefct.Add(TypeFonctionEncadrant.Marqueur, EnumDescriptor.GetDescription(TypeFonctionEncadrant.Marqueur));
                        typefct.Add(TypeFonctionEncadrant.AideMarqueur, EnumDescriptor.GetDescription(TypeFonctionEncadrant.AideMarqueur));
                        typefct.Add(TypeFonctionEncadrant.Operateur24s, EnumDescriptor.GetDescription(TypeFonctionEncadrant.Operateur24s));
                        typefct.Add(TypeFonctionEncadrant.Medecin, EnumDescriptor.GetDescription(TypeFonctionEncadrant.Medecin));
                        typefct.Add(TypeFonctionEncadrant.Responsable, EnumDescriptor.GetDescription(TypeFonctionEncadrant.Responsable));
                    }

                    foreach (var fc in typefct)
                    {
                        typefctvalues.Add(fc);
                    }
                }
                return typefctvalues;
                ;
            }
        }

        public string GroupeAppartenance
        {
            get { return _encadrant.GroupeAppartenance; }
            set
            {
                if (value == _encadrant.GroupeAppartenance) return;
                _encadrant.GroupeAppartenance = value;
                OnPropertyChanged("GroupeAppartenance");
            }
        }

        public string Adresse
        {
            get { return _encadrant.Adresse; }
            set
            {
                if (value == _encadrant.Adresse) return;
                _encadrant.Adresse = value;
                OnPropertyChanged("Adresse");
            }
        }
        #endregion //business properties
        #region PublicEvenemnt

        /// <summary>
        /// The cast throws InvalidCastException if m is not an EncadrantRencontre; ResetEncadrant
        /// then applies the chosen person according to the window type.
        /// </summary>
        public void choixOfficiel(Licencie m)
        {
            ResetEncadrant((EncadrantRencontre)m);
        }

        #endregion //Public Event

        #region commands

        /// <summary>
        /// In add mode, a function already held gives a warning; otherwise the official is added to
        /// the match and a blank one is prepared for the next entry. In modify mode, a taken
        /// function leads to a swap question answered in ChangmentFct; otherwise the edit is marked
        /// accepted so Cancel will not roll it back. The refresh messages and the autosave run on
        /// every path.
        /// </summary>
        public override void Save()
        {
            if (TypeFenetre == TypeFenetre.Ajout)
            {
                if (FonctionExiste())
                {
                    Mediator.Instance.SendMessage(Strings.WarningMessageBox, "La fonction " + EnumDescriptor.GetDescription(_encadrant.Fonction) + " est déjà occupée.");
                }
                else
                {
                    _rencontre.EvtAjoutEncadrantRencontre(_encadrant);
                    ResetEncadrant(new EncadrantRencontre());
                }
            }
            else
            {
                if (FonctionExiste())
                {
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox, new MessageBoxMessage("Il existe déjà un officiel dont la fonction est " + EnumDescriptor.GetDescription(_encadrant.Fonction) + ".\nVoulez vous échanger les fonctions de deux officiels ?", ChangmentFct));
                }
                else
                {
                    _modifOk = true;
                    Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel, null);
                }
            }
            Mediator.Instance.SendMessage(Strings.ResizeList, null);
            Mediator.Instance.SendMessage(Strings.UpdateDataList, null);
            _rencontre.SauvegardeAuto();
        }

        #endregion //commands

        #region Validatation
        protected override bool CanRechercher
        {
            get { return true; }
        }

        /// <summary>
        /// Save is allowed only while the edited official is valid.
        /// </summary>
        protected override bool CanSave
        {
            get { return _encadrant.IsValide; }
        }

        #endregion //Validatation

        /// <summary>
        /// In modify mode, unless Save or a swap has accepted the edit, the official's properties
        /// are restored from the snapshot.
        /// </summary>
        public override void Cancel()
        {
            if (TypeFenetre == TypeFenetre.Modif && _modifOk == false)
            {
                _encadrant.ModifierProprietes(_encadrantTmp);
            }
            Mediator.Instance.SendMessage(Strings.ResizeList, null);
        }

        /// <summary>
        /// Fills the form from a licence record through the property setters, so each field raises
        /// its own notification.
        /// </summary>
        public void LoadEncadrantFields(LicenciesLicencie ll)
        {
            NumLicence = ll.licence;
            NumNational = ll.numNational;
            Prenom = ll.prenom;
            Nom = ll.nom;
            Adresse = ll.adresse;
            GroupeAppartenance = ll.grpSportif;
        }

        /// <summary>
        /// On yes, the other official holding the chosen function gets the edited official's
        /// original function, and the edit is accepted. For example, a Marqueur who picks
        /// Chronometreur turns the current Chronometreur into Marqueur. On no, only notifications
        /// are raised and the edit stays pending.
        /// </summary>
        private void ChangmentFct(bool param)
        {
            if (param)
            {
                _rencontre.Encadrants.Find(FonctionPred).Fonction = _encadrantTmp.Fonction;
                _modifOk = true;
                Mediator.Instance.SendMessage(Strings.NouvellePersonneCancel, null);
            }
            else
            {
                AllPropertyChanged();
            }
        }

        /// <summary>
        /// Add mode swaps in the given object and attaches it to the match, clearing its function
        /// to NonRenseigne if another official already holds it. Modify mode copies the values into
        /// the existing instance, which remains the one referenced by the match.
        /// </summary>
        public void ResetEncadrant(EncadrantRencontre encadrant)
        {
            if (TypeFenetre == TypeFenetre.Ajout)
            {
                ResetLicencie(encadrant);
                _encadrant = encadrant;
                _encadrant.Rencontre = _rencontre;
                if (_rencontre.Encadrants.Exists(e => e.Fonction == encadrant.Fonction))
                {
                    _encadrant.Fonction = TypeFonctionEncadrant.NonRenseigne;
                }
            }
            else if (TypeFenetre == TypeFenetre.Modif)
            {
                ModifierLicencie(encadrant);
                _encadrant.ModifierProprietes(encadrant);
            }
            AllPropertyChanged();
        }

        protected override void ResetProperties()
        {
            base.ResetProperties();
            Adresse = string.Empty;
            GroupeAppartenance = string.Empty;

        }

        /// <summary>
        /// Also notifies TypeFonctionEncadrantValues, which makes bindings rebuild the function
        /// list.
        /// </summary>
        protected override void AllPropertyChanged()
        {
            base.AllPropertyChanged();
            OnPropertyChanged("Adresse");
            OnPropertyChanged("TypeFonctionEncadrantValues");
            OnPropertyChanged("Fonction");
            OnPropertyChanged("GroupeAppartenance");

        }

        private bool FonctionExiste()
        {
            return _rencontre.Encadrants.Exists(FonctionPred);
        }

        /// <summary>
        /// Matches another official with the same function. The reference check excludes the
        /// official being edited, which in modify mode is itself in the match list.
        /// </summary>
        private bool FonctionPred(EncadrantRencontre e)
        {
            if (e.Fonction == _encadrant.Fonction && e != _encadrant)
                return true;
            return false;
        }
    }
}
