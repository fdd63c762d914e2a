/*
 * User control code-behind whose constructor only loads its XAML markup; it holds no state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Basket2.Biblio;
using Basket2.ViewModel;

namespace Basket2.View
{
    public partial class AdminGeneral : UserControl
    {
        public AdminGeneral()
        {
            InitializeComponent();
        }
    }
}
