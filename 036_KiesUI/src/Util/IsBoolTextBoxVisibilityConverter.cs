/*
 * Maps each listed RestoreState to Visible; only a value outside those members keeps the Collapsed
 * default.
 */
using System;

using System.Windows.Data;
using System.Windows;

namespace Kies.UI.Util
{
    public class IsBoolTextBoxVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a boxed RestoreState; null or a value of another type makes the
        /// unboxing cast throw.
        /// </summary>
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;

            // There is no default branch, so only an unnamed numeric RestoreState value falls
            // through and stays Collapsed.
            switch ((RestoreState)value)
            {
                
                case RestoreState.Ready:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.Restoring:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.Failed:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.ItemOverFlow:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.DiscFull:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.Success:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.Cancel:
                    visible = Visibility.Visible;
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
