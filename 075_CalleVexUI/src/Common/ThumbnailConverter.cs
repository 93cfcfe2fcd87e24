/*
 * Three WPF value converters turn a ThumbIconCtrl or a path string into what a thumbnail view
 * shows. ThumbnailDescriptConverter builds the picture. Folders get nothing. Other entries go
 * through GetImageFromFile, which uses embedded album art, a scaled decode of a photo, or the icon
 * the icon reader returns for the file's extension, and writes the resulting kind back into the
 * control's FileType. ThumbnailTypeConverter derives the same kind of category from FileSystemType
 * and the media bits without reading the file, and records the drive kind for drives.
 * ThumbnailFileNameConverter cuts a full path down to its last segment for the caption.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using CalleVex.Common.Util;
using CalleVex.Media.MetaData;
using CalleVex.Media;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Common
    {
    /// <summary>    
    /// 러닝 로그가 반영 된 파일의 경로를 이용하여
    /// 파일에서 Thumbnail을 가져와 보여준다.
    /// </summary>
    [ValueConversion(typeof(ThumbIconCtrl), typeof(System.Windows.Media.ImageSource))]
    public class ThumbnailDescriptConverter : IValueConverter
        {
        /// <summary>
        /// Path through the method: FileSystemType 2 yields null. Anything else is first tagged ETC
        /// and passed to GetImageFromFile, which may retag it VIDEO, MUSIC or IMAGE. A non-null
        /// Image is returned as is. A null result yields null unless the tag is still ETC, in which
        /// case the generic document icon is built. For example, a video always ends as null, while
        /// a file with no dot in its path ends with the document icon.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            ThumbIconCtrl gallery = value as ThumbIconCtrl;
            // value must be a ThumbIconCtrl; anything else throws a NullReferenceException here.
            String filePath = gallery.FilePath;
            int t = gallery.FileSystemType;
            Image thumnail = null;
            
            // 2 is the same folder code that ThumbnailTypeConverter maps to FOLDER; folders get no
            // thumbnail here.
            if(gallery.FileSystemType == 2)
                {
                List<Image> childThumbnail = new List<Image>();
                gallery.FileType = ThumbIconCtrl.Type.FOLDER;
                }
            else
                {
                // ETC is set before the lookup so the fallback icon below still applies when
                // GetImageFromFile returns without retagging, as happens for a path with no usable
                // dot or an exception in its default branch.
                gallery.FileType = ThumbIconCtrl.Type.ETC;
                thumnail = GetImageFromFile((EMediaType)gallery.FileMediaType, filePath, ref gallery);                
                }

            if (thumnail != null)
                {                
                return thumnail;
                }

            // Reached only with a null thumbnail. A folder, a video, music without artwork, or a
            // photo that failed to load keeps its specific tag and shows nothing.
            if (gallery.FileType != ThumbIconCtrl.Type.ETC)
                return null;

            gallery.IsEnabled = true;

            // The fallback bitmap is a pack URI resource from another assembly of the application,
            // and a new one is built on every call.
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_document_icon.png");
            bitmap.EndInit();

            thumnail = new Image();
            thumnail.Source = bitmap;

            return thumnail;
            }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            // Returns the incoming value unchanged instead of rebuilding a ThumbIconCtrl from it.
            return value;
            }

        /// <summary>
        /// 파일의 타입과 경로에 따라 섬네일을 반환
        /// </summary>
        public Image GetImageFromFile(EMediaType mediaType, string filePath, ref ThumbIconCtrl iconCtrl)
        {
            // image stays null on every path that fails or has nothing to show, and Convert treats
            // null as the cue for its own fallback.
            Image image = null;

            // Only the audio, photo and video bits of mediaType take part. The masked value must
            // equal one of the three flags exactly to reach that case; any value matching none of
            // them goes to the default branch.
            switch ((int)(mediaType & (EMediaType.MT_AUDIO | EMediaType.MT_PHOTO | EMediaType.MT_VIDEO)))
            {
                case (int)EMediaType.MT_VIDEO:
                    // Videos are only tagged; no frame is read, so the method returns null for
                    // them.
                    iconCtrl.FileType = ThumbIconCtrl.Type.VIDEO;
                    break;
                case (int)EMediaType.MT_AUDIO:
                    #region MUSIC
                    iconCtrl.FileType = ThumbIconCtrl.Type.MUSIC;

                    try
                    {
                        MP3FileInfo fileInfo = new MP3FileInfo();

                        byte[] artworkBuffer = null;

                        // Only the album-art picture type is asked for. If the buffer comes back
                        // null, image stays null and the caller shows nothing for this track.
                        fileInfo.GetArtworkImage(filePath, out artworkBuffer, ID3_PictureType.ID3PT_ALBUMART);

                        if (artworkBuffer != null)
                        {
                            // The embedded artwork is written to a temp file so BitmapImage can
                            // load it by URI; the file is deleted once it has been read.
                            string filename = System.IO.Path.GetTempFileName();
                            BitmapImage bitmap = new BitmapImage();
                            try
                            {
                                System.IO.File.WriteAllBytes(filename, artworkBuffer);

                                bitmap.BeginInit();
                                bitmap.UriSource = new Uri(filename);
                                // OnLoad makes the bitmap read the whole file during EndInit,
                                // which is what allows the finally block to delete the temp file
                                // straight away. IgnoreImageCache keeps WPF from handing back a
                                // cached bitmap when a later temp file gets the same name.
                                bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                // Decoding at 100 pixels wide, the same as the Image width below,
                                // keeps large embedded artwork from being held at full size; the
                                // aspect ratio is kept.
                                bitmap.DecodePixelWidth = 100;
                                bitmap.EndInit();
                            }
                            finally
                            {
                                System.IO.File.Delete(filename);
                            }

                            image = new Image();
                            image.Width = 100;
                            image.Source = bitmap;
                        }
                    }
                    catch (Exception exception)
                    {
                        // An exception while reading the tag, writing the temp file or decoding is
                        // logged; the method then returns null and the control keeps its MUSIC
                        // tag.
                        OBRARENLogger.Log(exception.Message + " : in GetImageFromFile", LOG_LEVEL.ERROR);
                    }

                    #endregion
                    break;
                case (int)EMediaType.MT_PHOTO:
                    #region IMAGE
                    iconCtrl.FileType = ThumbIconCtrl.Type.IMAGE;

                    try
                    {
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.UriSource = new Uri(filePath);
                        bitmap.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        // This first 50-pixel decode is a probe: its DPI and size choose one of
                        // the decode sizes below, and it becomes the result only when no branch
                        // matches.
                        bitmap.DecodePixelWidth = 50;
                        bitmap.EndInit();
                        //너무 큰 이미지 및 아이콘은 섬네일 만드는것을 포기 한다.
                        if ((bitmap.DpiX > 100 || bitmap.DpiY > 100) || (bitmap.PixelWidth > 200) || (bitmap.PixelHeight > 200))
                        {
                            // Taken for DPI above 100 or a side over 200 pixels. For example, a
                            // 300-dpi scan is decoded again with its longer side at 150 pixels.
                            // Height and Width are in device-independent units, so only their
                            // ratio decides which side is limited.
                            bool isPortrait = false;
                            if (bitmap.Height > bitmap.Width)
                                isPortrait = true;

                            // A BitmapImage cannot be changed after EndInit, so each branch builds
                            // a new one from the same path and options with a different decode
                            // size.
                            bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.UriSource = new Uri(filePath);
                            bitmap.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                            bitmap.CacheOption = BitmapCacheOption.OnLoad; 

                            // Setting only one of DecodePixelHeight and DecodePixelWidth keeps the
                            // aspect ratio.
                            if (isPortrait)
                                bitmap.DecodePixelHeight = 150;
                            else
                                bitmap.DecodePixelWidth = 150;

                            bitmap.EndInit();
                        }
                        else if (((bitmap.DpiX > 71) && (bitmap.DpiX < 95)) || ((bitmap.DpiY > 71) && (bitmap.DpiY < 95)))
                        {
                            // Checked only when the first test fails. A 72-dpi image of at most
                            // 200 pixels lands here and is decoded 40 pixels wide; the bounds are
                            // exclusive, so 71 or 95 dpi does not match.
                            bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.UriSource = new Uri(filePath);
                            bitmap.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.DecodePixelWidth = 40;
                            bitmap.EndInit();
                        }
                        else if ((bitmap.DpiX < 40) || (bitmap.DpiY < 40))
                        {
                            // A DPI below 40 on either axis, e.g. 30, gives a 10-pixel decode. An
                            // image at exactly 96 dpi within 200 pixels matches no branch and
                            // keeps the 50-pixel probe.
                            bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.UriSource = new Uri(filePath);
                            bitmap.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.DecodePixelWidth = 10;
                            bitmap.EndInit();
                        }
                        
                        // Whatever decode size was chosen, the Image is laid out 50 units wide, so
                        // a 150-pixel decode is shown scaled down and a 10-pixel one scaled up.
                        image = new Image();
                        image.Width = 50;
                        image.Source = bitmap;                      
                    }
                    catch (Exception exception)
                    {
                        // A path that cannot be decoded as an image is logged here; the control
                        // keeps its IMAGE tag and null is returned.
                        OBRARENLogger.Log(exception.Message + " : in GetImageFromFile", LOG_LEVEL.ERROR);
                    }

                    #endregion
                    break;
                default:
                    #region ETC or DOCUMENT

                    try
                    {
                        // The extension is everything from the last dot, e.g. C:\docs\report.pdf
                        // gives .pdf. A path with no dot, or whose only dot is its first
                        // character, skips the lookup and returns null.
                        int dotPosition = filePath.LastIndexOf('.');

                        if (dotPosition > 0)
                        {
                            string extension = filePath.Substring(dotPosition);

                            string tempFile = System.IO.Path.GetTempFileName();
                            // GetTempFileName also creates a ".tmp" file; it is deleted together
                            // with the renamed copy.
                            string tempPath = tempFile + extension;
                            object source;
                            try
                            {
                                // An empty file with the same extension is created and passed to
                                // the icon reader, so the icon depends on the extension alone and
                                // the original file is never opened here.
                                System.IO.FileStream fs = System.IO.File.Create(tempPath);
                                fs.Close();

                                source = IconReader.Instance.GetLargeFileTypeIcon(tempPath, true);
                            }
                            finally
                            {
                                System.IO.File.Delete(tempPath);
                                System.IO.File.Delete(tempFile);
                            }

                            image = new Image();
                            image.Width = 100;
                            
                            // A source of any other type leaves the Image without a Source, but
                            // that non-null Image is still returned, so Convert shows it instead
                            // of the document icon.
                            if (source is BitmapSource)
                                image.Source = source as BitmapSource;

                            // The caller has already set ETC before this call, so the tag is the
                            // same whether or not the lookup succeeds.
                            iconCtrl.FileType = ThumbIconCtrl.Type.ETC;
                        }
                    }
                    catch (Exception exception)
                    {
                        // Errors from creating or deleting the temp files, or from the icon
                        // reader, are logged here and null is returned.
                        OBRARENLogger.Log(exception.Message, LOG_LEVEL.ERROR);
                    }

                    #endregion
                    break;
            }

            return image;
        }
    }

    /// <summary>
    /// 섬네일 파일타입을 반환한다.
    /// 
    /// </summary>
    [ValueConversion(typeof(ThumbIconCtrl), typeof(ThumbIconCtrl.Type))]
    public class ThumbnailTypeConverter : IValueConverter
        {
        /// <summary>
        /// Maps the control to a category without reading the file. FileSystemType 4 gives
        /// MYCOMPUTER, 3 gives DRIVE, 2 gives FOLDER, and any other value is decided by the media
        /// bits, with ETC as the default. value must be a ThumbIconCtrl; anything else throws at
        /// the first property access.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            ThumbIconCtrl.Type type = ThumbIconCtrl.Type.ETC;

            var unitThumb = value as ThumbIconCtrl;

            //MyComputer
            if (unitThumb.FileSystemType == 4)
                {
                type = ThumbIconCtrl.Type.MYCOMPUTER;
                }
            else if (unitThumb.FileSystemType == 3)
                {
                type = ThumbIconCtrl.Type.DRIVE;

                // The first character of FilePath is taken as the drive letter, so "D:\" gives
                // DriveInfo("D"), and FilePath must not be empty. The drive kind is written back
                // to the control as a side effect of the conversion.
                char driveLetter = unitThumb.FilePath[0];
                DriveInfo drive = new DriveInfo(driveLetter.ToString());
                DriveType driveType = drive.DriveType;

                switch (driveType)
                    {
                    case DriveType.CDRom:
                        unitThumb.DriveType = ThumbIconCtrl.LocalDriveType.CDROM;
                        break;
                    case DriveType.Fixed:
                        unitThumb.DriveType = ThumbIconCtrl.LocalDriveType.FIXED;
                        break;
                    case DriveType.Removable:
                        unitThumb.DriveType = ThumbIconCtrl.LocalDriveType.REMOVABLE;
                        break;
                    default:
                        unitThumb.DriveType = ThumbIconCtrl.LocalDriveType.ETC;
                        break;
                    }
                }
            else if (unitThumb.FileSystemType == 2)
                {
                type = ThumbIconCtrl.Type.FOLDER;
                }
            else
                {
                // Only the bits in 0x0F000000 count, and the result must equal one value exactly.
                // For example, 0x02000010 masks to 0x02000000 and becomes VIDEO, while 0x03000000
                // matches no case and stays ETC.
                switch (unitThumb.FileMediaType & 0x0F000000)
                    {
                    case 0x02000000:
                        type = ThumbIconCtrl.Type.VIDEO;
                        break;
                    case 0x01000000:
                        type = ThumbIconCtrl.Type.MUSIC;
                        break;
                    case 0x04000000:
                        type = ThumbIconCtrl.Type.IMAGE;
                        break;
                    default: break;
                    }
                }

            return type;
            }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            // DoNothing tells the binding engine to leave the source unchanged.
            return Binding.DoNothing;
            }
        }

    /// <summary>   
    /// 주어진 파일경로에대해 문자열을 변형시킨다.
    /// </summary>
    public class ThumbnailFileNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // value must be a string: another type fails the cast, and null throws at IndexOf. A
            // path without a colon, such as a bare name, is returned as given.
            string filePath = (string)value;
            string displayedPath;

            if (filePath.IndexOf(':') == -1)
                displayedPath = filePath;
            else
            {
                // A path ending in a backslash, such as C:\, is kept whole, since the text after
                // that backslash would be empty. Otherwise the text after the last backslash is
                // shown, so C:\Music\song.mp3 becomes song.mp3. A colon path with no backslash
                // gets -1 from LastIndexOf, so Substring(0) returns it whole.
                if ((filePath.LastIndexOf("\\")) == filePath.Length - 1)
                    displayedPath = filePath;
                else
                    displayedPath = filePath.Substring(filePath.LastIndexOf("\\") + 1);
            }

            return displayedPath;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the shortened text as is; the full path cannot be rebuilt from it.
            return value;
        }
    }
}
