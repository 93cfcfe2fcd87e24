/*
 * Sealed exception type with default and message constructors, but no inner-exception form.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers
{
   public sealed class AStoreParsingException : Exception
    {
        public AStoreParsingException()
        {
        }

        public AStoreParsingException(String message) : base(message)
        {
        }
    }
}
