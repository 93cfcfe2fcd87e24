/*
 * A control backed by two XmlDataProvider resources. DataUri feeds the category list provider, and
 * DeviceUri goes to the device-info provider when the template is applied. After the first
 * category load, the first entry is selected. Selecting an entry passes its detailUrl to a
 * RecommendedList found near this control. When device info loads, a non-empty myDeviceName shows
 * spn_Device and sets RecommendedList.IsRegistered to true; an empty name shows spn_Default and
 * sets it to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    /// <summary>
    /// RecommandedCategory.xaml 的交互逻辑
    /// </summary>
    public partial class RecommandedCategory
    {
        /// <summary>
        /// public static DependencyProperty DataUriProperty
        /// </summary>
        public static readonly DependencyProperty DataUriProperty = DependencyProperty.Register( "DataUri", typeof( Uri ), typeof( RecommandedCategory ), new PropertyMetadata( DataUriPropertyChanged ) );

        /// <summary>
        /// public  static DependencyProperty DeviceUriProperty
        /// </summary>
        public static readonly DependencyProperty DeviceUriProperty = DependencyProperty.Register( "DeviceUri", typeof( Uri ), typeof( RecommandedCategory ), new PropertyMetadata( DeviceUriPropertyChanged ) );


        #region declaration
        /// <summary>
        /// XmlDataProvider
        /// </summary>
        private XmlDataProvider pvdCategoryView = null;

        #endregion

        #region properties
        /// <summary>
        /// 数据源Uri
        /// </summary>
        public Uri DataUri
        {
            get
            {
                return ( Uri )GetValue( DataUriProperty );
            }
            set
            {
                SetValue( DataUriProperty, value );
            }
        }

        /// <summary>
        /// 设备信息Uri
        /// </summary>
        public Uri DeviceUri
        {
            get
            {
                return ( Uri )GetValue( DeviceUriProperty );
            }
            set
            {
                SetValue( DeviceUriProperty, value );
            }
        }

        #endregion        

        #region class event
        private static void DataUriPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {	// 总是与旧值不同
            if ( e.OldValue == e.NewValue )
                return ;

            RecommandedCategory owner = ( RecommandedCategory )d;
            // Assigning Source makes the provider reload, and it raises DataChanged once the data
            // arrives.
            owner.pvdCategoryView.Source = e.NewValue as Uri;
        }

        private static void DeviceUriPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {	// 总是与旧值不同
            if ( e.OldValue == e.NewValue )
            {
                return ;
            }
        }

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the RecommandedCategory class
        /// </summary>
        public RecommandedCategory()
        {
            this.InitializeComponent();
            pvdCategoryView = this.FindResource( "ui_pvdRecommendCategoryView" ) as XmlDataProvider;
            if ( pvdCategoryView != null )
            {
                // The handler removes itself after its first run, so only the first data load
                // selects the first entry.
                pvdCategoryView.DataChanged += new EventHandler( this.CategoryList_DataChanged );
            }
        }

        #endregion

        #region override function
        /// <summary>
        /// 更新控件模版
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            #region 获取设备的名字,传递给object标签
            // DeviceUri is read only here; a later DeviceUri value is not passed to the provider.
            XmlDataProvider DeviceProvider = this.FindResource( "ui_pvdDeviceInfo" ) as XmlDataProvider;
            if ( DeviceProvider != null )
            {
                DeviceProvider.Source = DeviceUri;
                // A handler is attached each time the template is applied, and it removes itself
                // once it has set the panels.
                DeviceProvider.DataChanged += new EventHandler( this.RecommandedCategory_DataChanged );
            }
            #endregion
        }

        #endregion

        #region routeed event

        /// <summary>
        /// 分类列表绑定完成以后，选择第一个
        /// </summary>
        private void CategoryList_DataChanged( object sender, EventArgs e )
        {
            XmlDataProvider provider = sender as XmlDataProvider;
            this.ui_lstCategories.SelectedIndex = 0;
            if ( provider != null )
            {
                provider.DataChanged -= new EventHandler( this.CategoryList_DataChanged );
            }
        }

        private void RecommandedCategory_DataChanged( object sender, EventArgs e )
        {
            XmlDataProvider provider = sender as XmlDataProvider;
            if ( provider != null )
            {
                if ( provider.Document != null )
                {
                    XmlElement root = provider.Document.DocumentElement;
                    if ( root != null )
                    {
                        // A document without myDeviceName leaves both panels and the
                        // RecommendedList unchanged.
                        if ( root.SelectSingleNode( "myDeviceName" ) == null )
                        {
                            return ;
                        }
                        string deviceName = root.SelectSingleNode( "myDeviceName" ).InnerText;
                        if ( deviceName == string.Empty )
                        {
                            this.spn_Device.Visibility = Visibility.Collapsed;
                            this.spn_Default.Visibility = Visibility.Visible;
                            this.GetRecommendedList().IsRegistered = false;
                        }
                        else
                        {
                            this.spn_Default.Visibility = Visibility.Collapsed;
                            this.spn_Device.Visibility = Visibility.Visible;
                            this.GetRecommendedList().IsRegistered = true;
                        }
                    }
                }
            }

            if ( provider != null )
            {
                provider.DataChanged -= new EventHandler( this.RecommandedCategory_DataChanged );
            }
        }

        /// <summary>
        /// 用于注册当前分类设备状态
        /// </summary>
        private RecommendedList GetRecommendedList()
        {
            // Looks for a RecommendedList below the UserControl ancestor that
            // VisualTreeSearch.FindByParentType returns; without such an ancestor, it climbs three
            // Parent levels from this control and searches from there.
            UserControl userControl = VisualTreeSearch.FindByParentType( this, typeof( UserControl ) ) as UserControl;
            if ( userControl == null )
            {
                // this.Parent must be a FrameworkElement or the cast throws; if that element has
                // no FrameworkElement parent, the method returns null.
                FrameworkElement fe = ( ( FrameworkElement )this.Parent ).Parent as FrameworkElement;
                if ( fe != null )
                {
                    FrameworkElement _fe = fe.Parent as FrameworkElement;
                    return VisualTreeSearch.GetDescendantByType( _fe, typeof( RecommendedList ) ) as RecommendedList;
                }
            }
            else
            {
                return VisualTreeSearch.GetDescendantByType( userControl, typeof( RecommendedList ) ) as RecommendedList;
            }
            return null;
        }

        private void Categories_SelectionChanged( object sender, System.Windows.Controls.SelectionChangedEventArgs e )
        {
            System.Windows.Controls.ListBox listBox = sender as System.Windows.Controls.ListBox;
            if ( listBox == null )
            {
                return;
            }
            else
            {
                // Items are XmlElement nodes from the provider; an entry whose detailUrl is
                // missing or empty changes nothing.
                XmlElement elem = listBox.SelectedItem as XmlElement;
                if ( elem == null || elem.SelectSingleNode( "detailUrl" ) == null )
                {
                    return ;
                }
                string target = elem.SelectSingleNode( "detailUrl" ).InnerText;
                if ( string.IsNullOrEmpty( target ) ) return ;
                RecommendedList list = GetRecommendedList();
                if ( list != null )
                {
                    // The Uri(string) constructor accepts only an absolute URI and throws
                    // UriFormatException otherwise, so detailUrl must hold one.
                    list.DataUri = new Uri( target );
                }
            }
        }
        #endregion
    }
}
