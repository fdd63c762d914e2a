/*
 * Window that closes on the mediator's TempsMortCancel message and removes that registration once
 * it has closed.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Basket2
{
	/// <summary>
	/// Logique d'interaction pour TempsMort.xaml
	/// </summary>
	public partial class TempsMort : Window
	{
		public TempsMort()
		{
			InitializeComponent();

			Mediator.Instance.Register(Strings.TempsMortCancel, new Action<object>(CloseWindow));
			// Hooking Closed also removes the registration when the window is closed by the user
			// rather than by the message.
			Closed += (sender, e) => { Mediator.Instance.Unregister(Strings.TempsMortCancel, new Action<object>(CloseWindow)); };
		}

		private void CloseWindow(object param)
		{
			Close();
		}
	}
}
