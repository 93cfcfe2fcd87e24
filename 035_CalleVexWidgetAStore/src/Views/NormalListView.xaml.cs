/*
 * Shows a product list in a ListBox whose item template follows a display-mode slider, fading the
 * list in each time the template changes. A watcher registered at construction scrolls back to the
 * first item whenever ItemsSource is replaced, and is removed when the control unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Widget.AStore.Views.Controls;

namespace CalleVex.Widget.AStore.Views
{
        /// <summary>
        /// NormalListView.xaml에 대한 상호 작용 논리
        /// </summary>
    public partial class NormalListView : UserControl
    {
        public NormalListView()
        {
            InitializeComponent();

            // ListBox has no ItemsSource-changed event, so the property descriptor's value-changed
            // hook is used instead.
            System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].AddValueChanged(ui_listBox, new EventHandler(ListView_ItemsSourceChanged));
            Unloaded += NormalListView_Unloaded;
        }

        private void NormalListView_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= NormalListView_Unloaded;
            // A new delegate still removes the one added in the constructor, because delegates
            // compare equal by target and method.
            System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].RemoveValueChanged(ui_listBox, new EventHandler(ListView_ItemsSourceChanged));
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            var listBox = sender as System.Windows.Controls.ListBox;
            if (listBox != null)
            {
                // An empty or cleared source has nothing to scroll to.
                if (listBox.Items.Count > 0)
                {
                    listBox.ScrollIntoView(listBox.Items[0]);
                }
            }
        }

        private void OnSettingCtl_DisplayModeChanged(object sender, RoutedEventArgs e)
        {
            var setting = sender as ProductListSettingControl;
            DataTemplate type = null;

            try
            {
                if (setting != null)
                {
                    double size = setting.ui_displayModeControl.ui_sldListSettingDisplayMode.Value;
                    // Slider values 0, 1 and 2 select the small, normal and big templates; any
                    // other value, such as 1.5, leaves the current template unchanged.
                    if (size == 0d)
                    {
                        type = (TryFindResource("ui_dtpProductListItemSmall")) as DataTemplate;
                    }
                    else if (size == 1d)
                    {
                        type = (TryFindResource("ui_dtpProductListItemNormal")) as DataTemplate;
                    }
                    else if (size == 2d)
                    {
                        type = (TryFindResource("ui_dtpProductListItemBig")) as DataTemplate;
                    }

                    if (type != null)
                    {
                        ui_listBox.ItemTemplate = type;

                        // fade in animation
                        ui_listBox.Opacity = 0;

                        // Opacity is set to 0 first, so each template switch fades the list from
                        // invisible to fully visible over 1.5 seconds.
                        DoubleAnimation da = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(1500)));
                        ui_listBox.BeginAnimation(FrameworkElement.OpacityProperty, da);
                    }
                }
            }
            catch (Exception)
            {
                //no logging here (because frequently used)
            }
        }
    }
}
