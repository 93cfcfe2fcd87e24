/*
 * Picks the large data-type icon shown for one backup or restore category from two bound values:
 * the category and its backup state. A WPF MultiBinding calls Convert, which switches on the
 * category to choose a pair of image resources. The state then picks one of the pair: the file
 * whose name ends in _d when the state is Excluded, and the plain file for every other state. Each
 * call builds a new BitmapImage from a pack URI into a resource assembly, and nothing is cached or
 * shared between calls. Conversion runs in one direction only.
 */
using Kies.Interface.Device;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.DeviceHost.Popup.Converter
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of bindings, and the result depends
    /// only on the two values passed in.
    /// </summary>
    public class BRMultiTypeSourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects values[0] to be a BackupRestoreItem and values[1] a BackupState, so the child
        /// bindings of the MultiBinding must be declared in that order. With fewer than two entries
        /// this throws IndexOutOfRangeException. An entry of another type, a null, or
        /// DependencyProperty.UnsetValue while a binding is still unresolved makes the unboxing
        /// casts below throw instead of returning a fallback. targetType, parameter and culture are
        /// ignored.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Every branch of the switch assigns this, including default, so the compiler accepts
            // the later return without an initial value and the result is never null.
            ImageSource iconType;
            BackupRestoreItem content = (BackupRestoreItem)values[0];
            // Only BackupState.Excluded changes the outcome; every other state value gets the
            // plain icon of the pair.
            BackupState state = (BackupState)values[1]; 
            // Each case pairs one category with two resource paths. To support a new category, add
            // a case with both its _d path and its plain path; without one, the category drops to
            // the default Etc icons.
            switch (content)
            {
                case BackupRestoreItem.BOOKMARK:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Bookmark_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Bookmark.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.CONTACT:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook.png", UriKind.RelativeOrAbsolute));
                    break;
                // SCHEDULE uses the Calendar images, while the separate SCHEDULER case further
                // down uses the SPlanner ones.
                case BackupRestoreItem.SCHEDULE:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Calendar_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Calendar.png", UriKind.RelativeOrAbsolute));
                    break;
                // Memo_d.png is also the excluded image for WIDGET below, so replacing that file
                // changes both categories.
                case BackupRestoreItem.MEMO:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Memo_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Memo.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.MESSAGE:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Message_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Message.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.AL_CALL:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Bookmark_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.AUDIO:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Music_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Music.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.IMAGE:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Photo_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Photo.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.VIDEO:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video.png", UriKind.RelativeOrAbsolute));
                    break;
                // The two images for this case live in different folders: the excluded one under
                // DataType/Large and the plain one under Backup. Moving either folder affects only
                // one of the two states.
                case BackupRestoreItem.OTHER:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/EtcSetting_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_etc_icon.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.EMAIL:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/EmailSetting_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/EmailSetting.png", UriKind.RelativeOrAbsolute));
                    break;
                // Network_d.png is also the excluded image for NAVIGATION below, so editing that
                // file affects both categories.
                case BackupRestoreItem.NETWORKBOOKMARK:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Network_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Network.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.CALLLOG:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/CallLog_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/CallLog.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.APPLICATION:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Apps_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Apps.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.TASK:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Task_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Task.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.PENMEMO:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/PenMemo_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/PenMemo.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.SMEMO:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SNote_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SNote.png", UriKind.RelativeOrAbsolute));
                    break;
                // AIRBUTTONSMEMO and SMEMO2 share one case and always show identical icons,
                // although BRTypeToolTipConverter gives them different labels.
                case BackupRestoreItem.AIRBUTTONSMEMO:
                case BackupRestoreItem.SMEMO2:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SMemo_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SMemo.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.EBOOK:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/eBook_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/eBook.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.MINIDIARY:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/MiniDiary_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/MiniDiary.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.SCHEDULER:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SPlanner_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SPlanner.png", UriKind.RelativeOrAbsolute));
                    break;
                // As in the OTHER case, the plain icon here comes from the Backup folder rather
                // than DataType/Large.
                case BackupRestoreItem.NAVIGATION:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Network_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_navi_set_icon.png", UriKind.RelativeOrAbsolute));
                    break;
                case BackupRestoreItem.WIDGET:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Memo_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/TMemo.png", UriKind.RelativeOrAbsolute));
                    break;
                // Reached by any category without its own case, for example SOUND_SETTING_OPT,
                // which has a tooltip in BRTypeToolTipConverter but no icon case here. Any integer
                // cast to the enum that matches no declared member also lands here.
                default:
                    if (state == BackupState.Excluded)
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Etc_d.png", UriKind.RelativeOrAbsolute));
                    else
                        iconType = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Etc.png", UriKind.RelativeOrAbsolute));
                    break;
            }

            // Typed as ImageSource, so WPF can assign it directly to an Image.Source. A new
            // BitmapImage is returned on every call, even for identical inputs.
            return iconType;
        }
        /// <summary>
        /// Bindings that use this converter must be one-way; a TwoWay or OneWayToSource
        /// MultiBinding would call this method and get the exception.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
