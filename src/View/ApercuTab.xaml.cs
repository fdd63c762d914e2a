/*
 * Creates a PDF viewer control, places it in PDFHost and registers its changePDF method with the
 * Mediator, so PdfStats messages are passed to that viewer.
 */
using System.Windows;
using System.Windows.Controls;
using Basket2.Biblio;
using Basket2.Biblio.PDF;
using Basket2.Properties;

namespace Basket2.View
{
    public partial class ApercuTab : UserControl
    {
        public ApercuTab()
        {
            InitializeComponent();

            PDFControl pdfVisionneuse = new PDFControl();
            Mediator.Instance.Register(Basket2.Properties.Strings.PdfStats, pdfVisionneuse.changePDF);
            this.PDFHost.Child = pdfVisionneuse;
        }
    }
}
