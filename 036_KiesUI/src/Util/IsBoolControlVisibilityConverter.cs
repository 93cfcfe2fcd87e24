/*
 * Shows a control only while a restore is running: RestoreState.Restoring gives Visible, and every
 * other state gives Collapsed.
 */
using System;

using System.Windows.Data;
using System.Windows;

namespace Kies.UI.Util
{
    public class IsBoolControlVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a boxed RestoreState; null or a value of another type makes the
        /// unboxing cast throw.
        /// </summary>
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;

            // Restoring is the only case that differs from the Collapsed default. The remaining
            // cases list each other state explicitly.
            switch ((RestoreState)value)
            {
                
                case RestoreState.Ready:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.Restoring:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.Failed:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.ItemOverFlow:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.DiscFull:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.Success:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.Cancel:
                    visible = Visibility.Collapsed;
                    break;
                // Numeric values outside the named members also collapse the control.
                default:
                    visible = Visibility.Collapsed;
                    break;
            }

            return visible;
        }
        /// <summary>
        /// Converting back returns an empty string.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
