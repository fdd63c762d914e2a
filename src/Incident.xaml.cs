/*
 * Window closed by the mediator's RIICancel message, registered at construction and unregistered
 * when the window closes.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour Incident.xaml
	/// </summary>
	public partial class Incident : Window
	{
		public Incident()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.RIICancel, new Action<object>(CloseWindow));
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.RIICancel, new Action<object>(CloseWindow)); };
		}

		/// <summary>
		/// Closes unconditionally, unlike the choice windows, so RIICancel closes it even when
		/// another window on that message has focus.
		/// </summary>
		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
