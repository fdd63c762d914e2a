using System;

namespace Basket2.Model.Exceptions
{
    /// <summary>
    /// Fait par défaut de prévoir le type d'évènement au niveau d'un Switch par exemple
    /// </summary>
    internal class TypeEvtNonPrevuException : Exception
    {
        /// <summary>
        /// Carries only a message, with no extra data beyond Exception.
        /// </summary>
        public TypeEvtNonPrevuException() : base()
        {
        }

        public TypeEvtNonPrevuException(string message) : base(message)
        {
        }
    }
}
