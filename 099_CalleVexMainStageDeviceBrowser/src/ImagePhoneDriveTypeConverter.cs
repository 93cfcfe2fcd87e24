/*
 * Maps a PhoneDriveTypes value to a pack-relative icon path string for a binding whose target type
 * is ImageSource; any other target type gets null. REMOVABLE gets the removable-media icon, while
 * PHONE and every other value get the device icon. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Common;
using CalleVex.Media;

namespace CalleVex.MainStage.DeviceBrowser
{
    [ValueConversion(typeof(object), typeof(ImageSource))]
    public class ImagePhoneDriveTypeConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(ImageSource))
                return null;

            string i = "";

            // Unboxes value to PhoneDriveTypes; a null or incompatible boxed value throws
            // InvalidCastException.
            switch ((PhoneDriveTypes)value)
            {
                case PhoneDriveTypes.PHONE:
                    i = "/CalleVex.MainStage;component/Images/myComputer/icon/iconDevice.png";
                    break;
                case PhoneDriveTypes.REMOVABLE:
                    i = "/CalleVex.MainStage;component/Images/myComputer/icon/iconRemovable.png";
                    break;
                default:
                    i = "/CalleVex.MainStage;component/Images/myComputer/icon/iconDevice.png";
                    break;
            }
            return i;
        }
            

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion //IValueConverter implementation
    }
}
