/*
 * Listens for ChoixJoueurCancel through the mediator and closes on it, dropping the registration
 * in the Closed handler.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;

namespace Basket2
{
	public partial class ChoixPersonne : Window
	{
		public ChoixPersonne()
		{
			InitializeComponent();
			
			Mediator.Instance.Register(Strings.ChoixJoueurCancel, new Action<object>(CloseWindow));
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.ChoixJoueurCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			// A cancel sent while another choice window has focus leaves this one open.
			if (IsActive)
			{
				Close();
			}
		}
	}
}
