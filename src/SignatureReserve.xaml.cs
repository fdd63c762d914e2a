/*
 * Closes when the mediator sends SignatureReserveCancel, registering in the constructor and
 * unregistering from the Closed event.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour SignatureReserve.xaml
	/// </summary>
	public partial class SignatureReserve : Window
	{
		public SignatureReserve()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.SignatureReserveCancel, new Action<object>(CloseWindow));
			// Handling Closed rather than CloseWindow also drops the registration when the user
			// closes the window directly.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.SignatureReserveCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
