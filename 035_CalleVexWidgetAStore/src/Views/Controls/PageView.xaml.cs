/*
 * Code-behind for a paging control that exposes the current and total page numbers as dependency
 * properties and reveals the page panel once a current page is set.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// Interaction logic for PageView.xaml
    /// </summary>
    public partial class PageView : UserControl
    {
        /// <summary>
        /// NewValue is a boxed int and so is never null, which means the panel is shown on any
        /// actual change. Because the default is 0, setting CurrentPageNo to 0 raises no callback
        /// and leaves the panel as it is, while setting it to 1 shows it.
        /// </summary>
        static void CurrentPageNoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PageView pView = d as PageView;

            if(e.NewValue != null && pView != null)
            {
                pView.ui_spnViewPages.Visibility = Visibility.Visible;
            }

        }

        public PageView()
        {
            InitializeComponent();
        }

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

        public static readonly DependencyProperty CurrentPageNoProperty =
    DependencyProperty.Register("CurrentPageNo", typeof(int), typeof(PageView),
    new PropertyMetadata(new PropertyChangedCallback(CurrentPageNoChanged)));


        public static readonly DependencyProperty TotalPageNoProperty =
    DependencyProperty.Register("TotalPageNo", typeof(int), typeof(PageView),
    new PropertyMetadata());


    }

}
