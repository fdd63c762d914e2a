/*
 * Immutable notification record: its properties are set only by the three-argument constructor,
 * and the shorter constructors chain into it, filling in INFO for the level and OK for the button.
 */
namespace Basket2.View
{
    /// <summary>
    /// Message affiché dans le bandeau de notification de l'onglet de jeu.
    /// </summary>
    internal class Notification
    {
        public NotificationLevel Level { get; private set; }
        public string Message { get; private set; }
        public NotificationButton Button { get; private set; }

        public Notification(string message)
            : this(NotificationLevel.INFO, message)
        {
        }

        public Notification(NotificationLevel level, string message)
            : this(level, message, NotificationButton.OK)
        {
        }

        /// <summary>
        /// Stores the arguments exactly as given, without checking the message.
        /// </summary>
        public Notification(NotificationLevel level, string message, NotificationButton button)
        {
            Level = level;
            Message = message;
            Button = button;
        }
    }
}
