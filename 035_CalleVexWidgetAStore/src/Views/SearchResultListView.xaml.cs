/*
 * Keeps a search-result list box scrolled to its first item whenever its items source is replaced,
 * and swaps its item template when a list setting control reports a display-mode change. The
 * constructor registers the ItemsSource callback, and the Unloaded handler removes both that
 * callback and itself. A slider value of 0, 1 or 2 selects the small, normal or big template, and
 * the list then fades in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Widget.AStore.Views.Controls;

namespace CalleVex.Widget.AStore.Views
{
    /// <summary>
    /// 제품 검색 결과 목록 뷰용 컨트롤
    /// </summary>
    public partial class SearchResultListView
    {
        /// <summary>
        /// SearchResultListView 생성자
        /// </summary>
        public SearchResultListView()
        {
            InitializeComponent();

            // ListBox has no public ItemsSource change event, so the property descriptor supplies
            // a callback on each replacement of the source.
            System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)
                        ["ItemsSource"].AddValueChanged(ui_listBox, ListView_ItemsSourceChanged);

            this.Unloaded += SearchResultListView_Unloaded;
        }

        private void SearchResultListView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= SearchResultListView_Unloaded;

            // Removal must name the same list box and handler as the registration, or the callback
            // stays attached.
            System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)
                        ["ItemsSource"].RemoveValueChanged(ui_listBox, ListView_ItemsSourceChanged);
        }

        /// <summary>
        /// ListBox의 ItemsSource 의 속성이 변경되는 경우 발생하는 Event Handler
        /// ListBox의 List가 변경되면 첫번째 Item 부터 보여주도록 한다.
        /// </summary>
        /// <param name="sender">이벤트 발생 개체</param>
        /// <param name="e">이벤트인수</param>
        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            /// sender로부터 전달받은 개체가 ListBox의 경우
            ListBox lsvSender = sender as ListBox;
            if (lsvSender != null)
            {
                // An empty list has nothing to scroll to, so Items[0] is read only when the count
                // is positive.
                if (lsvSender.Items.Count > 0)
                {
                    lsvSender.ScrollIntoView(lsvSender.Items[0]);
                }
            }
        }

        private void OnListSettingControl_DisplayModeChanged(object sender, RoutedEventArgs e)
        {
            SearchResultListSettingControl control = sender as SearchResultListSettingControl;
            DataTemplate template = null;

            try
            {
                if (null != control)
                {
                    // The value is compared exactly, so a value such as 0.5 matches no branch,
                    // template stays null and the list is left unchanged.
                    double dblDisplayMode = control.ui_displayModeControl.ui_sldListSettingDisplayMode.Value;

                    if (dblDisplayMode == 0)
                    {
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
                        // The list starts hidden and fades from 0 to 1 over 1500 ms, so it is
                        // fully visible 1.5 s after the switch.
                        this.ui_listBox.Opacity = 0;

                        DoubleAnimation animation = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(1500)));

                        this.ui_listBox.BeginAnimation(Control.OpacityProperty, animation);
                    }
                }
            }
            catch
            {
                
            }
        }
    }
}
