/*
 * Two WPF value converters share one "blank" test: null, false, an empty string, a zero int,
 * double or decimal, an empty ICollection, or DateTime.MinValue. DisableOnBlankConverter turns a
 * blank value into false and anything else into true, using CollapseOnBlankConverter.IsBlank for
 * the test. CollapseOnBlankConverter turns a blank value into Visibility.Collapsed and anything
 * else into Visible. Both work in one direction only, and their ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;

namespace CalleVex.Widget.PhoneBook.Data
{
    public class DisableOnBlankConverter : IValueConverter
    {
        public static bool IsBlank(object value)
        {
            // The type checks are exact, so a zero of another type, such as a long 0 or float 0,
            // is not blank, and neither is a string of spaces. For example, "" and an empty List
            // are blank, while " " and 0L are not.
            if (value == null ||
                (value is bool && !((bool) value)) ||
                (value is string && ((string) value).Length == 0) ||
                (value is int && ((int) value) == 0) ||
                (value is double && ((double) value) == 0) ||
                (value is decimal && ((decimal) value) == 0) ||
                (value is ICollection && ((ICollection) value).Count == 0) ||
                (value is DateTime && (DateTime) value == DateTime.MinValue)
                )
            {
                return true;
            }
            return false;
        }

        public object Convert(
            object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // This calls the IsBlank of CollapseOnBlankConverter, so that method decides what
            // counts as blank here.
            if (CollapseOnBlankConverter.IsBlank(value))
            {
                return false;
            }
            return true;
        }

        public object ConvertBack(
            object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // This throws if a binding tries to write back, so the converter must be used with
            // one-way bindings.
            throw new NotSupportedException("unexpected Convertback");
        }
    }

    public class CollapseOnBlankConverter : IValueConverter
    {
        public static bool IsBlank(object value)
        {
            if (value == null ||
                (value is bool && !((bool) value)) ||
                (value is string && ((string) value).Length == 0) ||
                (value is int && ((int) value) == 0) ||
                (value is double && ((double) value) == 0) ||
                (value is decimal && ((decimal) value) == 0) ||
                (value is ICollection && ((ICollection) value).Count == 0) ||
                (value is DateTime && (DateTime) value == DateTime.MinValue)
                )
            {
                return true;
            }
            return false;
        }

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (IsBlank(value))
            {
                // Collapsed takes no layout space, unlike Hidden, so the elements around it close
                // up.
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Two-way bindings that use this converter fail when they try to update the source.
            throw new NotSupportedException("unexpected Convertback");
        }
    }
}
