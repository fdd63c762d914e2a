using System.Windows.Controls;

namespace Basket2.View
{
    /// <summary>
    /// Bloc de signature d'un officiel ; son DataContext est un BlocSignatureViewModel.
    /// </summary>
    public partial class BlocSignature : UserControl
    {
        public BlocSignature()
        {
            InitializeComponent();
        }
    }
}
