/*
 * A window that closes when a SignatureFautesCancel message reaches it through the Mediator, and
 * drops that handler once it is closed.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour SignatureFautes.xaml
	/// </summary>
	public partial class SignatureFautes : Window
	{
		public SignatureFautes()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.SignatureFautesCancel, new Action<object>(CloseWindow));
			// A new delegate over the same method and instance equals the registered one, which
			// lets it be removed.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.SignatureFautesCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
