/*
 * A ComboBox that fills its items from XML read by URI and sets the visibility of its parent
 * StackPanel from ControlFlag and SubCategoryFlag. The XML is either a category tab list
 * (CategoriesUri) or a search result index (SearchCategoryData). Each load clears the items and
 * builds one styled ComboBoxItem per XML entry. Each item's template is applied at once, so the
 * inner button named "btn" gets the entry's link and a click handler. The current category's text
 * goes into Tag. The constructor binds Tag to a prompt string and installs the theme dictionary
 * that supplies the "categoryItem" style both loaders look up.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Xml;
using AStoreUI.Converters;
using AStoreUI.Common;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    /// <summary>
    /// CategoryComboBox.xaml 的交互逻辑
    /// </summary>
    public class CategoryComboBox : ComboBox
    {

        #region properties

        /// <summary>
        /// Defaults to ChoiseFlag.Nomal; ControlFlagChanged acts only when the new value is Search.
        /// </summary>
        public static readonly DependencyProperty ControlFlagProperty =DependencyProperty.Register( "ControlFlag", typeof( ChoiseFlag ), typeof( CategoryComboBox ), new PropertyMetadata(ChoiseFlag.Nomal, new PropertyChangedCallback( ControlFlagChanged )) );

        /// <summary>
        /// Value has no change callback, and nothing in this class reads or writes it.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register( "Value", typeof( string ), typeof( CategoryComboBox ), new PropertyMetadata() );

        /// <summary>
        /// Setting CategoriesUri downloads and rebuilds the items inside the callback; the value
        /// must be a string that XmlReader.Create can open.
        /// </summary>
        public static readonly DependencyProperty CategoriesUriProperty = DependencyProperty.Register( "CategoriesUri", typeof( string ), typeof( CategoryComboBox ), new PropertyMetadata( new PropertyChangedCallback( CategoriesUriPropertyChanged ) ) );

        /// <summary>
        /// Accepts only the exact strings "true" or "false"; any other text, including "True", is
        /// ignored by SubCategoryFlagChanged.
        /// </summary>
        public static readonly DependencyProperty SubCategoryFlagProperty = DependencyProperty.Register( "SubCategoryFlag", typeof( string ), typeof( CategoryComboBox ), new PropertyMetadata( new PropertyChangedCallback( SubCategoryFlagChanged ) ) );

        public static readonly DependencyProperty SearchCategoryDataProperty = DependencyProperty.Register( "SearchCategoryData", typeof( Uri ), typeof( CategoryComboBox ), new PropertyMetadata( new PropertyChangedCallback( SearchCategoryDataChanged ) ) );


        /// <summary>
        /// 选择值
        /// </summary>
        public string Value
        {
            get
            {
                return ( string )GetValue( ValueProperty );
            }
            set
            {
                SetValue( ValueProperty, value );
            }
        }

        /// <summary>
        /// 是否显示商品分类
        /// </summary>
        public string SubCategoryFlag
        {
            get
            {
                return ( string )GetValue( SubCategoryFlagProperty );
            }
            set
            {
                SetValue( SubCategoryFlagProperty, value );
            }
        }

        /// <summary>
        /// 搜索分类Url
        /// </summary>
        public Uri SearchCategoryData
        {
            get
            {
                return ( Uri )GetValue( SearchCategoryDataProperty );
            }
            set
            {
                SetValue( SearchCategoryDataProperty, value );
            }
        }

        /// <summary>
        /// 产品分类Url
        /// </summary>
        public string CategoriesUri
        {
            get
            {
                return ( string )GetValue( CategoriesUriProperty );
            }
            set
            {
                SetValue( CategoriesUriProperty, value );
            }
        }

        /// <summary>
        /// 对象标志
        /// </summary>
        public ChoiseFlag ControlFlag
        {
            get
            {
                return ( ChoiseFlag )GetValue( ControlFlagProperty );
            }
            set
            {
                SetValue( ControlFlagProperty, value );
            }
        }
        #endregion

        #region class event
        /// <summary>
        /// SubCategoryFlag
        /// </summary>
        private static void SubCategoryFlagChanged( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {	//总是与旧值不同
            // The literal check keeps bool.Parse below from throwing; for example, "yes" returns
            // here and leaves the panel as it was.
            if ( ( string )e.NewValue != "true" && ( string )e.NewValue != "false" )
            {
                return ;
            }
            CategoryComboBox ctrl = ( CategoryComboBox )d;
            // Only a StackPanel parent is shown or hidden; with any other parent, the change has
            // no visible effect.
            StackPanel parent = ctrl.Parent as StackPanel;

            if ( bool.Parse( ( string )e.NewValue ) )
            {
                if ( parent != null )
                {
                    parent.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if ( parent != null )
                {
                    parent.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Search
        /// </summary>
        private static void SearchCategoryDataChanged( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {
            CategoryComboBox ctrl = ( CategoryComboBox )d;
            // Old items are dropped first, so a document without the expected nodes leaves the
            // list empty rather than stale.
            ctrl.Items.Clear();
            XmlDocument xml = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            // e.NewValue is a Uri here, and its string form is what XmlReader.Create opens.
            using ( XmlReader reader = XmlReader.Create( e.NewValue.ToString(), settings ) )
            {
                xml.Load( reader );
            }
            // The expected shape is searchResultIndexList, then searchedCategoryList, then
            // searchedCategory; a missing container returns with no items.
            XmlNode searchResultIndexList = xml.SelectSingleNode( "searchResultIndexList" );
            if ( searchResultIndexList == null )
                return ;
            XmlNode searchedCategoryList = searchResultIndexList.SelectSingleNode( "searchedCategoryList" );
            if ( searchedCategoryList == null )
                return ;
            XmlNodeList searchedCategory = searchedCategoryList.SelectNodes( "searchedCategory" );

            if ( searchedCategory != null )
            {
                foreach ( XmlNode item in searchedCategory )
                {
                    // Each searchedCategory needs categoryName with a link attribute, plus
                    // categoryCount and categoryId, and the root needs a category child; if any is
                    // absent, the load throws NullReferenceException.
                    XmlNode strCategoryName = item.SelectSingleNode( "categoryName" );
                    // Content joins name and count: categoryName "Games" and categoryCount "12"
                    // give "Games (12)". Tag keeps the categoryId.
                    ComboBoxItem cbbItem = new ComboBoxItem()
							{
								Content = strCategoryName.InnerText +
										" (" + 
										item.SelectSingleNode( "categoryCount" ).InnerText + ")",
								Tag = item.SelectSingleNode( "categoryId" ).InnerText,
								Style = ( Style )ctrl.FindResource( "categoryItem" )
							};
                    ctrl.Items.Add( cbbItem );
                    cbbItem.ApplyTemplate();
                    // The template is applied right after the item is added, so that the button
                    // can be found in it.
                    Button btn = VisualTreeSearch.GetDescendantByName( cbbItem, "btn" ) as Button;
                    if ( btn != null )
                    {
                        // Each button's CommandParameter becomes the link attribute of its own
                        // categoryName.
                        btn.CommandParameter = strCategoryName.Attributes[ "link" ].InnerText;
                    }
                    // When the categoryId equals the root's category value, Tag gets the entry's
                    // full text, e.g. "Games (12)", replacing the prompt bound in the constructor;
                    // the loop keeps going, so a later match would overwrite it.
                    if ( searchResultIndexList.SelectSingleNode( "category" ).InnerText == item.SelectSingleNode( "categoryId" ).InnerText )
                    {
                        ctrl.Tag = cbbItem.Content;
                    }
                    if ( btn != null )
                    {
                        // Each button gets its own handler, and BtnClick removes it again after
                        // the first click.
                        btn.Click += new RoutedEventHandler( BtnClick );
                    }
                }
            }
        }


        /// <summary>
        /// CategoriesUri
        /// </summary>
        private static void CategoriesUriPropertyChanged( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {
            CategoryComboBox cbo = ( CategoryComboBox )d;
            cbo.Items.Clear();

            XmlDocument xml = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            using ( XmlReader reader = XmlReader.Create( e.NewValue as string, settings ) )
            {
                xml.Load( reader );
            }
            // The root must be categoryTabList; otherwise SelectNodes is called on null and
            // throws.
            XmlNode categoryTabList = xml.SelectSingleNode( "categoryTabList" );
            var categoryTab = categoryTabList.SelectNodes( "categoryTab" );
            if ( categoryTab != null )
            {
                foreach ( XmlNode item in categoryTab )
                {
                    // Each categoryTab needs contentCategoryName with a link attribute and
                    // contentCategoryId, and the root needs subcategoryID.
                    XmlNode strCategoryName = item.SelectSingleNode( "contentCategoryName" );
                    ComboBoxItem cbbItem = new ComboBoxItem()
							{
								Content = strCategoryName.InnerText,
								Tag = item.SelectSingleNode( "contentCategoryId" ).InnerText,
								Style = ( Style )cbo.FindResource( "categoryItem" )
							};
                    cbo.Items.Add( cbbItem );
                    cbbItem.ApplyTemplate();
                    Button btn = VisualTreeSearch.GetDescendantByName( cbbItem, "btn" ) as Button;
                    if ( btn != null )
                    {
                        btn.CommandParameter = strCategoryName.Attributes[ "link" ].InnerText;
                    }
                    // Unlike the search loader, Tag gets only the name, without a count, when
                    // contentCategoryId equals the root's subcategoryID.
                    if ( categoryTabList.SelectSingleNode( "subcategoryID" ).InnerText == item.SelectSingleNode( "contentCategoryId" ).InnerText )
                    {
                        cbo.Tag = strCategoryName.InnerText;
                    }
                    if ( btn != null )
                    {
                        btn.Click += new RoutedEventHandler( BtnClick );
                    }

                }
            }
        }
        #endregion

        #region event
        /// <summary>
        /// 按钮单击时隐藏Popup
        /// </summary>
        private static void BtnClick( object sender , RoutedEventArgs e )
        {
            // sender is a Button because BtnClick is attached only to the "btn" buttons in the two
            // loaders.
            Button item = ( Button )sender;
            // TemplatedParent leads from the button inside the item template back to its
            // ComboBoxItem; without one, the handler is only detached.
            ComboBoxItem parent = item.TemplatedParent as ComboBoxItem;
            if ( parent != null )
            {
                // An item added through Items has the combo box as its logical parent; its
                // "PART_Popup" is closed first, and then the item is selected.
                ComboBox cb = parent.Parent as ComboBox;
                Popup popup = VisualTreeSearch.GetDescendantByName( cb, "PART_Popup" ) as Popup;
                if ( popup != null )
                {
                    popup.IsOpen = false;
                }

                parent.IsSelected = true;
            }
            // Removing a new delegate instance works because delegates compare by method and
            // target; later clicks on this button no longer close the popup or select the item.
            item.Click -= new RoutedEventHandler( BtnClick );

        }
        /// <summary>
        /// 搜索模式时显示所在的StackPanel
        /// </summary>
        private static void ControlFlagChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            CategoryComboBox ctrl = ( CategoryComboBox )d;
            StackPanel parent = ctrl.Parent as StackPanel;
            // Only Search shows the parent StackPanel; a later switch to Nomal does not hide it
            // again.
            if ( ( ChoiseFlag )e.NewValue == ChoiseFlag.Search )
            {
                if ( parent != null )
                {
                    parent.Visibility = Visibility.Visible ;
                }
            }

        }
        #endregion

        #region constructor

        public CategoryComboBox()
        {
            #region 设置默认值
            // Tag starts bound to the stringRes/selectCategoryStr node of StringDataProvider
            // through XmlElementConverter, and keeps that text until a loader overwrites it.
            Binding bind = new Binding();
            bind.Mode = BindingMode.Default;
            bind.Source = StringResources.StringDataProvider;
            bind.XPath = "stringRes/selectCategoryStr";
			bind.Converter = new XmlElementConverter();
            this.SetBinding( CategoryComboBox.TagProperty, bind );
            #endregion

			// The loaded dictionary replaces Resources and must supply the "categoryItem" style
			// that both loaders fetch with FindResource.
			ResourceDictionary source = (ResourceDictionary)Application.LoadComponent(new System.Uri("AStoreUI;component/Themes/CategoryComboBox.xaml", System.UriKind.Relative));
			this.Resources = source;
        }

        #endregion
    }
}
