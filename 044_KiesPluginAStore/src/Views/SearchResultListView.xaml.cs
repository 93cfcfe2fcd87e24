/*
 * Resets scrolling when the result list's ItemsSource changes, and copies a picked hot keyword
 * into the search text box. Two property watchers are attached in the constructor: ItemsSource on
 * ui_listBox and SelectedItem on ui_lstHotKeyWordList. Unloaded detaches both and Loaded
 * reattaches both, so neither handler runs while the view is unloaded. The keyword handler reaches
 * outside this control, going up to the store's root grid and then down to the editable text box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;

using System.Windows.Media.Animation;

using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using Kies.UI.Util;
using Kies.UI.Controls;
using Kies.Plugin.AStore.Views.Controls;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// SearchResultListView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class SearchResultListView : UserControl
	{
		public SearchResultListView()
		{
			this.InitializeComponent();

            PropertyDescriptorCollection descriptor = TypeDescriptor.GetProperties(ui_listBox);
            PropertyDescriptorCollection hotdescriptor = TypeDescriptor.GetProperties(ui_lstHotKeyWordList);

            if (descriptor != null)
            {
                descriptor["ItemsSource"].AddValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
            }

            if (hotdescriptor != null)
            {
                // This watcher fires on every change of SelectedItem, including a change to null,
                // which HotList_SelectionChanged filters out.
                hotdescriptor["SelectedItem"].AddValueChanged(ui_lstHotKeyWordList, new EventHandler(this.HotList_SelectionChanged));
            }

            this.Unloaded += new RoutedEventHandler(SearchResultListView_Unloaded);
            this.Loaded += new RoutedEventHandler(SearchResultListView_Loaded);
		}

        private void SearchResultListView_Loaded(object sender, RoutedEventArgs e)
        {
            // A reload after an unload attaches the two watchers that Unloaded removed again, once each.
            PropertyDescriptorCollection descriptor = TypeDescriptor.GetProperties(ui_listBox);
            PropertyDescriptorCollection hotdescriptor = TypeDescriptor.GetProperties(ui_lstHotKeyWordList);

            if (descriptor != null)
            {
                // Removing before adding leaves one subscription per watcher, whether or not the
                // constructor's is still attached.
                descriptor["ItemsSource"].RemoveValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
                descriptor["ItemsSource"].AddValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));
            }

            if (hotdescriptor != null)
            {
                hotdescriptor["SelectedItem"].RemoveValueChanged(ui_lstHotKeyWordList, new EventHandler(this.HotList_SelectionChanged));
                hotdescriptor["SelectedItem"].AddValueChanged(ui_lstHotKeyWordList, new EventHandler(this.HotList_SelectionChanged));
            }
        }

        private void SearchResultListView_Unloaded(object sender, RoutedEventArgs e)
        {

            PropertyDescriptorCollection descriptor = TypeDescriptor.GetProperties(ui_listBox);
            PropertyDescriptorCollection hotdescriptor = TypeDescriptor.GetProperties(ui_lstHotKeyWordList);

            if (descriptor != null)
            {
                descriptor["ItemsSource"].RemoveValueChanged(ui_listBox, new EventHandler(this.ListView_ItemsSourceChanged));

            }

            if (hotdescriptor != null)
            {
                hotdescriptor["SelectedItem"].RemoveValueChanged(ui_lstHotKeyWordList, new EventHandler(this.HotList_SelectionChanged));

            }
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListBox list = sender as ListBox;
            if (list != null)
            {
                // No scroll happens if no element named ui_scvMain is returned or if it is not a
                // ScrollViewer.
                ScrollViewer ui_scvMain = VisualTreeSearch.FindParentControlByName(list, "ui_scvMain") as ScrollViewer;
                if (ui_scvMain != null)
                {
                    ui_scvMain.ScrollToHome();
                }
            }
        }

        private void HotList_SelectionChanged(object sender, EventArgs e)
        {
            // Acts only for a ListBox sender that holds at least one item.
            if ((sender as ListBox) is ListBox && (sender as ListBox).Items.Count > 0) {
                Recommend selectedRecommend = (sender as ListBox).SelectedItem as Recommend;
                // A cleared selection, or an item that is not a Recommend, leaves the search text
                // as it is.
                if (selectedRecommend == null)
                {
                    return;
                }

                // The keyword is the text form of the selected Recommend's Content.
                string keyword_str = selectedRecommend.Content.ToString();

                // The text box is found by going up to the grid named ui_grdAStoreContentsRoot and
                // then down to PART_EditableTextBox. This works only while the view sits under
                // that grid, and otherwise nothing is written.
                Grid aStoreContentsRoot = VisualTreeSearch.FindParentControlByName(this, "ui_grdAStoreContentsRoot") as Grid;
                if (aStoreContentsRoot != null)
                {
                    SearchTextBox txt = VisualTreeSearch.GetDescendantByName(aStoreContentsRoot, "PART_EditableTextBox") as SearchTextBox;
                    if (txt != null)
                    {
                        // Only the text changes. This method does not start a search itself.
                        txt.Text = keyword_str;
                    }
                }
            }
        }

      
	}
}
