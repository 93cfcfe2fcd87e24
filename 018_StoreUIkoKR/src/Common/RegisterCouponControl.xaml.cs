/*
 * Collects a coupon number typed into four boxes of four characters each and registers it.
 * txtCoupon_PreviewKeyDown moves focus from box to box as they fill and turns Enter into a click
 * on the register button. btnRegistCoupon_Click checks that every box holds exactly four
 * characters and sends the number joined with hyphens. It then shows the returned message and, on
 * success, opens the coupon page.
 */
using CalleVex.UI.Dialogs;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// RegisterCouponControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RegisterCouponControl : UserControl
    {
        private Couponbox couponbox;

        public RegisterCouponControl()
        {
            InitializeComponent();
            // The same Couponbox instance is kept in the field and used as the DataContext for the
            // XAML bindings.
            DataContext = couponbox = new Couponbox();
        }

        private void txtCoupon_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox element = sender as TextBox;

            // Editing and navigation keys return before any focus move.
            if (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.LeftShift ||
                e.Key == Key.Home || e.Key == Key.End || e.Key == Key.LeftCtrl) return;

            // The V and C keys also return here, so they never trigger the jump to the next box.
            if (e.Key == Key.V && e.IsDown) return;
            if (e.Key == Key.C && e.IsDown) return;

            if (e.Key == Key.Tab)
            {
                switch (element.Name)
                {
                    case "txtCoupon1":
                        txtCoupon1.Focus();
                        break;
                    case "txtCoupon2":
                        txtCoupon2.Focus();
                        break;
                    case "txtCoupon3":
                        txtCoupon3.Focus();
                        break;
                    case "txtCoupon4":
                        txtCoupon4.Focus();
                        break;
                }

                return;
            }

            // PreviewKeyDown runs before the key's character reaches the box, so the length is 4
            // only on the keystroke after the fourth character. That keystroke moves focus on, and
            // the fourth box hands focus to the register button.
            if (element.Text.Length == 4)
            {
                switch (element.Name)
                {
                    case "txtCoupon1":
                        txtCoupon2.Focus();
                        break;
                    case "txtCoupon2":
                        txtCoupon3.Focus();
                        break;
                    case "txtCoupon3":
                        txtCoupon4.Focus();
                        break;
                    case "txtCoupon4":
                        btnRegistCoupon.Focus();
                        break;
                }
            }

            if (e.Key == Key.Return)
            {
                // Enter registers only while the button is enabled; on this path the handler is
                // called with a null sender and null arguments.
                if (btnRegistCoupon.IsEnabled)
                    btnRegistCoupon_Click(null, null);
            }
        }

        private void btnRegistCoupon_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Boolean bResult = false;
            string pageUrl = string.Empty;
            string sMessage = string.Empty;
            string[] Keys = { "Message" };
            string[] Values = null;

            if (CheckCouponLength())
            {
                // Builds the number as four groups joined by hyphens; for example, 1A2B, 3C4D,
                // 5E6F and 7G8H give 1A2B-3C4D-5E6F-7G8H.
                pageUrl = string.Format("{0}/xml/purchase/registCoupon.xml?couponNo={1}-{2}-{3}-{4}",
                                    StoreUITemplate.XAML_DOMAIN,
                                    txtCoupon1.Text,
                                    txtCoupon2.Text,
                                    txtCoupon3.Text,
                                    txtCoupon4.Text);
                // Values[0] is then read as the Message text for Keys and is shown whether or not
                // registration succeeded.
                bResult = Utils.StringToXmlElement(pageUrl, "ResistCouponInfo", Keys, ref Values);

                Utils.MessageBox(sender, Values[0], "쿠폰 등록", TypedMessagePanel.MessageType.Message, MessageBoxOption.OK);

                if (bResult) //등록에 성공하면 쿠폰함으로 이동한다.
                {
                    Utils.GoToPageItem(sender, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_MEMBER_COUPON,
                                                    GoPageType.SecurePage, "Y");
                }
            }
            else
            {
                Utils.MessageBox(sender, "쿠폰 번호를 입력해 주십시오.", "쿠폰 등록",
                                    TypedMessagePanel.MessageType.Warning, MessageBoxOption.OK);
            }
        }

        private bool CheckCouponLength()
        {
            // Each box is trimmed before its characters are counted, so leading or trailing spaces
            // do not count toward the four.
            if (!CheckLength(txtCoupon1.Text.Trim())) { return false; }
            if (!CheckLength(txtCoupon2.Text.Trim())) { return false; }
            if (!CheckLength(txtCoupon3.Text.Trim())) { return false; }
            if (!CheckLength(txtCoupon4.Text.Trim())) { return false; }

            return true;
        }

        private bool CheckLength(string couponValue)
        {
            // Exactly four characters pass: 'AB12' passes, while 'AB1' and 'AB123' fail.
            return (couponValue.Length == 4) ? true : false;
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            txtCoupon1.Focus();
        }
    }
}
