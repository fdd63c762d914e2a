/*
 * A dialog window that closes itself when the mediator sends ChoixJoueurCancel, registering in the
 * constructor and unregistering once the window has closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Basket2.Biblio;
using Basket2.ViewModel;
using Basket2.Properties;

namespace Basket2
{
	public partial class ChoixJoueur : Window
	{
		public ChoixJoueur()
		{
			InitializeComponent();
			
			Mediator.Instance.Register(Strings.ChoixJoueurCancel, new Action<object>(CloseWindow));
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.ChoixJoueurCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			// ChoixMembreEquipes and ChoixPersonne listen on the same message, so only the focused
			// window closes.
			if (IsActive)
			{
				Close();
			}
		}
	}
}
