/*
 * Turns a bound value into a bool for an enabled flag: Convert returns true unless
 * CollapseOnBlankConverter.IsBlank reports the value blank, so null, false, an empty string or
 * zero disables the element.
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
	/// Quick helper class that disables an element when it's bound to something "blank".
	/// </summary>
	public class DisableOnBlankConverter : IValueConverter {
		public static bool IsBlank(object value) {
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

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// The bool comes back boxed; for example, an empty List has Count 0, so it is blank
			// and the result is false.
			return !CollapseOnBlankConverter.IsBlank(value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// Only one-way binding works here, since writing back throws.
			throw new NotSupportedException("unexpected Convertback");
		}
	}
}
