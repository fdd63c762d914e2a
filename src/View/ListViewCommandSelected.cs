using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Basket2.View
{
    /// <summary>
    /// Liste qui exécute sa commande à chaque changement de sélection, avec les
    /// SelectionChangedEventArgs pour paramètre (les SelectionCommand des view models les attendent).
    /// </summary>
    public class ListViewCommandSelected : ListView
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ListViewCommandSelected));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (Command != null && Command.CanExecute(e))
            {
                Command.Execute(e);
            }
        }
    }
}
