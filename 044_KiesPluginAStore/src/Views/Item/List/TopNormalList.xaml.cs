/*
 * Scrolls the enclosing ui_scvMain viewer back to the top whenever the list box receives a new
 * ItemsSource. The constructor and Loaded attach a value-changed watcher through the ItemsSource
 * property descriptor, and Unloaded detaches it, so the watcher is active only while the control
 * is in the tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views.Item.List
{
    /// <summary>
    /// TopNormalList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TopNormalList : UserControl
    {
        public TopNormalList()
        {
            InitializeComponent();

            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(ui_listBox);
            if (properties != null)
            {
                properties["ItemsSource"].AddValueChanged(ui_listBox, new EventHandler(ListView_ItemsSourceChanged));
                Unloaded += new RoutedEventHandler(TopNormalListView_Unloaded);
                Loaded += new RoutedEventHandler(TopNormalListView_Loaded);
            }
        }


        #region private method implementation
        private void TopNormalListView_Loaded(object sender, RoutedEventArgs e)
        {
            // A reload after an unload attaches the watcher that Unloaded removed again, once.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(ui_listBox);
            if (properties != null)
            {
                // Removing before adding keeps a single subscription on the first load, when the
                // constructor has already attached one; the new delegate matches the earlier one
                // because delegate equality compares target and method.
                properties["ItemsSource"].RemoveValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
                properties["ItemsSource"].AddValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
            }
        }

        private void TopNormalListView_Unloaded(object sender, RoutedEventArgs e)
        {

            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(ui_listBox);
            if (properties != null)
                properties["ItemsSource"].RemoveValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListBox target = sender as ListBox;
            if (target != null)
            {
                // The sender is ui_listBox; if no control named ui_scvMain is found, or the
                // control found is not a ScrollViewer, nothing scrolls.
                ScrollViewer scvMain = VisualTreeSearch.FindParentControlByName(target, "ui_scvMain") as ScrollViewer;
                if (scvMain != null)
                    scvMain.ScrollToHome();
            }
        }
        #endregion
    }
}
