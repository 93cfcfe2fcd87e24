using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    /// <summary>
    /// The mask of the crop and mosaic adorners: the exterior rectangle with the interior one cut
    /// out, so the area outside the chosen rectangle is dimmed.
    /// </summary>
    public class PuncturedRect : Shape
    {
        public static readonly DependencyProperty RectInteriorProperty =
            DependencyProperty.Register("RectInterior", typeof(Rect), typeof(PuncturedRect),
                new FrameworkPropertyMetadata(new Rect(0, 0, 0, 0), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty RectExteriorProperty =
            DependencyProperty.Register("RectExterior", typeof(Rect), typeof(PuncturedRect),
                new FrameworkPropertyMetadata(new Rect(0, 0, 0, 0), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Rect RectInterior
        {
            get { return (Rect)GetValue(RectInteriorProperty); }
            set { SetValue(RectInteriorProperty, value); }
        }

        public Rect RectExterior
        {
            get { return (Rect)GetValue(RectExteriorProperty); }
            set { SetValue(RectExteriorProperty, value); }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                // Odd-even fill leaves the interior rectangle unpainted.
                GeometryGroup group = new GeometryGroup { FillRule = FillRule.EvenOdd };
                group.Children.Add(new RectangleGeometry(RectExterior));
                group.Children.Add(new RectangleGeometry(Rect.Intersect(RectExterior, RectInterior).IsEmpty ? Rect.Empty : Rect.Intersect(RectExterior, RectInterior)));
                return group;
            }
        }
    }
}
