/*
 * Event data pairing a StringResource result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class StringResourceArgs : DataRequestResultArgs
    {
        public StringResource Result { get; set; }
    }
}
