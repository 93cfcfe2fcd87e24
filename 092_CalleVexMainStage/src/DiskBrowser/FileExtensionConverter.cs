/*
 * Binding converter that turns a path into its lowercase extension without the dot, or into the
 * folder resource text when the path has no extension.
 */
using System;
using System.Windows.Data;
using System.IO;

using CalleVex.Common.Resources;

namespace CalleVex.MainStage.DiskBrowser
{
    public class FileExtensionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(string))
                return null;

            string result = Path.GetExtension(value as string);
            if (result.Equals(String.Empty))
            {
                // Any path without an extension gets the folder text, including a file with no
                // extension.
                result = Res.SBR_Folder;
            }
            else
            {
                // Drops the leading dot and lowercases, so a path ending ".MP3" yields "mp3".
                result = result.Substring(1, result.Length - 1).ToLower();
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
