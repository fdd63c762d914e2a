/*
 * Dialog bound to a NouveauEntraineurViewModel. It registers for NouvellePersonneCancel to close
 * itself and unregisters on Closed, so a later cancel no longer reaches it. A record picked from
 * the list is handed to LoadEntraineurFields.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Basket2.ViewModel;
using Basket2.Biblio;
using Basket2.Import.Model;

namespace Basket2.View
{
    public partial class NouveauEntraineur : Window
    {
        public NouveauEntraineur()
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
            // Pure deselections are skipped. Only the first added item is read, and its Value is
            // unwrapped from the ValueAndText<LicenciesLicencie> wrapper.
            if (e.AddedItems.Count > 0)
            {
                NouveauEntraineurViewModel nouveauEntraineurMax = (NouveauEntraineurViewModel)this.DataContext;
                LicenciesLicencie newValue = ((Biblio.ValueAndText<LicenciesLicencie>)e.AddedItems[0]).Value;
                nouveauEntraineurMax.LoadEntraineurFields(newValue);
            }
        }
    }
}
