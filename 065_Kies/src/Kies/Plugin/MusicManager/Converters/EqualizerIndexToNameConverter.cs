using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace Kies.Plugin.MusicManager.Converters
{
    /// <summary>
    /// A track's equalizer index to the preset's name from the metadata manager's list, and back;
    /// an index outside the list shows no name.
    /// </summary>
    public class EqualizerIndexToNameConverter : IValueConverter
    {
        public List<string> EqualizerNameList { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int index;
            if (value == null || EqualizerNameList == null || !int.TryParse(value.ToString(), out index) || index < 0 || index >= EqualizerNameList.Count)
            {
                return string.Empty;
            }
            return EqualizerNameList[index];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return EqualizerNameList == null ? -1 : EqualizerNameList.IndexOf(value as string);
        }
    }
}
