/*
 * Pushes bound values from the form's text boxes and combo boxes to their binding sources as each
 * control loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace Basket2.View
{
    public partial class InfosReglement : UserControl
    {
        public InfosReglement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The source receives the loaded text even before any user edit.
        /// </summary>
        private void Text_Loaded(object sender, RoutedEventArgs e)
        {
            ((Control)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void Combo_Loaded(object sender, RoutedEventArgs e)
        {
            ((Control)sender).GetBindingExpression(ComboBox.SelectedValueProperty).UpdateSource();
        }
    }
}
