/*
 * Decodes bound image bytes into a BitmapImage for list cells and falls back to a packed icon for
 * the content type. Convert first parses the converter parameter, written as "Type;Location" such
 * as "Music;Tableview", through GetImageType. An unrecognised parameter returns null before any
 * bytes are read. Table cells decode at 200x200 pixels. Null, unset, non-byte-array and
 * undecodable values all end in GetDefaultImage. Nothing converts back.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows;
using System.IO;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;

namespace CalleVex.Widget.ContentsManager
{
    [ValueConversion(typeof(byte[]), typeof(BitmapImage))]
    public class BitmapConverter : IValueConverter
    {
        public enum ImageLocation
        {
            TableImage,
            ThumbnailImage,
            QuickListImage,
            MaxImage,
        };

        /// <summary>
        /// Holds the content type and cell location parsed from one converter parameter; Convert
        /// reads both fields.
        /// </summary>
        public class BitmapConverterImageType
        {
            public EContentsType contentsType;
            public ImageLocation imageLocation;
        };
        /// <summary>
        /// Splits on ';' and matches the first part against "Music", "Photo" or "Video" and the
        /// second against "Tableview", "ThumbnailView" or "QuicklistItem", using case-sensitive
        /// CompareTo. "Photo;ThumbnailView" gives Photo with ThumbnailImage, "photo;ThumbnailView"
        /// gives null, and a null or empty parameter also gives null. Only the first two parts are
        /// read, so "Music;Tableview;x" still parses.
        /// </summary>
        public BitmapConverterImageType GetImageType(string parameter)
        {
            BitmapConverterImageType ret = new BitmapConverterImageType();

            if (string.IsNullOrEmpty(parameter))
                return null;

            string[] split = parameter.Split(new char[] { ';' });

            if (split.Length <= 0 && split.Length > 2)
                return null;

            if (split[0].CompareTo("Music") == 0)
            {
                ret.contentsType = EContentsType.Music;
            }
            else if (split[0].CompareTo("Photo") == 0)
            {
                ret.contentsType = EContentsType.Photo;
            }
            else if (split[0].CompareTo("Video") == 0)
            {
                ret.contentsType = EContentsType.Video;
            }
            else
            {
                return null;
            }

            // Callers must pass both parts separated by ';' so that this second element exists.
            if (split[1].CompareTo("Tableview") == 0)
            {
                ret.imageLocation = ImageLocation.TableImage;
            }
            else if (split[1].CompareTo("ThumbnailView") == 0)
            {
                ret.imageLocation = ImageLocation.ThumbnailImage;
            }
            else if (split[1].CompareTo("QuicklistItem") == 0)
            {
                ret.imageLocation = ImageLocation.QuickListImage;
            }
            else
            {
                return null;
            }

            return ret;
        }

        /// <summary>
        /// Builds the packed list icon for Music, Photo or Video. UriSource is assigned between
        /// BeginInit and EndInit, because BitmapImage applies its properties only when EndInit
        /// runs.
        /// </summary>
        public BitmapImage GetDefaultImage(EContentsType contentsType)
        {
            BitmapImage imgSrc = null;

            imgSrc = new BitmapImage();
            imgSrc.BeginInit();

            switch (contentsType)
            {
                case EContentsType.Music:
                    {
                        imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_music.png");
                        break;
                    }
                case EContentsType.Photo:
                    {
                        imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_picture.png");
                        break;
                    }
                case EContentsType.Video:
                    {
                        imgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_movie.png");
                        break;
                    }
            }

            imgSrc.EndInit();

            return imgSrc;
        }

        public object Convert(object value,
                              System.Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // A parameter that is not a string becomes null here, and GetImageType rejects null.
            string param = parameter as string;

            BitmapConverterImageType converterImageType = GetImageType(param);

            if (converterImageType == null)
                return null;

            BitmapImage imgSrc = null;
            // No decode is attempted for these values; they fall through to the default icon
            // below.
            if (value == DependencyProperty.UnsetValue || value == null)
            {
                imgSrc = null;
            }
            else
            {
                // A non-null value that is not a byte array also leaves imgSrc null and ends in
                // the default icon.
                byte[] imageBytes = value as byte[];

                if (imageBytes != null)
                {
                    MemoryStream tempStreamSrc = new MemoryStream(imageBytes);

                    imgSrc = new BitmapImage();
                    imgSrc.BeginInit();
                    // IgnoreColorProfile decodes the pixels without applying any embedded color
                    // profile.
                    imgSrc.CacheOption = BitmapCacheOption.Default;
                    imgSrc.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    imgSrc.StreamSource = tempStreamSrc;
                    // Only table cells set DecodePixelHeight and DecodePixelWidth, so large cover
                    // art is decoded at 200x200. Setting both fixes that size whatever the source
                    // aspect ratio is. Thumbnail and quick-list cells decode at full size.
                    if (converterImageType.imageLocation == ImageLocation.TableImage)
                    {
                        imgSrc.DecodePixelHeight = 200;
                        imgSrc.DecodePixelWidth = 200;
                    }
                    // EndInit is where the stream is decoded. Only NotSupportedException and
                    // FileFormatException are caught here; any other exception reaches the
                    // binding.
                    try
                    {
                        imgSrc.EndInit();
                    }
                    catch (Exception e) when (e is NotSupportedException || e is FileFormatException)
                    {
                        System.Console.WriteLine(e.StackTrace);
                        imgSrc = null;
                    }
                }
            }
            // Every path that left imgSrc null, including a failed decode, ends in the
            // content-type icon, so a cell with a valid parameter always gets an image.
            if (imgSrc == null)
            {
                imgSrc = GetDefaultImage(converterImageType.contentsType);
            }
            return imgSrc;
        }

        public object ConvertBack(object value, System.Type targetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // One-way converter: null is returned for any target value.
            return null;
        }
    }
}
