/*
 * Closes on the mediator's RIICancel message, shared with Incident and Reclamation, and
 * unregisters from it once closed.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour Reserve.xaml
	/// </summary>
	public partial class Reserve : Window
	{
		public Reserve()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.RIICancel, new Action<object>(CloseWindow));
			// Unregistering in Closed rather than in CloseWindow also covers the window being
			// closed by the user.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.RIICancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
