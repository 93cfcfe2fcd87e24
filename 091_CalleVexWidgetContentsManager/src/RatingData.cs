/*
 * Holds a single integer rating value.
 */
namespace CalleVex.Widget.ContentsManager
{
    public class RatingData
    {
        //Rating
        public int Rating { get; set; }
    }
}
