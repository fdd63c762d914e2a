using System;

namespace Basket2.Model.Exceptions
{
    /// <summary>
    /// Exception sur l'épuisement des temps morts
    /// </summary>
    internal class NbTpsMortEpuiseException : Exception
    {
        /// <summary>
        /// Carries only a message, with no data beyond Exception.
        /// </summary>
        public NbTpsMortEpuiseException() : base()
        {
        }

        public NbTpsMortEpuiseException(string message) : base(message)
        {
        }
    }
}
