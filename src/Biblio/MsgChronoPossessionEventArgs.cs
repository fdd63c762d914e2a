using System;

namespace Basket2.Biblio
{
    /// <summary>
    /// Evènement message du pupitre : états de la possession
    /// </summary>
    [Serializable]
    public class MsgChronoPossessionEventArgs : EventArgs
    {
        public bool actif;
        public int secondes;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="a">Chrono Possession actif ?</param>
        /// <param name="s">Secondes restantes</param>
        public MsgChronoPossessionEventArgs(bool a, int s)
        {
            actif = a;
            secondes = s;
        }
    }
}
