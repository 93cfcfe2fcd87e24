/*
 * Draws a dashed light-gray rectangle over an adorned element to mark a selection box. The box
 * starts as the rectangle passed to the constructor, and each later assignment to CurrentBox is
 * clipped to the adorner's own bounds before a redraw. The adorner subscribes to the owning
 * ImageBase's ScaleChanged event and thins or thickens the pen so the outline keeps a steady
 * on-screen width at any zoom.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using CalleVex.Widget.ImageEditor.CustomCanvas;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    class SelectionAdorner : Adorner
    {
        const int THUMB_WIDTH = 10;
        private const double MINIMUMSIZE = 50;

        private const double MOVEWID = 3;
        /// <summary>
        /// Set directly by the constructor without clipping; only the CurrentBox setter runs Fit.
        /// </summary>
        private Rect _currentBox = default(Rect);
        private readonly Rect _originalBox = default(Rect);
        public Rect CurrentBox
        {
            get { return _currentBox; }
            set
            {
                _currentBox = Fit(value);
                InvalidateVisual();
            }
        }

        ImageBase mainui;
        public ImageBase MainUI
        {
            get { return mainui; }
            set
            {
                mainui = value;
            }
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            DrawOutlines(drawingContext);
        }

        private void DrawOutlines(DrawingContext drawingContext)
        {
            // An empty box, such as Fit returns when the requested box lies wholly outside the
            // adorner, draws nothing.
            if (CurrentBox.IsEmpty)
                return;
            drawingContext.DrawRectangle(Brushes.Transparent,
                                          _StrokePen,
                                          new Rect(CurrentBox.X,
                                                    CurrentBox.Y,
                                                    CurrentBox.Width,
                                                    CurrentBox.Height));
        }

        public SelectionAdorner(UIElement adornedElement,
                              Rect initBox,
                              ImageBase mainui)
            : base(adornedElement)
        {


            this.mainui = mainui;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            _originalBox = initBox;
            _currentBox = initBox;
            MainUI.ScaleChanged += new ImageBase.ScaleChangedDelegate(MainUI_ScaleChanged);
        }

        double _newScale;

        void MainUI_ScaleChanged(double oldScale, double newScale)
        {
            // Dividing by the scale cancels the zoom: at scale 2 the pen is half the base
            // thickness, so it still renders at the base width. The pen is static, so this changes
            // the outline of every SelectionAdorner at once.
            _StrokePen.Thickness = ImageEditorCommonSettings.BouncingBoxBorderThickness / newScale;
            _newScale = newScale;
        }

        //To ensure box doesn't flip over and disappear
        private Rect Fit(Rect newRect)
        {
            // Example: a requested box (-10, -10, 50, 50) on a 100 by 100 adorner becomes (0, 0,
            // 40, 40).
            Rect maxBox = new Rect(0, 0, ActualWidth, ActualHeight);
            newRect.Intersect(maxBox);
            return newRect;
        }

        private static Pen _StrokePen = new Pen(Brushes.LightGray, ImageEditorCommonSettings.BouncingBoxBorderThickness) { DashStyle = new DashStyle(new double[] { 3, 3 }, 0) };

    }
}
