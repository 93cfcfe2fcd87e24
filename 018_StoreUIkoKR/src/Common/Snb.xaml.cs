/*
 * Builds a collapsible side menu from the MenuData XML resource each time the control loads.
 * MenuType chooses which part of the XML is read; LoadMenu then turns First, Second and Third
 * elements into SnbMenuItem rows grouped in one StackPanel per First entry under rootPanel. Every
 * created item is also kept in a flat list, which the expand handler scans to show, hide and close
 * related rows. On unload, the handlers are detached and the list and panel are emptied, so the
 * next Loaded event builds the menu again from scratch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.XPath;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// Snb 의 요약 설명입니다.
    /// </summary>
    public partial class Snb : UserControl
    {
        /// <summary>
        /// Carries the values for one row into MakeMenuItem; a fresh instance is made per element,
        /// so fields that the XML does not supply stay null.
        /// </summary>
        public struct MENU_DATA
        {
            public string menuName;
            public string menuID;
            public string menuUrl;
            public SnbMenuItem parent;
            public SnbMenuItem.MenuNode node;
        }

        /// <summary>
        /// Menu.xml 의 URI 경로
        /// (menu.xml 경로 속성 정의)
        /// </summary>
        public string MenuXmlUri
        {
            get { return (string)GetValue(MenuUriProperty); }
            set { SetValue(MenuUriProperty, value); }
        }
        public static readonly DependencyProperty MenuUriProperty =
            DependencyProperty.Register("MenuXmlUri", typeof(string), typeof(Snb), new UIPropertyMetadata(""));

        /// <summary>
        /// 선택된 메뉴의 ID
        /// </summary>
        public string MenuID
        {
            get { return (string)GetValue(MenuIDProperty); }
            set { SetValue(MenuIDProperty, value); }
        }
        public static readonly DependencyProperty MenuIDProperty =
            DependencyProperty.Register("MenuID", typeof(string), typeof(Snb), new UIPropertyMetadata(""));

        /// <summary>
        /// 표시할 메뉴의 유형
        /// </summary>
        public string MenuType
        {
            get { return (string)GetValue(MenuTypeProperty); }
            set { SetValue(MenuTypeProperty, value); }
        }
        /// <summary>
        /// The default "MyPage" selects /Menu/MyPage when no MenuType is given.
        /// </summary>
        public static readonly DependencyProperty MenuTypeProperty =
            DependencyProperty.Register("MenuType", typeof(string), typeof(Snb), new UIPropertyMetadata("MyPage"));

        /// <summary>
        /// Holds every item in creation order across all groups; the expand handler finds children
        /// by comparing each item's Parent.
        /// </summary>
        private List<SnbMenuItem> _ListSnbMenu = new List<SnbMenuItem>();

        public Snb()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(Snb_Loaded);
            this.Unloaded += new RoutedEventHandler(Snb_Unloaded);          
        }

        #region - LOAD, UNLOAD -

        void Snb_Loaded(object sender, RoutedEventArgs e)
        {
            XPathDocument pathDoc = new XPathDocument(new StringReader(Properties.Resources.MenuData));
            XPathNavigator navigator = pathDoc.CreateNavigator();
                       
            if (MenuType == null)
                return;

            XPathNodeIterator iterator;
            // The text before '|' names the section, and for Popular and Genre the text after it
            // picks the Type attribute. For example "Genre|Rock" selects
            // /Menu/Genre[@Type='Rock'], while "MyPage" selects /Menu/MyPage.
            string[] menu = MenuType.Split('|');
            if (menu[0] == "Popular")
                iterator = navigator.Select(string.Format("/Menu/Popular[@Type='{0}']", menu[1]));
            else if (menu[0] == "Genre")
                iterator = navigator.Select(string.Format("/Menu/Genre[@Type='{0}']", menu[1]));
            else
                iterator = navigator.Select(string.Format("/Menu/{0}", menu[0]));            

            while (iterator.MoveNext())
            {
                LoadMenu(iterator.Current);
            }         
        }

        void Snb_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only First and Second items were subscribed in MakeMenuItem, so only those are
            // unsubscribed.
            foreach (SnbMenuItem item in _ListSnbMenu)
            {
                if (item.Node == SnbMenuItem.MenuNode.First || item.Node == SnbMenuItem.MenuNode.Second)
                    item.ExpandChanged -= new ExpandedEventHandler(gnbMenu_ExpandChanged);
            }
            if (_ListSnbMenu != null)
            {
                if (_ListSnbMenu.Count > 0)
                {
                    _ListSnbMenu.Clear();
                }
            }
            // Both handlers stay attached and rootPanel is kept, so a later Loaded rebuilds the
            // menu.
            if (rootPanel != null)
            {
                rootPanel.Children.Clear();
            }
        }
        #endregion


        /// <summary>
        /// 메뉴를 구성한다.
        /// </summary>
        /// <param name="firstNav">MenuData.xml XPathNavigator</param>
        private void LoadMenu(XPathNavigator firstNav)
        {
            // Walks every descendant element in document order, so nesting is rebuilt from the
            // order of the elements: each Second attaches to the latest First, and each Third to
            // the latest Second.
            XPathNodeIterator firstIterator = firstNav.SelectDescendants(XPathNodeType.Element, false);
            SnbMenuItem firstBox = null;
            SnbMenuItem SecondBox = null;
            StackPanel Box = null;
            MENU_DATA param;
            while (firstIterator.MoveNext())
            {
                param = new MENU_DATA();
                if (firstIterator.Current.Name == "First")
                {
                    // Dummy Item을 먼저 생성합니다.
                    if (firstBox != null)
                    {
                        // Before a new group starts, a Dummy item is appended to the previous
                        // group's panel. For First A, Second B, Third C, First D, the rows are A,
                        // B, C, Dummy(A), then D's group.
                        param.parent = firstBox;
                        param.node = SnbMenuItem.MenuNode.Dummy;
                        MakeMenuItem(param, Box);
                    }

                    // Each First entry gets its own panel with a bottom margin of 5, and the panel
                    // is added to rootPanel only when the FirstName attribute is found.
                    Box = new StackPanel();
                    Box.Margin = new Thickness(0, 0, 0, 5);
                    
                    if (firstIterator.Current.MoveToFirstAttribute())
                    {
                        if (firstIterator.Current.Name == "FirstName")
                        {
                            param.parent = null;
                            param.node = SnbMenuItem.MenuNode.First;
                            param.menuName = firstIterator.Current.Value;
                            firstBox = MakeMenuItem(param, Box);
                            rootPanel.Children.Add(Box);
                        }
                    }                    
                }
                else if (firstIterator.Current.Name == "Second")
                {
                    // Attributes are read by position: the first must be the name, the second
                    // MenuID and the third Url. An attribute in a different order or with a
                    // different name leaves that field unset.
                    if (firstIterator.Current.MoveToFirstAttribute())
                    {
                        if (firstIterator.Current.Name == "SecondName")
                        {
                            param.menuName = firstIterator.Current.Value;
                        }
                    }
                    if (firstIterator.Current.MoveToNextAttribute())
                    {
                        if (firstIterator.Current.Name == "MenuID")
                        {
                            param.menuID = firstIterator.Current.Value;
                        }
                    }
                    if (firstIterator.Current.MoveToNextAttribute())
                    {
                        if (firstIterator.Current.Name == "Url")
                        {
                            param.menuUrl = firstIterator.Current.Value;
                        }
                    }
                    // The parent is the most recent First item, which is null if no First has come
                    // before this element.
                    param.parent = firstBox;
                    param.node = SnbMenuItem.MenuNode.Second;
                    SecondBox = MakeMenuItem(param, Box);
                }
                else if (firstIterator.Current.Name == "Third")
                {
                    if (firstIterator.Current.MoveToFirstAttribute())
                    {
                        if (firstIterator.Current.Name == "ThirdName")
                        {
                            param.menuName = firstIterator.Current.Value;
                        }
                    }
                    if (firstIterator.Current.MoveToNextAttribute())
                    {
                        if (firstIterator.Current.Name == "MenuID")
                        {
                            param.menuID = firstIterator.Current.Value;
                        }
                    }
                    if (firstIterator.Current.MoveToNextAttribute())
                    {
                        if (firstIterator.Current.Name == "Url")
                        {
                            param.menuUrl = firstIterator.Current.Value;
                        }
                    }
                    param.parent = SecondBox;
                    param.node = SnbMenuItem.MenuNode.Third;
                    MakeMenuItem(param, Box);
                }
            }

            // Last Dummy Item을 생성
            MENU_DATA param2;
            // Closes the last group with its own Dummy item, mirroring the one added before each
            // later First.
            param2 = new MENU_DATA();
            param2.parent = firstBox;
            param2.node = SnbMenuItem.MenuNode.Dummy;
            MakeMenuItem(param2, Box);
        }

        /// <summary>
        /// Menu Item 을 구성한다.
        /// </summary>
        /// <param name="menu_data">SubMenuItem 을 구성할 있는 Node 정보</param>
        /// <param name="panel">구성된 SubMenuItem 을 담을 StackPanel</param>
        /// <returns>구성할 SubMenuItem</returns>
        private SnbMenuItem MakeMenuItem(MENU_DATA menu_data, StackPanel panel)
        {
            SnbMenuItem item = new SnbMenuItem();
            item.Parent = menu_data.parent;
            item.Node = menu_data.node;
            item.MenuName = menu_data.menuName;
            item.MenuID = menu_data.menuID;

            item.FontSize = 10.5;
            // Relative URLs are prefixed with the XAML domain only when present, so a row without
            // Url keeps a null MenuUrl.
            if (!string.IsNullOrEmpty(menu_data.menuUrl))
            {
                item.MenuUrl = StoreUITemplate.XAML_DOMAIN + menu_data.menuUrl;
            }

            // First rows start expanded, bold, at 12 points; Second rows are bold at 11 points.
            // Only these two levels listen for expand changes, and Third and Dummy rows keep the
            // 10.5 default.
            if (item.Node == SnbMenuItem.MenuNode.First)
            {
                item.FontWeight = FontWeights.Bold;
                item.FontSize = 12d;
                item.IsExpanded = true;
                item.Foreground = Brushes.White;
                item.Cursor = Cursors.Arrow;
                item.ExpandChanged += new ExpandedEventHandler(gnbMenu_ExpandChanged);
            }
            else if (item.Node == SnbMenuItem.MenuNode.Second)
            {
                item.FontWeight = FontWeights.Bold;
                item.FontSize = 11d;
                item.ExpandChanged += new ExpandedEventHandler(gnbMenu_ExpandChanged);
            }

            // The row whose MenuID matches the selected ID opens its ancestors: a matching Third
            // expands its Second and that Second's First, so the selection is visible on load.
            if (item.MenuID == MenuID && MenuID != null)
            {
                item.Parent.IsExpanded = true;
                if (item.Parent.Parent != null)
                {
                    item.Parent.Parent.IsExpanded = true;
                }
                item.Cursor = Cursors.Arrow;
                item.IsExpanded = true;
            }

            panel.Children.Add(item);
            // Adding to the flat list is what lets the expand handler and the unload cleanup reach
            // this row later.
            _ListSnbMenu.Add(item);

            return item;
        }

        #region - Event Handler -

        void gnbMenu_ExpandChanged(object sender, ModeChangedEventArgs args)
        {
            if (sender is SnbMenuItem)
            {
                // When the sender reports expanded, the first of its children found sets the
                // sender back to not expanded. After that, every item whose parent is not expanded
                // is collapsed, which hides the sender's children.
                if ((sender as SnbMenuItem).IsExpanded)
                {
                    foreach (SnbMenuItem item in _ListSnbMenu)
                    {
                        SnbMenuItem smenu = item as SnbMenuItem;

                        if (smenu.Parent == sender)
                        {
                            smenu.Parent.IsExpanded = false;
                        }
                        if (smenu.Parent != null && !smenu.Parent.IsExpanded)
                            smenu.Visibility = Visibility.Collapsed;

                    }

                }
                else
                {
                    // Otherwise, each of the sender's children marks the sender expanded and calls
                    // ChageState. Every other row apart from the sender and its parent calls
                    // ChageState too, and any Second among them is closed first, so opening one
                    // Second entry closes the other Second entries.
                    foreach (SnbMenuItem item in _ListSnbMenu)
                    {
                        SnbMenuItem smenu = item as SnbMenuItem;
                        if (smenu.Parent == sender)
                        {
                            smenu.Parent.IsExpanded = true;
                            smenu.ChageState();
                        }
                        else
                        {
                            if (smenu == sender || smenu == (sender as SnbMenuItem).Parent)
                            {
                                continue;
                            }
                            if (smenu.Node == SnbMenuItem.MenuNode.Second)
                            {
                                smenu.IsExpanded = false;
                            }
                            smenu.ChageState();
                        }
                    }
                }

            }

        }

        #endregion


    }
    /// <summary>
    /// Carries no data; it only serves as the argument type for the expand-change handler.
    /// </summary>
    public class ModeChangedEventArgs : System.EventArgs
    {

        #region 생성자

        public ModeChangedEventArgs()
        {
        }

        #endregion

    }
}
