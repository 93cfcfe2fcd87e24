/*
 * Chooses an icon image for a file entry from a bound pair of path (index 0) and FileType (index
 * 1). It acts only for an ImageSource target and the parameter "IconImage"; otherwise it returns
 * null. Directories get a fixed folder image. For a path that exists on disk, it creates an empty
 * temporary file with the same extension and asks IconReader for that file type's icon. Other
 * paths get a generic image chosen from the media type's flag bits. Exceptions inside are
 * swallowed and the result is then null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Common;
using CalleVex.Media;

namespace CalleVex.MainStage.DeviceBrowser
{
    [ValueConversion(typeof(object), typeof(ImageSource))]
    public class ImageTypeConverter : IMultiValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(ImageSource))
                return null;

            if ((string)parameter == "IconImage")
            {
                // Unboxes value[1]; it must be a boxed FileType, and value[0] must be the path
                // string.
                CalleVex.Services.FileServiceImpl.FileType fileType = (CalleVex.Services.FileServiceImpl.FileType)value[1];
                
                switch (fileType)
                {
                    case CalleVex.Services.FileServiceImpl.FileType.DIRECTORY:
                        return new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png", UriKind.Relative));

                    default:
                        FileStream tempStream = null;
                        string fullPath = string.Empty;
                        object obj = null;
                        try
                        {
                            string str = (string)value[0];
                            if (System.IO.File.Exists(str))
                            {
                                string ext = Path.GetExtension(str);
                                // A file without an extension uses ".default", so the temp file
                                // still ends in some extension.
                                if (ext.Equals(String.Empty))
                                {
                                    ext = ".default";
                                }

                                // GetTempFileName creates a zero-byte file, which is deleted so
                                // its name can take the real extension. For example, "song.mp3"
                                // leads to a temp name ending ".tmp.mp3", and the icon lookup only
                                // ever sees that empty file.
                                string tempName = Path.GetTempFileName();
                                File.Delete(tempName);
                                fullPath = tempName + ext;
                                tempStream = File.Create(fullPath);
                                // Closed at once so the file exists but holds no open handle
                                // during the icon lookup.
                                tempStream.Close();

                                if ("BigIcon" == (string)parameter)
                                {
                                    obj = IconReader.Instance.GetLargeFileTypeIcon(fullPath, true);
                                }
                                else
                                {
                                    obj = IconReader.Instance.GetLargeFileTypeIcon(fullPath, false);
                                }
                            }
                            else
                            {
                                // The path is not a local file, so only the media type decides.
                                // The bits are tested in order photo, music, video, so the first
                                // set bit wins, and a type with none of them gets the generic
                                // image.
                                EMediaType mediaType =FileFormat.Instance.RetrieveFileMediaType(str);
                                
                                if ((((int)mediaType) & 0x04000000) > 0)
                                {
                                    return new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/icon/photo.png", UriKind.Relative));
                                }
                                else if ((((int)mediaType) & 0x01000000) > 0)
                                {
                                    return new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/icon/music.png", UriKind.Relative));
                                }
                                else if ((((int)mediaType) & 0x02000000) > 0)
                                {
                                    return new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/icon/video.png", UriKind.Relative));
                                }
                                else
                                {
                                    return new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/icon/etc.png", UriKind.Relative));
                                }
                            }
                        }
                        catch (Exception e)
                        {

                        }
                        finally
                        {
                            // Runs on every exit, including the early returns and a swallowed
                            // exception. It deletes the temp file only if one was named, since
                            // fullPath stays empty otherwise.
                            if (tempStream != null)
                            {
                                tempStream.Dispose();
                                tempStream = null;
                            }
                            if (!fullPath.Equals(String.Empty))
                            {
                                File.Delete(fullPath);
                            }
                        }
                        // A BitmapSource or string from IconReader is returned; anything else,
                        // including null after an exception, falls through to the null return.
                        if (obj is BitmapSource)
                        {
                            return (BitmapSource)obj;
                        }
                        else if (obj is String)
                        {
                            return (String)obj;
                        }
                        break;
                }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion //IValueConverter implementation
    }
}
