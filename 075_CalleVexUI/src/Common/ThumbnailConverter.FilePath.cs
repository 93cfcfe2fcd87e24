/*
 * Converts a file path into the visual shown for that file in a browser list. Directories get a
 * folder icon path; any other file gets a WPF Image chosen by the media type that FileFormat
 * reports for the path. The MT_MASK bits of that type pick the category: audio files show embedded
 * front-cover art, photos are decoded into small thumbnails, and office, phone and unknown files
 * get fixed 50-pixel icons from the application's resources. Most decoding steps that can fail log
 * a warning and leave the result null or fall back to an icon. A broken file therefore yields a
 * missing or generic picture.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices.Expando;

using CalleVex.Media;
using CalleVex.Common.Util;
using System.Diagnostics;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// The attribute declares string to Image, but directories produce a string resource path
    /// instead. Bindings using this converter receive a string for folders and an Image or null
    /// otherwise.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Image))]
    public class ThumbnailConverter : IValueConverter
    {
        public object Convert(object value,
                             Type targetType,
                             object parameter,
                             System.Globalization.CultureInfo culture)
        {
            // The direct cast requires a string, so any other value type throws
            // InvalidCastException before any file is touched.
            string filepath = (string)value;
            FileInfo file = new FileInfo(filepath);
            // Directories return at once with a pack-relative path to the empty-folder icon, and
            // no media type lookup is done for them.
            if ((file.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
            {
                return "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_empty_folder_icon.png";
            }

            // The switch masks this value down to its category, and the branches then compare the
            // full value against exact subtypes such as MT_PHOTO_PSD or MT_PHONE_VCF.
            EMediaType type = FileFormat.Instance.RetrieveFileMediaType(filepath);
            // Stays null unless a branch builds an image, so video files and failed decodes return
            // null.
            Image returnImage = null;

            switch (type & EMediaType.MT_MASK)
            {
                case EMediaType.MT_AUDIO:
                    {
                        // Reads the front-cover picture from the audio file's tag into buf. When
                        // buf comes back null, no image is built and the result is null.
                        CalleVex.Media.MetaData.MP3FileInfo mp3info = new Media.MetaData.MP3FileInfo();
                        byte[] buf = null;

                        // TickCount counts milliseconds, so the traced value is the artwork lookup
                        // time in milliseconds. It is for diagnostics only and does not affect the
                        // result.
                        int start = Environment.TickCount;
                        mp3info.GetArtworkImage(filepath, out buf, ID3_PictureType.ID3PT_COVERFRONT);
                        int end = Environment.TickCount;

                        int elapsed = (end - start);
                        Trace.WriteLine("GetArtworkImage elapsed time : " + elapsed.ToString());

                        if (buf != null)
                        {
                            try
                            {
                                // The stream is rewound after Write so that BitmapFrame reads
                                // from the start of the stream.
                                MemoryStream stream = new MemoryStream();
                                stream.Write(buf, 0, buf.Length);
                                stream.Position = 0;

                                // Cover art is shown at width 100, twice the 50 used for photo
                                // thumbnails and icons.
                                BitmapFrame bimg = BitmapFrame.Create(stream, BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.Default);
                                returnImage = new Image();
                                returnImage.Width = 100;
                                returnImage.Source = bimg;
                            }
                            catch (Exception e)
                            {
                                // A picture that fails to decode is only logged, and returnImage
                                // stays null.
                                OBRARENLogger.Log(e.Message + " : in GetImageFromFile", CalleVex.Common.Util.LOG_LEVEL.WARN);
                            }
                        }
                    }

                    break;
                // Video files get no thumbnail, so the converter returns null for them.
                case EMediaType.MT_VIDEO:
                    break;
                case EMediaType.MT_PHOTO:
                    {
                        // Records whether a direct decode succeeded. If it stays false, the format
                        // icon below is used instead.
                        bool gpiStatus = false;


                        // PSD files are never decoded directly and always take the icon fallback.
                        if (type != EMediaType.MT_PHOTO_PSD)
                        {
                            try
                            {
                                // The first pass decodes at 50 pixels wide. Its DpiX and DpiY then
                                // decide whether to decode the file again at a different pixel
                                // width.
                                BitmapImage sBitmap = new BitmapImage();
                                sBitmap.BeginInit();
                                sBitmap.UriSource = new Uri(filepath);
                                sBitmap.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                                sBitmap.CacheOption = BitmapCacheOption.OnLoad;
                                sBitmap.DecodePixelWidth = 50;
                                sBitmap.EndInit();

                                // The checks run in order and the first match wins. DPI above 100
                                // on either axis re-decodes at 150 pixels; otherwise DPI above 71
                                // and below 95 on either axis uses 40; otherwise below 40 on
                                // either axis uses 10; anything else keeps 50. For example, DpiX
                                // 300 with DpiY 72 takes the 150 branch, 72 by 72 takes 40, and 96
                                // by 96 keeps the first decode.
                                if (sBitmap.DpiX > 100 || sBitmap.DpiY > 100)
                                {
                                    // Orientation comes from the first decode. If it is taller
                                    // than wide, the 150-pixel limit goes on the height so the
                                    // longer side is 150 and the other side keeps the aspect
                                    // ratio.
                                    bool orienationHeight = false;
                                    if (sBitmap.Height > sBitmap.Width)
                                        orienationHeight = true;

                                    // Each re-decode builds a new BitmapImage because a
                                    // BitmapImage's properties cannot be changed after EndInit.
                                    sBitmap = new BitmapImage();
                                    sBitmap.BeginInit();
                                    sBitmap.UriSource = new Uri(filepath);
                                    sBitmap.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                                    sBitmap.CacheOption = BitmapCacheOption.OnLoad;
                                    if (orienationHeight)
                                        sBitmap.DecodePixelHeight = 150;
                                    else
                                        sBitmap.DecodePixelWidth = 150;
                                    sBitmap.EndInit();
                                }
                                else if ((sBitmap.DpiX > 71 && sBitmap.DpiX < 95) || (sBitmap.DpiY > 71 && sBitmap.DpiY < 95))
                                {
                                    sBitmap = new BitmapImage();
                                    sBitmap.BeginInit();
                                    sBitmap.UriSource = new Uri(filepath);
                                    sBitmap.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                                    sBitmap.CacheOption = BitmapCacheOption.OnLoad;
                                    sBitmap.DecodePixelWidth = 40;
                                    sBitmap.EndInit();
                                }
                                else if (sBitmap.DpiX < 40 || sBitmap.DpiY < 40)
                                {
                                    sBitmap = new BitmapImage();
                                    sBitmap.BeginInit();
                                    sBitmap.UriSource = new Uri(filepath);
                                    sBitmap.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                                    sBitmap.CacheOption = BitmapCacheOption.OnLoad;
                                    sBitmap.DecodePixelWidth = 10;
                                    sBitmap.EndInit();
                                }

                                // The Image element is always 50 wide, so the decode width only
                                // sets how many source pixels are scaled into that space. A
                                // 150-pixel decode is shown scaled down and a 10-pixel one scaled
                                // up.
                                returnImage = new Image();
                                returnImage.Width = 50;
                                returnImage.Source = sBitmap;
                                gpiStatus = true;
                            }
                            catch (Exception e)
                            {
                                // Any exception during the direct decode, such as a file that
                                // cannot be read, sends the photo to the icon fallback.
                                gpiStatus = false;
                                OBRARENLogger.Log(e.Message + " : in GetImageFromFile", CalleVex.Common.Util.LOG_LEVEL.WARN);
                            }
                        }
                    
                        // Fallback icons are chosen by exact photo subtype, and any other photo
                        // subtype gets the generic pictures icon.
                        if(!gpiStatus)
                        {
                            Uri uriSource = null;
                            int decodePixelWidth = 50;

                            if (type == EMediaType.MT_PHOTO_BMP)
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_bmp_icon.png", UriKind.Relative);
                            }
                            else if (type == EMediaType.MT_PHOTO_GIF)
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_gif_icon.png", UriKind.Relative);
                            }
                            else if (type == EMediaType.MT_PHOTO_JPG)
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_jpg_icon.png", UriKind.Relative);
                            }
                            else if (type == EMediaType.MT_PHOTO_PNG)
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_png_icon.png", UriKind.Relative);
                            }
                            else if (type == EMediaType.MT_PHOTO_PSD)
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_psd_icon.png", UriKind.Relative);
                            }
                            else
                            {
                                uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_pictures_icon.png", UriKind.Relative);
                            }

                            if (uriSource != null)
                            {
                                try
                                {
                                    BitmapImage img = new BitmapImage();
                                    img.BeginInit();
                                    img.UriSource = uriSource;
                                    img.DecodePixelWidth = decodePixelWidth;
                                    img.EndInit();

                                    // An existing Image is reused after its Source and Width are
                                    // cleared; otherwise a new one is made. Either way it ends up
                                    // 50 wide showing the icon.
                                    if (returnImage != null)
                                    {
                                        returnImage.ClearValue(Image.SourceProperty);
                                        returnImage.ClearValue(Image.WidthProperty);
                                    }
                                    else
                                        returnImage = new Image();

                                    returnImage.Width = decodePixelWidth;
                                    returnImage.Source = img;
                                }
                                catch (Exception e)
                                {
                                    OBRARENLogger.Log(e.Message + " : in GetImageFromFile", CalleVex.Common.Util.LOG_LEVEL.WARN);
                                }
                            }
                        }
                    }

                    break;
                case EMediaType.MT_OFFICE:
                    {
                        Uri uriSource = null;
                        int decodePixelWidth = 50;

                        // Only the XLS, PPT and DOC subtypes are matched. Any other office subtype
                        // leaves uriSource null, and the method returns null for it.
                        if (
                            (type == (EMediaType.MT_OFFICE_XLS))
                            )
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_xsl_01_icon.png", UriKind.Relative);
                        }
                        else if (
                            (type == (EMediaType.MT_OFFICE_XLS))
                            )
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_xsl_02_icon.png", UriKind.Relative);
                        }
                        else if (
                            (type == (EMediaType.MT_OFFICE_PPT))
                            )
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_ppt_01_icon.png", UriKind.Relative);
                        }
                        else if (
                            (type == (EMediaType.MT_OFFICE_PPT))
                            )
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_ppt_02_icon.png", UriKind.Relative);
                        }
                        else if (
                            (type == (EMediaType.MT_OFFICE_DOC))
                            )
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_doc_01_icon.png", UriKind.Relative);
                        }
                        else if (
                            (type == (EMediaType.MT_OFFICE_DOC))
                            )
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_doc_02_icon.png", UriKind.Relative);
                        }

                        if (uriSource != null)
                        {
                            try
                            {
                                BitmapImage img = new BitmapImage();
                                img.BeginInit();
                                img.UriSource = uriSource;
                                img.DecodePixelWidth = decodePixelWidth;
                                img.EndInit();

                                if (returnImage != null)
                                {
                                    returnImage.ClearValue(Image.SourceProperty);
                                    returnImage.ClearValue(Image.WidthProperty);
                                }
                                else
                                    returnImage = new Image();

                                returnImage.Width = decodePixelWidth;
                                returnImage.Source = img;
                            }
                            catch (Exception e)
                            {
                                OBRARENLogger.Log(e.Message + " : in GetImageFromFile", CalleVex.Common.Util.LOG_LEVEL.WARN);
                            }
                        }
                    }
                    break;
                case EMediaType.MT_PHONE:
                    {                        
                        Uri uriSource = null;
                        int decodePixelWidth = 50;

                        // vCard files get the contact icon, and every other phone subtype gets the
                        // generic document icon.
                        if((type == EMediaType.MT_PHONE_VCF) || (type == EMediaType.MT_PHONE_VCF))
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_contact_icon.png", UriKind.Relative);
                        }
                        else
                        {
                            uriSource = new Uri("/CalleVex.MainStage;component/Images/myComputer/icon50/50x50_document_icon.png", UriKind.Relative);
                        }

                        // This branch has no try block, so a failure to load the icon propagates
                        // out of Convert instead of being logged.
                        BitmapImage img = new BitmapImage();
                        img.BeginInit();
                        img.UriSource = uriSource;
                        img.DecodePixelWidth = decodePixelWidth;
                        img.EndInit();

                        if (returnImage != null)
                        {
                            returnImage.ClearValue(Image.SourceProperty);
                            returnImage.ClearValue(Image.WidthProperty);
                        }
                        else
                            returnImage = new Image();

                        returnImage.Width = decodePixelWidth;
                        returnImage.Source = img;
                    }
                    break;
                default:
                    {
                        try
                        {
                            // Unknown categories use an absolute pack URI to the document icon,
                            // loaded with OnLoad so the icon is cached in memory when it loads.
                            BitmapImage img = new BitmapImage();
                            img.BeginInit();
                            img.UriSource = new Uri(@"pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_document_icon.png");
                            img.CreateOptions = BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                            img.CacheOption = BitmapCacheOption.OnLoad;
                            img.DecodePixelWidth = 50;
                            img.EndInit();

                            returnImage = new Image();
                            returnImage.Width = 50;
                            returnImage.Source = img;
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log(e.Message + " : in GetImageFromFile", CalleVex.Common.Util.LOG_LEVEL.WARN);
                        }
                    }
                    break;
            }

            // A null result leaves the bound element with nothing to show for that item.
            return returnImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A two-way binding that tries to write a value back gets NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
