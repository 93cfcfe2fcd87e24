/*
 * Code-behind for the search result list that returns the page to the top whenever a new result
 * source is bound. The watcher on the list box's ItemsSource is attached in the constructor and
 * removed on unload, so at most one copy is attached at any time.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Kies.Plugin.AStore.Models;
using Kies.UI.Util;

using System.Windows.Media.Effects;
using Kies.Plugin.AStore.ViewModels;



namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// 일반 리스트 유저 컨트롤 (검색 결과)
    /// </summary>
    public partial class SubProductListView : UserControl
    {
        public SubProductListView()
        {
            InitializeComponent();
            System.ComponentModel.PropertyDescriptorCollection temp = System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox);
            // ItemsSource has no changed event of its own, so its property descriptor is watched
            // instead.
            if (temp != null) temp["ItemsSource"].AddValueChanged(ui_listBox, ListView_ItemsSourceChanged);
            Unloaded += new RoutedEventHandler(SubProductListView_Unloaded);
            Loaded += new RoutedEventHandler(SubProductListView_Loaded);
        }

        void SubProductListView_Loaded(object sender, RoutedEventArgs e)
        {
            // A reload after an unload attaches the watcher that Unloaded removed again, once.
            System.ComponentModel.PropertyDescriptorCollection temp = System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox);
            if (temp != null) temp["ItemsSource"].RemoveValueChanged(ui_listBox, ListView_ItemsSourceChanged);
            if (temp != null) temp["ItemsSource"].AddValueChanged(ui_listBox, ListView_ItemsSourceChanged);
        }

        void SubProductListView_Unloaded(object sender, RoutedEventArgs e)
        {
            System.ComponentModel.PropertyDescriptorCollection temp = System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox);
            if (temp != null) temp["ItemsSource"].RemoveValueChanged(ui_listBox, ListView_ItemsSourceChanged);
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListBox sourceListBox = sender as ListBox;
            if (sourceListBox != null)
            {
                // The list scrolls through an outer viewer named ui_scvMain, so that viewer is
                // reset; if no such ScrollViewer is found, nothing scrolls.
                ScrollViewer parent = VisualTreeSearch.FindParentControlByName(sourceListBox, "ui_scvMain") as ScrollViewer;
                if (parent != null) parent.ScrollToHome();
            }
        }
    }
}
