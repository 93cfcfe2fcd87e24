/*
 * Draws a dashed gray rectangle outline on top of a draggable Thumb. Setting BouncingBox stores
 * the rectangle and invalidates the visual, so WPF calls OnRender again, which renders the Thumb's
 * own content first and then strokes the rectangle with the shared pen. BorderThickness reads and
 * writes that same pen's thickness.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    public class OutlinedRect : Thumb
    {
        /// <summary>
        /// The dash array {3, 3} gives dashes and gaps each three pen thicknesses long, so changing
        /// BorderThickness also stretches the dash pattern.
        /// </summary>
        private Pen _StrokePen = new Pen(Brushes.Gray, ImageEditorCommonSettings.BouncingBoxBorderThickness) { DashStyle = new DashStyle(new double[] { 3, 3 }, 0) };
        private Rect _BouncingBox = new Rect();

        protected override Visual GetVisualChild(int index)
        {
            return null;
        }

        protected override void OnRender(DrawingContext dc)
        {

            base.OnRender(dc);
            DrawOutlines(dc);
        }

        public Rect BouncingBox
        {
            get
            {
                return _BouncingBox;
            }
            set
            {
                this._BouncingBox = value;
                InvalidateVisual();
            }
        }

        private void DrawOutlines(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Transparent, _StrokePen, new Rect(_BouncingBox.X, _BouncingBox.Y, _BouncingBox.Width, _BouncingBox.Height));
        }

        public double BorderThickness
        {
            get
            {
                return _StrokePen.Thickness;
            }
            set
            {
                _StrokePen.Thickness = value;
            }
        }
    }
}
