/*
 * Event data pairing a QnA result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class QnADetailArgs : DataRequestResultArgs
    {
        public QnA Result { get; set; }
    }
}
