/*
 * Dialog bound to a NouveauEncadrantViewModel. It closes when the Mediator relays
 * NouvellePersonneCancel, removes that handler once closed, and passes a selected
 * LicenciesLicencie to LoadEncadrantFields.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Basket2.Biblio;
using Basket2.ViewModel;
using Basket2.Import.Model;

namespace Basket2.View
{
    public partial class NouveauEncadrant : Window
    {
        public NouveauEncadrant()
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
            this.Close();
        }

        private void OnSelectionChanged(object obj, SelectionChangedEventArgs e)
        {
            // Selection changes that only remove items add nothing and are ignored. The first
            // added item must be a ValueAndText<LicenciesLicencie>, because the cast throws
            // otherwise.
            if (e.AddedItems.Count > 0)
            {
                NouveauEncadrantViewModel nouveauEncadrantMax = (NouveauEncadrantViewModel)this.DataContext;
                LicenciesLicencie newValue = ((Biblio.ValueAndText<LicenciesLicencie>)e.AddedItems[0]).Value;
                nouveauEncadrantMax.LoadEncadrantFields(newValue);
            }
        }
    }
}
