/*
 * Keeps a ListBox's selection in step with a string property: when CurrentTabType gets a non-null
 * value, the StoreTab items are scanned and the one whose TabSeq equals it becomes SelectedItem.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Views.Controls {
	public class CoolZoneTabListBox : ListBox {
		public static readonly DependencyProperty CurrentTabTypeProperty =
			DependencyProperty.Register("CurrentTabType", typeof(string), typeof(CoolZoneTabListBox), new PropertyMetadata(OnCurrentTabTypeChanged));

		public string CurrentTabType
		{
			get { return (string)GetValue(CurrentTabTypeProperty); }
			set { SetValue(CurrentTabTypeProperty, value); }
		}

		private static void OnCurrentTabTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			// A null value leaves the current selection as it is.
			if (e.NewValue != null) {
				CoolZoneTabListBox CoolZoneTabListBox = d as CoolZoneTabListBox;
				if (CoolZoneTabListBox != null) {
					foreach (StoreTab tabItem in CoolZoneTabListBox.Items) {
						// The loop does not stop at the first match, so if two tabs share a
						// TabSeq, the later one stays selected.
						if (tabItem.TabSeq == (string)e.NewValue) {
							CoolZoneTabListBox.SelectedItem = tabItem;
						}
					}
				}
			}
		}
	}
}
