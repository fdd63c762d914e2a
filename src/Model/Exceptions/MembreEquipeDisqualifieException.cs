using System;

namespace Basket2.Model.Exceptions
{
    /// <summary>
    /// Exeption de type membre d'équipe disqualifie
    /// </summary>
    internal class MembreEquipeDisqualifieException : Exception
    {
        /// <summary>
        /// Carries only a message, with no extra data beyond Exception.
        /// </summary>
        public MembreEquipeDisqualifieException() : base()
        {
        }

        public MembreEquipeDisqualifieException(string message) : base(message)
        {
        }
    }
}
