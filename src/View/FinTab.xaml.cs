using System.Windows.Controls;

namespace Basket2.View
{
    /// <summary>
    /// Onglet de fin de rencontre (FinTabViewModel) : signatures, documents, envoi et impression.
    /// </summary>
    public partial class FinTab : UserControl
    {
        public FinTab()
        {
            InitializeComponent();
        }
    }
}
