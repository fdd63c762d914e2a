/*
 * Builds the match's PDF documents on a background task and loads the resulting entries into the
 * bindable file list. CreatePdfFile shows the wait message and starts an ExportRencontreToPDFTask
 * with onResponse and onError as its callbacks. onResponse wraps each entry in a
 * PdfDocEntryViewModel and hands the new collection to the UI dispatcher, where UpdatePdfFileList
 * makes it the list's source. On failure, only the wait message is cleared and a warning is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Basket2.Biblio;
using Basket2.Biblio.PDF;

using Basket2.Import.Model;

using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Utils;

using Basket2.Modules;
using Basket2.Modules.Utils;
using Basket2.Modules.HTTP;

using Basket2.Properties;
using Basket2.Modules.Async;

namespace Basket2.ViewModel
{
    partial class FinTabViewModel : TabViewModel<ViewModelBase>
    {
        #region Public members

        public void CreatePdfFile()
        {
            // creation du/des fichiers
            WaitMsgVisible = true;
            // Raising "Fin" makes bindings read the match's closed state again when generation
            // starts.
            OnPropertyChanged("Fin");

            ASyncTask<List<PdfDocEntry>> task = new ExportRencontreToPDFTask(_rencontre);
            // The callbacks are registered before start so that a task finishing early still
            // reaches onResponse or onError.
            task.setCallbacks(onResponse, onError);
            task.start();
        }

        private void onResponse(ASyncTask<List<PdfDocEntry>> task, List<PdfDocEntry> response)
        {
            WaitMsgVisible = false;
            UpdateObservableCollection<PdfDocEntryViewModel> newPdfDocsEntryViewModelList = new UpdateObservableCollection<PdfDocEntryViewModel>();

            foreach (PdfDocEntry pdfDocEntry in response)
            {
                // Each entry is copied into a view model that keeps its type, file name and full
                // path, in the order the task returned them.
                newPdfDocsEntryViewModelList.Add(new PdfDocEntryViewModel(pdfDocEntry.DocType, pdfDocEntry.FileName, pdfDocEntry.FullPath));
            }
            
            // Invoke runs UpdatePdfFileList synchronously on the UI thread, because the collection
            // is bound through PdfFileList and the callback is not assumed to run there.
            Application.Current.Dispatcher.Invoke(new Action <UpdateObservableCollection<PdfDocEntryViewModel>>(UpdatePdfFileList), newPdfDocsEntryViewModelList);
        }

        private void UpdatePdfFileList(UpdateObservableCollection<PdfDocEntryViewModel> p_pdfFileList)
        {
            PdfFileList.Source = p_pdfFileList;
            // The flag is set only after Source is replaced, so a reader that sees it true also
            // finds the list in place.
            PdfFileListInitialized = true;
        }

        private void onError(ASyncTask<List<PdfDocEntry>> task, Exception e)
        {
            WaitMsgVisible = false;
            // The existing list and PdfFileListInitialized are left unchanged, and the user only
            // sees the exception's message.
            Mediator.Instance.SendMessage(Strings.WarningMessageBox, e.Message);
        }

        #endregion
    }
}
