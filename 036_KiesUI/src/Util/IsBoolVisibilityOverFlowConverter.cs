/*
 * Shows an element only when a bound RestoreState is ItemOverFlow or Cancel, and collapses it for
 * all other states. The value is unboxed directly to RestoreState with no type check first.
 * ConvertBack returns an empty string and writes nothing usable back.
 */
namespace Kies.UI.Util
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class IsBoolVisibilityOverFlowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;
            switch ((RestoreState)value)
            {
                case RestoreState.ItemOverFlow:
                    visibility = Visibility.Visible;
                    break;
                case RestoreState.Cancel:
                    visibility = Visibility.Visible;
                    break;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
