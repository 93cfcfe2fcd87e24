/*
 * Nudges its single UIElement content by a sub-unit render translation after each layout pass, so
 * the content's top-left corner sits on a whole-number coordinate of the hosting window or popup
 * root; the offset is recomputed every pass and kept in one reused TranslateTransform.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace CalleVex.UI.Common
{
    public class PixelSnapper : UserControl
    {
        private static readonly Point _zero = new Point(0D, 0D); 
        private TranslateTransform _transform;
        
        public PixelSnapper() 
        { 
            LayoutUpdated += new EventHandler(Snapper_LayoutUpdated); 
            Snap = PixelSnapType.Closest; 
        }

        
        public PixelSnapType Snap { get; set; } 
        
        void Snapper_LayoutUpdated(object sender, EventArgs e)
        { 
            if (Content == null) 
                return; 
            UIElement element = Content as UIElement;
            if (element == null) 
                return; 
            if (Snap == PixelSnapType.None)
            { 
                element.RenderTransform = null; 
                return; 
            } 
            // The previous offset is cleared first so the position measured below is the unsnapped
            // one; otherwise the old correction would be folded into the new measurement.
            if (_transform != null)
            { 
                _transform.X = 0D; 
                _transform.Y = 0D; 
            } 
            // Position is measured relative to the root of the window or popup hosting the content.
            // Any transform that is not a plain matrix, such as one through a 3D layer, leaves the
            // content unsnapped.
            PresentationSource source = PresentationSource.FromVisual(element);
            if (source == null || source.RootVisual == null)
                return;
            MatrixTransform matrixTransform = element.TransformToVisual(source.RootVisual) as MatrixTransform; 
            if (matrixTransform == null)
                return; 
            Point matrixPoint = matrixTransform.Matrix.Transform(_zero);
            // Closest: Math.Round(10.6) - 10.6 = 0.4, moving right; a .5 value rounds to even, so
            // 10.5 gives -0.5. Any other mode truncates toward zero: 10.6 gives -0.6, -2.3 gives
            // 0.3.
            double snapX = Snap == PixelSnapType.Closest ? Math.Round(matrixPoint.X) - matrixPoint.X : (int)matrixPoint.X - matrixPoint.X; 
            double snapY = Snap == PixelSnapType.Closest ? Math.Round(matrixPoint.Y) - matrixPoint.Y : (int)matrixPoint.Y - matrixPoint.Y; 
            if (snapX != 0D || snapY != 0D)
            { 
                if (_transform == null)
                { 
                    _transform = new TranslateTransform(); 
                    element.RenderTransform = _transform; 
                } 
                // An axis whose offset is zero keeps the 0 set above.
                if (snapX != 0D)
                    _transform.X = snapX; 
                if (snapY != 0D)
                    _transform.Y = snapY; 
            } 
        }
    }
}
