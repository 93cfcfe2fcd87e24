/*
 * Three bool-driven converters for the memo UI. One hides an element when the value is true, one
 * shows it when true, and one picks the localized show-memo or hide-memo text from the resources.
 * Each catches a failed cast instead of letting it reach the binding.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.MyDiary
{
    public class MemoVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object param, CultureInfo culture)
        {
            try
            {
                bool isEnd = (bool)value;
                // The mapping is inverted: true collapses the element and false shows it. A null
                // or non-bool value fails the cast and ends Collapsed.
                return isEnd ? Visibility.Collapsed : Visibility.Visible;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(Object value, Type targetType, Object param, CultureInfo culture)
        {
            return "";
        }
    }

    public class VisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object param, CultureInfo culture)
        {
            try
            {
                bool isEnd = (bool)value;
                return isEnd ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
                return ServiceState.IDLE;
            }
        }

        public object ConvertBack(Object value, Type targetType, Object param, CultureInfo culture)
        {
            return "";
        }
    }

    public class IsViewMemoTipGuideConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object param, CultureInfo culture)
        {
            try
            {
                bool isEnd = (bool)value;
                // The culture argument is ignored; the text is whatever the resource class returns
                // for the chosen key.
                return isEnd? Res.MYD_ShowMemo : Res.MYD_HideMemo;
            }
            catch
            {
                return ServiceState.IDLE;
            }
        }

        public object ConvertBack(Object value, Type targetType, Object param, CultureInfo culture)
        {
            return "";
        }
    }
}
