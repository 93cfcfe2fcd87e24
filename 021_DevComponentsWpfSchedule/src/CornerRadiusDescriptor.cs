/*
 * Splits each corner of a CornerRadius into two values, one per side meeting at that corner,
 * adjusted by half of that side's border thickness. The first word of each field names the side
 * whose half-border adjusts it, so LeftTop and TopLeft both come from radius.TopLeft but use the
 * left and top borders.
 */
using System.Windows;

namespace DevComponents.WpfSchedule
{
    internal struct CornerRadiusDescriptor
    {
        internal double
            LeftTop,
            TopLeft,
            TopRight,
            RightTop,
            RightBottom,
            BottomRight,
            BottomLeft,
            LeftBottom;

        internal CornerRadiusDescriptor(CornerRadius radius, Thickness borders, bool outer)
        {
            double halfLeft = 0.5 * borders.Left;
            double halfTop = 0.5 * borders.Top;
            double halfRight = 0.5 * borders.Right;
            double halfBottom = 0.5 * borders.Bottom;

            // Outer values grow by the half-border, but a corner DrawingHelpers.IsZero reports as
            // zero stays exactly zero so it stays square; radius 4, left border 2 and top border 6
            // give LeftTop 5 and TopLeft 7.
            if (outer)
            {
                if (DrawingHelpers.IsZero(radius.TopLeft))
                    LeftTop = TopLeft = 0.0;
                else
                {
                    LeftTop = radius.TopLeft + halfLeft;
                    TopLeft = radius.TopLeft + halfTop;
                }

                if (DrawingHelpers.IsZero(radius.TopRight))
                    TopRight = RightTop = 0.0;
                else
                {
                    TopRight = radius.TopRight + halfTop;
                    RightTop = radius.TopRight + halfRight;
                }

                if (DrawingHelpers.IsZero(radius.BottomRight))
                    RightBottom = BottomRight = 0.0;
                else
                {
                    RightBottom = radius.BottomRight + halfRight;
                    BottomRight = radius.BottomRight + halfBottom;
                }

                if (DrawingHelpers.IsZero(radius.BottomLeft))
                    BottomLeft = LeftBottom = 0;
                else
                {
                    BottomLeft = radius.BottomLeft + halfBottom;
                    LeftBottom = radius.BottomLeft + halfLeft;
                }
            }
            else
            {
                // Inner values shrink by the half-border and are floored at zero: the same numbers
                // give LeftTop 3 and TopLeft 1, while radius 2 with top border 6 gives max(0, 2 -
                // 3) = 0.
                LeftTop = System.Math.Max(0, radius.TopLeft - halfLeft);
                TopLeft = System.Math.Max(0, radius.TopLeft - halfTop);
                TopRight = System.Math.Max(0, radius.TopRight - halfTop);
                RightTop = System.Math.Max(0, radius.TopRight - halfRight);
                RightBottom = System.Math.Max(0, radius.BottomRight - halfRight);
                BottomRight = System.Math.Max(0, radius.BottomRight - halfBottom);
                BottomLeft = System.Math.Max(0, radius.BottomLeft - halfBottom);
                LeftBottom = System.Math.Max(0, radius.BottomLeft - halfLeft);
            }
        }
    }
}
