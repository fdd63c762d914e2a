/*
 * Closes when the mediator sends SignatureIncidentCancel, registering in the constructor and
 * removing the handler on Closed.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour SignatureIncident.xaml
	/// </summary>
	public partial class SignatureIncident : Window
	{
		public SignatureIncident()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.SignatureIncidentCancel, new Action<object>(CloseWindow));
			// Hooking Closed also removes the registration when the window is closed by the user
			// rather than by the message.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.SignatureIncidentCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
