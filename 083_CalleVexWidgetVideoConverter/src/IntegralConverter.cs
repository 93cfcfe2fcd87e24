/*
 * WPF binding converter that formats a number as display text chosen by the string
 * ConverterParameter, and parses text back to a long. Unset or null input counts as 0, an
 * unrecognised parameter yields null, and a parameter that is not a string throws on the cast.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.Media;

namespace CalleVex.Widget.VideoConverter
{
	[ValueConversion(typeof(long), typeof(string))]
	public class IntegralConverter : IValueConverter
	{
		private MediaFileManager fileManager;

		/// <summary>
		/// Converts numeric values to display strings
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string toReturn = null;
			// A new MediaFileManager is created on every call.
			fileManager = new MediaFileManager();
			
			if (value == DependencyProperty.UnsetValue || value == null)
			{
				value = 0;
			}

			// The PlayTime and Bitrate modes parse the value as an int, so a long above int.MaxValue throws.
			if ((string)parameter == "PlayTime")
			{
				toReturn = fileManager.GetPlayTimeToString((ulong)(int.Parse(value.ToString())));
			}
			else if ((string)parameter == "Bitrate")
			{
				// Uses integer division, so 128500 gives "128kbps".
				toReturn = String.Format("{0}kbps", int.Parse(value.ToString())/1000);
			}
			else if ((string)parameter == "FileSize")
			{
				toReturn = fileManager.GetFileSizeToString((ulong)(long.Parse(value.ToString())), "KB");
				toReturn += "KB";
			}
			else if ((string)parameter == "FileSize_MB")
			{
				toReturn = fileManager.GetFileSizeToString((ulong)(long.Parse(value.ToString())), "MB");
				toReturn += " MB";
			}
			else if ((string)parameter == "TotalCount")
			{
				toReturn = value + " items";
			}
			else if ((string)parameter == "TrackNo")
			{
				toReturn = value.ToString();
				// A track number of -1 is shown as empty text.
				if (toReturn.CompareTo("-1") == 0)
				{
					toReturn = string.Empty;
				}
			}

			return toReturn;
		}

		/// <summary>
		/// Converts display strings back to numeric values
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Accepts only integer text in the current culture; null or suffixed text such as
			// "12KB" throws.
			return Int64.Parse(value as string, NumberStyles.Integer, CultureInfo.CurrentCulture);
		}
	}
}
