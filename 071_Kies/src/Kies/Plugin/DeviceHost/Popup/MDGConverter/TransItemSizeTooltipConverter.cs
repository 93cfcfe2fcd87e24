/*
 * Builds a tooltip for one content type in a collection of transfer items: the localized name of
 * that type followed by the matching item's size in byte units. The converter parameter names the
 * type, and GetContentType turns it into a BackupRestoreContent value. GetTypeofToolTip picks the
 * label, and ItemsSize scales the first matching item's ItemSize by 1024 per unit step.
 */
using Kies.Interface.Device;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
namespace Kies.Plugin.DeviceHost.Popup.MDGConverter
{
    public class TransItemSizeTooltipConverter:IValueConverter
    {
        /// <summary>
        /// Suffixes in increasing steps of 1024; the last one absorbs every larger value.
        /// </summary>
        private static readonly String[] EXT = { "Byte", "KB", "MB", "GB", "T" };
        /// <summary>
        /// Case-sensitive whole-name lookup; "Music" maps to CONTENT_RINGTONE and "PodCast" to
        /// CONTENT_PODCAST, while null, empty or unknown names return the 0xFFFF fallback.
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
        /// <summary>
        /// Maps a content type to its localized label, and any type without a case here gives an
        /// empty string. DEVICEMDM_PBOOK and SEAMLESS_PHONEBOOK share the phonebook label.
        /// </summary>
        private string GetTypeofToolTip(BackupRestoreContent type)
        {
            string retVal = string.Empty;
            switch (type)
            {
                case BackupRestoreContent.CONTENT_BOOKMARK:
                    retVal = Locale.Resources.Res.MNU_ItemBookmark;
                    break;

                case BackupRestoreContent.DEVICEMDM_PBOOK:
                    retVal = Locale.Resources.Res.MSG_Phonebook;
                    break;

                case BackupRestoreContent.DEVICEMDM_SCHEDULE:
                    retVal = Locale.Resources.Res.MNU_Calendar;
                    break;

                case BackupRestoreContent.DEVICEMDM_NOTE:
                    retVal = Locale.Resources.Res.MNU_Memo;
                    break;

                case BackupRestoreContent.SEAMLESS_PHONEBOOK:
                    retVal = Locale.Resources.Res.MSG_Phonebook;
                    break;

                case BackupRestoreContent.CONTENT_MESSAGES:
                    retVal = Locale.Resources.Res.MSG_Message;
                    break;

                case BackupRestoreContent.CONTENT_RINGTONE:
                    retVal = Locale.Resources.Res.MNU_Music;
                    break;

                case BackupRestoreContent.CONTENT_IMAGES:
                    retVal = Locale.Resources.Res.MNU_Photo;
                    break;

                case BackupRestoreContent.CONTENT_VIDEO:
                    retVal = Locale.Resources.Res.MNU_Video;
                    break;

                case BackupRestoreContent.CONTENT_SOUND:
                    retVal = Locale.Resources.Res.MSG_OtherContentFiles;
                    break;
                case BackupRestoreContent.CONTENT_PODCAST:
                    retVal = Locale.Resources.Res.MNU_PodcastMainTitle;
                    break;
                default:
                    retVal = string.Empty;
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Worked example: 5,242,880 bytes is divided by 1024 twice to 5 and returns "5MB"; 1,500
        /// becomes 1.46484375 and is rounded to "1.46KB".
        /// </summary>
        private string ItemsSize(long value)
        {
            try
            {
                double len = System.Convert.ToDouble(value);
                foreach (String ext in EXT)
                {
                    // Stopping at the last suffix guarantees a return inside the loop for any
                    // input, including negative sizes, which are below 1024 and come back as a
                    // negative Byte count.
                    if (len < 1024 || EXT[EXT.Length - 1].Equals(ext))
                    {
                        // The rounded double is concatenated in its current-culture string form,
                        // so 1.46 may show with a comma in some cultures.
                        return System.Math.Round(len, 2) + ext;
                    }
                    else
                    {
                        len /= 1024;
                    }
                }
            }
            catch (Exception)
            {
                return String.Empty;
            }

            String result = String.Format("0{0}", EXT[0]);
            if (result.Equals("0Byte"))
                return String.Empty;
            return result;
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string paramString = parameter as string;
            BackupRestoreContent type = GetContentType(paramString);
            // The label is computed before the scan, but it is returned only when a matching item
            // exists.
            string returnValue = GetTypeofToolTip(type);

            // A non-collection value, an empty collection, or no item of the requested type
            // returns null rather than the bare label.
            if (value != null && value is ObservableCollection<TransferItem>)
            {
                foreach (TransferItem item in (ObservableCollection<TransferItem>)value)
                {
                    // Only the first item of the type is used; for example, "Video" with a
                    // CONTENT_VIDEO item whose ItemSize is 2048 returns the video label, a space,
                    // and "2KB".
                    if (type == item.ContentType )
                    {
                        returnValue+=" ";
                        returnValue+=ItemsSize(item.ItemSize);
                        return returnValue;
                    }
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
