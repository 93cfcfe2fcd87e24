/*
 * Draws one entry of a side navigation menu tree and handles clicks on it. Every level but First
 * takes its visibility from the IsExpanded flag of the item set as Parent, so Parent must be set
 * before the item loads. A click raises ExpandChanged, may mark the item expanded, calls
 * ChageState to pick the image, colour and margin, and then navigates to MenuUrl when one is set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// SnbMenuItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SnbMenuItem : UserControl
    {
        /// <summary>
        /// Tree level of the item; ChageState picks the image, indent and colours from it, and
        /// Dummy takes its final branch.
        /// </summary>
        public enum MenuNode
        {
            First,
            Second,
            Third,
            Dummy
        };

        /// <summary>
        /// Raised with an empty ModeChangedEventArgs on each accepted click, before the item
        /// redraws.
        /// </summary>
        public event ExpandedEventHandler ExpandChanged;

        /// <summary>
        /// Backs IsExpanded; the click handler sets it only for Third nodes, so other levels depend
        /// on outside code to change it.
        /// </summary>
        private bool bExpanded = false;
        private SnbMenuItem parent = null;
        private MenuNode menuNode;
        private string menuName;
        private string menuID;
        private string menuUrl;

        public SnbMenuItem()
        {
            InitializeComponent();
            
            this.Cursor = Cursors.Hand;
            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(GnbMenu_PreviewMouseLeftButtonDown);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription, whether the constructor's is
            // still attached or Unloaded has dropped it.
            this.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(GnbMenu_PreviewMouseLeftButtonDown);
            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(GnbMenu_PreviewMouseLeftButtonDown);
            // Unloaded clears this field, so a reloaded item looks the named text block up again.
            if (menuText == null)
                menuText = (TextBlock)FindName("menuText");

            // Two leading spaces indent third-level text, e.g. MenuName "A" shows as "  A".
            if (menuNode == MenuNode.Third)
                menuText.Text = string.Format("  {0}", MenuName);
            else
                menuText.Text = MenuName;

            ChageState();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(GnbMenu_PreviewMouseLeftButtonDown);
            if (menuText != null)
                menuText = null;
        }

        private void GnbMenu_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click on an open top-level entry does nothing.
            if (IsExpanded && Node == MenuNode.First)
                return;

            // For this one menu ID the adult check must pass; on failure a message box is shown
            // and the click ends before any event or navigation.
            if (menuID != null && menuID.Equals("CA076"))
            {
                //19세 체크
                if (!Utils.AdultCheck(sender))
                {
                    Utils.MessageBox(sender, "19세 미만 청소년의 정보이용이 제한된 콘텐츠입니다. ", Res.GARTENIX_MainTitle, TypedMessagePanel.MessageType.Info, MessageBoxOption.OK);
                    return;
                }
            }

            // Subscribers hear of the click before this item recomputes its look, so expanded
            // flags they change are already in place when ChageState reads them.
            if (ExpandChanged != null)
                ExpandChanged(this, new ModeChangedEventArgs());

            if (Node == MenuNode.Third)
                IsExpanded = true;

            ChageState();

            if (MenuUrl != null)
                Utils.GoToPageItem(sender, MenuUrl);
        }

        public bool IsExpanded
        {
            get { return bExpanded; }
            set { bExpanded = value; }
        }

        /// <summary>
        /// ChageState reads this item's IsExpanded for every level except First, so it must be
        /// non-null there.
        /// </summary>
        public SnbMenuItem Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public MenuNode Node
        {
            get { return menuNode; }
            set 
            { 
                menuNode = value;
            }
        }

        public string MenuName
        {
            get { return menuName; }
            set { menuName = value; }
        }

        public string MenuID
        {
            get { return menuID; }
            set { menuID = value; }
        }

        public string MenuUrl
        {
            get { return menuUrl; }
            set { menuUrl = value; }
        }

        /// <summary>
        /// Example: an expanded Second node with a MenuUrl gets snb_menu_sub.png, a left margin of
        /// 10 and colour 7,49,125; without a URL it gets snb_menu_sub_on.png instead.
        /// </summary>
        public void ChageState()
        {
            string imgPath;
            if (menuNode == MenuNode.First)
            {
                if (IsExpanded)
                {
                    imgPath = "snb_menu_on.png";
                }
                else
                {
                    imgPath = "snb_menu_off.png";
                }
            }
            else if (menuNode == MenuNode.Second)
            {
                if (Parent.IsExpanded)
                {
                    this.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Visibility = Visibility.Collapsed;
                }
                if (IsExpanded)
                {
                    if (MenuUrl == null)
                        imgPath = "snb_menu_sub_on.png";
                    else
                    {
                        imgPath = "snb_menu_sub.png";
                        menuText.Margin = new Thickness(10, 1, 0, 0);
                    }

                    menuText.Foreground = new SolidColorBrush(Color.FromRgb(7, 49, 125));
                }
                else
                {
                    imgPath = "snb_menu_sub.png";
                    menuText.Margin = new Thickness(10, 1, 0, 0);
                    menuText.Foreground = new SolidColorBrush(Color.FromRgb(156, 156, 156));
                }
            }
            else if (menuNode == MenuNode.Third)
            {
                imgPath = "snb_menu_third.png";
                if (Parent.IsExpanded)
                {
                    this.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Visibility = Visibility.Collapsed;
                }
                if (IsExpanded)
                {
                    menuText.Foreground = new SolidColorBrush(Color.FromRgb(28, 89, 191));
                    menuText.FontWeight = FontWeights.Bold;
                }
                else
                {
                    menuText.Foreground = new SolidColorBrush(Color.FromRgb(156, 156, 156));
                }
            }
            else
            {
                imgPath = "snb_menu_bottom.png";
                if (Parent.IsExpanded)
                {
                    this.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Visibility = Visibility.Collapsed;
                }
            }

            // The name is resolved inside this assembly's Images folder; BeginInit and EndInit let
            // UriSource be set before loading starts.
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.UriSource = new Uri(string.Format("pack://application:,,,/StoreUI_ko_KR;component/Images/{0}", imgPath), UriKind.RelativeOrAbsolute);
            bi.EndInit();

            mImage.Source = bi;
        }

    }
}
