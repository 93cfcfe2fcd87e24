/*
 * Scrolls the enclosing "ui_scvMain" viewer back to the top whenever the product list box gets a
 * new ItemsSource. The constructor watches ItemsSource through a DependencyPropertyDescriptor, and
 * the Unloaded handler removes both that watch and itself.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Util;


namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// ProductListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProductListView : UserControl
    {
        public ProductListView()
        {
            this.InitializeComponent();
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(ListBox));
            if (dpd != null)
            {
                // Descriptor subscriptions keep a reference to the handler, so the matching
                // RemoveValueChanged in the Unloaded handler is what releases this view.
                dpd.AddValueChanged(this.ui_listBox, ListView_ItemsSourceChanged);
            }
            this.Unloaded += new RoutedEventHandler(ProductListView_Unloaded);
        }

        void ProductListView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= new RoutedEventHandler(ProductListView_Unloaded);
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(ListBox));
            if (dpd != null)
            {
                dpd.RemoveValueChanged(this.ui_listBox, ListView_ItemsSourceChanged);
            }
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListBox listBox = sender as ListBox;
            // The control named "ui_scvMain" is found through VisualTreeSearch; a null or
            // non-ScrollViewer result leaves the scroll position unchanged.
            ScrollViewer viewer = VisualTreeSearch.FindParentControlByName(listBox, "ui_scvMain") as ScrollViewer;

            if (viewer != null)
            {
                viewer.ScrollToHome();
            }
        }

    }
}
