/*
 * Five WPF value converters for bindings. Two of them cast the bound value to an enum and fall
 * back to a default member when the cast fails. Two map a bool to Visibility, one of them
 * inverted. One reports whether a service state is BACKUP or RESTORE. Each Convert catches every
 * exception, so a null or wrongly typed value gives the fallback result instead of a binding
 * error. Each ConvertBack ignores its arguments and returns an empty string.
 */
using System;
using System.Windows.Data;
using System.Windows;
using DeviceDataService = CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.UI.Common
{
    public class PimsServiceStateConverter : IValueConverter
    {
        /// <summary>
        /// Unboxing null throws NullReferenceException and a value of another type throws
        /// InvalidCastException. Both are caught, so either case yields IDLE.
        /// </summary>
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                DeviceDataService.ServiceState state = (DeviceDataService.ServiceState)value;
                return state;
            }
            catch (Exception)
            {
                return DeviceDataService.ServiceState.IDLE;
            }
        }

        /// <summary>
        /// Returns an empty string whatever value and target type it is given.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }

    public class PimsViewTypeConverter : IValueConverter
    {
        /// <summary>
        /// Works like the service-state converter: a valid PimsViewType comes back unchanged, and
        /// null or any other type yields None.
        /// </summary>
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                PimsWorkspaceViewModel.PimsViewType type = (PimsWorkspaceViewModel.PimsViewType)value;
                return type;
            }
            catch (Exception)
            {
                return PimsWorkspaceViewModel.PimsViewType.None;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }

    public class PimsPcTabCtrlVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// true gives Collapsed and false gives Visible. A null or non-bool value also gives
        /// Visible, through the catch.
        /// </summary>
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                if ((bool)value)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            catch (Exception)
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }

    public class PimsDeviceTabCtrlVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The mirror of the converter above: false gives Collapsed and true gives Visible. A null
        /// or non-bool value also falls back to Visible, so both converters show their element when
        /// the value is unusable.
        /// </summary>
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (!(bool)value)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            catch (Exception)
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }

    public class PimsButtonGeneratorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Only BACKUP and RESTORE give true. Every other state gives false, and so does a
                // value that cannot be unboxed as ServiceState.
                if ((DeviceDataService.ServiceState)value == DeviceDataService.ServiceState.BACKUP ||
                    (DeviceDataService.ServiceState)value == DeviceDataService.ServiceState.RESTORE)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
