using System.Windows;
using System.Windows.Media;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    /// <summary>
    /// A graphic drawn on the editor's canvas (text, sticker, frame, size label): a visual that
    /// draws itself, knows its hit area and makes its serializable copy for the history.
    /// </summary>
    public abstract class GraphicsBase : DrawingVisual
    {
        protected double graphicsLineWidth;
        protected Color graphicsObjectColor;
        protected double graphicsActualScale = 1.0;
        private bool selected;

        public bool IsSelected
        {
            get { return selected; }
            set { selected = value; RefreshDrawing(); }
        }

        public abstract void Draw(DrawingContext drawingContext);

        public abstract bool Contains(Point point);

        public abstract ObjectBase CreateSerializedObject();

        /// <summary>
        /// Draws the graphic again into this visual.
        /// </summary>
        public void RefreshDrawing()
        {
            using (DrawingContext drawingContext = RenderOpen())
            {
                Draw(drawingContext);
            }
        }
    }

    /// <summary>
    /// A graphic that fills a rectangle, turned by <see cref="angle"/> degrees about its centre.
    /// </summary>
    public abstract class GraphicsRectangleBase : GraphicsBase
    {
        protected double rectangleLeft;
        protected double rectangleTop;
        protected double rectangleRight;
        protected double rectangleBottom;
        protected double angle;

        public double Left { get { return rectangleLeft; } set { rectangleLeft = value; RefreshDrawing(); } }
        public double Top { get { return rectangleTop; } set { rectangleTop = value; RefreshDrawing(); } }
        public double Right { get { return rectangleRight; } set { rectangleRight = value; RefreshDrawing(); } }
        public double Bottom { get { return rectangleBottom; } set { rectangleBottom = value; RefreshDrawing(); } }

        /// <summary>
        /// The rectangle, with its corners in order whichever way it was drawn.
        /// </summary>
        public Rect Rectangle
        {
            get { return new Rect(new Point(rectangleLeft, rectangleTop), new Point(rectangleRight, rectangleBottom)); }
        }
    }
}
