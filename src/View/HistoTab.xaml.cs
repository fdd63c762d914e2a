using System;
using System.Windows.Controls;
using System.Windows.Threading;
using Basket2.Biblio;

namespace Basket2.View
{
    /// <summary>
    /// Onglet historique (HistoTabViewModel) : liste filtrée des événements, à modifier ou annuler.
    /// </summary>
    public partial class HistoTab : UserControl
    {
        public HistoTab()
        {
            InitializeComponent();

            Mediator.Instance.Register(Basket2.Properties.Strings.DisplayLastAddedItemCommand, this.AfficherDernierEvenement);
        }

        /// <summary>
        /// La liste est triée du plus récent au plus ancien : le dernier événement ajouté est le
        /// premier. Le défilement attend que l'ajout soit passé dans la vue.
        /// </summary>
        private void AfficherDernierEvenement(object param)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if (ListeEvenements.Items.Count > 0)
                {
                    ListeEvenements.ScrollIntoView(ListeEvenements.Items[0]);
                }
            }));
        }
    }
}
