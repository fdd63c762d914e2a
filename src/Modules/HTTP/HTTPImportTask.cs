/*
 * Downloads the import file for a match code over HTTP and parses it into an ImportFile. run
 * starts an asynchronous WebClient download and blocks on the task object's monitor. The
 * downloaded callback sets either _import or _exception under the same lock and pulses, which lets
 * run return the file or throw the stored exception. Download errors are translated into French
 * messages according to the WebException status.
 */
using Basket2.Import;
using Basket2.Modules.Async;
using Basket2.Modules.Configuration;
using System.Net;
using Basket2.Import.Model;
using System.IO;
using System;
using System.Threading;

namespace Basket2.Modules.HTTP
{
    class HTTPImportTask : ASyncTask<ImportFile>
    {

        private ImportFile _import;
        private Exception _exception;
        private string _codeRencontre;

        public HTTPImportTask(string codeRencontre)
        {
            _codeRencontre = codeRencontre;
        }

        /// <summary>
        /// Relays WebClient's download percentage to the task's progress display.
        /// </summary>
        private void progress(object sender, DownloadProgressChangedEventArgs e)
        {
            this.setCurrentActionAndProgress("Téléchargement en cours", e.ProgressPercentage);
        }

        private void downloaded(object sender, DownloadDataCompletedEventArgs e)
        {
            // On the error path, a generic message is set first and replaced only for recognised
            // cases; the pulse then releases run.
            if (e.Error != null)
            {
                setCurrentActionAndProgress("Erreur lors du téléchargement", 100);
                lock (this)
                {
                    this._exception = new Exception("Erreur lors du téléchargement. Veuillez vérifier votre connection et le code que vous avez entré.", e.Error);
                    if (e.Error is WebException)
                    {
                        // A 404 from the server means no match exists for the code. A protocol
                        // error without a response object falls to the switch below, where no case
                        // matches and the generic message stays.
                        if ((e.Error as WebException).Status == WebExceptionStatus.ProtocolError && (e.Error as WebException).Response != null)
                        {
                            if (((e.Error as WebException).Response as HttpWebResponse).StatusCode == HttpStatusCode.NotFound)
                            {
                                this._exception = new Exception("Rencontre inconnue. Vérifiez le code que vous avez entré.", e.Error);
                            }
                        }
                        else
                        {
                            // Connection failures and timeouts get a connectivity message, and a
                            // failed name lookup gets a server-not-found message; other statuses
                            // keep the generic one.
                            switch ((e.Error as WebException).Status)
                            {
                                case WebExceptionStatus.ConnectFailure:
                                case WebExceptionStatus.ConnectionClosed:
                                case WebExceptionStatus.Timeout:
                                    this._exception = new Exception("Impossible de se connecter au serveur. Vérifiez que vous êtes bien connecté à internet.", e.Error);
                                    break;
                                case WebExceptionStatus.NameResolutionFailure:
                                    this._exception = new Exception("Impossible de trouver le serveur. Vérifiez que vous êtes bien connecté à internet.", e.Error);
                                    break;
                            }
                        }
                    }
                    Monitor.Pulse(this);
                }
            }
            else
            {
                setCurrentActionAndProgress("Téléchargement terminé", 100);
                using (MemoryStream b = new MemoryStream(e.Result))
                {
                    try
                    {
                        // Parsing happens before the lock is taken, so a file that ImportFile
                        // rejects is reported as unreadable instead of being stored.
                        ImportFile f = new ImportFile(b);
                        lock (this)
                        {
                            this._import = f;
                            Monitor.Pulse(this);
                        }
                        return;
                    }
                    catch (Exception exc)
                    {
                        lock (this)
                        {
                            this._exception = new Exception("Le fichier téléchargé est illisible.", exc);
                            Monitor.Pulse(this);
                        }
                    }
                }
            }
        }

        public override ImportFile run()
        {
            this.setCurrentActionAndProgress("Connexion au serveur", 0);

            string url;
            // A locally configured URL takes precedence over the one in the imported
            // configuration. Either one is used as a format string whose {0} receives the match
            // code.
            if (!string.IsNullOrEmpty(ConfigLocale.externalGet))
            {
                url = ConfigLocale.externalGet;
            }
            else
            {
                url = Basket2.Import.Model.Configuration.getInstance().external.get;
            }

            WebClient c = new WebClient();
            c.DownloadProgressChanged += new DownloadProgressChangedEventHandler(progress);
            c.DownloadDataCompleted += new DownloadDataCompletedEventHandler(downloaded);
            c.DownloadDataAsync(new Uri(string.Format(url, _codeRencontre)));
            // The condition is tested under the lock before waiting, so a completion that arrived
            // earlier is not missed; the loop re-checks it after each wake-up.
            lock (this)
            {
                while (this._import == null && this._exception == null)
                {
                    Monitor.Wait(this);
                }
            }
            // downloaded sets one of _exception and _import, and the stored exception carries the
            // original error as its inner exception.
            if (this._exception != null)
            {
                throw _exception;
            }
            return _import;
        }
    }
}
