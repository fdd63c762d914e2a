using System.Windows.Controls;
using Basket2.Biblio;
using Basket2.Biblio.PDF;

namespace Basket2.View
{
    /// <summary>
    /// Onglet de la feuille de marque (MarqueTabViewModel) : affiche le PDF reçu par PdfMarques.
    /// </summary>
    public partial class MarqueTab : UserControl
    {
        public MarqueTab()
        {
            InitializeComponent();

            PDFControl pdfVisionneuse = new PDFControl();
            Mediator.Instance.Register(Basket2.Properties.Strings.PdfMarques, pdfVisionneuse.changePDF);
            this.PDFHost.Child = pdfVisionneuse;
        }
    }
}
