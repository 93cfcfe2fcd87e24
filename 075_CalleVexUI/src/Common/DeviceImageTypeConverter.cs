/*
 * Supplies the image for a file entry in a WPF multi-binding, where the first bound value is the
 * file name and the second is its FileType. Folders get a packed folder bitmap from the main
 * assembly's resources. Other entries get the shell icon for their extension: the code creates an
 * empty temporary file with that extension, asks IconReader for its icon, then deletes the file.
 * Any case not handled yields null, and conversion back is refused.
 */
namespace CalleVex.UI.Common
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    using DevFileServiceLib;
    using CalleVex.Services.FileServiceImpl;
    using System.Windows.Interop;

    [ValueConversion(typeof(object), typeof(ImageSource))]
    public class DeviceImageTypeConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only bindings whose target is an ImageSource get an image; any other target gets
            // null.
            if (targetType != typeof(ImageSource))
            {

                return null;
            }
            if ((string)parameter== "IconImage")
            {
                CalleVex.Services.FileServiceImpl.FileType filetype = (CalleVex.Services.FileServiceImpl.FileType)value[1];
                switch (filetype)
                {
                    case CalleVex.Services.FileServiceImpl.FileType.eFolder:
                        {
                            return new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png", UriKind.Relative));                         
                        }
                    default:
                        {
                            // A dot is needed after the first character: "report.pdf" gives i = 6
                            // and extension ".pdf", while ".bashrc" gives i = 0 and "readme" gives
                            // -1, and both of those fall through to null.
                            int i= ((string)value[0]).LastIndexOf('.');
                            if (i>0)
                            {
                                string ex = ((string)value[0]).Substring(i);
                                // GetTempFileName itself creates an empty file such as
                                // "tmp1A.tmp", so adding ".pdf" gives a second file
                                // "tmp1A.tmp.pdf"; both files are deleted after the icon lookup.
                                string tempFile = Path.GetTempFileName();
                                string filename = tempFile + ex;
                                FileStream fs = File.Create(filename);
                                fs.Close();
                                object shellimage;
                                if ("BigIcon" == (string)parameter)
                                {
                                    shellimage= IconReader.Instance.GetLargeFileTypeIcon(filename, true);
                                }
                                else
                                {
                                    shellimage = IconReader.Instance.GetLargeFileTypeIcon(filename, false);
                                }                               
                                // The lookup result is already held, so the temporary files can be
                                // removed before that result is examined.
                                File.Delete(filename);
                                File.Delete(tempFile);

                                if (shellimage is BitmapSource)
                                {                                    
                                    return (BitmapSource)shellimage;
                                }
                                else if (shellimage is string)
                                {                                  
                                    return (string)shellimage;
                                }
                            }                       
                        }
                        break;
                }                
            }          

            return null;

        }
        
        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Images cannot be turned back into file names or types.
            throw new NotSupportedException();
        }
       
    }
}
