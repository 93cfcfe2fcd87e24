/*
 * The multi-binding form of the cover-art decoder. values[0] carries image bytes, values[1] a
 * MusicCoverViewType, and the parameter "Type;Location" is parsed as in the single-value form.
 * Bytes are decoded into a BitmapImage, at 200x200 for table cells. When nothing decodes, the
 * content-type icon is used, except in AllCover mode, which returns null so no placeholder
 * appears. The nested enum and class are separate types from those in BitmapConverter, even though
 * their members match.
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
    public class BitmapMultiConverter : IMultiValueConverter
    {
        public enum ImageLocation
        {
            TableImage,
            ThumbnailImage,
            QuickListImage,
            MaxImage,
        };

        /// <summary>
        /// Parsed parameter; its contentsType selects the fallback icon and its imageLocation
        /// selects the decode size.
        /// </summary>
        public class BitmapConverterImageType
        {
            public EContentsType contentsType;
            public ImageLocation imageLocation;
        };
        /// <summary>
        /// Parsing rules are the same as in BitmapConverter. For example, "Music;QuicklistItem"
        /// yields Music with QuickListImage, while an unknown part such as "Audio;Tableview" yields
        /// null, and Convert then returns null.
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
        /// The packed icon for the content type, used when no cover bytes decode and the view mode
        /// allows a placeholder.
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

        public object Convert(object[] values,
                              System.Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // The as-cast gives null for UnsetValue or any non-byte-array value, so imageBytes is
            // null in every case where decoding is skipped.
            byte[] imageBytes = values[0] as byte[];
            // values[1] must be a boxed MusicCoverViewType; until it is, no image is returned.
            if (!(values[1] is MusicCoverViewType))
                return null;
            MusicCoverViewType musicCoverViewType = (MusicCoverViewType)values[1];
            // A non-string parameter becomes null and is rejected by GetImageType.
            string param = parameter as string;

            BitmapConverterImageType converterImageType = GetImageType(param);

            if (converterImageType == null)
                return null;

            BitmapImage imgSrc = null;
            // Unset or missing bytes skip decoding; the AllCover check below decides whether a
            // placeholder replaces them.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                imgSrc = null;
            }
            else if (imageBytes != null)
            {
                // Reached only when values[0] is an actual byte array; a non-null value of another
                // type skips decoding and leaves imgSrc null.
                MemoryStream tempStreamSrc = new MemoryStream(imageBytes);

                imgSrc = new BitmapImage();
                imgSrc.BeginInit();
                imgSrc.CacheOption = BitmapCacheOption.Default;
                imgSrc.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                imgSrc.StreamSource = tempStreamSrc;
                // Table cells are decoded at 200x200; the other locations decode at the image's
                // own size.
                if (converterImageType.imageLocation == ImageLocation.TableImage)
                {
                    imgSrc.DecodePixelHeight = 200;
                    imgSrc.DecodePixelWidth = 200;
                }
                // Only unsupported-format and corrupt-file exceptions are caught; they are logged
                // to the console and treated as "no image".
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

            // In AllCover mode a missing or undecodable image stays null rather than becoming the
            // type icon; every other mode falls back to the icon.
            if (imgSrc == null && musicCoverViewType != MusicCoverViewType.AllCover)
            {
                imgSrc = GetDefaultImage(converterImageType.contentsType);
            }

            return imgSrc;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes,
                                    object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            // One-way converter; nothing is pushed back to the bound sources.
            return null;
        }
    }
}
