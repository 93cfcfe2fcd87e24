/*
 * Code-behind for a product list view. Whenever ui_listBox gets a new ItemsSource, it scrolls back
 * to the first item, and when a ProductListSettingControl reports a display-mode change, it swaps
 * the item template and fades the list in. The ItemsSource hook is added in the constructor and
 * removed on the first Unloaded, together with the Unloaded handler itself.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Views.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.UI.Controls;
using static CalleVex.Widget.AStore.Controllers.Commons.AXMLSTRING;




namespace CalleVex.Widget.AStore.Views
{
	/// <summary>
	/// ProductListView.xaml에 대한 상호 작용 논리
	/// </summary>
    public partial class ProductListView : System.Windows.Controls.UserControl
    {
        public ProductListView()
        {
            this.InitializeComponent();
            // This registration holds a reference to the handler until RemoveValueChanged runs in
            // ProductListView_Unloaded, and it is not added again if the view is loaded a second
            // time.
            TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].AddValueChanged(ui_listBox, ListView_ItemsSourceChanged);
            this.Unloaded += new RoutedEventHandler(ProductListView_Unloaded);
            
        }
        void ProductListView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= ProductListView_Unloaded;
            TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].RemoveValueChanged(ui_listBox, ListView_ItemsSourceChanged);
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox != null && listBox.Items.Count > 0)
            {
                // Fires only when the ItemsSource object is replaced, not when items change inside
                // the same collection; a null or empty source leaves the scroll position as it is.
                listBox.ScrollIntoView(listBox.Items[0]);

            }
        }
        
        /// <summary>
        /// Acts only when sender is a ProductListSettingControl; any other sender leaves the
        /// template unchanged.
        /// </summary>
        private void OnListSettingControl_DisplayModeChanged(object sender, RoutedEventArgs e)
        {
            ProductListSettingControl listSettingControl = sender as ProductListSettingControl;
            DataTemplate dt = null;
            
            // Any exception thrown in this block is discarded without logging, and the handler
            // returns normally.
            try
            {
                if ((listSettingControl) != null)
                {
                    double sliderCurrentValue = listSettingControl.ui_displayModeControl.ui_sldListSettingDisplayMode.Value;

                    // The slider value must equal a ListDisplayMode value exactly. A fractional
                    // value between two modes matches no branch, so dt stays null and the current
                    // template is kept.
                    if (sliderCurrentValue == (double)ListDisplayMode.Small)
                    {
                        // TryFindResource returns null instead of throwing when the key is absent,
                        // which also leaves the template unchanged.
                        dt = this.TryFindResource("ui_dtpProductListItemSmall") as DataTemplate;
                    }
                    else if (sliderCurrentValue == (double)ListDisplayMode.Normal)
                    {
                        dt = this.TryFindResource("ui_dtpProductListItemNormal") as DataTemplate;
                    }
                    else if (sliderCurrentValue == (double)ListDisplayMode.Big)
                    {
                        dt = this.TryFindResource("ui_dtpProductListItemBig") as DataTemplate;
                    }

                    if (dt != null )
                    {
                        ui_listBox.ItemTemplate = dt;                        
                        
                        // Opacity is reset to 0 and animated to 1 over 1500 ms, so each template
                        // switch fades the list in; once the animation ends, it holds the opacity
                        // at 1.
                        ui_listBox.Opacity = 0;

                        
                        var da = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(1500)));

                        ui_listBox.BeginAnimation(ListBox.OpacityProperty, da);
                        
                    }
                }
            }
            catch
            {
            }
        }
    }
}
