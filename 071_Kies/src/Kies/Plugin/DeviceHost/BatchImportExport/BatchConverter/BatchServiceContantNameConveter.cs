/*
 * WPF converters that turn a BatchServiceType into a localized label.
 * BatchServiceContantNameConveter2 does the mapping for every other converter. It reads an
 * optional DeviceHostVM as the second bound value, which selects the external-SD label variants
 * and the calendar name for SPlanner. The single-value converter passes only the type, so it
 * always gets the plain labels. The transfer-description converter puts the label into the
 * transferred-data message.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Globalization;
using Kies.Locale.Resources;
using System.Windows;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
   public class BatchServiceContantNameConveter : IValueConverter
   {
      /// <summary>
      /// Wraps the value in a one-element array, so no DeviceHostVM reaches the mapping.
      /// Application, Video, Music, Photo and Others therefore get their plain labels, and SPlanner
      /// stays MNU_SPlanner.
      /// </summary>
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         BatchServiceContantNameConveter2 Conveter = new BatchServiceContantNameConveter2();
         return Conveter.Convert(new object[] { value }, targetType, parameter, culture);
      }

      /// <summary>
      /// Maps true to NotReady and false to Ready. Any value that is not a bool makes the unboxing
      /// cast throw.
      /// </summary>
      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return (bool)value ? BatchServiceState.NotReady : BatchServiceState.Ready;
      }
   }

   public class BatchServiceTransferContantDescriptionConveter : IMultiValueConverter
   {
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
         // A first value that is not a BatchServiceType yields the boolean false, not a string.
         if (!(values[0] is BatchServiceType))
         {
            return false;
         }

         string sValue = string.Empty;

         // WIFI gets its own wording here, different from the MNU_WiFiSettings label the name
         // converter would give.
         if ((BatchServiceType)values[0] == BatchServiceType.WIFI)
         {
            sValue = Res.MNU_WiFiSettingData;
         }
         else
         {
            // The whole values array is passed on, so a DeviceHostVM in the second slot still
            // selects the SD variants and the calendar name.
            sValue = new BatchServiceContantNameConveter2().Convert(values, targetType, parameter, culture) as string;
         }

         return string.Format(Res.MSG_SelectedDeviceTransferred, sValue);
      }

      public Object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }
   }

   public class BatchServiceContantNameConveter2 : IMultiValueConverter
   {
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
       {
         // A null, empty or non-type first value returns false, so bindings on this converter must
         // tolerate a bool result.
         if (values == null || !values.Any())
            return false;
         if (!(values[0] is BatchServiceType))
         {
            return false;
         }
         
         string sValue = "";

         BatchServiceType type = (BatchServiceType)values[0];

         // This flag is always true, so Network always maps to MNU_NetworkSettingAndBookMark.
         bool IsDeviceFormKies = true;

         bool IsVisibilityExternalSD = false;
         // The external-SD variants apply only with exactly two values and a DeviceHostVM whose
         // IsVisibilityExternalMemory is Visible. The cast is direct, so the second value must be
         // a DeviceHostVM or null. For example, {Music, vm} with visible external memory gives
         // MNU_Music1, while {Music} alone gives MNU_Music.
         if (values.Length == 2)
         {
            DeviceHostVM DeviceHostVM = (DeviceHostVM)values[1];
            if (DeviceHostVM != null && DeviceHostVM.IsVisibilityExternalMemory == Visibility.Visible)
            {
               IsVisibilityExternalSD = true;
            }
         }
         DeviceHostVM DeviceHostVM2;
         switch (type)
         {
            case BatchServiceType.Application:
               sValue = IsVisibilityExternalSD ? Res.MNU_ItemApplication2 : Res.MNU_ItemApplication;
               break;
            case BatchServiceType.Video:
               sValue = IsVisibilityExternalSD ? Res.MNU_Video2 : Res.MNU_Video;
               break;
            case BatchServiceType.Music:
               sValue = IsVisibilityExternalSD ? Res.MNU_Music1 : Res.MNU_Music;
               break;
            case BatchServiceType.Photo:
               sValue = IsVisibilityExternalSD ? Res.MNU_Photo1 : Res.MNU_Photo;
               break;
            case BatchServiceType.BookMark:
               sValue = Res.MNU_ItemBookmark;
               break;
            case BatchServiceType.AsyncBookmark:
               sValue = Res.MNU_ItemBookmark;
               break;
            case BatchServiceType.Alarm:
               sValue = Res.MNU_Alarm;
               break;
            case BatchServiceType.AsyncRingtone:
               sValue = Res.MNU_Ringtones;
               break;
            case BatchServiceType.BnRCallLog:
               sValue = Res.MNU_CallLog;
               break;
            case BatchServiceType.BnRMessage:
               sValue = Res.MNU_Message;
               break;
            case BatchServiceType.Calendar:
               sValue = Res.MNU_Calendar;
               break;
            case BatchServiceType.PenMemo:
               sValue = Res.MNU_PENMEMO;
               break;
            case BatchServiceType.VoiceMemo:
               sValue = Res.MNU_VoiceMemo;
               break;
            case BatchServiceType.Memo:
               sValue = Res.MNU_Memo;
               break;
            case BatchServiceType.Calllog:
               sValue = Res.MNU_CallLog;
               break;
            case BatchServiceType.Message:
               sValue = Res.MNU_Message;
               break;
            case BatchServiceType.Contacts:
               sValue = Res.MSG_Phonebook;
               break;
            case BatchServiceType.MiniDiary:
               sValue = Res.MNU_MINIDIARY;
               break;
            case BatchServiceType.Task:
               sValue = Res.MNU_Task;
               break;
            case BatchServiceType.EBook:
               sValue = Res.MNU_EBOOK;
               break;
            case BatchServiceType.EMail:
               sValue = Res.MNU_EMailInfo;
               break;
            case BatchServiceType.Navigation:
               sValue = Res.MNU_Navigation;
               break;
            case BatchServiceType.Others:
               sValue = IsVisibilityExternalSD ? Res.MNU_OtherContentFiles : Res.MSG_OtherContentFiles;
               break;
            case BatchServiceType.Wallpaper:
               sValue = Res.MNU_HomeScreen;
               break;
            case BatchServiceType.Network:
               sValue = IsDeviceFormKies == true ? Res.MNU_NetworkSettingAndBookMark : Res.MNU_RadioAndBookmark;
               break;
            case BatchServiceType.SPlanner:
               sValue = Res.MNU_SPlanner;
               // This check uses Length > 1 rather than == 2, so it also runs with three or more
               // values. In that case the SD flag stays false, but _displayCalendarName can still
               // switch the label to MNU_Calendar.
               if (values.Length > 1)
               {
                  DeviceHostVM2 = (DeviceHostVM)values[1];
                  
                  if (DeviceHostVM2 != null && DeviceHostVM2._displayCalendarName)
                  {
                     sValue = Res.MNU_Calendar;
                  }
               }
               
               break;
            case BatchServiceType.Configuration:
               sValue = Res.MNU_EtcConfiguration;
               break;
            case BatchServiceType.WIFI:
               sValue = Res.MNU_WiFiSettings;
               break;
            case BatchServiceType.SHealth:
               sValue = Res.MNU_SHealth;
               break;
            case BatchServiceType.SNote:
               sValue = Res.MNU_SNote;
               break;
            case BatchServiceType.TMemo2:
               sValue = Res.MNU_Memo;
               break;
            case BatchServiceType.SMemo2:
               sValue = Res.MNU_SMemo;
               break;
            case BatchServiceType.SNote3:
               sValue = Res.MNU_SNote;
               break;
            case BatchServiceType.StoryAlbum:
               sValue = Res.MNU_StoryAlbum;
               break;
            case BatchServiceType.SMemo:
               sValue = Res.MNU_SMemo;
               break;
            case BatchServiceType.LockScreen:
               sValue = Res.MNU_LockScreen;
               break;
            case BatchServiceType.LocationServiceVzw:
               sValue = Res.MNU_LocationService;
               break;
            case BatchServiceType.Radio:
                sValue = Res.MNU_Radio;
                break;
            case BatchServiceType.NMemo:
                sValue = Res.MNU_NMemo;
                break;

            default:
               // Any type without a case shows its enum name untranslated. Several types share a
               // label, for example BookMark and AsyncBookmark, or Calllog and BnRCallLog.
               sValue = type.ToString();
               break;
         }

         return sValue;
      }

      public Object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }
   }
}
