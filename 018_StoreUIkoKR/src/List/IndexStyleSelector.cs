/*
 * Chooses IndexedStyle for items whose zero-based position in their ItemsControl appears in a
 * comma-separated index list, and DefaultStyle for all other items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace StoreUI_ko_KR.List
{
	public class IndexStyleSelector : StyleSelector
	{
		private List<Int32> _Indexes = new List<int>();

		/// <summary>
		/// Write-only. Each assignment appends to the existing list, so "0, 2, ,5" adds 0, 2 and 5
		/// and skips the blank entry.
		/// </summary>
		public string Indexes
		{
			set
			{
				if (value != null)
				{
					if (value.Trim().Length > 0)
					{
						string[] temp = Regex.Split(value, ",");

						for (int i = 0; i < temp.Length; i++)
						{
							string str = temp[i].Trim();
							if (str.Length > 0 && Regex.IsMatch(str, "[0-9]+"))
							{
								this._Indexes.Add(int.Parse(str));
							}
						}
					}
				}
			}
		}

		private Style indexedStyle;
		public Style IndexedStyle
		{
			get { return indexedStyle; }
			set { indexedStyle = value; }
		}

		private Style defaultStyle;
		public Style DefaultStyle
		{
			get { return defaultStyle; }
			set { defaultStyle = value; }
		}

		public override Style SelectStyle(object item, DependencyObject container)
		{
			// IndexOf gives -1 for an item not in Items, and -1 is never added to the list, so
			// such an item gets DefaultStyle.
			return (this._Indexes.Contains(ItemsControl.ItemsControlFromItemContainer(container).Items.IndexOf(item)) ? this.IndexedStyle : this.DefaultStyle);
		}

	}
}
