using System.Windows;
using System.Windows.Input;

namespace Basket2.View
{
    /// <summary>
    /// Propriété attachée à une fenêtre : sa commande est exécutée quand la fenêtre est fermée,
    /// quelle que soit la façon (bouton, croix, message ...Cancel). Les CloseCommand des view models
    /// des fenêtres de choix et de saisie de personne l'attendent.
    /// </summary>
    public static class CommandeFermeture
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(CommandeFermeture),
                new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetCommand(DependencyObject d)
        {
            return (ICommand)d.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject d, ICommand value)
        {
            d.SetValue(CommandProperty, value);
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Window window = d as Window;
            if (window != null && e.OldValue == null)
            {
                window.Closed += (sender, args) =>
                {
                    ICommand command = GetCommand(window);
                    if (command != null && command.CanExecute(null))
                    {
                        command.Execute(null);
                    }
                };
            }
        }
    }
}
