/*
 * Wraps one team member (player, anonymous player or coach) as display data for match lists:
 * formatted names, jersey or role codes, sort keys, foul and point counts, and on-court state.
 * Each display property branches on the member's runtime type and reads the member, its team and
 * the match. The constructor listens to the team and the member so that Numero and Ordre are
 * re-announced when the captain, jersey number or coach role changes. Commands route through the
 * mediator: deletion asks a yes/no question and raises RequestDelete on yes, modification opens an
 * edit view model, and the on/off-court command records the event on the team.
 */
using Basket2.Biblio;
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.ViewModel;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    class MembreEquipeViewModel :  LicencieViewModel
    {
        RelayCommand _deleteCommand;
        RelayCommand _modifyCommand;
        RelayCommand _entreeSortieTerrainCommand;
        MembreEquipe _membre;

        public string NOM_Prenom
        {
            get { return _membre.Nom.ToUpper() + " " + _membre.Prenom; }
        }

        public string NOM_Prenom_With_CAP
        {
            get
            {
                String cap = "";
                // The " (CAP)" suffix is added for the team's captain, for a coach linked to a
                // player, or for a player linked to a trainer. For example, a captain with Nom
                // "Martin" and Prenom "Luc" shows "MARTIN Luc (CAP)".
                if (_membre.Equipe.Capitaine == _membre)
                {
                    cap = " (CAP)";
                    
                }
                else if (_membre is Entraineur && (_membre as Entraineur).LinkedPlayer != null)
                {
                    cap = " (CAP)";
                }
                else if (_membre is Joueur && (_membre as Joueur).getLinkedTrainer() != null)
                {
                    cap = " (CAP)";
                }

                return _membre.Nom.ToUpper() + " " + _membre.Prenom + cap;
            }
        }

        public string NOM_Prenom_Validation
        {
            get
            {
                String cap = "";
                // A coach who is the team's EntraineurEnPoste gets the "Entraîneur : " prefix, and
                // any other coach in the team's Entraineurs list gets "Entraîneur adjoint : ".
                // Other members get no prefix, so the result equals NOM_Prenom_With_CAP.
                if ((_membre is Entraineur) 
                    && (_membre.Equipe.EntraineurEnPoste == _membre as Entraineur))
                {
                    cap = "Entraîneur : ";

                }
                else if ((_membre is Entraineur)
                    && _membre.Equipe.Entraineurs.Contains(_membre as Entraineur))
                {
                    cap = "Entraîneur adjoint : ";

                }

                return cap + NOM_Prenom_With_CAP;
            }
        }

        

        public MembreEquipe Membre
        {
            get { return _membre; }
        }

        public string TypeFDM
        {
            get
            {
                // The licence type is shown only when the licence was presented and
                // Licence.display accepts that type for the match's licence list. Otherwise the
                // result is empty.
                return ((_membre.LicenceNonPresentee == false)
                        && (Import.Model.Licence.display(_membre.TypeLicence, _membre.Equipe.Rencontre.licences)))
                    ? _membre.TypeLicence
                    : "";
            }
        }

        public string NumLicenceValidation
        {
            get
            {
                // A missing licence replaces the number with a fixed notice.
                if (_membre.LicenceNonPresentee)
                {
                    return "LICENCE NON PRESENTEE";
                }
                else
                {
                    return _membre.NumLicence;
                }
            }
        }


        public string Surclassement
        {
            get
            {
                if (_membre is Joueur)
                    return (_membre as Joueur).Surclassement.ToLetter();
                else
                    return "";
            }
        }
        public string NumMaillot
        {
            get
            {
                // Anonymous players are checked first so they show no jersey number.
                if (_membre is JoueurAnonyme)
                    return "";
                if (_membre is Joueur)
                    return (_membre as Joueur).NumMaillot.ToString();
                else
                    return "";
            }
        }

        public string Numero
        {
            get
            {
                if (_membre is JoueurAnonyme)
                    return "";
                if (_membre is Joueur)
                {
                    Joueur j = _membre as Joueur;
                    // Players show the jersey number with " C" added when the team reports them as
                    // captain, so 7 becomes "7 C".
                    return j.NumMaillot.ToString() + (j.Equipe.IsCapitaine(j) ? " C" : "");
                }
                else
                    switch ((_membre as Entraineur).Fonction)
                    {
                        // Members that are not players are treated as coaches. Principal maps to
                        // E, assistant to EA and player-coach to EC, and any other function falls
                        // back to E.
                        case TypeFonctionEntraineur.EntraineurPrincipal: return "E";
                        case TypeFonctionEntraineur.EntraineurAdjoint: return "EA";
                        case TypeFonctionEntraineur.EntraineurJoueur: return "EC";
                        default: return "E";
                    }
            }
        }

        public int Ordre
        {
            get
            {

                // This is a sort key. A player sorts by jersey number (7 gives 7), a coach by 1000
                // plus the integer value of its Fonction, and an anonymous player or any other
                // member by 2000.
                if (_membre is Joueur)
                {
                    return (_membre is JoueurAnonyme) ? 2000 : (_membre as Joueur).NumMaillot;
                }
                else if (_membre is Entraineur)
                {
                    return (int)(_membre as Entraineur).Fonction + 1000;
                }
                return 2000;
            }
        }

        public OdresJeu OrdreJeu
        {
            get
            {
                // Anonymous players fall in the Equipe group, and other players in JoueurEnJeu or
                // JoueurRemplacant depending on IsEnJeu. Everyone else falls in Entraineur.
                if (_membre is Joueur)
                {
                    if (_membre is JoueurAnonyme)
                        return OdresJeu.Equipe;

                    else
                        return IsEnJeu ? OdresJeu.JoueurEnJeu : OdresJeu.JoueurRemplacant;
                }
                return OdresJeu.Entraineur;
            }
        }


        public bool CanEnJeu
        {
            get
            {
                return ((_membre is Joueur) && !(_membre is JoueurAnonyme));
            }
        }

        public bool IsEnJeu
        {
            get
            {
                if (_membre is Joueur)
                    return (_membre as Joueur).IsEnJeu;
                else
                    return false;
            }

            set
            {
                if (_membre is Joueur)
                {
                    (_membre as Joueur).IsEnJeu = value;
                    // OrdreJeu is derived from IsEnJeu, so it is announced too. Non-players ignore
                    // the assignment and raise nothing.
                    OnPropertyChanged("IsEnJeu");
                    OnPropertyChanged("OrdreJeu");
                }
            }
        }







        public bool IsHorsJeu
        {
            get
            {
                return (_membre.IsDisqualifie || _membre.IsElimine);
            }

        }


        public string Fautes
        {
            get
            {
                // The anonymous entry shows the team total NbFte, while players and coaches show
                // their own foul count. A count of zero is shown as an empty cell.
                if (_membre is JoueurAnonyme)
                    return ((_membre as JoueurAnonyme).Equipe.Stats.TotalEquipe.NbFte > 0) ? (_membre as JoueurAnonyme).Equipe.Stats.TotalEquipe.NbFte.ToString() : "";
                else if (_membre is Joueur)
                    return ((_membre as Joueur).Stats.Fautes.Count > 0) ? (_membre as Joueur).Stats.Fautes.Count.ToString() : "";
                else if (_membre is Entraineur)
                    return ((_membre as Entraineur).FautesEntraineur.Count > 0) ? (_membre as Entraineur).FautesEntraineur.Count.ToString() : "";
                else
                    return "";
            }
        }

        public bool Has4Fautes
        {
            get
            {
                // Only players are counted, so coaches never reach these thresholds, however many
                // FautesEntraineur they have.
                return ((this._membre is Joueur) && ((this._membre as Joueur).Stats.Fautes.Count >= 4));
            }
        }

        public bool Has5Fautes
        {
            get
            {

                return ((this._membre is Joueur) && ((this._membre as Joueur).Stats.Fautes.Count >= 5));
            }
        }

        public string DetailsFautes
        {
            get
            {
                String detail = String.Empty;
                if (_membre is JoueurAnonyme)
                {
                    return "";
                }
                else if (_membre is Joueur)
                {
                    String lf;
                    // Each foul is inserted at the front as " " plus its type, followed by a
                    // subscript free-throw count or a space. The last foul of the list therefore
                    // comes first: a type A foul with UnLF followed by a type B foul with none
                    // gives " B  A₁".
                    foreach (FauteJoueurEventArgs fte in (_membre as Joueur).Stats.Fautes)
                    {
                        switch (fte.Reparation)
                        {
                            case TypeReparationJoueur.UnLF:
                                lf = "₁";
                                break;
                            case TypeReparationJoueur.DeuxLF:
                                lf = "₂";
                                break;
                            case TypeReparationJoueur.TroisLF:
                                lf = "₃";
                                break;
                            default:
                                lf = " ";
                                break;
                        }

                        detail = detail.Insert(0, lf);
                        detail = detail.Insert(0, " " + fte.Type.ToString());
                    }
                    return detail;
                }
                else if (_membre is Entraineur)
                {
                    foreach (FauteEntraineurEventArgs fte in (_membre as Entraineur).FautesEntraineur)
                    {
                        String lf;
                        // Coach fouls use the same layout, and only the two
                        // possession-plus-free-throw repairs get a subscript.
                        if (fte.Reparation == TypeReparationEntraineur.DeuxLFPlusPossession)
                        {
                            lf = "₂";
                        }
                        else if (fte.Reparation == TypeReparationEntraineur.UnLFPlusPossession)
                        {
                            lf = "₁";
                        }
                        else
                        {
                            lf = " ";
                        }

                        detail = detail.Insert(0, lf);
                        detail = detail.Insert(0, " " + fte.Type.ToString());
                    }
                    return detail;
                }

                return "";
            }
        }



        public string Points
        {
            get
            {
                // Zero points shows as an empty cell, and anonymous players read their own
                // detailed stats.
                if (_membre is JoueurAnonyme)
                    return ((_membre as JoueurAnonyme).Stats.StatsDetaillees.NbPtsTot > 0) ? (_membre as JoueurAnonyme).Stats.StatsDetaillees.NbPtsTot.ToString() : "";
                else if (_membre is Joueur)
                    return ((_membre as Joueur).Stats.StatsDetaillees.NbPtsTot > 0) ? (_membre as Joueur).Stats.StatsDetaillees.NbPtsTot.ToString() : "";
                else
                    return "";
            }
        }

        public string PourCentEv
        {
            get
            {
                // Unlike Points, the Ev value is shown even when it is zero.
                return (_membre is JoueurAnonyme) ? ""
                : (_membre is Joueur) ? (_membre as Joueur).Stats.StatsDetaillees.Ev.ToString()
                : "";
            }
        }


        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                    _deleteCommand = new RelayCommand(param => this.OnRequestDelete(), param => this.CanDelete);

                return _deleteCommand;
            }
        }

        public ICommand ModifyCommand
        {
            get
            {
                if (_modifyCommand == null)
                    _modifyCommand = new RelayCommand(param => this.Modify(), param => this.CanModify);

                return _modifyCommand;
            }
        }

        public ICommand EntreeSortieTerrainCommand
        {
            get
            {
                if (_entreeSortieTerrainCommand == null)
                    _entreeSortieTerrainCommand = new RelayCommand(param => this.EntreeSortieTerrain(), param => this.CanEntreeSortieTerrain);

                return _entreeSortieTerrainCommand;
            }
        }

        public MembreEquipeViewModel(MembreEquipe membre) : base(membre)
        {

            if (membre.Equipe != null)
            {
                // Capitaine changes on the team alter the " C" suffix in Numero, so it is
                // re-announced. The handler is attached only when the member already has a team.
                membre.Equipe.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "Capitaine")
                        OnPropertyChanged("Numero");
                };
            }
            _membre = membre;
            _membre.PropertyChanged += _membre_PropertyChanged;
        }

        private void _membre_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Numero and Ordre both depend on the jersey number and the coach function.
            if ((e.PropertyName == "NumMaillot") || (e.PropertyName == "Fonction"))
            {
                OnPropertyChanged("Numero");
                OnPropertyChanged("Ordre");
            }
        }

        public event EventHandler RequestDelete;
        private void OnRequestDelete()
        {
            // Deletion takes two steps: the yes/no message box carries ValiderOnRequestDelete as
            // its callback, and the answer decides whether RequestDelete is raised.
            Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                new MessageBoxMessage("Voulez vous supprimer " + _membre.TypeLicencieToString(true, false, false) + " ?", this.ValiderOnRequestDelete));
        }

        private void ValiderOnRequestDelete(bool param)
        {
            if (param)
            {
                // Copying the delegate to a local keeps the null check and the call on the same
                // handler list, even if a subscriber detaches in between.
                EventHandler handler = RequestDelete;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public bool Equals(MembreEquipeViewModel other)
        {
            // Equality and the hash code both delegate to the wrapped member, so two view models
            // over the same member are equal and hash alike, for example in lists or Contains
            // checks.
            return _membre.Equals(other.Membre);
        }

        public override bool Equals(object obj)
        {
            return (obj is MembreEquipeViewModel) && Equals((MembreEquipeViewModel)obj);
        }

        public override int GetHashCode()
        {
            return _membre.GetHashCode();
        }

        public void Modify()
        {
            // Opens an edit dialog through the mediator, with a new player or coach editor bound
            // to the member's team and match. Other member types do nothing.
            if (_membre is Joueur)
            {
                Mediator.Instance.SendMessage(Strings.ModifierPersonneCommand, new NouveauJoueurViewModel(_membre.Equipe, _membre.Equipe.Rencontre, _membre as Joueur));
            }
            else if (_membre is Entraineur)
            {
                Mediator.Instance.SendMessage(Strings.ModifierPersonneCommand, new NouveauEntraineurViewModel(_membre.Equipe, _membre.Equipe.Rencontre, _membre as Entraineur));
            }
        }

        private void EntreeSortieTerrain()
        {
            // Disqualified or eliminated players are ignored here even though the command stays
            // enabled. For anyone else, the move toggles based on IsEnJeu.
            if ((_membre is Joueur) && (!_membre.IsDisqualifie) && (!_membre.IsElimine))
            {
                Joueur j = _membre as Joueur;
                if (j.IsEnJeu)
                    j.Equipe.EvtSortieDeTerrain(j);
                else
                    j.Equipe.EvtEntreeSurTerrain(j);
                // After the substitution event, the match's DecChronoOn and EtatChronoON flags are
                // cleared, and UpdateDataList asks the lists to refresh.
                Membre.Equipe.Rencontre.DecChronoOn = false;
                Membre.Equipe.Rencontre.EtatChronoON = false;

                Mediator.Instance.SendMessage(Strings.UpdateDataList, null);
            }
        }

        #region Virtual Functions
        private Boolean CanDelete
        {
            get
            {
                // Deletion is allowed only before the match or during the administrative entry, for
                // a removable member, and while the team's entries are unconfirmed.
                return ((Membre.Equipe.Rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative) ||
                        (Membre.Equipe.Rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch))
                    && (Membre.IsSupprimable)
                    && (!Membre.Equipe.EntreesJeuConfirmees());
            }
        }

        private Boolean CanModify
        {
            // Edits are allowed until the match is Closured.
            get { return !Membre.Equipe.Rencontre.Closured; }
        }

        private Boolean CanEntreeSortieTerrain
        {
            // The on/off-court command is disabled only in the ApresMatch phase.
            get { return Membre.Equipe.Rencontre.PhaseRencontre != TypePhaseRencontre.ApresMatch; }
        }
        #endregion
    }
}
