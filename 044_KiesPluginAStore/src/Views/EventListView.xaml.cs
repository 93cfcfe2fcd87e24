/*
 * Keeps the per-row check boxes in a list box, a select-all box and a download button in step, and
 * passes the checked rows to a command. Each handler walks the generated item containers, finds
 * the check box inside each one and looks only at visible boxes. Two flags stop the handlers from
 * triggering each other: one marks a select-all change made from code, the other marks rows being
 * set in bulk. Each flag must be raised before the change it guards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Kies.UI.Util;

using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// EventListView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class EventListView : UserControl
	{	
		/// <summary>
		/// Set just before code changes ui_chkSelectAll, so the select-all handler raised by that
		/// change clears this flag and returns instead of rewriting every row.
		/// </summary>
		private bool _isIndividual;
		/// <summary>
		/// True while a select-all handler sets one row's box, so the per-row handlers skip their
		/// recount for that change.
		/// </summary>
		private bool _isSelectAll;

		public EventListView()
		{
			this.InitializeComponent();
		}

		private void SelectedDownload(object sender, RoutedEventArgs e)
		{
			if (ui_listBox == null)
			{
				return;
			}

			if (ui_listBox.Items.Count == 0)
			{
				return;
			}

			// Gathers the data items, not the containers, whose visible box is checked. Rows with
			// no generated container or no box are left out.
			List<object> selectedItem = new List<object>();
			foreach (var item in ui_listBox.Items)
			{
				ListBoxItem listBoxItem = ui_listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
				if (listBoxItem != null)
				{
					CheckBox checkBoxItem = VisualTreeSearch.GetDescendantByType(listBoxItem, typeof(CheckBox)) as CheckBox;
					if (checkBoxItem != null)
					{
						if (checkBoxItem.Visibility == System.Windows.Visibility.Visible)
						{
							if (checkBoxItem.IsChecked.GetValueOrDefault() == true && checkBoxItem.IsChecked.HasValue == true)
							{
								selectedItem.Add(item);
							}
						}
					}
				}
			}

			Button button = sender as Button;
			if (button != null)
			{
				// With nothing checked, or when the sender is not a Button, no command runs.
				if (selectedItem.Count <= 0)
				{
					return;
				}

				if (button.Tag != null)
				{
					ICommand cmd = button.Tag as ICommand;
					if (cmd != null)
					{
						// The command stored in the button's Tag receives the List<object> of
						// checked items.
						cmd.Execute(selectedItem);
					}
				}
			}
		}

		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			if (ui_listBox == null)
			{
				return;
			}

			if (ui_listBox.Items.Count == 0)
			{
				return;
			}

			if (_isSelectAll == true)
			{
				return;
			}

			// Counts the visible rows and the checked visible rows. For example, 4 visible with 4
			// checked ticks select-all, while 4 with 3 leaves it unchanged.
			int visibiltyCount = 0;
			int selectedCount = 0;
			foreach (var item in ui_listBox.Items)
			{
				ListBoxItem listBoxItem = ui_listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
				if (listBoxItem != null)
				{
					CheckBox checkBoxItem = VisualTreeSearch.GetDescendantByType(listBoxItem, typeof(CheckBox)) as CheckBox;
					if (checkBoxItem != null)
					{
						if (checkBoxItem.Visibility == System.Windows.Visibility.Visible)
						{
							visibiltyCount += 1;

							if (checkBoxItem.IsChecked.GetValueOrDefault() == true && checkBoxItem.IsChecked.HasValue == true)
							{
								selectedCount += 1;
							}
						}
					}
				}
			}

			if (visibiltyCount == selectedCount)
			{
				if (ui_chkSelectAll.IsChecked.GetValueOrDefault() == false || ui_chkSelectAll.IsChecked.HasValue == false)
				{
					_isIndividual = true;
					ui_chkSelectAll.IsChecked = true;
				}
			}

			if (selectedCount > 0)
			{
				ui_btnSelectedDownloadTop.IsEnabled = true;
			}
			else
			{
				ui_btnSelectedDownloadTop.IsEnabled = false;
			}

			CheckBox chkBox = sender as CheckBox;
			if (chkBox != null)
			{
				if (chkBox.Tag != null)
				{
					ICommand cmd = chkBox.Tag as ICommand;
					if (cmd != null)
					{
						// The command in the box's Tag runs with no argument after each check. The
						// uncheck handler has no such call.
						cmd.Execute(null);
					}
				}
			}
		}

		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			if (_isSelectAll == true)
			{
				return;
			}

			if (ui_listBox == null)
			{
				return;
			}

			if (ui_listBox.Items.Count == 0)
			{
				return;
			}

			int visibiltyCount = 0;
			int selectedCount = 0;
			foreach (var item in ui_listBox.Items)
			{
				ListBoxItem listBoxItem = ui_listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
				if (listBoxItem != null)
				{
					CheckBox checkBoxItem = VisualTreeSearch.GetDescendantByType(listBoxItem, typeof(CheckBox)) as CheckBox;
					if (checkBoxItem != null)
					{
						if (checkBoxItem.Visibility == System.Windows.Visibility.Visible)
						{
							visibiltyCount += 1;

							if (checkBoxItem.IsChecked.GetValueOrDefault() == true && checkBoxItem.IsChecked.HasValue == true)
							{
								selectedCount += 1;
							}
						}
					}
				}
			}

			// Any unchecked visible row clears select-all, for example when 3 of 4 are checked.
			// The flag keeps that change from unchecking the other rows.
			if (visibiltyCount != selectedCount)
			{
				if (ui_chkSelectAll.IsChecked.GetValueOrDefault() == true || ui_chkSelectAll.IsChecked.HasValue == false)
				{
					_isIndividual = true;
					ui_chkSelectAll.IsChecked = false;
				}
			}

			if (selectedCount > 0)
			{
				ui_btnSelectedDownloadTop.IsEnabled = true;
			}
			else
			{
				ui_btnSelectedDownloadTop.IsEnabled = false;
			}
		}

		private void SelecteAll_Checked(object sender, RoutedEventArgs e)
		{
			// Consumes the flag raised by a row handler, so a select-all tick caused by checking
			// the last row changes no rows.
			if (_isIndividual == true)
			{
				_isIndividual = false;
				return;
			}
	
			int cnt = 0;
			foreach (var item in ui_listBox.Items)
			{
				ListBoxItem listBoxItem = ui_listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
				if (listBoxItem != null)
				{
					_isSelectAll = true;

					CheckBox checkBoxItem = VisualTreeSearch.GetDescendantByType(listBoxItem, typeof(CheckBox)) as CheckBox;
					if (checkBoxItem != null)
					{
						if (checkBoxItem.Visibility == System.Windows.Visibility.Visible)
						{
							cnt += 1;
							checkBoxItem.IsChecked = (bool?)true;
						}
					}

					_isSelectAll = false;
				}
			}

			// cnt is the number of visible boxes set. With none, both select-all boxes are reset
			// and downloading is disabled.
			if (cnt > 0)
			{
				ui_btnSelectedDownloadTop.IsEnabled = true;
			}
			else
			{
				ui_btnSelectedDownloadTop.IsEnabled = false;
				ui_chkSelectAll.IsChecked = (bool?)false;
				ui_chkSellecAllBottom.IsChecked = (bool?)false;
			}

			CheckBox chkBox = sender as CheckBox;
			if (chkBox != null)
			{
				if (chkBox.Tag != null)
				{
					ICommand cmd = chkBox.Tag as ICommand;
					if (cmd != null)
					{
						cmd.Execute(null);
					}
				}
			}
		}
		private void SelecteAll_Unchecked(object sender, RoutedEventArgs e)
		{
			// Consumes the flag, so clearing select-all because one row was unchecked leaves the
			// other rows checked.
			if (_isIndividual == true)
			{
				_isIndividual = false;
				return;
			}

			int cnt = 0;
			foreach (var item in ui_listBox.Items)
			{
				ListBoxItem listBoxItem = ui_listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
				if (listBoxItem != null)
				{

					_isSelectAll = true;

					CheckBox checkBoxItem = VisualTreeSearch.GetDescendantByType(listBoxItem, typeof(CheckBox)) as CheckBox;
					if (checkBoxItem != null)
					{
						if (checkBoxItem.Visibility == System.Windows.Visibility.Visible)
						{
							cnt += 1;
							checkBoxItem.IsChecked = (bool?)false;
						}
					}

					_isSelectAll = false;
				}
			}

			// However many rows were cleared, downloading is disabled and both select-all boxes
			// end up unchecked.
			ui_btnSelectedDownloadTop.IsEnabled = false;
			ui_chkSelectAll.IsChecked = (bool?)false;
			ui_chkSellecAllBottom.IsChecked = (bool?)false;
		}

		private void ItemSourceTargetUpdated(object sender, DataTransferEventArgs e)
		{
			// Raised when a binding with target-update notification writes a new value. Select-all
			// is reset so it does not carry over to the new items.
			ui_chkSelectAll.IsChecked = (bool?)false;
		}
		
	}
}
