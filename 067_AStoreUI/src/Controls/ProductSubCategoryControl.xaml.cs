/*
 * A user control that shows an XmlNodeList in its ui_lstSubCategory list and reports a left mouse
 * button release as the bubbling CategoryClose routed event. The static constructor registers both
 * the XmlItemSource property and that event. OnApplyTemplate copies XmlItemSource into the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;

namespace AStoreUI.Controls
{
    /// <summary>
    /// ProductSubCategoryControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSubCategoryControl : UserControl
    {
        public static RoutedEvent CategoryCloseEvent;

        static ProductSubCategoryControl()
        {
            ProductSubCategoryControl.XmlItemSourceProperty =
                DependencyProperty.Register( "XmlItemSource", typeof( XmlNodeList ), typeof( ProductSubCategoryControl ), new PropertyMetadata() );
            ProductSubCategoryControl.CategoryCloseEvent = EventManager.RegisterRoutedEvent( "CategoryClose", RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( ProductSubCategoryControl ) );
        }

        public event RoutedEventHandler CategoryClose
        {
            add
            {
                AddHandler( CategoryCloseEvent, value );
            }
            remove
            {
                RemoveHandler( CategoryCloseEvent, value );
            }
        }

        private ListBoxItem mainMenuItem;

        /// <summary>
        /// A plain field-backed property; this class only stores the value.
        /// </summary>
        public ListBoxItem MainMenuItem
        {
            get { return mainMenuItem; }
            set { mainMenuItem = value; }
        }

        public XmlNodeList XmlItemSource
        {
            get
            {
                return ( XmlNodeList )GetValue( ProductSubCategoryControl.XmlItemSourceProperty );
            }
            set
            {
                SetValue( ProductSubCategoryControl.XmlItemSourceProperty, value );
            }
        }

        public static readonly DependencyProperty XmlItemSourceProperty;

        #region .ctor
        public ProductSubCategoryControl()
        {
            InitializeComponent();
        }
        #endregion

        #region method
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The list receives XmlItemSource only here, as a one-time copy; with no change
            // callback, setting XmlItemSource after the template is applied does not refresh the
            // list.
            ui_lstSubCategory.ItemsSource = XmlItemSource;
        }
       
        private void OnSubCateItem_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
        {
            // The event is raised on this control and bubbles up to ancestors that handle
            // CategoryClose.
            RoutedEventArgs ev = new RoutedEventArgs(CategoryCloseEvent);
            this.RaiseEvent( ev );
        }
        #endregion
    }
}
