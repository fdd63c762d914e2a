using System;

namespace Basket2.Model.Exceptions
{
    /// <summary>
    /// Evénement repercuté non cohérent avec l'événement original
    /// </summary>
    internal class EvtRepercuteNonCoherentException : Exception
    {
        /// <summary>
        /// Carries only a message, with no extra data beyond Exception.
        /// </summary>
        public EvtRepercuteNonCoherentException() : base()
        {
        }

        public EvtRepercuteNonCoherentException(string message) : base(message)
        {
        }
    }
}
