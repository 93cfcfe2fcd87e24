/*
 * Delegate type for callbacks taking a sender object and a PodCastFeedTask.
 */
using CalleVex.Common.Util;

namespace CalleVex.Widget.PodCast.Common
{
    public delegate void FeedComplete(object obj, PodCastFeedTask args); 
}
