using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Basket2.Biblio.PDF
{
    /// <summary>
    /// Visionneuse PDF d'un onglet : un navigateur qui affiche le fichier dont il reçoit le chemin.
    /// </summary>
    public class PDFControl : UserControl
    {
        private readonly WebBrowser _navigateur;
        private readonly Dispatcher _dispatcher;

        public PDFControl()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            _navigateur = new WebBrowser();
            _navigateur.Dock = DockStyle.Fill;
            Controls.Add(_navigateur);
        }

        /// <summary>
        /// Action des messages Pdf... : param est le chemin du fichier PDF. Un chemin null ou vide
        /// vide la visionneuse. Les messages arrivent des threads de génération, l'affichage est
        /// donc renvoyé au thread de l'interface.
        /// </summary>
        public void changePDF(object param)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(new Action<object>(changePDF), param);
                return;
            }

            string chemin = param as string;
            if (string.IsNullOrEmpty(chemin))
            {
                _navigateur.Navigate("about:blank");
            }
            else
            {
                _navigateur.Navigate(new Uri(Path.GetFullPath(chemin)));
            }
        }
    }
}
