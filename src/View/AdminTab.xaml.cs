/*
 * Opens modal editing dialogs on request from the Mediator: the constructor registers one handler
 * for creating a record and one for modifying it. Each handler picks the dialog from the runtime
 * type of the message parameter, sets that view model as the dialog's DataContext, makes the
 * window holding this control its owner and shows it modally.
 */
using System.Windows;
using System.Windows.Controls;
using Basket2.Biblio;
using Basket2.Properties;
using Basket2.ViewModel;

namespace Basket2.View
{
    public partial class AdminTab : UserControl
    {
        public AdminTab()
        {
            InitializeComponent();

            Mediator.Instance.Register(Basket2.Properties.Strings.NouvellePersonneCommand, this.ShowNouvellePersonne);
            Mediator.Instance.Register(Basket2.Properties.Strings.ModifierPersonneCommand, this.ShowModifierPersonne);
        }

        private void ShowNouvellePersonne(object param)
        {
            Window win = null;
            // Type tests run in order and the first match wins; e.g. a MatchViewModel fails four
            // checks and then opens NouveauMatch. A null or unrecognised parameter leaves win
            // null, so no dialog appears.
            if (param is NouveauJoueurViewModel)
            {
                win = new NouveauJoueur();
                ((NouveauJoueur)win).DataContext = (NouveauJoueurViewModel)param;
            }
            else if (param is ChoixPersonneViewModel)
            {
                win = new ChoixPersonne();
                ((ChoixPersonne)win).DataContext = (ChoixPersonneViewModel)param;
            }
            else if (param is NouveauEntraineurViewModel)
            {
                win = new NouveauEntraineur();
                ((NouveauEntraineur)win).DataContext = (NouveauEntraineurViewModel)param;
            }
            else if (param is NouveauEncadrantViewModel)
            {
                win = new NouveauEncadrant();
                ((NouveauEncadrant)win).DataContext = (NouveauEncadrantViewModel)param;
            }
            else if (param is MatchViewModel)
            {
                win = new NouveauMatch();
                ((NouveauMatch)win).DataContext = (MatchViewModel)param;
            }

            if (win != null)
            {
                // Window.GetWindow finds the window hosting this control; an owned dialog stays
                // above that window.
                win.Owner = Window.GetWindow(this);
                // ShowDialog blocks here until the dialog closes.
                win.ShowDialog();
            }
        }

        /// <summary>
        /// Uses the same dispatch as ShowNouvellePersonne but has no ChoixPersonneViewModel case,
        /// so that type opens no dialog when sent for modification.
        /// </summary>
        private void ShowModifierPersonne(object param)
        {
            Window win = null;
            if (param is NouveauJoueurViewModel)
            {
                win = new NouveauJoueur();
                ((NouveauJoueur)win).DataContext = (NouveauJoueurViewModel)param;
            }
            else if (param is NouveauEntraineurViewModel)
            {
                win = new NouveauEntraineur();
                ((NouveauEntraineur)win).DataContext = (NouveauEntraineurViewModel)param;
            }
            else if (param is NouveauEncadrantViewModel)
            {
                win = new NouveauEncadrant();
                ((NouveauEncadrant)win).DataContext = (NouveauEncadrantViewModel)param;
            }
            else if (param is MatchViewModel)
            {
                win = new NouveauMatch();
                ((NouveauMatch)win).DataContext = (MatchViewModel)param;
            }

            if (win != null)
            {
                win.Owner = Window.GetWindow(this);
                win.ShowDialog();
            }
        }
    }
}
