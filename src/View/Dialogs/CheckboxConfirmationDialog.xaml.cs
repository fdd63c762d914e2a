using System.Windows;

namespace Basket2.View.Dialogs
{
    /// <summary>
    /// Confirmation Oui/Non où Oui n'est possible qu'une fois la case cochée.
    /// </summary>
    public partial class CheckboxConfirmationDialog : Window
    {
        private CheckboxConfirmationDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Montre la question et rend vrai seulement pour Oui (Non ou fenêtre fermée : faux).
        /// </summary>
        public static bool ShowDialog(string message, string checkboxCaption)
        {
            CheckboxConfirmationDialog dialog = new CheckboxConfirmationDialog();
            dialog.TexteMessage.Text = message;
            dialog.Case.Content = checkboxCaption;
            return dialog.ShowDialog() == true;
        }

        private void Oui_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
