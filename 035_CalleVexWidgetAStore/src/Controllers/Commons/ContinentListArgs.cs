/*
 * Sealed event data pairing a ContinentList result with inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public sealed class ContinentListArgs : DataRequestResultArgs
    {
        public ContinentList Result { get; set; }
    }
}
