/*
 * Turns an overflow InnerItem into its unit label for binding. Diary and anylog overflows get the
 * megabyte label, other types get the singular or formatted plural unit depending on the count,
 * and bad input yields null.
 */
using System;
using System.Windows.Data;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost.Popup
{
	public class TextToCapecityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var overItem = value as PimsOverflowItem.InnerItem;
			if (overItem == null)
				return null;
			
			var strOverType = overItem.OverflowText;
			if (string.IsNullOrEmpty(strOverType))
				return null;
			
			if (strOverType.Equals(Res.MNU_OverflowDiary) ||
				strOverType.Equals(Res.MNU_OverflowAnylog))
			{
				return Res.MNU_MegaByte;
			}
			else
			{
				// A count of exactly 1 uses the singular unit. Any other count, such as 0 or 5, is
				// formatted into the multi-unit resource.
				if (overItem.OverflowCount == 1)
				{
					return Res.MSG_Unit;
				}
				else
				{
					return string.Format(Res.MSG_Unit_Multi, overItem.OverflowCount);
				}
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Conversion is one-way only.
			throw new NotSupportedException();
		}
	}
}
