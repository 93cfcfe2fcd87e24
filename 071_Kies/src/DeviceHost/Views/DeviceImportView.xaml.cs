/*
 * Drives mouse-wheel, focus and keyboard behaviour for the device import view, which holds
 * transfer, PIMS and multimedia list boxes. Loading marks the import tab as current on a
 * DeviceHostVM data context. Focus entering the PIMS or multimedia list clears the selection in
 * the other two. Arrow, Page and Home/End keys move the selection across the PIMS and multimedia
 * lists as if they were one list with PIMS first. Wheel input over the inner scroll viewer is
 * forwarded to a named ancestor scroll viewer, which is looked up and cached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.UI.Util;
using System.Windows.Threading;
using Kies.Locale;
using Kies.Plugin.DeviceHost;

namespace DeviceHost.Views
{
	/// <summary>
	/// DeviceImportView.xaml에 대한 상호 작용 논리
	/// </summary>
    public partial class DeviceImportView : UserControl
	{
        /// <summary>
        /// Found on the first wheel event and cached. If no ancestor named ui_parentScrollViewer
        /// exists, it stays null and the lookup repeats on every wheel event.
        /// </summary>
        private ScrollViewer _parentScrollViewer;

		public DeviceImportView()
		{
			// 이 개체를 초기화하기 위해서 XAML에서 호출해야 합니다.
			InitializeComponent();
            this.Loaded += new RoutedEventHandler(DeviceImportView_Loaded);
            this.Unloaded += new RoutedEventHandler(DeviceImportView_Unloaded);
		}

        private void DeviceImportView_Loaded(object sender, RoutedEventArgs e)
        {
            DeviceHostVM vm = this.DataContext as DeviceHostVM;
            if (vm != null)
            {
                // A DataContext that is not a DeviceHostVM leaves the current tab unchanged.
                vm.CurrentTab = CurrentImportExportTransferTab.IMPORT_TAB;
            }
        }

        private void DeviceImportView_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Scrolls the parent one line per event, using only the sign of Delta: a positive Delta
        /// such as 120 gives LineUp, and zero or a negative Delta gives LineDown.
        /// </summary>
        private void sv_ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (_parentScrollViewer == null)
            {
                _parentScrollViewer = VisualTreeSearch.FindParentControlByName(this, "ui_parentScrollViewer") as ScrollViewer;
            }

            if (_parentScrollViewer != null)
            {
                if (e.Delta > 0)
                {
                    _parentScrollViewer.LineUp();
                }
                else
                {
                    _parentScrollViewer.LineDown();
                }
            }
        }
        #region 

        /// <summary>
        /// Keeps a single selection across the lists: focus on the PIMS list clears the transfer
        /// and multimedia selections.
        /// </summary>
        private void OnPimsListBoxGotFocus(object sender, RoutedEventArgs e)
        {
            ui_lbTransfer.UnselectAll();
            ui_lbMultimedia.UnselectAll();
        }

        private void OnMultimediaListBoxGotFocus(object sender, RoutedEventArgs e)
        {
            ui_lbTransfer.UnselectAll();
            ui_lbPims.UnselectAll();
        }

        /// <summary>
        /// Preview mouse-down on a button inside a row walks up the visual tree to its ListBoxItem
        /// and selects it, so the row is selected before the button's own handling. A button
        /// outside any item is ignored.
        /// </summary>
        private void OnListBoxItemButtonPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Button button = sender as Button;

            if (button != null)
            {
                ListBoxItem item = VisualTreeSearch.FindByParentType(button, typeof(ListBoxItem)) as ListBoxItem;

                if (item != null)
                {
                    item.IsSelected = true;
                }
            }
        }

        private void OnLbPimsPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                if (ui_lbPims.Items != null && ui_lbPims.SelectedIndex != -1)
                {
                    // Clamped at 0: Up on the first PIMS item is consumed and keeps index 0 rather
                    // than leaving the list.
                    int index = ui_lbPims.SelectedIndex - 1;
                    if (index < 0)
                    {
                        index = 0;
                    }

                    e.Handled = true;
                    ui_lbPims.SelectedIndex = index;
                }
            }
            else if (e.Key == Key.Down)
            {
                if (ui_lbPims.Items != null && ui_lbPims.SelectedIndex != -1)
                {
                    // Clamped to the last index, so with 5 items index 4 stays 4. The container
                    // lookup below decides whether the selection moves at all.
                    int index = ui_lbPims.SelectedIndex + 1;
                    if (index > ui_lbPims.Items.Count - 1)
                    {
                        index = ui_lbPims.Items.Count - 1;
                    }

					try
					{
						// A null container, which ContainerFromIndex returns past the last item or
						// for an item with no generated container, hands the selection over to the
						// first multimedia item.
						ListBoxItem item = ui_lbPims.ItemContainerGenerator.ContainerFromIndex(ui_lbPims.SelectedIndex + 1) as ListBoxItem;
						if (item != null)
						{
							e.Handled = true;
							ui_lbPims.SelectedIndex = index;
						}
						else
						{
							e.Handled = true;
							ui_lbPims.UnselectAll();
							if (ui_lbMultimedia.Items != null && ui_lbMultimedia.Items.Count > 0)
							{
								ui_lbMultimedia.SelectedIndex = 0;
								ui_lbMultimedia.Focus();
							}
						}
					}
					catch (Exception)
					{
						// Any exception from the lookup is handled like reaching the end. The PIMS
						// selection is cleared and the first multimedia item, if any, is selected
						// and focused.
						e.Handled = true;
						ui_lbPims.UnselectAll();
						if (ui_lbMultimedia.Items != null && ui_lbMultimedia.Items.Count > 0)
						{
							ui_lbMultimedia.SelectedIndex = 0;
							ui_lbMultimedia.Focus();
						}
					}
                }
            }
            else if(e.Key == Key.PageDown || e.Key == Key.End)
            {
                // Scans backward from the end and selects the last multimedia item that has a
                // generated container, skipping items without one. If none is found, both lists
                // are left with no selection.
                e.Handled = true;
                ui_lbPims.UnselectAll();
                if (ui_lbMultimedia.Items != null && ui_lbMultimedia.Items.Count > 0)
                {
                    for (int i = ui_lbMultimedia.Items.Count - 1; i >= 0; i--)
                    {
                        ListBoxItem item = ui_lbMultimedia.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                        if (item != null)
                        {
                            ui_lbMultimedia.SelectedIndex = i;
                            ui_lbMultimedia.Focus();
                            return;
                        }
                    }
                }
            }
        }

        private void OnLbMultimediaPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                if (ui_lbMultimedia.SelectedIndex != -1)
                {
                    // Down moves only when the next container exists. At the last item the key is
                    // not marked handled, so the ListBox's default handling applies.
                    ListBoxItem item = ui_lbMultimedia.ItemContainerGenerator.ContainerFromIndex(ui_lbMultimedia.SelectedIndex + 1) as ListBoxItem;
                    if (item != null)
                    {
                        e.Handled = true;
                        ui_lbMultimedia.SelectedIndex = ui_lbMultimedia.SelectedIndex + 1;
                    }
                }
            }
            else if (e.Key == Key.Up)
            {
                if (ui_lbMultimedia.Items != null)
                {
                    // With nothing selected (index -1), the key is left to the ListBox's default handling.
                    if (ui_lbMultimedia.SelectedIndex == 0)
                    {
                        // Up on the first multimedia item crosses into the PIMS list and selects
                        // and focuses its last item, for example index 3 of 4.
                        e.Handled = true;
                        ui_lbMultimedia.UnselectAll();
                        if (ui_lbPims.Items != null && ui_lbPims.Items.Count > 0)
                        {
                            ui_lbPims.SelectedIndex = ui_lbPims.Items.Count - 1;
                            ui_lbPims.Focus();
                        }
                    }
                    else if (ui_lbMultimedia.SelectedIndex > 0)
                    {
                        e.Handled = true;
                        ui_lbMultimedia.SelectedIndex = ui_lbMultimedia.SelectedIndex - 1;
                    }
                }
            }
            else if (e.Key == Key.PageUp || e.Key == Key.Home)
            {
                // Jumps to the first PIMS item. If the PIMS list is empty, neither list keeps a
                // selection.
                e.Handled = true;
                ui_lbMultimedia.UnselectAll();
                if (ui_lbPims.Items != null && ui_lbPims.Items.Count > 0)
                {
                    ui_lbPims.SelectedIndex = 0;
                    ui_lbPims.Focus();
                }
            }
        }

        #endregion
	}
}
