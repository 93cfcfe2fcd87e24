using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.Views.Dialogs;

namespace CalleVex.Widget.AStore.Views
{
    /// <summary>
    /// 내 쿠폰 목록 뷰용 컨트롤
    /// </summary>
    public partial class MyCouponListView
    {
        /// <summary>
        /// MyCouponListView 생성자
        /// </summary>
        public MyCouponListView()
        {
            InitializeComponent();

            // ListView gives no ItemsSource changed event, so a property descriptor watches the
            // coupon list instead; it is detached on unload.
            System.ComponentModel.TypeDescriptor.GetProperties(ui_lsvMyCouponList)
                        ["ItemsSource"].AddValueChanged(ui_lsvMyCouponList, ListView_ItemsSourceChanged);
            
            this.Unloaded += MyCouponListView_Unloaded;
        }

        private void MyCouponListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detach first so the cleanup runs only once per unload.
            this.Unloaded -= MyCouponListView_Unloaded;

            System.ComponentModel.TypeDescriptor.GetProperties(ui_lsvMyCouponList)
                        ["ItemsSource"].RemoveValueChanged(ui_lsvMyCouponList, ListView_ItemsSourceChanged);
        }

        private void OnRegistCoupon_Click(object sender, RoutedEventArgs e)
        {
            // The registration panel and the border are both shown together; both start collapsed
            // in the layout.
            ui_ctlRegCouponCtl.Visibility = Visibility.Visible;
            ui_bdrCouponList.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// ListView의 ItemsSource 의 속성이 변경되는 경우 발생하는 Event Handler
        /// ListView의 List가 변경되면 첫번째 Item 부터 보여주도록 한다.
        /// </summary>
        /// <param name="sender">이벤트 발생 개체</param>
        /// <param name="e">이벤트인수</param>
        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            /// sender로부터 전달받은 개체가 ListView의 경우
            ListView lsvSender = sender as ListView;
            if (lsvSender != null)
            {
                // Nothing to scroll to when the list is empty or unbound.
                if (lsvSender.Items.Count > 0)
                {
                    lsvSender.ScrollIntoView(lsvSender.Items[0]);
                }
            }
        }
    }
}
