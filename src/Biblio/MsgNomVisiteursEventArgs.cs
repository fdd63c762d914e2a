using System;

namespace Basket2.Biblio
{
    /// <summary>
    /// Evènement message du pupitre : message "Nom Visiteurs"
    /// </summary>
    [Serializable]
    public class MsgNomVisiteursEventArgs : EventArgs
    {
        public String nom;
        /// <summary>
        /// Constructeur 
        /// </summary>
        public MsgNomVisiteursEventArgs(String name)
        {
            nom = name;
        }
    }
}
