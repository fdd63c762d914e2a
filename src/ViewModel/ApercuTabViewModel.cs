using Basket2.Biblio;
using Basket2.Model;
using Basket2.Properties;
using System;

namespace Basket2.ViewModel
{
    /// <summary>
    /// ApercuTabVM est appelé par l'objet ViewApercu à partir de la valeur de DataContext 
    /// Dans Visual il faut donc associer un ViewModel, ce que je fait
    /// Par binding on peut associé des propriétés et des champs directement 
    /// Pour les champs, même pour Rencontre, le binding ne peut se faire qu'en mode ONE WAY
    /// Pour le modèle, on peut deduire un INotifyPropertyChanged de cette façon en passant
    /// par un ViewModel
    /// </summary>
    class ApercuTabViewModel : ViewModelBase
    {
        /// <summary>
        /// This is the preview tab for a match. Changing the certified chrono flag starts the
        /// statistics PDF in the background.
        /// </summary>
        protected Rencontre _rencontre;
        private Boolean _waitMsgVisible;

        public Boolean WaitMsgVisible
        {
            get { return _waitMsgVisible; }
            set { 
                _waitMsgVisible = value; 
                OnPropertyChanged("WaitMsgVisible"); 
                // GestionChronoOk is re-announced with the wait state so that bindings depending
                // on it re-read it.
                OnPropertyChanged("GestionChronoOk");
            }
        }

        public Boolean GestionChronoOk
        {
            get { return _rencontre.GestionChronoOk; }
        }

        public Boolean GestionChronoCertifieeOk
        {
            get
            {
                return _rencontre.GestionChronoCertifieeOk;
            }
            set
            {
                // Any real change, true or false, is stored and then starts a new PDF generation.
                if (value == _rencontre.GestionChronoCertifieeOk) return;
                _rencontre.GestionChronoCertifieeOk = value;
                try
                {
                    WaitMsgVisible = true;
                    // The export is read on the calling thread and passed as the thread argument.
                    // This catch only sees failures from that read or from starting the thread.
                    var d = _rencontre.ExportFDM;
                    var t = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(this.GenerePDFStats));
                    t.Start(d);
                }
                catch (Exception ex)
                {
                    WaitMsgVisible = false;
                    Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de statistiques : " + ex.Message);
                }
            }
        }

        private void GenerePDFStats(Object data)
        {
            try
            {
                // A non-dataFDM argument arrives here as null.
                var ret = Biblio.PDF.StatsPDF.genere(data as Basket2.Import.Model.dataFDM);
                Mediator.Instance.SendMessage(Strings.PdfStats, ret);
                // This runs on the worker thread, so the WaitMsgVisible and GestionChronoOk
                // notifications are raised from it.
                WaitMsgVisible = false;
            }
            catch (Exception ex)
            {
                WaitMsgVisible = false;
                Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de statistiques : " + ex.Message);
            }
        }

        /// <summary>
        /// constructeur appelé lors de la s2election d'un match précédent
        /// la rencontre est alors déjà terminé
        /// </summary>
        /// <param name="rencontre"></param>
        public ApercuTabViewModel(Rencontre rencontre)
        {
            _rencontre = rencontre;
        }
       
    }
}
