/*
 * Scrolls the enclosing page back to its top whenever the product list gets a new items source.
 * The constructor attaches a listener to the list box's ItemsSource property, and the Unloaded
 * handler detaches both that listener and itself, so the view holds no registrations after it
 * leaves the tree.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
    public partial class ProductListView : UserControl
    {
        public ProductListView()
        {
            InitializeComponent();
            TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].AddValueChanged(ui_listBox, ListView_ItemsSourceChanged);
            Unloaded += ProductListView_Unloaded;
        }

        private void ProductListView_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= ProductListView_Unloaded;
            TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].RemoveValueChanged(ui_listBox, ListView_ItemsSourceChanged);
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListBox listBox = sender as ListBox;
            // Walks up the visual tree to the ancestor named ui_scvMain; if there is no such
            // ScrollViewer, the change is ignored.
            ScrollViewer scrollViewer = VisualTreeSearch.FindParentControlByName(listBox, "ui_scvMain") as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToHome();
            }
        }
    }
}
