using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreUI_ko_KR.ListViewControl
{
    /// <summary>
    /// Sizes the columns of a ListView's GridView: columns that carry a ProportionalColumn width
    /// share the room that the fixed columns leave, in the ratio of their values. It is switched on
    /// with the attached Enabled property and works again on every resize.
    /// </summary>
    public static class ListViewLayoutManager
    {
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(ListViewLayoutManager), new FrameworkPropertyMetadata(false, OnEnabledChanged));

        /// <summary>
        /// Set while the left button is down on a list that the manager lays out (a column may be
        /// being dragged); the lists clear it after each render.
        /// </summary>
        public static bool IsMouseLeftButtonDown { get; set; }

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListView listView = d as ListView;
            if (listView == null) return;

            listView.Loaded -= OnLayoutChanged;
            listView.SizeChanged -= OnLayoutChanged;
            listView.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;
            listView.PreviewMouseLeftButtonUp -= OnMouseLeftButtonUp;
            if ((bool)e.NewValue)
            {
                listView.Loaded += OnLayoutChanged;
                listView.SizeChanged += OnLayoutChanged;
                listView.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
                listView.PreviewMouseLeftButtonUp += OnMouseLeftButtonUp;
                Arrange(listView);
            }
        }

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsMouseLeftButtonDown = true;
        }

        private static void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IsMouseLeftButtonDown = false;
        }

        private static void OnLayoutChanged(object sender, RoutedEventArgs e)
        {
            Arrange(sender as ListView);
        }

        private static void Arrange(ListView listView)
        {
            GridView gridView = listView == null ? null : listView.View as GridView;
            if (gridView == null || listView.ActualWidth <= 0) return;

            double fixedWidth = 0;
            double shares = 0;
            foreach (GridViewColumn column in gridView.Columns)
            {
                double share = ProportionalColumn.GetWidth(column);
                if (share > 0) shares += share;
                else if (!double.IsNaN(column.ActualWidth)) fixedWidth += column.ActualWidth;
            }
            if (shares <= 0) return;

            // Leaves room for the vertical scroll bar.
            double room = listView.ActualWidth - fixedWidth - SystemParameters.VerticalScrollBarWidth - 4;
            if (room < 0) room = 0;
            foreach (GridViewColumn column in gridView.Columns)
            {
                double share = ProportionalColumn.GetWidth(column);
                if (share > 0) column.Width = room * share / shares;
            }
        }
    }

    /// <summary>
    /// The share of a GridView column in the room that ListViewLayoutManager hands out.
    /// </summary>
    public static class ProportionalColumn
    {
        public static readonly DependencyProperty WidthProperty = DependencyProperty.RegisterAttached("Width", typeof(double), typeof(ProportionalColumn), new FrameworkPropertyMetadata(0d));

        public static double GetWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(WidthProperty);
        }

        public static void SetWidth(DependencyObject obj, double value)
        {
            obj.SetValue(WidthProperty, value);
        }
    }
}
