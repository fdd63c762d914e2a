/*
 * Follows the same pattern for the validation window: a Mediator cancel message closes it only
 * while it is active, and the handler is removed on Closed.
 */
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Properties;
using System.Windows;
using System.Windows.Controls;

namespace Basket2
{
	public partial class Validation : Window
	{
        public Validation()
		{
			this.InitializeComponent();

			Mediator.Instance.Register(Strings.NouvelleValidationCancel, CloseWindow);

            this.Closed += (sender, e) => {
                Mediator.Instance.Unregister(Strings.NouvelleValidationCancel, CloseWindow);
            };
		}

        private void CloseWindow(object param)
        {
            // An inactive window ignores the message and stays open.
            if (this.IsActive)
            {
                this.Close();
            }
        }
    }
}
