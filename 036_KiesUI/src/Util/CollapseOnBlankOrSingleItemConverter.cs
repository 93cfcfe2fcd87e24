using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;     // IValueConverter

namespace Kies.UI.Util
{
	/// <summary>
	/// Collapses an element when it's bound to something "blank" or when it is
	/// bound to a collection of 1 item.
	/// </summary>
	public class CollapseOnBlankOrSingleItemConverter : CollapseOnBlankConverter {
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// Empty lists are already collapsed by IsBlank, so only a count of one is left to
			// check.
			if (IsBlank(value))
				return Visibility.Collapsed;
			// Only an IList counts here. A one-item ICollection that is not an IList stays
			// visible.
			IList list = value as IList;
			return list != null && list.Count == 1 ? Visibility.Collapsed : Visibility.Visible;
		}
	}
}
