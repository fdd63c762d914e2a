using System;

namespace Basket2.Model.Exceptions
{
    /// <summary>
    /// Exception sur cas de faute non prévu
    /// </summary>
    internal class TypeFauteNonPrevuException : Exception
    {
        /// <summary>
        /// Carries only a message, with no data beyond Exception.
        /// </summary>
        public TypeFauteNonPrevuException() : base()
        {
        }

        public TypeFauteNonPrevuException(string message) : base(message)
        {
        }
    }
}
