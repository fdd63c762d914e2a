/*
 * Window that another part of the program closes by sending the ConfirmationFauteCancel message
 * through Mediator.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour ConfirmationFaute.xaml
	/// </summary>
	public partial class ConfirmationFaute : Window
	{
		public ConfirmationFaute()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.ConfirmationFauteCancel, new Action<object>(CloseWindow));
			// A fresh delegate on the same method equals the registered one, so unregistering on
			// close works.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.ConfirmationFauteCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
