/*
 * Event data pairing a MemberProfile result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class MemberProfileArgs : DataRequestResultArgs
    {
        public MemberProfile Result { get; set; }
    }
}
