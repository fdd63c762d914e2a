/*
 * Base view model for dialogs that pick one member of a team. It exposes the team's members
 * through a collection view sorted by Ordre, tracks the single selected entry and drives
 * validation. Subclasses override Instruction and the validation hook, and may add a filter and
 * seed JoueurSelected in their own constructors, which run after init has built the view. Valider
 * and Cancel both lead to the validation hook, and _modifOk makes a Cancel that follows Valider do
 * nothing.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.View;

namespace Basket2.ViewModel
{
    class ChoixMembreViewModel : EquipeViewModel
    {
        private RelayCommand _validerCommand;
        private MembreEquipeViewModel _joueurSelected;
        private RelayCommand _closeCommand;
        /// <summary>
        /// Set by Valider; once it is true, Cancel no longer runs validation, so closing after
        /// validating does not commit a second time.
        /// </summary>
        protected bool _modifOk;
        private RelayCommand _selectionCommand;

        public ChoixMembreViewModel(Equipe equipe, Rencontre rencontre) : base(equipe, rencontre)
        {
            init();
        }

        private void init()
        {
            // Each instance builds its own view, tagged with the team letter and bound to the
            // inherited Membres collection.
            EquipeJoueursPossibles = new EquipeCollectionViewSource();
            EquipeJoueursPossibles.Equipe = _equipe.LettreEquipe;
            EquipeJoueursPossibles.Source = Membres;

            EquipeJoueursPossibles.SortDescriptions.Add(new System.ComponentModel.SortDescription("Ordre",
                System.ComponentModel.ListSortDirection.Ascending));
        }

        public EquipeCollectionViewSource EquipeJoueursPossibles { get; private set; }

        public virtual string Instruction
        {
            get { return "Veuillez choisir un membre de l'équipe."; }
        }

        public MembreEquipeViewModel JoueurSelected
        {
            get { return _joueurSelected; }
            protected set
            {
                Console.WriteLine(value);
                _joueurSelected = value;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new RelayCommand((param) =>
                    {
                        Cancel();
                    });
                }
                return _closeCommand;
            }
        }
        public ICommand ValiderCommand
        {
            get
            {
                if (_validerCommand == null)
                {
                    _validerCommand = new RelayCommand((param) =>
                    {
                        Valider();
                    }, (param) =>
                    {
                        return CanValider;
                    });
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
                    _selectionCommand =
                        new RelayCommand((param) =>
                        {
                            SelectionChangedEventArgs obj = (SelectionChangedEventArgs)param;
                            SelectionChanged(obj);
                        }
                        );
                }
                return _selectionCommand;
            }
        }

        /// <summary>
        /// Only a change that adds exactly one item updates the selection; a pure deselection keeps
        /// the previous JoueurSelected. Each added item must be a MembreEquipeViewModel or the cast
        /// throws.
        /// </summary>
        public void SelectionChanged(SelectionChangedEventArgs l)
        {
            if (l.AddedItems.Count == 1)
            {
                MembreEquipeViewModel membreVM = null;
                foreach (Object o in l.AddedItems)
                {
                    membreVM = (MembreEquipeViewModel)o;
                }
                JoueurSelected = membreVM;
            }
        }

        public void Valider()
        {
            // The flag is set before the hook runs, so a Cancel raised while or after the dialog
            // closes skips validation.
            _modifOk = true;
            validation();
            Mediator.Instance.SendMessage(Strings.ChoixJoueurCancel, null);
        }

        protected virtual void validation() { }

        public virtual void Cancel()
        {
            // Closing without validating still runs the hook, so by default closing commits the
            // current selection. Subclasses can override Cancel to choose otherwise.
            if (!_modifOk)
            {
                validation();
            }
        }
       
        protected bool CanValider
        {
            // Valider is enabled only once a member is selected.
            get { return JoueurSelected != null; }
        }
    }
}
