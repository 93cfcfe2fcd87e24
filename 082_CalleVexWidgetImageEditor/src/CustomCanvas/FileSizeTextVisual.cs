/*
 * Draws a width-and-height pair as red 13-point Arial text at the top-left corner of its
 * rectangle. The constructor and SetNewWindowPos both store bounds and size, then open a drawing
 * context, call Draw and close it, so the text is rendered again on every change. Contains
 * hit-tests against the same rectangle that positions the text.
 */
using CalleVex.Widget.ImageEditor.EffectGraphic;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    class FileSizeTextVisual : GraphicsRectangleBase
    {
        protected Size FileSize;

        public FileSizeTextVisual(double left, double top, double right, double bottom
                               , double width, double height)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;

            FileSize = new Size(width, height);

            var drawingContext = RenderOpen();
            Draw(drawingContext);
            drawingContext.Close();

        }

        public void SetNewWindowPos(double left, double top, double width, double height)
        {
            // The current extent is read before Left and Top change, so the visual moves to the
            // new corner but keeps its size; width and height only change the numbers shown.
            double textwidth = Right - Left;
            double textheight = Bottom - Top;

            this.Left = left;
            this.Top = top;
            this.Right = left + textwidth;
            this.Bottom = top + textheight;
            FileSize = new Size(width, height);

            var drawingContext = RenderOpen();
            Draw(drawingContext);
            drawingContext.Close();

        }


        public override void Draw(DrawingContext dc)
        {
            Rect textRect = this.Rectangle;
            // For a size of 1920 by 1080 this gives "1920 * 1080".
            string text = string.Format("{0:G} * {1:G}", FileSize.Width, FileSize.Height);
            Typeface arial = new Typeface("Arial");
            FormattedText originText = new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, arial, 13, Brushes.Red);
            dc.DrawText(originText, new Point(textRect.Left, textRect.Top));
        }

        public override bool Contains(Point point)
        {
            return (this.Rectangle.Contains(point));
        }

        public override ObjectBase CreateSerializedObject()
        {
            return null;
        }
    }
}
