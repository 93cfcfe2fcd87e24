/*
 * Builds the rounded outline of a rectangle into a StreamGeometryContext, with its own horizontal
 * and vertical radius at each corner. CreateCornerRadiusGeometry computes the eight points where
 * the straight edges end, then walks them clockwise from the top edge, adding an arc at a corner
 * only when IsZero finds one of its two radii non-zero.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Geometry helpers for the selection adorner's rounded outlines.
    /// </summary>
    internal static class DrawingHelpers
    {
        public static bool IsZero(double value)
        {
            // The threshold is 10 times double.Epsilon, so only zero and values of that tiny size
            // count as zero; 0.001 does not.
            return Math.Abs(value) < 10.0 * double.Epsilon;
        }

        /// <summary>
        /// Returns whether all four corners have the same radius.
        /// </summary>
        public static bool IsUniform(CornerRadius radius)
        {
            return radius.TopLeft == radius.TopRight && radius.TopLeft == radius.BottomRight && radius.TopLeft == radius.BottomLeft;
        }

        /// <summary>
        /// Draws a closed outline of rect with the corner radii of the descriptor into the context.
        /// </summary>
        public static void CreateCornerRadiusGeometry(StreamGeometryContext context, Rect rect, CornerRadiusDescriptor radius)
        {
            // Each corner has two radii: for rect (0,0,100,50) with LeftTop 8 and TopLeft 4,
            // topLeft is (8,0) on the top edge and leftTop is (0,4) on the left edge.
            Point topLeft = new Point(rect.Left + radius.LeftTop, rect.Top);
            Point topRight = new Point(rect.Right - radius.RightTop, rect.Top);
            Point rightTop = new Point(rect.Right, rect.Top + radius.TopRight);
            Point rightBottom = new Point(rect.Right, rect.Bottom - radius.BottomRight);
            Point bottomRight = new Point(rect.Right - radius.RightBottom, rect.Bottom);
            Point bottomLeft = new Point(rect.Left + radius.LeftBottom, rect.Bottom);
            Point leftBottom = new Point(rect.Left, rect.Bottom - radius.BottomLeft);
            Point leftTop = new Point(rect.Left, rect.Top + radius.TopLeft);

            // The figure is filled and closed, and the points are visited clockwise, so the
            // clockwise arcs bulge outward at the corners.
            context.BeginFigure(topLeft, true, true);
            context.LineTo(topRight, true, false);
            // When both radii of a corner are zero, both edge points lie on the corner itself, so
            // the lines meet square without an arc; the arc size is (horizontal, vertical).
            if (!IsZero(radius.RightTop) || !IsZero(radius.TopRight))
                context.ArcTo(rightTop, new Size(radius.RightTop, radius.TopRight), 0, false, SweepDirection.Clockwise, true, false);
            context.LineTo(rightBottom, true, false);
            if (!IsZero(radius.RightBottom) || !IsZero(radius.BottomRight))
                context.ArcTo(bottomRight, new Size(radius.RightBottom, radius.BottomRight), 0, false, SweepDirection.Clockwise, true, false);
            context.LineTo(bottomLeft, true, false);
            if (!IsZero(radius.LeftBottom) || !IsZero(radius.BottomLeft))
                context.ArcTo(leftBottom, new Size(radius.LeftBottom, radius.BottomLeft), 0, false, SweepDirection.Clockwise, true, false);
            context.LineTo(leftTop, true, false);
            // This arc ends on the starting point, which completes the outline.
            if (!IsZero(radius.LeftTop) || !IsZero(radius.TopLeft))
                context.ArcTo(topLeft, new Size(radius.LeftTop, radius.TopLeft), 0, false, SweepDirection.Clockwise, true, false);
        }
    }
}
