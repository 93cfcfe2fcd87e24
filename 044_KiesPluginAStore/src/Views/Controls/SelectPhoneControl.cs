/*
 * A combo box that unchecks its top toggle once the user clicks a selected entry. After the
 * template is applied, a selection handler is attached to the ListBox inside the templated list.
 * Each selection arms a one-shot mouse-up handler on the chosen item's container, which unchecks
 * the top-area toggle button and then detaches itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Kies.Plugin.AStore.Controllers;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views.Controls
{
	public class SelectPhoneControl : ComboBox
	{
		public SelectPhoneControl()
		{
		}

		/// <summary>
		/// Points the default style key at this type, so the theme style for SelectPhoneControl is
		/// used instead of the plain ComboBox style.
		/// </summary>
		static SelectPhoneControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectPhoneControl), new FrameworkPropertyMetadata(typeof(SelectPhoneControl)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			TouchScrollListBox searchPhoneList = this.Template.FindName("ui_lstSearchPhone", this) as TouchScrollListBox;
			if (searchPhoneList != null)
			{
				Visual descendantByType = VisualTreeSearch.GetDescendantByType(searchPhoneList, typeof(ListBox));
				ListBox listBox = descendantByType as ListBox;
				if (listBox != null)
				{
					listBox.SelectionChanged += new SelectionChangedEventHandler(this.listBox_SelectionChanged);
				}
			}
		}

		private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ListBox listBox = sender as ListBox;
			if (listBox != null)
			{
				// ContainerFromItem can return null, for example when nothing is selected, and
				// then no handler is attached.
				object obj = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem);
				ListBoxItem listBoxItem = obj as ListBoxItem;
				if (listBoxItem != null)
				{
					listBoxItem.MouseLeftButtonUp += new MouseButtonEventHandler(this.listBoxItem_MouseLeftButtonUp);
				}
			}
		}

		private void listBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			ToggleButton topArea = this.Template.FindName("ui_tgbTopArea", this) as ToggleButton;
			if (topArea != null)
			{
				topArea.IsChecked = new bool?(false);
			}
			ListBoxItem listBoxItem = sender as ListBoxItem;
			if (listBoxItem != null)
			{
				listBoxItem.MouseLeftButtonUp -= new MouseButtonEventHandler(this.listBoxItem_MouseLeftButtonUp);
			}
		}
	}
}
