/*
 * Lets the user pick one entry from a list, either a team member (ChoixPersonneViewModel) or a
 * Licencie (ChoixOfficielViewModel), and hands that pick to a callback supplied by the caller.
 * Each class wraps the given models in item view models, marks one as selected, and follows later
 * picks through SelectionCommand, which receives the list control's SelectionChanged arguments.
 * ValiderCommand passes the selection to the callback and sends ChoixJoueurCancel through the
 * Mediator. CloseCommand passes the selection only when autoSelect was requested and no validation
 * came first. The _modifOk flag is the shared state that keeps the callback from firing twice when
 * a validated window is then closed.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using System.Windows.Controls;
using System;

namespace Basket2.ViewModel
{
    class ChoixPersonneViewModel : ViewModelBase
    {
        private readonly Rencontre _rencontre;
        private MembreEquipeViewModel _membreSelected;
        private readonly string _instruction;
        private RelayCommand _validerCommand;
        private RelayCommand _closeCommand;
        /// <summary>
        /// Set by Valider so that a later Cancel, such as the one raised when the window closes,
        /// does not call the callback a second time.
        /// </summary>
        protected bool _modifOk = false;
        /// <summary>
        /// When true, closing without validating still sends the current selection to the callback,
        /// so the caller receives a pick either way.
        /// </summary>
        private bool _autoSelect;
        private RelayCommand _selectionCommand;
        /// <summary>
        /// Receives the chosen model object, not its wrapper; it is invoked from validation, either
        /// by Valider or by Cancel when autoSelect applies.
        /// </summary>
        private Action<MembreEquipe> _choix;

        public ChoixPersonneViewModel(Rencontre rencontre, List<MembreEquipe> personnes, string message, Action<MembreEquipe> choix, bool autoSelect) :
            this(rencontre, personnes, message, choix, autoSelect, null)
        { }

        /// <summary>
        /// Builds one MembreEquipeViewModel per person, in list order, and preselects the entry
        /// equal to membreSelected. When membreSelected is null the first entry is selected
        /// instead, so the list must hold at least one person; an empty list makes Personnes[0]
        /// throw ArgumentOutOfRangeException. If membreSelected is given but absent from the list,
        /// nothing is selected and _membreSelected stays null, so CanValider is false until the
        /// user picks someone.
        /// </summary>
        public ChoixPersonneViewModel(Rencontre rencontre, List<MembreEquipe> personnes, string message, Action<MembreEquipe> choix, bool autoSelect, MembreEquipe membreSelected)
        {
            this._rencontre = rencontre;
            this._choix = choix;
            this._autoSelect = autoSelect;
            Personnes = new List<MembreEquipeViewModel>();
            foreach (MembreEquipe m in personnes)
            {
                MembreEquipeViewModel me = new MembreEquipeViewModel(m);
                if (m == membreSelected)
                {
                    me.IsSelected = true;
                    _membreSelected = me;
                }
                Personnes.Add(me);
            }
            if (membreSelected == null)
            {
                Personnes[0].IsSelected = true;
                _membreSelected = Personnes[0];
            }
            this._instruction = message;
        }

        public List<MembreEquipeViewModel> Personnes
        {
            get;
            private set;
        }

        public string Instruction
        {
            get
            {
                return _instruction;
            }
        }

        public MembreEquipeViewModel MembreSelected
        {
            get
            {
                return _membreSelected;
            }
            private set
            {
                this._membreSelected = value;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new RelayCommand(
                         param => Cancel());
                }
                return _closeCommand;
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

        public ICommand SelectionCommand
        {
            get
            {
                if (_selectionCommand == null)
                {
                    _selectionCommand = new RelayCommand(
                         param =>
                         {
                             // The command parameter must be the SelectionChangedEventArgs of the
                             // bound list; any other object makes this cast throw
                             // InvalidCastException.
                             SelectionChangedEventArgs selectionChanged = (SelectionChangedEventArgs)param;
                             SelectionChanged(selectionChanged);
                         });
                }
                return _selectionCommand;
            }
        }

        public void SelectionChanged(SelectionChangedEventArgs e)
        {
            // Only an event that adds exactly one item changes the selection. Events that merely
            // remove items or add several leave MembreSelected as it was, and the loop just takes
            // the single element of AddedItems.
            if (e.AddedItems.Count == 1)
            {
                MembreEquipeViewModel item = null;
                foreach (object o in e.AddedItems) { item = (MembreEquipeViewModel)o; }
                this.MembreSelected = item;
            }
        }

        public void Valider()
        {
            // Recorded before the callback so that any Cancel that follows, including one raised
            // while the window closes, skips the automatic callback.
            _modifOk = true;
            validation();
            //Annule l'Highlight de la liste des joueurs
            Mediator.Instance.SendMessage(Strings.ChoixJoueurCancel, null);
        }

        public void Cancel()
        {
            // Without a prior validation and with autoSelect set, the current entry (the first one
            // by default) goes to the callback as if confirmed; otherwise closing leaves the
            // caller's state untouched.
            if (!_modifOk && _autoSelect)
            {
                validation();
            }
        }

        /// <summary>
        /// Gates ValiderCommand; the constructor ensures a selection unless a preselected member
        /// was missing from the list.
        /// </summary>
        public bool CanValider
        {
            get
            {
                return MembreSelected != null;
            }
        }

        private void validation()
        {
            _choix(MembreSelected.Membre);
        }
    }

    /// <summary>
    /// Follows the same selection flow as ChoixPersonneViewModel but over Licencie objects, with no
    /// preselection parameter.
    /// </summary>
    class ChoixOfficielViewModel : ViewModelBase
    {
        private readonly Rencontre _rencontre;
        private LicencieViewModel _membreSelected;
        private readonly string _instruction;
        private RelayCommand _validerCommand;
        private RelayCommand _closeCommand;
        protected bool _modifOk = false;
        private bool _autoSelect; 
        private RelayCommand _selectionCommand;
        private Action<Licencie> _choix;

        /// <summary>
        /// Requires a non-empty list, because Personnes[0] is read unconditionally; the first
        /// Licencie stays selected until the user picks another.
        /// </summary>
        public ChoixOfficielViewModel(Rencontre rencontre, List<Licencie> personnes, string message, Action<Licencie> choix, bool autoSelect)
        {
            this._rencontre = rencontre;
            this._choix = choix;
            this._autoSelect = autoSelect;
            Personnes = new List<LicencieViewModel>();
            foreach (Licencie m in personnes) { Personnes.Add(new LicencieViewModel(m)); }
            Personnes[0].IsSelected = true;
            _membreSelected = Personnes[0];
            this._instruction = message;
        }

        public List<LicencieViewModel> Personnes
        {
            get;
            private set;
        }

        public string Instruction
        {
            get
            {
                return _instruction;
            }
        }

        public LicencieViewModel MembreSelected
        {
            get
            {
                return _membreSelected;
            }
            private set
            {
                this._membreSelected = value;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new RelayCommand(
                         param => Cancel());
                }
                return _closeCommand;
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

        public ICommand SelectionCommand
        {
            get
            {
                if (_selectionCommand == null)
                {
                    _selectionCommand = new RelayCommand(
                         param =>
                         {
                             SelectionChangedEventArgs selectionChanged = (SelectionChangedEventArgs) param;
                             SelectionChanged(selectionChanged);
                         });
                }
                return _selectionCommand;
            }
        }

        public void SelectionChanged(SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 1)
            {
                LicencieViewModel item = null;
                foreach (object o in e.AddedItems) { item = (LicencieViewModel)o; }
                this.MembreSelected = item;
            }
        }

        public void Valider()
        {
            _modifOk = true;
            validation();
            //Annule l'Highlight de la liste des joueurs
            Mediator.Instance.SendMessage(Strings.ChoixJoueurCancel, null);
        }

        public void Cancel()
        {
            // Mirrors the member chooser: an unvalidated close with autoSelect set still delivers
            // the current Licencie.
            if (!_modifOk && _autoSelect)
            {
                validation();
            }
        }

        public bool CanValider
        {
            get
            {
                return MembreSelected != null;
            }
        }

        private void validation()
        {
            _choix(MembreSelected.Licenci);
        }
    }




}
