/*
 * Window closed through the mediator's RIICancel message, shared with Incident and Reserve; it
 * registers when built and unregisters after closing.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour Reclamation.xaml
	/// </summary>
	public partial class Reclamation : Window
	{
		public Reclamation()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.RIICancel, new Action<object>(CloseWindow));
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.RIICancel, new Action<object>(CloseWindow)); };
		}

		/// <summary>
		/// There is no IsActive check, so this window reacts to RIICancel even when it does not
		/// have focus.
		/// </summary>
		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
