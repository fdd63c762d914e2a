/*
 * Event argument carrying one Licencie-derived object, such as a Joueur or an Entraineur, fixed at
 * construction.
 */
using Basket2.Model.Licencies;
using System;

namespace Basket2.Model
{
    [Serializable]
    class LicencieEventArgs<T> : EventArgs where T:Licencie
    {
        public LicencieEventArgs(T newLicencie)
        {
            this.Licencie = newLicencie;
        }

        public T Licencie { get; private set; }
    }
}
