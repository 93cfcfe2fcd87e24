using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// One of the nine circles of the pattern lock grid (Value 1 to 9, row by row). It shows
    /// whether it is part of the pattern, whether the pattern was refused, and the direction in
    /// which the pattern went on from it.
    /// </summary>
    public class AndroidPatternCircle : UserControl
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(AndroidPatternCircle), new PropertyMetadata(0));

        private readonly Ellipse _ring = new Ellipse { Width = 50, Height = 50, StrokeThickness = 2 };
        private readonly Ellipse _dot = new Ellipse { Width = 14, Height = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        private readonly Path _arrow = new Path { Data = Geometry.Parse("M 19,25 L 25,8 L 31,25 Z"), Visibility = Visibility.Collapsed };
        private readonly RotateTransform _arrowRotation = new RotateTransform(0, 25, 25);

        public AndroidPatternCircle()
        {
            Width = 50;
            Height = 50;
            Background = Brushes.Transparent;
            _arrow.RenderTransform = _arrowRotation;
            Grid grid = new Grid();
            grid.Children.Add(_ring);
            grid.Children.Add(_dot);
            grid.Children.Add(_arrow);
            Content = grid;
            SetSelectedReset();
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public bool IsSelected { get; private set; }

        public void SelectVisible()
        {
            IsSelected = true;
            _ring.Stroke = Brushes.DodgerBlue;
            _dot.Fill = Brushes.DodgerBlue;
            _arrow.Fill = Brushes.DodgerBlue;
        }

        public void SelectInvalidVisible()
        {
            _ring.Stroke = Brushes.Red;
            _dot.Fill = Brushes.Red;
            _arrow.Fill = Brushes.Red;
        }

        public void SetSelectedReset()
        {
            IsSelected = false;
            _ring.Stroke = Brushes.Gray;
            _dot.Fill = Brushes.Gray;
            _arrow.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows on <paramref name="from"/> the arrow that points at the circle of value
        /// <paramref name="nextValue"/>.
        /// </summary>
        public static void SetDirectionVisible(int nextValue, AndroidPatternCircle from)
        {
            if (from == null || nextValue == from.Value)
                return;
            int dx = (nextValue - 1) % 3 - (from.Value - 1) % 3;
            int dy = (nextValue - 1) / 3 - (from.Value - 1) / 3;
            from._arrowRotation.Angle = Math.Atan2(dx, -dy) * 180 / Math.PI;
            from._arrow.Visibility = Visibility.Visible;
        }
    }
}
