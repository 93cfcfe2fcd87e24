/*
 * Defines three sealed exception types for the store plugin, one each for close, session and
 * parsing failures; each only passes its message, and for the close type an inner exception, to
 * Exception.
 */
using System;

namespace Kies.Plugin.AStore.Controllers
{
	public sealed class AStoreCloseException : Exception
	{
        public AStoreCloseException()
        { }
        public AStoreCloseException(string message) : base(message)
        { }
        public AStoreCloseException(string message, Exception inner) : base(message, inner)
        { }
	}
    public sealed class AStoreSessionException : Exception
    {
        public AStoreSessionException()
        { }
        public AStoreSessionException(string message) : base(message)
        { }
    }
    public sealed class AStoreParsingException : Exception
    {
        public AStoreParsingException()
        { }
        public AStoreParsingException(string message) : base(message)
        { }
    }
}
