/*
 * Decides whether a status element for one content type is shown, given a collection of transfer
 * items. The converter parameter carries two parts separated by ';': a content name and a status
 * name. GetContentType reads the first part and GetStatusType the second. Convert finds the first
 * item of that content type and returns Visible only when its Status equals the requested status.
 */
using Kies.Interface.Device;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;

namespace Kies.Plugin.DeviceHost.Popup.MDGConverter
{  
    public class AllStatusVisbilityConverter : IValueConverter
    {
        public BackupRestoreContent GetContentType(string parameter)
        {
            BackupRestoreContent type=(BackupRestoreContent)0xFFFF;
            if (String.IsNullOrEmpty(parameter))
            {
                return type;
            }
            // Only values[0] is read here, so a parameter without ';' still maps its whole text as
            // the content name.
            string[] values = parameter.Split(';');
            if (values.Length <= 0 && values.Length > 2)
            {
                return type;
            }
            if (values[0].CompareTo("Music") == 0)
            {
                type = BackupRestoreContent.CONTENT_RINGTONE;
            }
            else if (values[0].CompareTo("Image") == 0)
            {
                type = BackupRestoreContent.CONTENT_IMAGES;
            }
            else if (values[0].CompareTo("Video") == 0)
            {
                type = BackupRestoreContent.CONTENT_VIDEO;
            }
            else if (values[0].CompareTo("Phonebook") == 0)
            {
                type = BackupRestoreContent.DEVICEMDM_PBOOK;
            }
            else if (values[0].CompareTo("Calendar") == 0)
            {
                type = BackupRestoreContent.DEVICEMDM_SCHEDULE;
            }
            else if (values[0].CompareTo("Message") == 0)
            {
                type = BackupRestoreContent.CONTENT_MESSAGES;
            }
            else if (values[0].CompareTo("Memo") == 0)
            {
                type = BackupRestoreContent.DEVICEMDM_NOTE;
            }
            else if (values[0].CompareTo("PodCast") == 0)
            {
                type = BackupRestoreContent.CONTENT_PODCAST;
            }
            else
            {
                return type;
            }
            return type;
        }
        /// <summary>
        /// Reads the part after ';' as Progress, Success or Fail, matched exactly and
        /// case-sensitively; a null or empty parameter, or any other word, gives Ready. Example:
        /// "Image;Fail" yields Fail.
        /// </summary>
        public AppleMDG.MDGConversionStatus GetStatusType(string parameter)
        {
            AppleMDG.MDGConversionStatus statusType = AppleMDG.MDGConversionStatus.Ready;
            if (String.IsNullOrEmpty(parameter))
            {
                return statusType;
            }
            string[] values = parameter.Split(';');
            if (values.Length <= 0 && values.Length > 2)
            {
                return statusType;
            }
            // values[1] is indexed directly, so the parameter must contain a ';' with a status
            // name after it.
            if (values[1].CompareTo("Progress") == 0)
            {
                statusType = AppleMDG.MDGConversionStatus.Progress;
            }
            else if (values[1].CompareTo("Success") == 0)
            {
                statusType = AppleMDG.MDGConversionStatus.Success;
            }
            else if (values[1].CompareTo("Fail") == 0)
            {
                statusType = AppleMDG.MDGConversionStatus.Fail;
            }
            else
            {
                return statusType;
            }
            return statusType;
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string paramString = parameter as string;
            AppleMDG.TransferItem selecteditem = null;
            BackupRestoreContent type= GetContentType(paramString);
            AppleMDG.MDGConversionStatus statusType= GetStatusType(paramString);

            if (value != null && value is ObservableCollection<TransferItem>)
            {
                foreach (TransferItem item in (ObservableCollection<TransferItem>)value)
                {
                    // Only the first item of the requested type is considered; later items with
                    // the same type are ignored even if one of them has the requested status.
                    if (type == item.ContentType)
                    {
                        selecteditem = item;
                        break;
                    }
                }
                // No item of this type, a non-matching status, or a value that is not the expected
                // collection all collapse the element. Example: "Music;Success" with a
                // CONTENT_RINGTONE item in Progress returns Collapsed.
                if (selecteditem == null)
                {
                    return Visibility.Collapsed;
                }
                if (selecteditem.Status == statusType)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }      
    }
}
