/*
 * Event argument that carries a single BaseEventArgs, set once at construction and read-only
 * afterwards.
 */
using System;

namespace Basket2.Model
{
    [Serializable]
    class EvenementEventArgs : EventArgs
    {
        public EvenementEventArgs(Evenements.BaseEventArgs newEvenement)
        {
            this.NewEvenement = newEvenement;
        }

        public Evenements.BaseEventArgs NewEvenement { get; private set; }
    }
}
