/*
 * Event data pairing a QuestionList result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class QuestionListArgs : DataRequestResultArgs
    {
        public QuestionList Result { get; set; }
    }
}
