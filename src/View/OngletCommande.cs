using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Basket2.View
{
    /// <summary>
    /// Propriété attachée d'un onglet : la commande exécutée chaque fois que l'onglet devient
    /// l'onglet sélectionné (les ...TabCommand de BasketWindowsViewModel, qui préparent l'onglet).
    /// </summary>
    public static class OngletCommande
    {
        public static readonly DependencyProperty CommandeProperty =
            DependencyProperty.RegisterAttached("Commande", typeof(ICommand), typeof(OngletCommande), new PropertyMetadata(null, OnCommandeChanged));

        public static ICommand GetCommande(DependencyObject d)
        {
            return (ICommand)d.GetValue(CommandeProperty);
        }

        public static void SetCommande(DependencyObject d, ICommand value)
        {
            d.SetValue(CommandeProperty, value);
        }

        private static void OnCommandeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TabItem onglet = d as TabItem;
            if (onglet != null)
            {
                onglet.RemoveHandler(Selector.SelectedEvent, new RoutedEventHandler(Onglet_Selected));
                onglet.AddHandler(Selector.SelectedEvent, new RoutedEventHandler(Onglet_Selected));
            }
        }

        private static void Onglet_Selected(object sender, RoutedEventArgs e)
        {
            // Selected remonte aussi depuis les éléments des listes contenues dans l'onglet.
            if (e.OriginalSource != sender)
            {
                return;
            }

            ICommand commande = GetCommande((DependencyObject)sender);
            if (commande != null && commande.CanExecute(null))
            {
                commande.Execute(null);
            }
        }
    }
}
