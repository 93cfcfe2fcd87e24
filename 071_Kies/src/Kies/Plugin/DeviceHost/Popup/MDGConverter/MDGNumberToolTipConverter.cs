/*
 * Builds tooltip text for one converted content entry from three bound values: a conversion
 * status, a content type, and a size or count. The content type may come as either a
 * BackupRestoreContent or a CONTENTTYPE value, and it picks a localized label and whether the
 * entry is media. A size suffix is appended only when the status is Success. ItemsSize formats
 * that suffix as a byte size with units for media, or through the MSG_Unit_Multi resource
 * otherwise.
 */
using Kies.Interface.Device;
using Kies.Plugin.MDGLib.CommonForMDG;
using System;
using System.Windows.Data;
namespace Kies.Plugin.DeviceHost.Popup.MDGConverter
{
    public class MDGNumberToolTipConverter : IMultiValueConverter
    {
        /// <summary>
        /// Unit suffixes from smallest to largest; ItemsSize divides by 1024 per step and stops at
        /// the last one however large the value.
        /// </summary>
        private static readonly String[] EXT = { "Byte", "KB", "MB", "GB", "T" };

        /// <summary>
        /// Returns an empty string when values does not hold exactly three entries, when the first
        /// is not an MDGConversionStatus, or when the second is neither content-type enum. An
        /// unmapped content type gives an empty label but still receives a size suffix on success.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool success = false;
            string strItemSingle = string.Empty;
            bool bMulti = false;

            if (values != null && values.Length == 3)
            {
                // Statuses other than Success still produce the label, just without the size part.
                if (values[0] != null && values[0] is AppleMDG.MDGConversionStatus)
                {
                    if (((AppleMDG.MDGConversionStatus)values[0]) == AppleMDG.MDGConversionStatus.Success)
                    {
                        success = true;
                    }
                }
                else
                {
                    return strItemSingle; 
                }
                // bMulti marks the media kinds (music, photo, video, other files and the podcast
                // variants), whose third value is formatted as a byte size; for the other kinds it
                // is formatted through MSG_Unit_Multi.
                if (values[1] != null && values[1] is Kies.Interface.Device.BackupRestoreContent )
                {
                    BackupRestoreContent type = (BackupRestoreContent)values[1];
                    switch (type)
                    {
                        case BackupRestoreContent.CONTENT_BOOKMARK:
                            strItemSingle = Locale.Resources.Res.MNU_ItemBookmark;
                            break;

                        case BackupRestoreContent.DEVICEMDM_PBOOK:
                            strItemSingle = Locale.Resources.Res.MSG_Phonebook;
                            break;

                        case BackupRestoreContent.DEVICEMDM_SCHEDULE:
                            strItemSingle = Locale.Resources.Res.MNU_Calendar;
                            break;

                        case BackupRestoreContent.DEVICEMDM_NOTE:
                            strItemSingle = Locale.Resources.Res.MNU_Memo;
                            break;

                        // SEAMLESS_PHONEBOOK shares the phonebook label with DEVICEMDM_PBOOK.
                        case BackupRestoreContent.SEAMLESS_PHONEBOOK:
                            strItemSingle = Locale.Resources.Res.MSG_Phonebook;
                            break;

                        case BackupRestoreContent.CONTENT_MESSAGES:
                            strItemSingle = Locale.Resources.Res.MSG_Message;
                            break;

                        case BackupRestoreContent.CONTENT_RINGTONE:
                            strItemSingle = Locale.Resources.Res.MNU_Music;
                            bMulti = true;
                            break;

                        case BackupRestoreContent.CONTENT_IMAGES:
                            strItemSingle = Locale.Resources.Res.MNU_Photo;
                            bMulti = true;
                            break;

                        case BackupRestoreContent.CONTENT_VIDEO:
                            strItemSingle = Locale.Resources.Res.MNU_Video;
                            bMulti = true;
                            break;

                        case BackupRestoreContent.CONTENT_SOUND:
                            strItemSingle = Locale.Resources.Res.MSG_OtherContentFiles;
                            bMulti = true;
                            break;
                        default:
                            strItemSingle = "";
                            break;
                    }
                }
                else if (values[1] != null && values[1] is MDGLib.CommonForMDG.CONTENTTYPE)
                {
                    MDGLib.CommonForMDG.CONTENTTYPE type = (MDGLib.CommonForMDG.CONTENTTYPE)values[1];
                    switch (type)
                    {
                        case CONTENTTYPE.PHONEBOOK:
                            strItemSingle = Locale.Resources.Res.MSG_Phonebook;
                            break;
                        case CONTENTTYPE.SCHEDULE:
                            strItemSingle =Locale.Resources.Res.MNU_Calendar;
                            break;
                        case CONTENTTYPE.MEMO:
                            strItemSingle = Locale.Resources.Res.MNU_Memo;
                            break;
                        case CONTENTTYPE.MESSAGE:
                            strItemSingle = Locale.Resources.Res.MSG_Message;
                            break;
                        case CONTENTTYPE.MUSIC:
                            strItemSingle = Locale.Resources.Res.MNU_Music;
                            bMulti = true;
                            break;
                        case CONTENTTYPE.IMAGE:
                            strItemSingle = Locale.Resources.Res.MNU_Photo;
                            bMulti = true;
                            break;
                        case CONTENTTYPE.VIDEO:
                            strItemSingle = Locale.Resources.Res.MNU_Video;
                            bMulti = true;
                            break;
                        case CONTENTTYPE.SOUND:
                            strItemSingle = Locale.Resources.Res.MSG_OtherContentFiles;
                            bMulti = true;
                            break;
                        case CONTENTTYPE.PODCAST_AUDIO:
                            strItemSingle = Locale.Resources.Res.MNU_Music;
                            bMulti = true;
                            break;
                        case CONTENTTYPE.PODCAST_IMAGE:
                            strItemSingle = Locale.Resources.Res.MNU_Photo;
                            bMulti = true;
                            break;
                        case CONTENTTYPE.PODCAST_VIDEO:
                            strItemSingle = Locale.Resources.Res.MNU_Video;
                            bMulti = true;
                            break;
                        default:
                            strItemSingle = "";
                            break;
                    }

                }
                else
                { return strItemSingle; }

                if (success)
                {
                    // The third value must be a boxed long; an int or other numeric type is not
                    // matched here, so the label is returned without a size.
                    if (values[2] != null
                        && values[2] is long)
                    { 
                        strItemSingle+=" "+ ItemsSize((long)values[2],bMulti); 
                    }
                }

                return strItemSingle;
            }

            return strItemSingle;
        }
        /// <summary>
        /// Example with media: 1536 is not below 1024, so it becomes 1.5 and, being under 1024 at
        /// the KB step, returns "1.5KB"; 500 returns "500Byte". Non-media values are formatted with
        /// MSG_Unit_Multi, and a negative value gives an empty string.
        /// </summary>
        private string ItemsSize(long value, bool IsMultiMedia )
        {
            if (IsMultiMedia){
            try
            {
                double len = System.Convert.ToDouble(value);
                foreach (String ext in EXT)
                {
                    // The second test makes the last unit a catch-all, so the loop always returns
                    // by then; values of 1024 T and above stay in T.
                    if (len < 1024 || EXT[EXT.Length - 1].Equals(ext))
                    {
                        // Rounds to two decimals, then concatenates the double's default string
                        // form, so the decimal separator follows the current culture.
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
            else {
                if (value < 0) return string.Empty;
                return string.Format(Locale.Resources.Res.MSG_Unit_Multi, value);
            
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
