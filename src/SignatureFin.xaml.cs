/*
 * A window that closes when a SignatureFinCancel message reaches it through the Mediator, and
 * drops that handler once it is closed.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour SignatureFin.xaml
	/// </summary>
	public partial class SignatureFin : Window
	{
		public SignatureFin()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.SignatureFinCancel, new Action<object>(CloseWindow));
			// Delegate equality goes by method and instance, so this new delegate matches the
			// registered one.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.SignatureFinCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
