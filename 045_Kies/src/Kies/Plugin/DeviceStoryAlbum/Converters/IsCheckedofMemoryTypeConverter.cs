/*
 * Converts between an EMemoryType value and a bool, using the converter parameter as the name of
 * one enum member. Convert returns true only when the value is an EMemoryType and its member name
 * exactly matches the parameter string. ConvertBack turns true back into the member named by the
 * parameter. Several bindings that pass different parameters can therefore each show whether their
 * own memory type is the current one. Matching is case-sensitive, so "external_1" and "external_2"
 * must be written in lowercase.
 */
using Kies.Plugin.DeviceCommonLib;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Kies.Plugin.DeviceStoryAlbum.Converters
{
	public class IsCheckedofMemoryTypeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value, a value that is not an EMemoryType, or a missing or non-string
			// parameter all produce false.
			if (value != null && value is EMemoryType)
			{
				string text = null;
				if (parameter != null && parameter is string)
				{
					text = parameter.ToString();
				}
				else
				{
					return false;
				}
				// For example, value Internal_2 with parameter "Internal_2" returns true, while
				// the same value with parameter "Total" returns false. Members not listed here
				// fall to default and are never reported as checked.
				switch ((EMemoryType)value)
				{
				case EMemoryType.Total:
					if (text.Equals("Total"))
					{
						return true;
					}
					return false;
				case EMemoryType.Internal_1:
					if (text.Equals("Internal_1"))
					{
						return true;
					}
					return false;
				case EMemoryType.Internal_2:
					if (text.Equals("Internal_2"))
					{
						return true;
					}
					return false;
				case EMemoryType.Internal_3:
					if (text.Equals("Internal_3"))
					{
						return true;
					}
					return false;
				case EMemoryType.external_1:
					if (text.Equals("external_1"))
					{
						return true;
					}
					return false;
				case EMemoryType.external_2:
					if (text.Equals("external_2"))
					{
						return true;
					}
					return false;
				default:
					return false;
				}
			}
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string text = null;
			if (parameter != null && parameter is string)
			{
				text = parameter.ToString();
			}
			else
			{
				return null;
			}
			// Only a true bool maps back to an enum member. A false or non-bool value returns
			// null, and so does a parameter that names no listed member.
			if (text.Equals("Total"))
			{
				if (value != null && value is bool && (bool)value)
				{
					return EMemoryType.Total;
				}
			}
			else if (text.Equals("Internal_1"))
			{
				if (value != null && value is bool && (bool)value)
				{
					return EMemoryType.Internal_1;
				}
			}
			else if (text.Equals("Internal_2"))
			{
				if (value != null && value is bool && (bool)value)
				{
					return EMemoryType.Internal_2;
				}
			}
			else if (text.Equals("Internal_3"))
			{
				if (value != null && value is bool && (bool)value)
				{
					return EMemoryType.Internal_3;
				}
			}
			else if (text.Equals("external_1"))
			{
				if (value != null && value is bool && (bool)value)
				{
					return EMemoryType.external_1;
				}
			}
			else if (text.Equals("external_2"))
			{
				if (value != null && value is bool && (bool)value)
				{
					return EMemoryType.external_2;
				}
			}
			else
			{
				return null;
			}
			return null;
		}
	}
}
