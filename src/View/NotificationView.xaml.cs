using System.Windows;
using System.Windows.Controls;

namespace Basket2.View
{
    internal enum NotificationButton
    {
        OK,
        CANCEL
    }

    /// <summary>
    /// Declared from least to most severe: INFO is 0, ERROR is 2, DANGER is 3.
    /// </summary>
    internal enum NotificationLevel
    {
        INFO,
        WARNING,
        ERROR,
        DANGER
    }

    /// <summary>
    /// Bandeau qui affiche la Notification de son DataContext ; caché quand il n'y en a pas ou
    /// quand on clique sur son bouton.
    /// </summary>
    public partial class NotificationView : UserControl
    {
        public NotificationView()
        {
            InitializeComponent();
            Visibility = Visibility.Collapsed;
            DataContextChanged += (s, e) => { Visibility = (e.NewValue is Notification) ? Visibility.Visible : Visibility.Collapsed; };
        }

        private void Bouton_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
