/*
 * A page indicator holding current and total page numbers. Its page panel becomes visible once
 * CurrentPageNo changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AStoreUI.Controls
{
    public partial class PageView : UserControl
    {
        public PageView()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty CurrentPageNoProperty =
                                DependencyProperty.Register("CurrentPageNo",
                                typeof(int), typeof(PageView),
                                new PropertyMetadata(CurrentPageNoChanged)
                                );

        /// <summary>
        /// This property has no change callback, so setting it alone does not show the panel.
        /// </summary>
        public static readonly DependencyProperty TotalPageNoProperty =
                                DependencyProperty.Register("TotalPageNo",
                                typeof(int), typeof(PageView),
                                new PropertyMetadata()
                                );

        public int CurrentPageNo
        {
            get { return (int)GetValue(CurrentPageNoProperty); }
            set { SetValue(CurrentPageNoProperty, value); }
        }

        public int TotalPageNo
        {
            get { return (int)GetValue(TotalPageNoProperty); }
            set { SetValue(TotalPageNoProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so setting CurrentPageNo to its
        /// default of 0 does not reveal the panel, while changing 0 to 1 does. NewValue is a boxed
        /// int, so it is non-null for every change. Nothing here collapses the panel again.
        /// </summary>
        private static void CurrentPageNoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PageView pageview = d as PageView;

            if (e.NewValue != null)
            {
                if (pageview != null)
                {
                    pageview.ui_spnViewPages.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
