/*
 * ItemsCountView is a user control that holds a total item count and reveals its ui_spnPutItems
 * element once the count is changed.
 */
namespace AStoreUI.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    public partial class ItemsCountView : UserControl
    {
        public static readonly DependencyProperty TotalItemsCountProperty = DependencyProperty.Register("TotalItemsCount", typeof(int), typeof(ItemsCountView), new PropertyMetadata(TotalItemsCountChanged));
        public int TotalItemsCount
        {
            get { return (int)GetValue(TotalItemsCountProperty); }
            set { SetValue(TotalItemsCountProperty, value); }
        }

        /// <summary>
        /// The callback runs only when the value actually changes, and the default is 0, so setting
        /// 0 initially shows nothing. A boxed int is never null, so any other value makes the
        /// element visible. Setting the count back to 0 does not hide it again.
        /// </summary>
        private static void TotalItemsCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ItemsCountView;
            if (e.NewValue != null && control != null)
            {
                control.ui_spnPutItems.Visibility = System.Windows.Visibility.Visible;
            }
          
        }

        public ItemsCountView()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
