/*
 * Represents a moment either as a wall-clock Heure or as a Chrono inside a Periode, depending on
 * which constructor built it. ToString and the three period tests check Periode for null to tell
 * the two kinds apart.
 */
using System;
namespace Basket2.Model
{
    [Serializable]
    class Temps
    {
        public Temps(DateTime heure)
        {
            Heure = heure;
        }
        public Temps(Periode p, TimeSpan c)
        {
            Periode = p;
            Chrono = c;
        }

        public TimeSpan Chrono { get; private set; }
        public DateTime Heure { get; private set; }
        public Periode Periode { get; private set; }
        public bool IsProlongation
        {
            get
            {
                return Periode != null && Periode.IsProlongation;
            }
        }
        public bool IsPremiereMiTemps
        {
            get
            {
                // Regular periods 1 and 2 form the first half and 3 and 4 the second. Overtime
                // periods belong to neither, and a null Periode makes all three tests false.
                return Periode != null && (!Periode.IsProlongation) &&
                    (Periode.Numero == 1 || Periode.Numero == 2);
            }
        }
        public bool IsDeuxiemeMiTemps
        {
            get
            {
                return Periode != null && (!Periode.IsProlongation) &&
                    (Periode.Numero == 3 || Periode.Numero == 4);
            }
        }
        public override string ToString()
        {
            // Without a period the wall-clock time is shown as hours and minutes, e.g. 9:05 gives
            // "09:05".
            if (Periode != null)
                return Chrono.ToString();
            else
                return string.Format("{0:D2}:{1:D2}", Heure.Hour, Heure.Minute);
        }

    }
}
