/*
 * Scrolls the enclosing ui_scvMain scroll viewer back to the top whenever the list box gets a new
 * ItemsSource. The watcher is attached through the ItemsSource property descriptor in the
 * constructor. It is removed on Unloaded and attached again on Loaded, so ItemsSource changes made
 * while the view is unloaded scroll nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;

using System.Windows.Media.Animation;

using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// NormalListView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class NormalListView : UserControl
	{
		public NormalListView()
		{
			this.InitializeComponent();

            PropertyDescriptorCollection descriptor = TypeDescriptor.GetProperties(ui_listBox);

            if (descriptor != null)
            {
                descriptor["ItemsSource"].AddValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
            }

            this.Unloaded += new RoutedEventHandler(NormalListView_Unloaded);
            this.Loaded += new RoutedEventHandler(NormalListView_Loaded);
		}

        private void NormalListView_Loaded(object sender, RoutedEventArgs e)
        {
            // A reload after an unload attaches the watcher that Unloaded removed again, once.
            PropertyDescriptorCollection descriptor = TypeDescriptor.GetProperties(ui_listBox);

            if (descriptor != null)
            {
                // Removing first stops the constructor's watcher and this one from both firing
                // after the first load. A new delegate built from the same method and instance is
                // equal to the attached one, so the removal matches it.
                descriptor["ItemsSource"].RemoveValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
                descriptor["ItemsSource"].AddValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
            }
        }

        private void NormalListView_Unloaded(object sender, RoutedEventArgs e)
        {

            PropertyDescriptorCollection descriptor = TypeDescriptor.GetProperties(ui_listBox);

            if (descriptor != null)
            {
                descriptor["ItemsSource"].RemoveValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
                
            }
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListBox list = sender as ListBox;
            if (list != null)
            {
                // The scroll viewer is looked up by name starting from the list. If nothing is
                // returned, or the result is not a ScrollViewer, nothing scrolls.
                ScrollViewer ui_scvMain = VisualTreeSearch.FindParentControlByName(list, "ui_scvMain") as ScrollViewer;
                if (ui_scvMain != null)
                {
                    ui_scvMain.ScrollToHome();
                }
            }
        }
	}
}
