/*
 * Turns a DirectoryType into its NAME for display, and turns any other value, including null, into
 * null. ConvertBack always returns null, so the converter only works toward the target.
 */
namespace CalleVex.Widget.DLNA.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using CalleVex.Widget.DLNA.ViewModels;

    /// <summary>
    /// DirectoryTypeToStringConverter.
    /// DirectoryType을 TYPE string으로 변환해줍니다.
    /// </summary>
    [ValueConversion(typeof(DirectoryType), typeof(string))]
    public class DirectoryTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DirectoryType)
            {
                DirectoryType temp = value as DirectoryType;

                return temp.NAME;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
} // namespace 끝
