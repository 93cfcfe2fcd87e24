/*
 * Builds the rectangle Geometry that covers a slider Thumb at its current spot on a Track, from a
 * multi-binding whose first value is the Track and second the Thumb. If either is missing or
 * Maximum is zero, a zero-area path at the origin is returned.
 */
using System;
using System.Windows.Annotations;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Kies.Interface.Util;

namespace Kies.Plugin.StoreLib.Converters
{
    public class PathDataFromThumbConverter : IMultiValueConverter
    {
        #region IMultiValueConverter 멤버

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Path path = new Path();
            path.Data = Geometry.Parse("M0,0 L0,0 L0,0 L0,0 z"); //Initial Path
            
            Track track = values[0] as Track;
            Thumb thumb = values[1] as Thumb;

            // A zero Maximum is excluded so the division below cannot divide by zero.
            if( track != null && thumb != null && track.Maximum != 0 ) //Forced Initial invalid data binding for stable operation.
            {
                // Free width is spread over the range up to Maximum: a track 200 wide, thumb 20,
                // Maximum 10 and Value 5 give (180 / 10) * 5 = 90.
                double thumbX = (((track.ActualWidth - thumb.ActualWidth) / track.Maximum) * track.Value); //thumb x position

                // Invariant culture keeps '.' as the decimal mark, since a ',' from another
                // culture would be read as the path syntax's coordinate separator.
                string pathString = "M" + thumbX.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",0"
                    + " L" + (thumbX + thumb.ActualWidth).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",0"
                    + " L" + (thumbX + thumb.ActualWidth).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + thumb.ActualHeight.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    + " L" + thumbX.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + thumb.ActualHeight.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    + " z";
         
                // If parsing fails, the error is logged and the zero-area initial geometry is
                // returned.
                try
                {
                    path.Data = Geometry.Parse( pathString );
                }
                catch ( Exception ex )
                {
                    KiesLogger.Log( ex.ToString() );
                }
            }
            return path.Data;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
