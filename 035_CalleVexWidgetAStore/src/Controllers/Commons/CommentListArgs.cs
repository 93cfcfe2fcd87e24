/*
 * Event data pairing a CommentList result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class CommentListArgs : DataRequestResultArgs
    {
        public CommentList Result { get; set; }
    }
}
