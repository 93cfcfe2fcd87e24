/*
 * Maps a bound value to a Visibility for WPF data binding: the static IsBlank test decides whether
 * the value counts as blank, and Convert turns blank into Collapsed and anything else into
 * Visible.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;     // IValueConverter

namespace Kies.UI.Util
{
	/// <summary>
	/// Quick helper class that collapses an element when it's bound to something "blank"
	/// </summary>
	public class CollapseOnBlankConverter : IValueConverter {
		public static bool IsBlank(object value) {
			// Only the listed types are tested, so a boxed long 0 or the string "0" counts as not
			// blank and stays Visible.
			if (value == null ||
				(value is bool && !(bool)value) ||
				(value is string && ((string)value).Length == 0) ||
				(value is int && (int)value==0) ||
				(value is double && (double)value==0) ||
				(value is decimal && (decimal)value==0) ||
				(value is ICollection && ((ICollection)value).Count == 0) ||
                (value is DateTime && ((DateTime)value == DateTime.MinValue))
			)
				return true;
			return false;
		}

		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return IsBlank(value) ? Visibility.Collapsed : Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// Binding back to the source is not supported, so use this converter one-way only.
			throw new NotSupportedException("unexpected Convertback");
		}
	}
}
