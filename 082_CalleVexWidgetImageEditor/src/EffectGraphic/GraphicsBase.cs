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
        private static int lastId;

        protected GraphicsBase()
        {
            Id = ++lastId;
        }

        /// <summary>
        /// Tells the graphic apart from the others; kept when the graphic is serialized for the
        /// history and made again.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The zoom of the canvas; lines keep their width on screen whatever the zoom.
        /// </summary>
        public double ActualScale
        {
            get { return graphicsActualScale; }
            set { graphicsActualScale = value; RefreshDrawing(); }
        }

        protected double ActualLineWidth
        {
            get { return graphicsActualScale <= 0 ? graphicsLineWidth : graphicsLineWidth / graphicsActualScale; }
        }

        public bool IsSelected
        {
            get { return selected; }
            set { selected = value; RefreshDrawing(); }
        }

        public abstract void Draw(DrawingContext drawingContext);

        public abstract bool Contains(Point point);

        public abstract ObjectBase CreateSerializedObject();

        public abstract void Move(double deltaX, double deltaY);

        /// <summary>
        /// Moves handle <paramref name="handleNumber"/> (1 top left, then clockwise to 8 left) to
        /// <paramref name="point"/>.
        /// </summary>
        public abstract void MoveHandleTo(Point point, int handleNumber);

        /// <summary>
        /// Puts the corners in order after a drag that crossed them.
        /// </summary>
        public abstract void Normalize();

        /// <summary>
        /// 0 when <paramref name="point"/> lies on the graphic, -1 otherwise.
        /// </summary>
        public int MakeHitTest(Point point)
        {
            return Contains(point) ? 0 : -1;
        }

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

        public double Angle { get { return angle; } set { angle = value; RefreshDrawing(); } }

        public override void Move(double deltaX, double deltaY)
        {
            rectangleLeft += deltaX;
            rectangleRight += deltaX;
            rectangleTop += deltaY;
            rectangleBottom += deltaY;
            RefreshDrawing();
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber == 1 || handleNumber == 7 || handleNumber == 8)
                rectangleLeft = point.X;
            if (handleNumber == 3 || handleNumber == 4 || handleNumber == 5)
                rectangleRight = point.X;
            if (handleNumber == 1 || handleNumber == 2 || handleNumber == 3)
                rectangleTop = point.Y;
            if (handleNumber == 5 || handleNumber == 6 || handleNumber == 7)
                rectangleBottom = point.Y;
            RefreshDrawing();
        }

        public override void Normalize()
        {
            Rect rect = Rectangle;
            rectangleLeft = rect.Left;
            rectangleTop = rect.Top;
            rectangleRight = rect.Right;
            rectangleBottom = rect.Bottom;
            RefreshDrawing();
        }

        /// <summary>
        /// The rectangle, with its corners in order whichever way it was drawn.
        /// </summary>
        public Rect Rectangle
        {
            get { return new Rect(new Point(rectangleLeft, rectangleTop), new Point(rectangleRight, rectangleBottom)); }
        }
    }
}
