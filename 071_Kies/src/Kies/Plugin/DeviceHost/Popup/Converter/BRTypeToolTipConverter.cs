/*
 * Turns a backup or restore category into the localized label used as its tooltip. Convert
 * type-checks the bound value, maps each known category to a string property of Res, and returns
 * an empty string for anything else. ConvertBack is unsupported, so bindings must be one-way.
 */
using Kies.Interface.Device;
using Kies.Locale.Resources;
using System;
using System.Windows.Data;

namespace Kies.Plugin.DeviceHost.Popup.Converter
{
    /// <summary>
    /// Stateless, so a single instance can be shared across bindings.
    /// </summary>
    public class BRTypeToolTipConverter : IValueConverter
    {
        /// <summary>
        /// Unlike the icon converter, this does not throw on bad input: a null, an UnsetValue or
        /// any object that is not a BackupRestoreItem skips the switch. The culture argument is not
        /// used; the text is whatever the Res property returns.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starting empty means any unmatched input yields an empty string rather than null.
            string toolTip = "";
            if (value != null && value is BackupRestoreItem)
            {
                BackupRestoreItem type = (BackupRestoreItem)value;
                switch (type)
                {
                    case BackupRestoreItem.BOOKMARK:
                        toolTip = Res.MNU_ItemBookmark;
                        break;
                    case BackupRestoreItem.CONTACT:
                        toolTip = Res.MSG_Phonebook;
                        break;
                    case BackupRestoreItem.SCHEDULE:
                        toolTip = Res.MNU_Calendar;
                        break;
                    case BackupRestoreItem.MEMO:
                        toolTip = Res.MNU_Memo;
                        break;
                    case BackupRestoreItem.MESSAGE:
                        toolTip = Res.MSG_Message;
                        break;
                    // CONTACT and AL_CALL both read MSG_Phonebook and show the same text; MEMO and
                    // WIDGET likewise share MNU_Memo.
                    case BackupRestoreItem.AL_CALL:
                        toolTip = Res.MSG_Phonebook;
                        break;
                    case BackupRestoreItem.AUDIO:
                        toolTip = Res.MNU_Music;
                        break;
                    case BackupRestoreItem.IMAGE:
                        toolTip = Res.MNU_Photo;
                        break;
                    case BackupRestoreItem.VIDEO:
                        toolTip = Res.MNU_Video;
                        break;
                    case BackupRestoreItem.OTHER:
                        toolTip = Res.MSG_OtherContentFiles;
                        break;
                    case BackupRestoreItem.EMAIL:
                        toolTip = Res.MNU_Email;
                        break;
                    case BackupRestoreItem.NETWORKBOOKMARK:
                        toolTip = Res.MNU_NetworkSettingAndBookMark;
                        break;
                    case BackupRestoreItem.CALLLOG:
                        toolTip = Res.MNU_CallLog;
                        break;
                    case BackupRestoreItem.APPLICATION:
                        toolTip = Res.MSG_Applications;
                        break;
                    case BackupRestoreItem.TASK:
                        toolTip = Res.MNU_Task;
                        break;
                    case BackupRestoreItem.PENMEMO:
                        toolTip = Res.MNU_PENMEMO;
                        break;
                    case BackupRestoreItem.SMEMO:
                        toolTip = Res.MNU_SNote;
                        break;
                    case BackupRestoreItem.AIRBUTTONSMEMO:
                        toolTip = Res.MNU_SMemo;
                        break;
                    case BackupRestoreItem.EBOOK:
                        toolTip = Res.MNU_EBOOK;
                        break;
                    case BackupRestoreItem.MINIDIARY:
                        toolTip = Res.MNU_MINIDIARY;
                        break;
                    case BackupRestoreItem.NAVIGATION:
                        toolTip = Res.MNU_Navigation;
                        break;
                    // This category has no icon case of its own in BRMultiTypeSourceConverter, so
                    // it gets the Etc icons beside this label.
                    case BackupRestoreItem.SOUND_SETTING_OPT:
                        toolTip = Res.MNU_SettingAndRingTone;
                        break;
                    case BackupRestoreItem.SCHEDULER:
                        toolTip = Res.MNU_SPlanner;
                        break;
                    case BackupRestoreItem.WIDGET:
                        toolTip = Res.MNU_Memo;
                        break;
                    case BackupRestoreItem.SMEMO2:
                        // Built at run time as the MNU_SMemo text followed directly by the
                        // character 2, with no space; the suffix itself is not localized.
                        toolTip = Res.MNU_SMemo + "2";
                        break;
                    default:
                        toolTip = "";
                        break;
                }
            }

            return toolTip;

        }
        /// <summary>
        /// Throws, so this converter suits only one-way bindings such as a ToolTip.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
