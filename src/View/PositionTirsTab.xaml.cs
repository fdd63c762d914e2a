using System.Windows.Controls;
using Basket2.Biblio;
using Basket2.Biblio.PDF;

namespace Basket2.View
{
    /// <summary>
    /// Onglet des statistiques détaillées et positions des tirs (StatDetailleeViewModel) : affiche le
    /// PDF reçu par PdfStatsDetaillees ; un message sans chemin vide la visionneuse.
    /// </summary>
    public partial class PositionTirsTab : UserControl
    {
        public PositionTirsTab()
        {
            InitializeComponent();

            PDFControl pdfVisionneuse = new PDFControl();
            Mediator.Instance.Register(Basket2.Properties.Strings.PdfStatsDetaillees, pdfVisionneuse.changePDF);
            this.PDFHost.Child = pdfVisionneuse;
        }
    }
}
