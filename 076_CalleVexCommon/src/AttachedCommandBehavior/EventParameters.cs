/*
 * Bundles the sender and the arguments of a raised event into one object; only code in the same
 * assembly can construct it.
 */
namespace CalleVex.Common.AttachedCommandBehavior
{
    using System;
    using System.Windows;

    public class EventParameters
    {
        public object Sender { get; set; }
        public EventArgs EventArgs { get; set; }

        internal EventParameters( Object sender, EventArgs e )
        {
            Sender = sender;
            EventArgs = e;
        }
    }
}
