/*
 * Plain Exception subclass with only a default constructor and a message constructor.
 */
namespace CalleVex.Widget.CDRip
{
    using System;

    public class RippingException : Exception
    {
        public RippingException() : base() { }
        public RippingException(string message) : base(message) { }
    }
}
