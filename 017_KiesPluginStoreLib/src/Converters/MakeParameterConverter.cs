/*
 * Maps a bound number to the text "Left" when it is even and "Right" when it is odd, for one-way
 * bindings.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Kies.Plugin.StoreLib.Converters
{
     public class MakeParameterConverter : IValueConverter
     {
          #region IValueConverter 멤버

          public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
          {
               // Parsing the value's text throws on null or non-integer input; -3 % 2 is -1, so
               // negative odd numbers also give "Right".
               int getInt = int.Parse( value.ToString() );
               string sample = string.Empty;

               if ( (getInt % 2) == 0 )
               {
                    sample = "Left";
               }
               else
               {
                    sample = "Right";
               }
               return sample;
          }

          public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
          {
               return null;
          }

          #endregion
     }
}
