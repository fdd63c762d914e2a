using System;

namespace Basket2.Biblio
{
    /// <summary>
    /// Evènement message du pupitre : message après une action d'un joueur
    /// </summary>
    [Serializable]
    public class MsgFautesEventArgs : EventArgs
    {
        public int locaux;
        public int visiteurs;

        /// <summary>
        /// Constructeur 
        /// </summary>
        /// <param name="fl">Fautes Locaux</param>
        /// <param name="fv">Fautes Visiteurs</param>
        public MsgFautesEventArgs(int fl, int fv)
        {
            locaux = fl;
            visiteurs = fv;
        }
    }
}
