/*
 * A user control that shows an up arrow, a down arrow or neither, depending on its
 * ColumnSortedType dependency property. The property's change callback switches the Visibility of
 * the two arrow elements declared in the XAML part. An IsEnabledChanged handler is attached on
 * Loaded and removed on Unloaded, so it is subscribed only while the control is loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// SortArrow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SortArrow : UserControl
    {
        public SortArrow()
        {
            // Builds the XAML tree that defines arrowUp and arrowDown, which the sorted-type
            // change callback sets directly.
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(this.SortArrow_Loaded);
            this.Unloaded += new RoutedEventHandler(this.SortArrow_Unloaded);
        }

        private void SortArrow_Unloaded(object sender, RoutedEventArgs e)
        {
            this.IsEnabledChanged -= new DependencyPropertyChangedEventHandler(SortArrow_IsEnabledChanged);
        }

        private void SortArrow_Loaded(object sender, RoutedEventArgs e)
        {
            // Paired with the removal in SortArrow_Unloaded, so each load and unload cycle adds
            // and removes exactly one subscription.
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(SortArrow_IsEnabledChanged);
        }

        void SortArrow_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool b = (bool)e.NewValue;
            if (b)
            {
                // Enable
            }
            else
            {
                //Disable
            }
        }

        /// <summary>
        /// 넘겨받은 colum을 방향을 찾아서 전달함.
        /// </summary>
        public static readonly DependencyProperty ColumnSortedTypeProperty = DependencyProperty.Register("ColumnSortedType", typeof(SortedType), typeof(SortArrow), new FrameworkPropertyMetadata(SortedType.Nan, SortedTypeChangedPropertyChanged));
        /// <summary>
        /// The default is SortedType.Nan, and WPF does not raise the change callback for a default
        /// value, so the arrows keep whatever Visibility the XAML gives them until a different
        /// value is set.
        /// </summary>
        public SortedType ColumnSortedType
        {
            get { return (SortedType)GetValue(ColumnSortedTypeProperty); }
            set { SetValue(ColumnSortedTypeProperty, value); }
        }
        private static void SortedTypeChangedPropertyChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            SortArrow ctrl = dobj as SortArrow;
            if (ctrl != null)
            {
                // At most one arrow is ever visible: Asc shows only arrowUp, Dsc shows only
                // arrowDown, and Nan or any other value collapses both.
                switch ((SortedType)args.NewValue)
                {
                    case SortedType.Asc:
                        ctrl.arrowUp.Visibility = Visibility.Visible;
                        ctrl.arrowDown.Visibility = Visibility.Collapsed;
                        break;
                    case SortedType.Dsc:
                        ctrl.arrowUp.Visibility = Visibility.Collapsed;
                        ctrl.arrowDown.Visibility = Visibility.Visible;
                        break;
                    case SortedType.Nan:
                        ctrl.arrowUp.Visibility = Visibility.Collapsed;
                        ctrl.arrowDown.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        ctrl.arrowUp.Visibility = Visibility.Collapsed;
                        ctrl.arrowDown.Visibility = Visibility.Collapsed;
                        break;
                }
            }
        }
    }
}
