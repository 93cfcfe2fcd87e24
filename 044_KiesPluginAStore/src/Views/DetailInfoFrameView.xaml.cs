/*
 * Code-behind for a detail frame that does three jobs. It restores the collapsed or expanded state
 * of the list panel from a stored setting, and the toggle handlers write that setting back. It
 * watches the tag list's SelectedItem and copies the chosen tag's name into the search box of an
 * enclosing store grid. It forwards picks from the more-tools combo box to the view model's
 * command. The SelectedItem watcher is added in the constructor and then detached and reattached
 * as the view unloads and loads.
 */
using System.Windows.Controls;
using System.Windows;
using Kies.UI.Util;
using Kies.UI.Controls;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using System;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.ComponentModel;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// Interaction logic for DetailInfoFrameView.xaml
    /// </summary>
    public partial class DetailInfoFrameView : UserControl
    {
        public override void OnApplyTemplate()
        {
            // Both parts are looked up by name in the applied visual tree; if either is missing,
            // the panel and toggle are left as they are.
            Grid listGrid = VisualTreeSearch.GetDescendantByName(this, "ui_grdList") as Grid;
            ToggleButton listToggle = VisualTreeSearch.GetDescendantByName(this, "ui_tgbControl") as ToggleButton;
            if (listGrid != null && listToggle != null)
            {
                if (!Kies.Plugin.AStore.Properties.Settings.Default.MemorableListVisibility)
                {
                    // A ScaleY of 0 in a LayoutTransform, unlike a RenderTransform, also shrinks
                    // the space layout gives the grid, so the list takes no height; the toggle is
                    // unchecked to match.
                    ScaleTransform hiddenScale = new ScaleTransform();
                    hiddenScale.ScaleY = 0d;
                    listGrid.LayoutTransform = hiddenScale;
                    listToggle.IsChecked = false;
                }
                else
                {
                    // A ScaleY of 1 gives the list its full height again; the toggle is checked so
                    // it matches the restored state.
                    ScaleTransform shownScale = new ScaleTransform();
                    shownScale.ScaleY = 1d;
                    listGrid.LayoutTransform = shownScale;
                    listToggle.IsChecked = true;
                }
            }
            base.OnApplyTemplate();
        }

        public DetailInfoFrameView()
        {
            this.InitializeComponent();
            // Watching SelectedItem through its property descriptor catches every change of the
            // selected item, and the handler receives the list box itself as sender.
            System.ComponentModel.PropertyDescriptorCollection propDesc = System.ComponentModel.TypeDescriptor.GetProperties(ui_lbxTagList);
            if (propDesc != null)
                propDesc["SelectedItem"].AddValueChanged(ui_lbxTagList, OnTagListSelectionChanged);

            // Because the constructor already added the watcher, the Loaded handler removes it
            // before adding it, so the first load leaves exactly one subscription.
            Unloaded += DetailInfoFrameView_Unloaded;
            Loaded += DetailInfoFrameView_Loaded;
        }

        private void DetailInfoFrameView_Loaded(object sender, RoutedEventArgs e)
        {
            // Reattaches the watcher that Unloaded detached, without adding it twice.
            System.ComponentModel.PropertyDescriptorCollection propDesc = System.ComponentModel.TypeDescriptor.GetProperties(ui_lbxTagList);
            if (propDesc != null)
            {
                propDesc["SelectedItem"].RemoveValueChanged(ui_lbxTagList, OnTagListSelectionChanged);
                propDesc["SelectedItem"].AddValueChanged(ui_lbxTagList, OnTagListSelectionChanged);
            }
        }

        private void DetailInfoFrameView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the watcher so nothing outside the view keeps it alive.
            System.ComponentModel.PropertyDescriptorCollection propDesc = System.ComponentModel.TypeDescriptor.GetProperties(ui_lbxTagList);
            if (propDesc != null)
                propDesc["SelectedItem"].RemoveValueChanged(ui_lbxTagList, OnTagListSelectionChanged);
        }

        private void OnTagListSelectionChanged(object sender, System.EventArgs e)
        {
            if (sender is ListBox)
            {
                // Nothing happens when the list is empty or the selection is cleared (null or not
                // a Tag).
                if ((sender as ListBox).Items.Count > 0)
                {
                    Tag selectedTag = (sender as ListBox).SelectedItem as Tag;
                    if (selectedTag == null)
                    {
                        return;
                    }
                    // For example, picking a Tag whose TagName is "puzzle" sets the search box
                    // text to "puzzle".
                    string stSelectedTag = selectedTag.TagName.ToString();
                    // The search box is found by walking up to the named root grid and then down
                    // to the PART_EditableTextBox; if either lookup fails, the selection is
                    // ignored.
                    Grid AStoreGrid = VisualTreeSearch.FindParentControlByName(this, "ui_grdAStoreContentsRoot") as Grid;
                    if (AStoreGrid != null)
                    {
                        SearchTextBox searchTextbox =
                        VisualTreeSearch.GetDescendantByName(AStoreGrid, "PART_EditableTextBox")
                            as SearchTextBox;

                        if (searchTextbox != null)
                        {
                            searchTextbox.Text = stSelectedTag;
                        }
                    }
                }//if (count>0)
            }//if sender is ListBox
        }//onselectchanged

        private void OnChecked(object sender, RoutedEventArgs e)
        {
            // Records that the list is shown, in the same setting OnApplyTemplate reads when the
            // template is next applied.
            Kies.Plugin.AStore.Properties.Settings.Default.MemorableListVisibility = true;
        }

        private void OnUnChecked(object sender, RoutedEventArgs e)
        {
            // Records that the list is hidden, so the next OnApplyTemplate applies the zero scale.
            Kies.Plugin.AStore.Properties.Settings.Default.MemorableListVisibility = false;
        }

        /// <summary>
        /// Hands the picked entry (its Tag: wish list, Twitter, Facebook, embed code) to the view
        /// model, which sets the index back to -1 afterwards; that clearing change is skipped.
        /// </summary>
        private void ui_cbbMoreTool_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DetailInfoFrameViewModel viewModel = DataContext as DetailInfoFrameViewModel;
            // A DataContext of another type, or a null SelectedItem, skips the command.
            if (viewModel != null && ui_cbbMoreTool.SelectedItem != null)
            {
                viewModel.MoreToolSelectCommand.Execute(ui_cbbMoreTool.SelectedItem);
            }
        }
    }
}
