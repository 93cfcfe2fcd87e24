/*
 * Maps a backup/restore data category to the icon shown for it, for use as a WPF binding
 * converter. Convert unboxes a BackupRestoreItem and returns a freshly built BitmapImage whose
 * pack URI points into the Kies.Theme assembly's image folders. A value that is null or not a
 * BackupRestoreItem still yields an image, the Phonebook icon, and enum members without their own
 * case fall back to the EtcSetting icon. ConvertBack throws NotSupportedException, so the
 * converter works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Kies.Interface.Device;

namespace Kies.Plugin.DeviceHost.Popup.Converter
{
    /// <summary>
    /// Holds no state, so a single instance can be shared by every binding that uses it.
    /// </summary>
    public class BRTypeSourceConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// targetType, parameter and culture are ignored. Each call builds a new BitmapImage rather
        /// than reusing a cached one, so two items of the same category get separate image objects.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test also rejects null. Any other input, such as a string or a boxed int,
            // goes to the else branch instead of the switch.
            if (value != null && value is BackupRestoreItem)
            {
                // The unboxing cast cannot fail here because the type test above has already
                // passed.
                switch ((BackupRestoreItem)value)
                {
                    // Most cases use the DataType/Large folder, and the file name usually matches
                    // the enum member. Picture→Photo.png, Message_Sms→Message.png and
                    // Wifi_AP_Setting→Network.png are exceptions.
                    case BackupRestoreItem.Phonebook:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Bookmark:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Bookmark.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Calendar:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Calendar.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Memo:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Memo.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Message_Sms:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Message.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Bookmark_SBrowser:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Music:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Music.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Picture:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Photo.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Video:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video.png", UriKind.RelativeOrAbsolute));
                    // This icon, like the Device_Navi_Set one further down, comes from the
                    // Images/Device/Backup folder rather than DataType/Large.
                    case BackupRestoreItem.Environment_Setting:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_etc_icon.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Account_Email_Setting:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/EmailSetting.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Wifi_AP_Setting:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Network.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.CallLog:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/CallLog.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Apps:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Apps.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Task:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Task.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.PenMemo:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/PenMemo.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.SNote:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SNote.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.MiniDiary:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/MiniDiary.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.SPlanner:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SPlanner.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.SMemo:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SMemo.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.Device_Navi_Set:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_navi_set_icon.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.TMemo:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/TMemo.png", UriKind.RelativeOrAbsolute));
                    // This case reuses the same SMemo.png as the SMemo case, so the two categories
                    // look identical in the popup.
                    case BackupRestoreItem.SMemo_Book:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SMemo.png", UriKind.RelativeOrAbsolute));
                    case BackupRestoreItem.eBook:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/eBook.png", UriKind.RelativeOrAbsolute));
                    // This explicit case returns the same EtcSetting.png as the default branch.
                    // Removing it would not change the output.
                    case BackupRestoreItem.AutomatableSetting:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/EtcSetting.png", UriKind.RelativeOrAbsolute));
                    // Reached by enum members that have no case above, and by numeric values with
                    // no named member. For example, (BackupRestoreItem)999 passes the type test,
                    // matches no case, and gets EtcSetting.png.
                    default:
                        return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/EtcSetting.png", UriKind.RelativeOrAbsolute));
                }
            }
            else
            {
                // Null or wrongly typed input still produces an image instead of null, so the
                // bound image control is never left empty by this converter.
                return new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook.png", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Mapping an image back to a category is not defined. Bindings that use this converter
        /// must not push target changes back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
