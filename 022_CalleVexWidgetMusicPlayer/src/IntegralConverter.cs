/*
 * Turns a bound duration into display text through MediaFileManager when the converter parameter
 * is "PlayLength", and parses text back to a long.
 */
#region Using

using System;
using System.Globalization;		//CultureInfo 사용.
using System.Windows.Data;		//IValueConverter 사용.
using CalleVex.Media;			//MediaFileManager 사용.

#endregion

namespace CalleVex.Widget.MusicPlayer {
    
	[ValueConversion(typeof(long), typeof(string))]
	public class IntegralConverter : IValueConverter
	{
        private MediaFileManager _fileManager;

		#region IValueConverter 구현

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            _fileManager = new MediaFileManager();
			string _strTime = null;
			
            // Unset or null binding values are formatted as 0.
            if(value == System.Windows.DependencyProperty.UnsetValue || value == null) {
                value = 0;
            }

			// Any other parameter returns null.
			switch((string)parameter)
			{
				case "PlayLength":
					// The value's text must parse as an int. Non-numeric text throws
					// FormatException, and values past Int32 range throw OverflowException.
					_strTime = this._fileManager.GetPlayTimeToString((UInt64)int.Parse(value.ToString()));
					break;
			} 

			return _strTime;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return long.Parse(value as string, NumberStyles.Integer, CultureInfo.CurrentCulture);
		}
		#endregion
	}
}
