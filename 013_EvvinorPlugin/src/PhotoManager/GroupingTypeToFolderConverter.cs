using System;
using System.IO;
using System.Windows.Data;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// Groups photos by folder: a file path gives the folder that holds it; anything else gives
    /// an empty string.
    /// </summary>
    public class GroupingTypeToFolderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string path = value as string;
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }
            return Path.GetDirectoryName(path) ?? "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
