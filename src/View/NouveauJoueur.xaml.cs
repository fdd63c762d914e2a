/*
 * Dialog bound to a NouveauJoueurViewModel. It closes on the Mediator's NouvellePersonneCancel
 * message, drops that handler once closed, and loads a chosen LicenciesLicencie through
 * LoadJoueurFields.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Basket2.ViewModel;
using Basket2.Biblio;
using Basket2.Import.Model;

namespace Basket2.View
{
    public partial class NouveauJoueur : Window
    {
        public NouveauJoueur()
        {
            InitializeComponent();

            Mediator.Instance.Register(Basket2.Properties.Strings.NouvellePersonneCancel, this.CloseWindow);
            this.Closed += (sender, e) =>
            {
                Mediator.Instance.Unregister(Basket2.Properties.Strings.NouvellePersonneCancel, this.CloseWindow);
            };
        }

        private void CloseWindow(object param)
        {
            // The match, staff and coach dialogs also listen for this cancel key, so this one
            // closes only while it is the active window.
            if (this.IsActive)
            {
                this.Close();
            }
        }

        private void OnSelectionChanged(object obj, SelectionChangedEventArgs e)
        {
            // Removal-only changes are ignored. Picking a row hands that row's Value to
            // LoadJoueurFields; any other added items are not read.
            if (e.AddedItems.Count > 0)
            {
                NouveauJoueurViewModel nouveauJoueur = (NouveauJoueurViewModel)this.DataContext;
                LicenciesLicencie newValue = ((Biblio.ValueAndText<LicenciesLicencie>)e.AddedItems[0]).Value;
                nouveauJoueur.LoadJoueurFields(newValue);
            }
        }
    }
}
