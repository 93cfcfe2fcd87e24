/*
 * Turns a boolean binding value into a WPF Visibility: true shows the element, while false or null
 * hides it but keeps its layout space.
 */
using System;

using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace CalleVex.Widget.DLNA.Player
{
	[ValueConversion(typeof(bool), typeof(Visibility))]
	public class CaptionFlagConverterToVisibility : IValueConverter
	{
		public Object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
				return Visibility.Hidden;

			bool b = (Boolean)value;
			if (false == b)
			{
				return Visibility.Hidden;
			}
			return Visibility.Visible;			
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Binding back always yields null, so the conversion only runs one way.
			return null;
		}
	}
}
