/*
 * Closes itself on the mediator's ChoixJoueurCancel message, the same one ChoixJoueur and
 * ChoixPersonne use, and unregisters after closing.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;

namespace Basket2
{
	public partial class ChoixMembreEquipes : Window
	{
		public ChoixMembreEquipes()
		{
			InitializeComponent();
			
			Mediator.Instance.Register(Strings.ChoixJoueurCancel, new Action<object>(CloseWindow));
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.ChoixJoueurCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			// Without the IsActive check, a single cancel would close every open window listening
			// on that shared message.
			if (IsActive)
			{
				Close();
			}
		}
	}
}
