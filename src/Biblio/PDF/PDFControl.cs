using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Threading;
using Basket2.Modules.Utils;
using Microsoft.Web.WebView2.WinForms;

namespace Basket2.Biblio.PDF
{
    /// <summary>
    /// Visionneuse PDF d'un onglet : un WebView2 (moteur Edge, qui affiche lui-même les PDF) sur le
    /// fichier dont il reçoit le chemin.
    /// </summary>
    public class PDFControl : UserControl
    {
        private readonly WebView2 _navigateur;
        private readonly Dispatcher _dispatcher;

        public PDFControl()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            _navigateur = new WebView2();
            // Le dossier de données par défaut est à côté du programme, qui n'y écrit pas toujours.
            _navigateur.CreationProperties = new CoreWebView2CreationProperties { UserDataFolder = Path.Combine(Path.GetTempPath(), "Basket2.WebView2") };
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
                _navigateur.Source = new Uri("about:blank");
            }
            else
            {
                _navigateur.Source = new Uri(Files.AvecExtensionPdf(Path.GetFullPath(chemin)));
            }
        }
    }
}
