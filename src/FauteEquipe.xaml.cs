/*
 * Window that closes when the RIICancel message is sent through Mediator.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour FauteEquipe.xaml
	/// </summary>
	public partial class FauteEquipe : Window
	{
		public FauteEquipe()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.RIICancel, new Action<object>(CloseWindow));
			// Unregistering on close keeps Mediator from calling Close on this closed window
			// later.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.RIICancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
