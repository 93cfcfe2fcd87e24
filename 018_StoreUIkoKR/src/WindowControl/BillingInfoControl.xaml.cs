/*
 * A popup showing a billing result. The constructor wraps the payment strings in a one-item list
 * that becomes the DataContext. The button handler sets DialogResult to true, refreshes the
 * owner's user info, sends the owner to the page at XAML_DOMAIN plus PAGE_MEMBER_MYPURCHASE as a
 * secure page, and closes PopupSubFrame, which the caller must assign before the button is
 * clicked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using StoreUI_ko_KR.Common;
using StoreUI_ko_KR.Properties;


namespace StoreUI_ko_KR.WindowControl
{
    /// <summary>
    /// Holds display strings only; the values are shown as given, with no parsing or formatting.
    /// </summary>
    public class BillingInfoItem
    {
        public string PackageName { get; set; }

        public string PayPrice { get; set; }

        public string PayTool { get; set; }

        public string PayDate { get; set; }

        public string AccountCash { get; set; }
        public string AccountPoint { get; set; }
    }


    public partial class BillingInfoControl : System.Windows.Controls.UserControl
    {
        public SubFrame PopupSubFrame = null;
        public bool DialogResult = false;

        object _owner = null;


        public BillingInfoControl(object owner, string packageName, string payPrice, string payTool,
            string payDate, string accountCash, string accountPoint)
            : base()
        {
            InitializeComponent();

            _owner = owner;

            this.DataContext = LoadBillingInfoItem(packageName, payPrice, payTool, payDate, accountCash, accountPoint);
        }

        /// <summary>
        /// Returns a list with exactly one item, so that list-based bindings in the markup can show
        /// a single record; null arguments become null properties.
        /// </summary>
        public static List<BillingInfoItem> LoadBillingInfoItem(string packageName, string payPrice, string payTool,
            string payDate, string accountCash, string accountPoint)
        {
            List<BillingInfoItem> list = new List<BillingInfoItem>();
            BillingInfoItem item = new BillingInfoItem
            {
                PackageName = packageName,
                PayPrice = payPrice,
                PayTool = payTool,
                PayDate = payDate,
                AccountCash = accountCash,
                AccountPoint = accountPoint
            };

            list.Add(item);

            return list;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Utils.RefreshChangeUserInfo(_owner);
            // The user info is refreshed before navigation, and the frame closes last.
            Utils.GoToPageItem(_owner, StoreUITemplate.XAML_DOMAIN + StoreUI_ko_KR.Properties.Resources.PAGE_MEMBER_MYPURCHASE, GoPageType.SecurePage, "N");
            PopupSubFrame.Close();
        }
    }
}
