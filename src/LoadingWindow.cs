/*
 * Shows a modal loading window whose closing works from two sides. A cancel message sent through
 * the Mediator closes the window on the UI thread. Any close, whatever its cause, calls
 * CancelAction on the loading view model. The message handler is registered in the constructor and
 * removed once the window has closed.
 */
using Basket2.Biblio;
using Basket2.Properties;
using Basket2.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Basket2
{
    public partial class LoadingWindow : Window
    {
        public LoadingWindow()
        {
            this.InitializeComponent();

            Mediator.Instance.Register(Strings.LoadingWindowCancel, CloseWindow);

            // Unregistering on Closed stops the Mediator from calling into a window that no longer
            // exists.
            this.Closed += (sender, e) => {
                Mediator.Instance.Unregister(Strings.LoadingWindowCancel, CloseWindow);
            };
        }

        private void CloseWindow(object param)
        {
            // BeginInvoke queues the close on the window's dispatcher, so the cancel message may
            // be sent from a thread other than the UI thread; the close then goes through
            // Window_Closing.
            this.Dispatcher.BeginInvoke((new Action(() => { this.Close(); })));
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Exact type comparison rather than is: only LoadingWindowViewModel<ImportFile> and
            // LoadingWindowViewModel<object> get CancelAction, and any other DataContext type
            // cancels nothing on close.
            if (this.DataContext.GetType() == typeof(LoadingWindowViewModel<Import.ImportFile>))
            {
                ((LoadingWindowViewModel<Import.ImportFile>)this.DataContext).CancelAction();
            }
            else if (this.DataContext.GetType() == typeof(LoadingWindowViewModel<object>))
            {
                ((LoadingWindowViewModel<object>)this.DataContext).CancelAction();
            }
        }
    }
}
