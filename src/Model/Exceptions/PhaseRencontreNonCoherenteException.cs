using System;

namespace Basket2.Model.Exceptions
{
    /// <summary>
    /// Exception sur la cohérence des phases par rapport au nombre de points de la rencontre
    /// </summary>
    internal class PhaseRencontreNonCoherenteException : Exception
    {
        /// <summary>
        /// Carries only an optional message, with no extra data beyond Exception.
        /// </summary>
        public PhaseRencontreNonCoherenteException() : base()
        {
        }

        public PhaseRencontreNonCoherenteException(string message) : base(message)
        {
        }
    }
}
