/*
 * Gives the localized count text for one content type in a collection of transfer items, with the
 * content type named by the converter parameter. GetContentType resolves the name. Convert then
 * scans for the first item of that type and formats its TotalCount with the MSG_Unit_Multi
 * resource string.
 */
using Kies.Interface.Device;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
namespace Kies.Plugin.DeviceHost.Popup.MDGConverter
{
    public class TransItemCountConverter2 : IValueConverter
    {
        /// <summary>
        /// Only whole, case-sensitive names are recognized: Music, Image, Video, Phonebook,
        /// Calendar, Message, Memo and PodCast, with Music mapping to CONTENT_RINGTONE; anything
        /// else, including null, returns the 0xFFFF fallback.
        /// </summary>
        private BackupRestoreContent GetContentType(string parameter)
        {
            BackupRestoreContent type = (BackupRestoreContent)0xFFFF;
            if (String.IsNullOrEmpty(parameter))
            {
                return type;
            }
            string values = parameter.ToString();
            if (values.Length <= 0 && values.Length > 2)
            {
                return type;
            }
            if (values.CompareTo("Music") == 0)
            {
                type = BackupRestoreContent.CONTENT_RINGTONE;
            }
            else if (values.CompareTo("Image") == 0)
            {
                type = BackupRestoreContent.CONTENT_IMAGES;
            }
            else if (values.CompareTo("Video") == 0)
            {
                type = BackupRestoreContent.CONTENT_VIDEO;
            }
            else if (values.CompareTo("Phonebook") == 0)
            {
                type = BackupRestoreContent.DEVICEMDM_PBOOK;
            }
            else if (values.CompareTo("Calendar") == 0)
            {
                type = BackupRestoreContent.DEVICEMDM_SCHEDULE;
            }
            else if (values.CompareTo("Message") == 0)
            {
                type = BackupRestoreContent.CONTENT_MESSAGES;
            }
            else if (values.CompareTo("Memo") == 0)
            {
                type = BackupRestoreContent.DEVICEMDM_NOTE;
            }
            else if (values.CompareTo("PodCast") == 0)
            {
                type = BackupRestoreContent.CONTENT_PODCAST;
            }
            else
            {
                return type;
            }
            return type;
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string paramString = parameter as string;
            BackupRestoreContent type = GetContentType(paramString);

            // A value that is not an ObservableCollection<TransferItem> goes straight to the
            // empty-string result, as does a collection with no item of the requested type.
            if (value != null && value is ObservableCollection<TransferItem>)
            {
                foreach (TransferItem item in (ObservableCollection<TransferItem>)value)
                {
                    // The first match wins, so later items of the same type never affect the text;
                    // for example, parameter "Message" with a CONTENT_MESSAGES item whose
                    // TotalCount is 40 formats 40 into MSG_Unit_Multi.
                    if (type == item.ContentType)
                    {
                        return String.Format(Locale.Resources.Res.MSG_Unit_Multi, item.TotalCount);
                    }
                }
            }
            return String.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
