/*
 * Closes this window when the Mediator relays a ConfigurationCancel message, and drops that
 * handler once the window has closed so the Mediator stops calling it.
 */
using Basket2.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Basket2.Biblio;

namespace Basket2
{
    public partial class ConfigurationWindow : Window
    {
        public ConfigurationWindow()
        {
            this.InitializeComponent();

            Mediator.Instance.Register(Basket2.Properties.Strings.ConfigurationCancel, this.CloseWindow);
            this.Closed += (sender, e) =>
            {
                Mediator.Instance.Unregister(Basket2.Properties.Strings.ConfigurationCancel, this.CloseWindow);
            };
        }

        private void CloseWindow(object param)
        {
            // Only the active window reacts, so a cancel sent while another window has focus
            // leaves this one open.
            if (this.IsActive)
            {
                this.Close();
            }
        }
    }
}
