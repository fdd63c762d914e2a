/*
 * Match dialog that closes on the NouvellePersonneCancel message and guards its own closing. While
 * the MatchViewModel reports CanFermer false, the user must confirm the close with a Yes/No
 * warning. Confirming also sends NouvelleRencontreCommand through the Mediator.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Basket2.Biblio;
using Basket2.ViewModel;
using System.ComponentModel;

namespace Basket2.View
{
    public partial class NouveauMatch : Window
    {
        public NouveauMatch()
        {
            InitializeComponent();

            Mediator.Instance.Register(Basket2.Properties.Strings.NouvellePersonneCancel, this.CloseWindow);
            this.Closed += (sender, e) =>
            {
                Mediator.Instance.Unregister(Basket2.Properties.Strings.NouvellePersonneCancel, this.CloseWindow);
            };
        }

        /// <summary>
        /// Unlike NouveauJoueur, this closes without checking IsActive.
        /// </summary>
        private void CloseWindow(object param)
        {
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // When CanFermer is true the window closes without a prompt. The DataContext is
            // expected to be a MatchViewModel here.
            if (!(this.DataContext as MatchViewModel).CanFermer)
            {
                string messageText = "Voulez vous annuler cette rencontre et revenir sur l'onglet de démarrage ?";
                const string caption = "Avertissement";
                var buttons = MessageBoxButton.YesNo;
                const MessageBoxImage icon = MessageBoxImage.Warning;

                var livValidationMsgBoxResult = MessageBox.Show(messageText, caption, buttons, icon);

                // Cancel the closing of the form if clicked no
                e.Cancel = (livValidationMsgBoxResult == MessageBoxResult.No);

                // Revenir sur l'onglet de démarrage
                if (livValidationMsgBoxResult == MessageBoxResult.Yes)
                {
                    // Sent while the close is still in progress, with a null parameter.
                    Mediator.Instance.SendMessage(Basket2.Properties.Strings.NouvelleRencontreCommand, null);
                }
            }
        }
    }
}
