/*
 * Eight balloon tail positions; BalloonInfoMax, valued 8, counts them.
 */
namespace CalleVex.UI.Controls
{
    public enum BalloonTailInfo
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        LeftTop,
        LeftBottom,
        RightTop,
        RightBottom,
        BalloonInfoMax
    }
}
