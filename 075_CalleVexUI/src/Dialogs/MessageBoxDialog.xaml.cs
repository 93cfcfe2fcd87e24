/*
 * Helpers for dialog bindings: a converter that tests whether a bound value exceeds a numeric
 * parameter, a multi-value converter that writes a parsed rating into a Label and returns it, and
 * per-field change flags for tag editing with one summary property.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

using CalleVex.Common.Util;

namespace CalleVex.UI.Dialogs
{
    [ValueConversion(typeof(object), typeof(bool))]
    public class GreaterThanXConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!targetType.IsAssignableFrom(typeof(bool)))
                return DependencyProperty.UnsetValue;
            if (value == null || value.Equals(string.Empty))
                return false;

            double x = 0.0;
            double y = 0.0;
            try
            {
                x = System.Convert.ToDouble(value);
                y = System.Convert.ToDouble(parameter);
            }
            catch
            {
                return false;
            }

            return x > y;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }

    public class RatingConverter : IMultiValueConverter
    {

        #region IMultiValueConverter Members
        /// <summary>
        /// values[0] must be a Label and values[1] the rating, so at least two bindings are needed.
        /// An unset, null or empty rating becomes 0. Otherwise int.Parse reads it, so 3 sets the
        /// Label's content to 3 and returns 3, while text like 3.5 throws.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null || values[0].Equals(string.Empty))
                return null;

            Label bindTarget = values[0] as Label;
            if (bindTarget == null)
                return null;

            int num = 0;
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null || values[1].Equals(string.Empty))
                num = 0;
            else
                num = int.Parse(values[1].ToString());

            bindTarget.Content = num;
            return num;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }    

    public class ChangedInfo
    {
        public bool Title { get; set; }
        public bool Artist { get; set; }
        public bool AlbumArtist { get; set; }
        public bool Album { get; set; }
        public bool Composer { get; set; }
        public bool Year { get; set; }
        public bool TrackNo { get; set; }
        public bool DiscNum { get; set; }
        public bool Genre { get; set; }
        public bool Comment { get; set; }
        public bool Lyrics { get; set; }
        public bool AlbumArtBuffer { get; set; }
        public bool ArtistArtBuffer { get; set; }
        public bool AlbumArtistArtBuffer { get; set; }
        public bool ArtWorkGenre { get; set; }

        public bool IsChanged
        {
            get
            {
                // True when any one of the fifteen flags is set; every flag declared above is
                // included.
                return Album || AlbumArtBuffer || AlbumArtist || AlbumArtistArtBuffer || Artist || ArtistArtBuffer || ArtWorkGenre
                    || Comment || Composer || DiscNum || Genre || Lyrics || Title || TrackNo || Year;
            }
        }
    }
}
