using System.Windows;
using Basket2.Import.Model;

namespace Basket2.View
{
    /// <summary>
    /// Montre le règlement de la rencontre : ses informations et ses règles du jeu.
    /// </summary>
    public partial class ReglementView : Window
    {
        public ReglementView(Reglement reglement)
        {
            InitializeComponent();
            DataContext = reglement;
        }
    }
}
