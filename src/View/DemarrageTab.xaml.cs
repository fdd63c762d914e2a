using System.Windows.Controls;

namespace Basket2.View
{
    /// <summary>
    /// Onglet de démarrage (DemarrageTabViewModel) : choix de la rencontre, du règlement et de
    /// l'emplacement de la sauvegarde de secours.
    /// </summary>
    public partial class DemarrageTab : UserControl
    {
        public DemarrageTab()
        {
            InitializeComponent();
        }
    }
}
