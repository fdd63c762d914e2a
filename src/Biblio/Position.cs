using System;

namespace Basket2.Biblio
{
    /// <summary>
    /// Point du terrain (position d'un tir ou de sa cible).
    /// </summary>
    [Serializable]
    public class Position
    {
        public int X { get; set; }
        public int Y { get; set; }

        public Position()
        {
        }

        public Position(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
