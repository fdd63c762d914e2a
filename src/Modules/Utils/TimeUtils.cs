using System;

namespace Basket2.Modules.Utils
{
    static class TimeUtils
    {
        /// <summary>
        /// Retourne une chaine de caractère décrivant le temps entré en paramètre sous la forme MM:SS (H:MM:SS au-delà d'une heure)
        /// </summary>
        public static string timeSpanToMinSec(this System.TimeSpan time)
        {
            // Hours is the hour component, so whole days are dropped; 1 day 2 hours gives
            // "2:00:00". For example, 3725 s gives "1:02:05" and 65 s gives "1:05".
            if (time.Hours != 0)
            {
                return string.Format("{0}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
            }
            else
            {
                return string.Format("{0}:{1:D2}", time.Minutes, time.Seconds);
            }
        }

        /// <summary>
        /// Retourne une chaine de caractère décrivant l'heure du jour pour la date entré en paramètre sous la forme HHhMM
        /// </summary>
        public static string dateTimeToHour(this System.DateTime date)
        {
            // For example, 9:05 gives "09h05".
            return string.Format("{0:D2}h{1:D2}", date.Hour, date.Minute);
        }
    }
}
