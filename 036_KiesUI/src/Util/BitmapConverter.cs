/*
 * Turns raw image bytes from a binding into a BitmapImage, or into a placeholder image from the
 * Kies.Theme assembly when there are no usable bytes. Convert first parses the converter parameter
 * with GetImageType into a content type and a display location. If the parameter cannot be parsed,
 * Convert returns null before it looks at the bytes. Otherwise it decodes the bytes from a memory
 * stream, downscaling them only for the table location. Missing, empty or undecodable data is
 * replaced by GetDefaultImage for the parsed content type.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using Kies.Interface.Multimedia;
using Kies.Interface;

using Kies.Interface.Util;

namespace Kies.UI.Util
{
    /// <summary>
    /// The attribute declares byte[] in and BitmapImage out for tooling. Convert also accepts other
    /// values, which fall through to the placeholder.
    /// </summary>
    [ValueConversion(typeof(byte[]), typeof(BitmapImage))]

    public class BitmapConverter : IValueConverter
    {
        /// <summary>
        /// Holds the parsed converter parameter: which placeholder family to use, and where the
        /// image is shown.
        /// </summary>
        public class BitmapConverterImageType
        {
            public EContentsType contentsType;
            public ImageLocation imageLocation;
        }
        /// <summary>
        /// These are the display locations the parameter's second part can name. Only TableImage
        /// changes how the bytes are decoded, and no parameter text maps to MaxImage.
        /// </summary>
        public enum ImageLocation
        {
            TableImage = 0,
            ThumbnailImage,
            QuickListImage,
            MaxImage
        }

        /// <summary>
        /// Parses a parameter such as "Music;Tableview" into a content type and a location. It
        /// returns null for a null or empty string, for anything other than exactly two
        /// semicolon-separated parts, and for an unrecognised part. So "Music;Tableview;x" and
        /// "Audio;Tableview" both yield null. The text "EBook" maps to EContentsType.Ebook.
        /// </summary>
        public BitmapConverterImageType GetImageType(string parameter)
        {
            BitmapConverterImageType imageType = new BitmapConverterImageType();

            if (String.IsNullOrEmpty(parameter)) return null;

            string[] parameterArray = parameter.Split(';');

            if (parameterArray.Length < 2 || parameterArray.Length > 2) return null;

            else
            {
                // EContentsType
                if (parameterArray[0].CompareTo("Music") == 0) imageType.contentsType = EContentsType.Music;
                else if (parameterArray[0].CompareTo("Photo") == 0) imageType.contentsType = EContentsType.Photo;
                else if (parameterArray[0].CompareTo("Video") == 0) imageType.contentsType = EContentsType.Video;
                else if (parameterArray[0].CompareTo("EBook") == 0) imageType.contentsType = EContentsType.Ebook;
                else if (parameterArray[0].CompareTo("StoryAlbum") == 0) imageType.contentsType = EContentsType.StoryAlbum;
                else return null;

                // Location names must use these exact spellings, including the capitals of
                // Tableview and QuicklistItem; "TableView" returns null.
                if (parameterArray[1].CompareTo("Tableview") == 0) imageType.imageLocation = ImageLocation.TableImage;
                else if (parameterArray[1].CompareTo("ThumbnailView") == 0) imageType.imageLocation = ImageLocation.ThumbnailImage;
                else if (parameterArray[1].CompareTo("QuicklistItem") == 0) imageType.imageLocation = ImageLocation.QuickListImage;
                else return null;

                return imageType;
            }
        }

        /// <summary>
        /// Builds a placeholder from a pack URI into the Kies.Theme assembly, chosen by content
        /// type. The UriSource must be assigned between BeginInit and EndInit, which is why the
        /// switch sits between the two calls.
        /// </summary>
        public BitmapImage GetDefaultImage(EContentsType contentsType)
        {
            BitmapImage defaultImage = null;

            defaultImage = new BitmapImage();
            defaultImage.BeginInit();

            // Exceptions raised while building or assigning the URI are swallowed, so EndInit
            // still runs on the same instance.
            try
            {
                switch (contentsType)
                {
                    case EContentsType.Music:
                        defaultImage.UriSource = new Uri("pack://application:,,,/Kies.Theme;Component/Images/Music/imgThumnailMusic.PNG");
                        break;
                    case EContentsType.Photo:
                        defaultImage.UriSource = new Uri("pack://application:,,,/Kies.Theme;Component/Images/Photo/photo_thumbnail_large.PNG");
                        break;
                    case EContentsType.Video:
                        defaultImage.UriSource = new Uri("pack://application:,,,/Kies.Theme;component/Images/Video/video_large_thumbnail.png");
                        break;
                    case EContentsType.Ebook:
                        defaultImage.UriSource = new Uri("pack://application:,,,/Kies.Theme;component/Images/Ebook/ebook_thumbnail_default.PNG");
                        break;
                    case EContentsType.StoryAlbum:
                        defaultImage.UriSource = new Uri("pack://application:,,,/Kies.Theme;component/Images/StoryAlbum/imgThumbnailStoryAlbum.png");
                        break;
                }
            }
            catch
            {
            }
            defaultImage.EndInit();
            return defaultImage;
        }

        /// <summary>
        /// Called by the binding engine with the bound value and the ConverterParameter string. The
        /// steps are: parse the parameter, try to decode the bytes, and otherwise fall back to the
        /// placeholder for the parsed content type.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string key = parameter as string;
            BitmapConverterImageType imageType = GetImageType(key);
            // Without a valid parameter there is no content type to choose a placeholder from, so
            // the binding target receives null.
            if (imageType == null) return null;

            BitmapImage convertBitmapImage = null;

            // An unset dependency property and a null source both leave the image null, so they
            // get the placeholder below.
            if (value == DependencyProperty.UnsetValue || value == null)
            {
                convertBitmapImage = null;
            }
            else
            {
                // A value that is not a byte[], and an empty array, also leave the image null and
                // get the placeholder.
                byte[] imageData = value as byte[];
                if (imageData != null && imageData.Length > 0)
                {
                    try
                    {
                        MemoryStream imageStream;
                        imageStream = new MemoryStream(imageData);

                        convertBitmapImage = new BitmapImage();
                        convertBitmapImage.BeginInit();
                        convertBitmapImage.CacheOption = BitmapCacheOption.Default;
                        // IgnoreColorProfile makes the decoder skip any embedded colour profile in
                        // the image data.
                        convertBitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        convertBitmapImage.StreamSource = imageStream;

                        // Only table cells decode at a fixed 200 by 200 pixels. Because both
                        // dimensions are set, the bitmap comes out at exactly that size whatever
                        // the source aspect ratio. Thumbnail and quick-list images decode at full
                        // size.
                        if (imageType.imageLocation == ImageLocation.TableImage)
                        {
                            convertBitmapImage.DecodePixelHeight = 200;
                            convertBitmapImage.DecodePixelWidth = 200;
                        }

                        // EndInit performs the decode, so unsupported or corrupt data surfaces
                        // here as one of the caught exceptions.
                        convertBitmapImage.EndInit();
                    }
                    catch (Exception ex) when (ex is NotSupportedException || ex is FileFormatException)
                    {
                        // Only NotSupportedException and FileFormatException are handled here: the
                        // stack trace is logged and the placeholder is used. Any other exception
                        // propagates to the caller.
                        KiesLogger.Log(ex.StackTrace);
                        convertBitmapImage = null;
                    }
                }
            }

            // Every failure path above ends here, giving the placeholder for the content type that
            // was parsed from the parameter.
            if (convertBitmapImage == null)
                convertBitmapImage = GetDefaultImage(imageType.contentsType);

            return convertBitmapImage;
        }

        /// <summary>
        /// Converting back is not supported; this returns null rather than throwing.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
