using System;
using System.Windows;

namespace Basket2.Biblio
{
    /// <summary>
    /// Question posée par MainWindow (YesNoMessageBox, YesNoCancelMessageBox) : l'action reçoit
    /// la réponse. Avec une légende de case à cocher, la boîte de confirmation à case est utilisée.
    /// </summary>
    public class MessageBoxMessage
    {
        public string Message { get; private set; }
        public string CheckboxCaption { get; private set; }
        public Action<bool> Action { get; private set; }
        public MessageBoxButton Button { get; private set; }

        public MessageBoxMessage(string message, Action<bool> action)
            : this(message, null, action, MessageBoxButton.YesNo)
        {
        }

        public MessageBoxMessage(string message, string checkboxCaption, Action<bool> action, MessageBoxButton button = MessageBoxButton.YesNo)
        {
            Message = message;
            CheckboxCaption = checkboxCaption;
            Action = action;
            Button = button;
        }
    }
}
