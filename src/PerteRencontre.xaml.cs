/*
 * Closes when the mediator sends NouvellePerteCancel, a message none of the other windows here
 * use, and removes its registration once closed.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour PerteRencontre.xaml
	/// </summary>
	public partial class PerteRencontre : Window
	{
		public PerteRencontre()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.NouvellePerteCancel, new Action<object>(CloseWindow));
			// A fresh delegate over the same method and instance compares equal to the registered
			// one, which is what lets Unregister match it.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.NouvellePerteCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
