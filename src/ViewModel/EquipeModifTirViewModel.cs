/*
 * Shows one team's players in a list for editing a shot and reports each pick to a listener. The
 * constructor builds a view over the inherited Membres, sorted by Ordre and filtered to Joueur
 * members, and preselects its current item. Selecting a row stores a new MembreEquipeViewModel
 * wrapping that player. It then raises MembreSelectedChanged with the row and the team, which
 * ModifierTirViewModel uses to clear the other team's list through DeselectionnerMembre.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.View;

namespace Basket2.ViewModel
{
    class EquipeModifTirViewModel : EquipeViewModel
    {
        private MembreEquipeViewModel _joueurSelected;
        private RelayCommand _selectionCommand;

        /// <summary>
        /// A public delegate field rather than an event. SelectionChanged calls Invoke on it
        /// directly, so a handler must be attached before the first selection or the call throws.
        /// </summary>
        public EventHandler<MembreSelectedEventArgs> MembreSelectedChanged;

        public EquipeModifTirViewModel(Equipe equipe, Rencontre rencontre) : base(equipe, rencontre)
        {
            JoueursPossibles = new EquipeCollectionViewSource();
            JoueursPossibles.Equipe = Equipe;
            JoueursPossibles.Source = Membres;

            JoueursPossibles.SortDescriptions.Add(new SortDescription("Ordre", ListSortDirection.Ascending));
            JoueursPossibles.Filter += EquipeJoueur_Filter;

            // Preselects and flags the view's current player, if any; an empty team leaves
            // JoueurSelected null.
            JoueurSelected = JoueursPossibles.View.CurrentItem as MembreEquipeViewModel;
            if (JoueurSelected != null)
            {
                JoueurSelected.IsSelected = true;
            }
        }

        /// <summary>
        /// Coaches and other non-Joueur members are rejected. Items that are not a
        /// MembreEquipeViewModel keep the incoming Accepted value.
        /// </summary>
        private void EquipeJoueur_Filter(object sender, FilterEventArgs e)
        {
            MembreEquipeViewModel view = e.Item as MembreEquipeViewModel;
            if (view != null)
            {
                Joueur j = view.Membre as Joueur;
                if (j != null)
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        public EquipeCollectionViewSource JoueursPossibles { get; private set; }


        public MembreEquipeViewModel JoueurSelected
        {
            get { return _joueurSelected; }
            private set { _joueurSelected = value; }
        }

        public ICommand SelectionCommand
        {
            get
            {
                if (_selectionCommand == null)
                {
                    _selectionCommand = new RelayCommand((param) =>
                    {
                        SelectionChangedEventArgs obj = (SelectionChangedEventArgs) param;
                        SelectionChanged(obj);
                    });
                }
                return _selectionCommand;
            }
        }

        private bool ControleSelection(JoueurViewModel jVM, Action<bool> action)
        {
            bool retour = false;
            if (jVM == null)
            {
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Aucun joueur n'a été sélectionné.");
                DeselectionnerMembre();
                return retour;
            }
            if (jVM.Joueur.IsElimine)
            {
                if (jVM.Joueur.IsDisqualifie)
                {
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                        new MessageBoxMessage("Le joueur sélectionné a été disqualifié.\nVoulez vous continuer ?",
                            action));
                }
                else
                {
                    Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                        new MessageBoxMessage("Le joueur sélectionné a été éliminé.\nVoulez vous continuer ?", action));
                }
            }
            else if (!jVM.Joueur.IsEnJeu)
            {
                Mediator.Instance.SendMessage(Strings.YesNoMessageBox,
                    new MessageBoxMessage("Le joueur sélectionné est remplaçant.\nVoulez vous continuer ?",
                        action));
            }
            else
            {
                retour = true;
            }
            return retour;
        }

        public void SelectionChanged(SelectionChangedEventArgs l)
        {
            // Reacts only to a change that adds exactly one row; deselections are ignored here.
            if (l.AddedItems.Count == 1)
            {
                MembreEquipeViewModel membreVM = null;
                foreach (Object o in l.AddedItems)
                {
                    membreVM = (MembreEquipeViewModel)o;
                }
                if (membreVM.Membre is Joueur)
                {
                    Joueur j = (Joueur)membreVM.Membre;
                    Console.WriteLine(j.PrenomNOM);
                    // JoueurSelected becomes a new wrapper built from the player, rather than the
                    // row object from the list.
                    JoueurSelected = new MembreEquipeViewModel(j);
                    JoueurSelected.IsSelected = true;
                }

                // Raised even when the row is not a Joueur, in which case JoueurSelected keeps its
                // earlier value. The listener receives the row itself and this list's team.
                MembreSelectedChanged.Invoke(this, new MembreSelectedEventArgs(membreVM, Equipe));
            }
        }

        /// <summary>
        /// Clears the local selection if there is one, then always broadcasts UnselectMembre with
        /// this list's team, even when nothing was selected.
        /// </summary>
        public void DeselectionnerMembre()
        {
            if (JoueurSelected != null)
            {
                JoueurSelected.IsSelected = false;
                JoueurSelected = null;
            }
            Mediator.Instance.SendMessage(Strings.UnselectMembre, Equipe);
        }
    }
}
