/*
 * Binding converter that maps a DriveType to an icon resource path. Fixed, CD-ROM and removable
 * drives each get their own icon, and every other drive type shares a generic one. The path is
 * returned as a string. A value that is not a DriveType yields an empty string, and a target type
 * other than ImageSource yields null.
 */
using System;
using System.Windows.Data;
using System.IO;
using System.Windows.Media;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// DriveType으로 value를 넘기면 적절한 그림을 근원지와 함께 준다.
    /// </summary>
    [ValueConversion(typeof(object), typeof(ImageSource))]
    public class ImageDriveTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(ImageSource))
                return null;

            // Stays empty when the value is not a DriveType, for example a boxed int.
            string imageString = "";

            if (value is DriveType)
            {
                switch ((DriveType)value)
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
            return imageString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
