/*
 * Draws one black filled rectangle as its only visual child and captures the mouse while a button
 * is held on it. The constructor builds the rectangle from the given rect and applies the given
 * cursor. RefreshPosition swaps in a redrawn rectangle for a new rect. A mouse press records the
 * press point and takes capture, and the release gives capture back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    class richTextMoveThumb : FrameworkElement
    {
        private VisualCollection _children;
        /// <summary>
        /// WPF lists and renders children through this count and GetVisualChild, so the
        /// DrawingVisual shows up only because of these overrides.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return _children.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= _children.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            return _children[index];
        }

        private Rect thumbRect = new Rect();
        private Point clickPt = new Point();

        public richTextMoveThumb(Rect thumbRect, Cursor cs)
        {
            this.thumbRect = thumbRect;
            this.Cursor = cs;
            _children = new VisualCollection(this);
            _children.Add(CreateDrawingVisualRectangle());

            this.PreviewMouseDown += new MouseButtonEventHandler(richTextMoveThumb_PreviewMouseDown);
            this.PreviewMouseUp += new MouseButtonEventHandler(richTextMoveThumb_PreviewMouseUp);
        }


        private void richTextMoveThumb_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.ReleaseMouseCapture();
        }

        private void richTextMoveThumb_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            clickPt = e.GetPosition(this);
            this.CaptureMouse();
            // Marking the tunneling press as handled stops the matching bubbling MouseDown from
            // reaching handlers further along the route.
            e.Handled = true;
        }

        private DrawingVisual CreateDrawingVisualRectangle()
        {
            DrawingVisual drawingVisual = new DrawingVisual();

            DrawingContext dc = drawingVisual.RenderOpen();
            // The rectangle is drawn in the thumb's own coordinates with no outline pen.
            dc.DrawRectangle(Brushes.Black, null, thumbRect);

            dc.Close();

            return drawingVisual;
        }

        public void RefreshPosition( Rect thumbRect)
        {
            this.thumbRect = thumbRect;
            // RemoveAt(0) relies on the collection holding exactly the one rectangle added in the
            // constructor.
            _children.RemoveAt(0);
            _children.Add(CreateDrawingVisualRectangle());
        }
    }
}
