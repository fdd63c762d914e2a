using System.Windows;

namespace Basket2.View
{
    internal enum NotificationButton
    {
        OK,
        CANCEL
    }

    /// <summary>
    /// Declared from least to most severe: INFO is 0, ERROR is 2, DANGER is 3.
    /// </summary>
    internal enum NotificationLevel
    {
        INFO,
        WARNING,
        ERROR,
        DANGER
    }
}
