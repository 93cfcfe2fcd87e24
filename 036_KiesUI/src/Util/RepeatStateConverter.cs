/*
 * Converts between RepeatStates and a nullable bool. NoRepeat becomes false, AllRepeat becomes
 * true and OneSongRepeat becomes null. ConvertBack reverses the mapping for each of these three
 * states.
 */
using System;
using System.Windows.Data;
using Kies.UI.Controls;

namespace Kies.UI.Util
{
    public class RepeatStateConverter : IValueConverter
    {    

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }
            // A null input reads as NoRepeat. A non-enum value makes this cast throw, while an
            // undefined number falls through to the final false.
            RepeatStates state = (RepeatStates)value;
            if (state == RepeatStates.NoRepeat)
            {
                return false;
            }
            else if (state == RepeatStates.OneSongRepeat)
            {
                return null;
            }
            else if(state == RepeatStates.AllRepeat)
            {
                return true;
            }
            else { return false;}
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                // A null bool maps back to OneSongRepeat, matching Convert.
                return RepeatStates.OneSongRepeat;
            }
            bool state = (bool)value;
            if (state == true)
            {
                return RepeatStates.AllRepeat;
            }
            else if(state == false)
            {
                return RepeatStates.NoRepeat;
            }
            return RepeatStates.NoRepeat;
        }

    }
}
