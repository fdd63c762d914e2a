/*
 * Window that closes on the mediator's SignatureReclamationCancel message and drops that
 * registration once it has closed.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour SignatureReclamation.xaml
	/// </summary>
	public partial class SignatureReclamation : Window
	{
		public SignatureReclamation()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.SignatureReclamationCancel, new Action<object>(CloseWindow));
			// Unregistering here, not in CloseWindow, also covers the window being closed by the
			// user instead of by the message.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.SignatureReclamationCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
