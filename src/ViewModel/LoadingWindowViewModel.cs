/*
 * Drives a progress window for an ASyncTask<T>. The constructor registers the view model's own
 * onResponse, onError and onProgress handlers on the task. Progress reports update Status and
 * Progress, and completion or failure first sends LoadingWindowCancel to close the window before
 * forwarding to the optional caller callbacks. The button starts as "Annuler" and becomes
 * "Terminer" at 100 percent. The Cancel command only sends the close message, while CancelAction
 * is what calls cancel on the task.
 */
using Basket2.Biblio;
using Basket2.Modules.Async;
using Basket2.Properties;
using Basket2.ViewModel;
using System;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    class LoadingWindowViewModel<T> : ViewModelBase

    {
        ASyncTask<T> _task;
        RelayCommand _cancelCommand;
        private string m_title;
        private int m_progress;
        private string m_status;
        private string m_buttonContent;
        private Action<ASyncTask<T>, Exception> _onError;
        private Action<ASyncTask<T>, T> _onResponse;

        public LoadingWindowViewModel(string title, string status,
            ASyncTask<T> task,
            Action<ASyncTask<T>, Exception> cbonError,
            Action<ASyncTask<T>, T> cbonResponse)
        {
            this.Title = title;
            this.Status = status;
            this.ButtonContent = "Annuler";
            this.Progress = 0;

            this._onError = cbonError;
            this._onResponse = cbonResponse;

            this._task = task;

            // Registered last, after the caller callbacks are stored, so the forwarding handlers
            // find them in place.
            _task.setCallbacks(onResponse, onError, onProgress);
        }

        public string Title
        {
            get { return m_title; }
            // The setter is private, so the title is set once here, run through
            // Utils.RemoveDiacritics and then upper-cased.
            private set { m_title = Utils.RemoveDiacritics(value).ToUpper(); }

        }
        public int Progress
        {
            get { return m_progress; }
            set
            {
                // Unchanged values and values outside 0 to 100 are ignored without notice. For
                // example, 150 leaves the previous value and the button text as they were.
                if ((m_progress != value)
                        && (value >= 0)
                        && (value <= 100))
                {
                    m_progress = value;
                    OnPropertyChanged("Progress");
                    if (m_progress == 100)
                    {
                        ButtonContent = "Terminer";
                    }
                }
            }
        }
        public string Status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                OnPropertyChanged("Status");
            }
        }

        public string ButtonContent
        {
            get { return m_buttonContent; }
            set
            {
                m_buttonContent = value;
                OnPropertyChanged("ButtonContent");
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new RelayCommand(param => this.Cancel(), param => true);

                return _cancelCommand;
            }
        }

        private void Cancel()
        {
            Mediator.Instance.SendMessage(Strings.LoadingWindowCancel, null);
        }

        public void CancelAction()
        {
            _task.cancel();
        }

        public void onResponse(ASyncTask<T> task, T response)
        {
            Mediator.Instance.SendMessage(Strings.LoadingWindowCancel, null);

            if (_onResponse != null)
            {
                _onResponse(task, response);
            }
        }
        public void onError(ASyncTask<T> task, Exception e)
        {
            Mediator.Instance.SendMessage(Strings.LoadingWindowCancel, null);
            // Errors are shown to the user as a warning with the exception's message before the
            // caller's callback runs.
            Mediator.Instance.SendMessage(Strings.WarningMessageBox, e.Message);
            if (_onError != null)
            {
                _onError(task, e);
            }
        }
        public void onProgress(ASyncTask<T> task, int progress, string status)
        {
            // Status is set before Progress so the text is already current when reaching 100
            // switches the button to "Terminer".
            this.Status = status;
            this.Progress = progress;
        }

    }

}
