/*
 * Creates a new ReserveEventArgs or edits an existing one. The reserve holds a Motif text and a
 * depositor, who is either the Arbitre or a player or coach of one team. Choosing a team builds a
 * nested ChoixPersonneViewModel, exposed as EquipeList, whose callback writes the picked member
 * into _membreSelected; ticking ArbitreDeposant drops that list. Valider first validates the
 * nested list so the pick reaches _membreSelected. It then records either a team reserve or an
 * Arbitre reserve, by EvtORRI for a new one or ModifierEvt on the edited one, and finally sends
 * RIICancel through the Mediator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    class ReserveViewModel : ViewModelBase
    {
        protected readonly Rencontre _rencontre;
        private RelayCommand _validerCommand;
        private RelayCommand _annulerCommand;

        private string _motif;
        private EquipeAB _equipe;
        private bool _arbitreDeposant;
        private ChoixPersonneViewModel _equipeList;
        /// <summary>
        /// Written by the nested list's callback; when editing, it also seeds the list's
        /// preselection.
        /// </summary>
        private MembreEquipe _membreSelected;

        // Par défaut c'est nul, mais existe si on modifie une
        // réserve.
        private readonly ReserveEventArgs _reserve;

        public ReserveViewModel(Rencontre rencontre)
        {
            this._rencontre = rencontre;
        }
        public ReserveViewModel(ReserveEventArgs reserve)
        {
            this._reserve = reserve;
            this._rencontre = reserve.Rencontre;
            this._motif = reserve.Motif;
            // A reserve without a team maps to EquipeAB.None, which CanValider accepts without a
            // member list.
            this._equipe = (reserve.Equipe != null) ? reserve.Equipe.LettreEquipe : EquipeAB.None;
            if (reserve.DeposantOfficiel == TypeFonctionEncadrant.Arbitre)
            {
                this._membreSelected = null;
                this._equipeList = null;
                this._arbitreDeposant = true;
            }
            else
            {
                // Set before populateList so that the rebuilt list preselects the stored depositor
                // instead of its first person.
                this._membreSelected = (MembreEquipe)reserve.Deposant;
                populateList(this._equipe);
                this._arbitreDeposant = false;
            }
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

        public string EquipeANom
        {
            get
            {
                return _rencontre.EquipeA._nom;
            }
        }

        public string EquipeBNom
        {
            get
            {
                return _rencontre.EquipeB._nom;
            }
        }

        public EquipeAB Equipe
        {
            get { return _equipe; }
            set
            {
                if (value == this._equipe)
                    return;
                this._equipe = value;
                // Si le deposant est l'arbitre, on repasse le boolean
                // à False.
                this._arbitreDeposant = false;
                // Because the member is cleared, the list rebuilt just below has no preselection,
                // so its first person becomes selected.
                this._membreSelected = null;
                // Si on change l'équipe, on recréé la liste.
                populateList(this._equipe);
                OnPropertyChanged("Equipe");
            }
        }

        public bool ArbitreDeposant
        {
            get { return _arbitreDeposant; }
            set
            {
                if (value == this._arbitreDeposant)
                    return;
                // Ticking the flag drops the member list, but unticking does not rebuild it; the
                // list comes back only when Equipe changes.
                if (value == true)
                {
                    this.EquipeList = null;
                    this._membreSelected = null;
                }
                this._arbitreDeposant = value;
                OnPropertyChanged("ArbitreDeposant");
            }
        }

        public ChoixPersonneViewModel EquipeList
        {
            get { return _equipeList; }
            set
            {
                if (value == this._equipeList)
                    return;
                this._equipeList = value;
                OnPropertyChanged("EquipeList");
            }
        }

        /// <summary>
        /// Command used for validate the team window
        /// </summary>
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
            Equipe e = _rencontre.getTeam(_equipe);
            if (e != null)
            {
                // Must run before the event is built: it pushes the list's current selection into
                // _membreSelected through the callback, and it also sends ChoixJoueurCancel.
                EquipeList.Valider();
                if (_reserve == null)
                {
                    _rencontre.EvtORRI(new ReserveEventArgs(_rencontre, e, _membreSelected, _motif));
                }
                else
                {
                    _reserve.ModifierEvt(e, _membreSelected, _motif);
                }
            }
            else
            {
                // When no team resolves from _equipe, the reserve is recorded as filed by the
                // Arbitre, whatever ArbitreDeposant holds.
                if (_reserve == null)
                {
                    _rencontre.EvtORRI(new ReserveEventArgs(_rencontre, TypeFonctionEncadrant.Arbitre, _motif));
                }
                else
                {
                    _reserve.ModifierEvt(TypeFonctionEncadrant.Arbitre, _motif);
                }
            }
            Mediator.Instance.SendMessage(Strings.RIICancel, null);
        }

        public void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.RIICancel, null);

        }

        private void populateList(EquipeAB teamLetter)
        {
            Equipe e = _rencontre.getTeam(teamLetter);
            if (e != null)
            {
                // Players come first, then coaches, each in the team's own order.
                List<MembreEquipe> personnes = e.Joueurs.Cast<MembreEquipe>().Concat(
                    e.Entraineurs.Cast<MembreEquipe>()).ToList();
                // autoSelect is true, so if the nested list's CloseCommand runs before validation,
                // its current pick is still written into _membreSelected.
                this.EquipeList = new ChoixPersonneViewModel(_rencontre, personnes, "", 
                    m => { _membreSelected = m; }, true, _membreSelected);
            }
            else
            {
                this.EquipeList = null;
            }
        }

        protected bool CanValider
        {
            get
            {
                if (string.IsNullOrEmpty(Motif))
                {
                    return false;
                }
                // With no team, the reserve needs only the text. With a team, the nested list must
                // exist and hold a selection, so a team chosen with ArbitreDeposant ticked leaves
                // the list null and cannot be validated.
                switch (_equipe)
                {
                    case EquipeAB.None: 
                        return true;
                    case EquipeAB.EquipeA:
                    case EquipeAB.EquipeB:
                        return EquipeList != null && EquipeList.CanValider;
                    default:
                        return true;
                }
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
