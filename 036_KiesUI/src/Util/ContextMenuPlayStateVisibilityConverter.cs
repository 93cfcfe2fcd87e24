/*
 * Decides whether a context menu play-state item is shown, from a long play state and a string
 * parameter naming the item. A matched name and state collapses the item, and every other long
 * value shows it.
 */
namespace Kies.UI.Util
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    
    public class ContextMenuPlayStateVisibilityConverter : IValueConverter
    {
        public enum PlayStates
        {
            Play,
            Pause,
            Stop
        }

        /// <summary>
        /// The bound value must be a boxed long, not an int or an enum. Other types, a null value
        /// or a null parameter all collapse the item.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding Type은 int64
            if (parameter != null && parameter is string
                && value != null && value is long)
            {
                string paramString = parameter as string;
                long playState = (long)value;
                Visibility visibleType = Visibility.Collapsed;

                // The 'Pause' item is collapsed for both the Pause (1) and Stop (2) states, while
                // the 'Play' item is collapsed only for Play (0). Example: parameter 'Play' with
                // state 1 gives Visible.
                if ((paramString.CompareTo("Play") == 0 && playState == (long)PlayStates.Play)
                    || (paramString.CompareTo("Pause") == 0 && playState == (long)PlayStates.Pause)
                    || (paramString.CompareTo("Pause") == 0 && playState == (long)PlayStates.Stop))
                {
                    visibleType = Visibility.Collapsed;
                }
                else
                {
                    visibleType = Visibility.Visible;
                }
                return visibleType;
             }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Visibility.Collapsed;
        }
    }
}
