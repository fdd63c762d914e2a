/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using Basket2.ViewModel;

namespace Basket2.View
{
    public partial class AdminEquipe : UserControl
    {
        public AdminEquipe()
        {
            InitializeComponent();
        }
    }
}
