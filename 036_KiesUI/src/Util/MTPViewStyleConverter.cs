/*
 * Picks a WPF Style for a bound ConnectionMode value. IntegratedMTP yields AlternateStyle, while
 * AUTO_POPUP, any other mode, or null yields DefaultStyle. Both styles come from the two
 * properties, and a style that was never set is returned as null.
 */
namespace Kies.UI.Util
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    using Kies.Interface.Device;

    public class MTPViewStyleConverter : IValueConverter
    {
        private Style defaultStyle;

        private Style alternateStyle;

        public Style DefaultStyle
        {
            get
            {
                return this.defaultStyle;
            }

            set
            {
                this.defaultStyle = value;
            }
        }

        public Style AlternateStyle
        {
            get
            {
                return this.alternateStyle;
            }

            set
            {
                this.alternateStyle = value;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A non-null value must be a boxed ConnectionMode; unboxing anything else throws
                // InvalidCastException.
                if ((ConnectionMode)value == ConnectionMode.AUTO_POPUP)
                {
                    return this.DefaultStyle;
                }
                else if ((ConnectionMode)value == ConnectionMode.IntegratedMTP)
                {
                    return this.AlternateStyle;
                }
                else
                {
                    // Modes other than the two named ones fall back to DefaultStyle.
                    return this.DefaultStyle;
                }
            }
            else
            {
                return this.DefaultStyle;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Ignores all arguments and always returns DefaultStyle, so this is no inverse of
            // Convert.
            return this.DefaultStyle;
        }
    }
}
