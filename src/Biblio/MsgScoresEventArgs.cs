using System;

namespace Basket2.Biblio
{
    /// <summary>
    /// Evènement message du pupitre : scores d'un côté
    /// </summary>
    [Serializable]
    public class MsgScoresEventArgs : EventArgs
    {
        public int locaux;
        public int visiteurs;
        /// <summary>
        /// Constructeur 
        /// </summary>
        /// <param name="sl">Scores Locaux</param>
        /// <param name="sv">Scores Visiteurs</param>
        public MsgScoresEventArgs(int sl, int sv)
        {
            locaux = sl;
            visiteurs = sv;
        }
    }
}
