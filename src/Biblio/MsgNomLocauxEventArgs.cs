using System;

namespace Basket2.Biblio
{
    /// <summary>
    /// Evènement message du pupitre : message "Nom Locaux"
    /// </summary>
    [Serializable]
    public class MsgNomLocauxEventArgs : EventArgs
    {
        public String nom;
        /// <summary>
        /// Constructeur 
        /// </summary>
        public MsgNomLocauxEventArgs(String name)
        {
            nom = name;
        }
    }
}
