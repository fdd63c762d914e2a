/*
 * Shows a window that closes when a cancel message arrives through the Mediator, but only while it
 * is the active window; the handler is unregistered once the window has closed.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System.Windows;
using System.Windows.Controls;

namespace Basket2
{
    public partial class PremierLancement : Window
    {
        public PremierLancement()
        {
            this.InitializeComponent();

            Mediator.Instance.Register(Strings.PremierLancementCancel, CloseWindow);

            this.Closed += (sender, e) => {
                Mediator.Instance.Unregister(Strings.PremierLancementCancel, CloseWindow);
            };
        }

        private void CloseWindow(object param)
        {
            // A message that arrives while another window has focus is ignored, and this window
            // stays open.
            if (this.IsActive)
            {
                this.Close();
            }
        }
    }
}
