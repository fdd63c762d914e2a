using System;

namespace Basket2.Model.Evenements
{
    /// <summary>
    /// Evénement de verrouilage ou dévérouilage de rencontre
    /// </summary>
    [Serializable]
    internal class LockRencontreEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Permet de savoir si c'est un verrouilage
        /// </summary>
        public bool locking
        {
            get;
            private set;
        }

        /// <summary>
        /// Construction du verrouilage ou dévérouilage de rencontre
        /// </summary>
        /// <param name="r"></param>
        /// <param name="locking"></param>
        public LockRencontreEventArgs(Rencontre r, bool locking) : base(r, null)
        {
            this.locking = locking;
        }

        /// <summary>
        /// Description de l'événement
        /// </summary>
        /// <param name="brief">explication détaillée sinon courte</param>
        /// <returns></returns>
        protected override string DescriptionEvt(bool brief)
        {
            // The text is the same whether brief is asked for or not.
            return FormatMsgSelonEtatEvt(locking ? "Vérouillage de la rencontre" : "Dévérouillage de la rencontre");
        }
    }
}
