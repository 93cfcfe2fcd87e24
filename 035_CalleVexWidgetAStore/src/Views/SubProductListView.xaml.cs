/*
 * Drives a product list box: each time its items source is replaced, it scrolls back to the first
 * item. When a product list setting control raises a display-mode change, it also picks a new item
 * template. The constructor adds the ItemsSource callback and the Unloaded handler removes it
 * again, so both must keep using the same list box and handler. Slider values 0, 1 and 2 map to
 * small, normal and big template resources, and the list then fades in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Common;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Views.Controls;

namespace CalleVex.Widget.AStore.Views
{
    /// <summary>
    /// 제품 목록 뷰용 컨트롤 
    /// </summary>
    public partial class SubProductListView : UserControl
    {
        /// <summary>
        /// SubProductListView 생성자
        /// </summary>
        public SubProductListView()
        {
            InitializeComponent();

            // The dependency property descriptor gives a notification whenever ItemsSource is
            // assigned, which ListBox does not expose as an event.
            System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)
                        ["ItemsSource"].AddValueChanged(ui_listBox, ListView_ItemsSourceChanged);

            this.Unloaded += SubProductListView_Unloaded;
        }

        private void SubProductListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself before releasing the ItemsSource callback.
            this.Unloaded -= SubProductListView_Unloaded;

            System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)
                ["ItemsSource"].RemoveValueChanged(ui_listBox, ListView_ItemsSourceChanged);
        }

        /// <summary>
        /// ListBox의 ItemsSource 의 속성이 변경되는 경우 발생하는 Event Handler
        /// ListBox의 List가 변경되면 첫번째 Item 부터 보여주도록 한다.
        /// </summary>
        /// <param name="sender">이벤트 발생자</param>
        /// <param name="e">이벤트인수</param>
        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            /// sender로부터 전달받은 개체가 ListBox의 경우
            ListBox lsvSender = sender as ListBox;
            if (lsvSender != null)
            {
                // The count check stops Items[0] from being read on an empty list.
                if (lsvSender.Items.Count > 0)
                {
                    lsvSender.ScrollIntoView(lsvSender.Items[0]);
                }
            }
        }

        private void OnListSettingControl_DisplayModeChanged(object sender, RoutedEventArgs e)
        {
            ProductListSettingControl control = sender as ProductListSettingControl;
            DataTemplate template = null;

            try
            {
                if (null != control)
                {
                    // Only exact values 0, 1 and 2 select a template, so for example 1.5 leaves
                    // the current template in place.
                    double dblDisplayMode = control.ui_displayModeControl.ui_sldListSettingDisplayMode.Value;

                    if (dblDisplayMode == 0)
                    {
                        // TryFindResource gives null for a missing key, and the null check below
                        // then skips the update.
                        template = this.TryFindResource("ui_dtpProductListItemSmall") as DataTemplate;
                    }
                    else if (dblDisplayMode == 1)
                    {
                        template = this.TryFindResource("ui_dtpProductListItemNormal") as DataTemplate;
                    }
                    else if (dblDisplayMode == 2)
                    {
                        template = this.TryFindResource("ui_dtpProductListItemBig") as DataTemplate;
                    }

                    if (null != template)
                    {
                        this.ui_listBox.ItemTemplate = template;
                        // Opacity drops to 0 so the animation can fade the list from 0 to 1 over
                        // 2000 ms, twice as long as one second.
                        this.ui_listBox.Opacity = 0;

                        DoubleAnimation animation = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(2000)));

                        this.ui_listBox.BeginAnimation(Control.OpacityProperty, animation);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
