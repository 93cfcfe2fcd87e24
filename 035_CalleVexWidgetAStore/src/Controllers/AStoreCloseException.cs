/*
 * Sealed exception type whose constructors only pass their arguments to Exception.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreCloseException : Exception
    {
        public AStoreCloseException()
        {
        }

        public AStoreCloseException(String message) : base(message)
        {
        }

        /// <summary>
        /// Wraps a caught exception as InnerException, so its stack trace is kept.
        /// </summary>
        public AStoreCloseException(String message, Exception inner) : base(message, inner)
        {
        }
    }
}
