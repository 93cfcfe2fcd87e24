/*
 * Sealed exception type offering only default and message constructors, no inner-exception
 * overload.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreSessionException : Exception
    {
        public AStoreSessionException()
        {
        }

        public AStoreSessionException(String message) : base(message)
        {
        }
    }
}
