/*
 * Turns a bound image URL into a thumbnail BitmapImage for one-way bindings, with the converter
 * parameter naming the kind of item. Album and video thumbnails are requested from
 * ImagesUtil.GetCacheThumbNailImage_Http at fixed sizes with explicit cache options, while song,
 * any other kind and a missing kind use its single-argument overload.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Kies.Plugin.StoreLib.Utils;
using System.Windows.Media.Imaging;
using System.Windows;

namespace Kies.Plugin.StoreLib.Converters
{
    [ValueConversion(typeof(object), typeof(object))]
    public class ImageSourcesConverter : IValueConverter
    {
        public object Convert( object value,
                                                Type targetType,
                                                object parameter,
                                                CultureInfo culture )
        {
            string url = string.Empty;
            string type = string.Empty;
            BitmapImage thumbnail = null;
            
            // The cast throws InvalidCastException when the bound value is not a string; a null
            // value passes through as null.
            url = (string)value;
            // A null parameter becomes empty, and the text is trimmed here and upper-cased below,
            // so " album " still matches ALBUM.
            type = ( (string)parameter ?? string.Empty ).Trim();

            // A null or empty URL skips loading and the converter returns null.
            if ( !string.IsNullOrEmpty( url ) )
            {
                switch ( type.ToUpper() )
                {
                    case "ALBUM":
                        Size size_album = new Size( 75, 75 );
                        thumbnail = ImagesUtil.GetCacheThumbNailImage_Http( url, BitmapCacheOption.OnLoad, BitmapCreateOptions.IgnoreImageCache, size_album );
                        break;
                    case "VIDEO":
                        Size size_video = new Size( 83, 55 );
                        thumbnail = ImagesUtil.GetCacheThumbNailImage_Http( url, BitmapCacheOption.OnLoad, BitmapCreateOptions.IgnoreImageCache, size_video );
                        break;
                    case "SONG":
                        thumbnail = ImagesUtil.GetCacheThumbNailImage_Http( url );
                        break;
                    default:
                        thumbnail = ImagesUtil.GetCacheThumbNailImage_Http( url );
                        break;
                }
            }
            return thumbnail;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
