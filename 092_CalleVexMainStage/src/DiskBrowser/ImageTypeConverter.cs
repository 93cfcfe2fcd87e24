/*
 * Binding converter that picks an icon for a file-list entry from the kind of value it receives.
 * An int is read as a FileType, and only DIRECTORY gets an icon path. A string shorter than four
 * characters is passed to GetDrive and mapped by the drive's type. A longer string goes to
 * IconReader, and that result is returned directly when it is a BitmapSource or a string. Anything
 * else, or an unmatched case, yields an empty string.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Common;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// binding 과정에서 출력물에 전달되는 값을 image필요한 형식의 값으로 만들어주는 function
    /// </summary>
    [ValueConversion(typeof(object), typeof(ImageSource))]
    public class ImageTypeConverter : IValueConverter
    {
        #region IValueConverter 멤버

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(ImageSource))
                return null;

            string imageString = "";
            FileType type;
            LocalDrive_ drive;

            if (value is int)
            {
                // The value is already a boxed int, so converting it through its text gives the
                // same number, which is then cast to FileType.
                type = (FileType)int.Parse(value.ToString());
                switch (type)
                {
                    case FileType.DIRECTORY:
                        imageString = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_empty_folder_icon.png";
                        break;
                    default:
                        imageString = "";
                        break;
                }
            }
            else if (value is string && value.ToString().Length < 4)
            {
                drive = (LocalDrive_)FileService_.GetDrive(null, value.ToString());
                switch (drive.DriveType)
                {
                    case DriveType.Fixed:
                        imageString = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_drive_icon.png";
                        break;
                    case DriveType.CDRom:
                        imageString = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_cd_icon.png";
                        break;
                    case DriveType.Removable:
                        imageString = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_memory_icon.png";
                        break;
                    default:
                        imageString = "/CalleVex.MainStage;component/Images/myComputer/icon/iconEtc.png";
                        break;
                }

            }
            else if (value is string)
            {
                // The "BigIcon" converter parameter passes true as the second argument; any other
                // parameter, including none, passes false.
                object retValue = null;
                // BigIcon인지에 따라서 분기한다.                
                if ("BigIcon" == (string)parameter)
                    retValue = IconReader.Instance.GetLargeFileTypeIcon((string)value, true);
                else
                    retValue = IconReader.Instance.GetLargeFileTypeIcon((string)value, false);

                // A result of any other type, including null, falls through and returns the empty
                // string.
                if (retValue is BitmapSource)
                {
                    return retValue;
                }
                else if (retValue is string)
                {
                    return imageString = (string)retValue;
                }
            }
            return imageString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
