using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Items panel of the thumbnail lists: items of ChildWidth x ChildHeight laid out in rows.
    /// OverlayStartRow is the first row that the list's overlay shows.
    /// </summary>
    public class VirtualizingTilePanel : WrapPanel
    {
        /// <summary>
        /// The scroll viewer that scrolls the panel, once it is shown in one.
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get
            {
                DependencyObject parent = VisualTreeHelper.GetParent(this);
                while (parent != null && !(parent is ScrollViewer))
                    parent = VisualTreeHelper.GetParent(parent);
                return parent as ScrollViewer;
            }
        }

        public static readonly DependencyProperty ChildWidthProperty =
            DependencyProperty.Register("ChildWidth", typeof(double), typeof(VirtualizingTilePanel),
                new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnChildSizeChanged));

        public static readonly DependencyProperty ChildHeightProperty =
            DependencyProperty.Register("ChildHeight", typeof(double), typeof(VirtualizingTilePanel),
                new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnChildSizeChanged));

        public double ChildWidth
        {
            get { return (double)GetValue(ChildWidthProperty); }
            set { SetValue(ChildWidthProperty, value); }
        }

        public double ChildHeight
        {
            get { return (double)GetValue(ChildHeightProperty); }
            set { SetValue(ChildHeightProperty, value); }
        }

        public int OverlayStartRow { get; set; }

        public VirtualizingTilePanel()
        {
            ItemWidth = ChildWidth;
            ItemHeight = ChildHeight;
        }

        static void OnChildSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VirtualizingTilePanel panel = (VirtualizingTilePanel)d;
            panel.ItemWidth = panel.ChildWidth;
            panel.ItemHeight = panel.ChildHeight;
        }

        /// <summary>
        /// The number of whole items that fit in a row, at least one.
        /// </summary>
        public int GetChildrenPerRow()
        {
            if (ChildWidth <= 0 || double.IsNaN(ActualWidth))
                return 1;
            return Math.Max(1, (int)Math.Floor(ActualWidth / ChildWidth));
        }
    }
}
