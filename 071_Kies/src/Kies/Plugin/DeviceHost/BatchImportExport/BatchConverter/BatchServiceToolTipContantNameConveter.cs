/*
 * Builds the tooltip text for one batch service row after a backup or restore. The inputs are the
 * service type, its save-fail reason and the BatchService itself, and the converter parameter
 * names the operation as "Backup" or "Restore". The checks run in a fixed order: no data, user
 * cancel, a call during the process, partial success, failure, and then the plain service name.
 * The first matching case wins. Each message formats the label from
 * BatchServiceContantNameConveter2, with the host's DeviceHostVM passed as the second value so SD
 * and calendar variants apply. When the inputs are incomplete, it falls back to the plain name
 * without the view model.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Globalization;
using Kies.Locale.Resources;
using System.Windows;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
   // The service's own state (BatchService.State), not the item list's BatchImportExport.BatchServiceState.
   using BatchServiceState = Kies.Plugin.DeviceHost.BatchServiceState;

   public class BatchServiceToolTipContantNameConveter : IMultiValueConverter
   {
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
         string target = parameter as string;
         // The detailed path needs at least three values of the expected types, and the
         // BatchService's DeviceHost must be a DeviceHost with a non-null DeviceHostVM. The
         // parameter must also be a string. If any of these fail, control goes to the fallback at
         // the end.
         if (values != null && values.Length > 2 && values[0] is BatchServiceType && values[1] is BatchServiceSaveFailReason && values[2] is BatchService
            && ((BatchService)values[2]).DeviceHost != null && ((BatchService)values[2]).DeviceHost is DeviceHost && ((DeviceHost)((BatchService)values[2]).DeviceHost).DeviceHostVM != null
            && target != null)
         {
            // This view model is passed as the second value to every label lookup below.
            DeviceHostVM VM = ((DeviceHost)((BatchService)values[2]).DeviceHost).DeviceHostVM;
            #region EmptyData
            // A target other than "Backup" or "Restore" skips this block and falls through to the
            // later checks.
            if ((BatchServiceSaveFailReason)values[1] == BatchServiceSaveFailReason.NoDataToSave)
            {
               if (target == "Backup")
               {
                  #region MmsSupport
                  BatchServiceType type = (BatchServiceType)values[0];
                  // IsSupportMMS is read through the type, not through VM. When it is false, a
                  // Message row with no data shows only its label, not the MSG_EmptyData1 wording.
                  // Every other type still gets the empty-data wording. Comparing the upper-cased
                  // enum names amounts to type == Message.
                  if (DeviceHostVM.IsSupportMMS != null && !(bool)DeviceHostVM.IsSupportMMS)
                  {
                     if (type.ToString().ToUpperInvariant() != BatchServiceType.Message.ToString().ToUpperInvariant())
                     {
                        return string.Format(Res.MSG_EmptyData1, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                     }
                     else
                     {
                        return BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture);
                     }
                  }
                  #endregion
                  else
                  {
                     return string.Format(Res.MSG_EmptyData1, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                  }
               }
               else if (target == "Restore")
               {
                  // Restore with no data shows just the label.
                  return BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture);
               }
            }
            #endregion

            #region Cancel
            // Cancel and call-interruption texts depend on the target; any other target falls
            // through to the state checks.
            if ((BatchServiceSaveFailReason)values[1] == BatchServiceSaveFailReason.UserCancel)
            {
               if (target == "Backup")
               {
                  return string.Format(Res.MSG_BackupFailCancel, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (target == "Restore")
               {
                  return string.Format(Res.MSG_RestoreFailCancel, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
            }
            #endregion

            #region CallingWhileProcess
            if ((BatchServiceSaveFailReason)values[1] == BatchServiceSaveFailReason.CallingWhileProcess)
            {
               if (target == "Backup")
               {
                  return string.Format(Res.MSG_BackupFailCallAll, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (target == "Restore")
               {
                  return string.Format(Res.MSG_RestoreFailCallPartial, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
            }
            #endregion

            #region PartialSuccess
            // Partial-success and fail checks look at BatchService.State, using the aliased enum,
            // not at the fail reason. A reason that did not match above can still end here.
            if (((BatchService)values[2]).State == BatchServiceState.PartialSuccess)
            {
               // A max-count partial success shows MSG_RestoreFailMaximum whatever the target is.
               if ((BatchServiceSaveFailReason)values[1] == BatchServiceSaveFailReason.PartialSuccessMaxcount)
               {
                  return string.Format(Res.MSG_RestoreFailMaximum, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (target == "Backup")
               {
                  // The message is chosen by BatchService.Type, while the label comes from
                  // values[0]. Application and the media and sync types get their own texts, and
                  // all other types get MNU_PartialTransmit.
                  switch (((BatchService)values[2]).Type)
                  {
                     case BatchServiceType.Application:
                        return string.Format(Res.MSG_BackupFailApplication, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                     case BatchServiceType.Music:
                     case BatchServiceType.Video:
                     case BatchServiceType.Photo:
                     case BatchServiceType.PhotoSync:
                     case BatchServiceType.VideoSync:
                     case BatchServiceType.MusicSync:
                     case BatchServiceType.PodCastSync:
                        return string.Format(Res.MSG_BackupFailMultimedia, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                     default:
                        return string.Format(Res.MNU_PartialTransmit, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                  }
               }
               else if (target == "Restore")
               {
                  switch (((BatchService)values[2]).Type)
                  {
                     case BatchServiceType.Application:
                        return string.Format(Res.MSG_RestoreFailApplication, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                     case BatchServiceType.Music:
                     case BatchServiceType.Video:
                     case BatchServiceType.Photo:
                     case BatchServiceType.PhotoSync:
                     case BatchServiceType.VideoSync:
                     case BatchServiceType.MusicSync:
                     case BatchServiceType.PodCastSync:
                        return string.Format(Res.MSG_RestoreFailMultimedia, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                     case BatchServiceType.Calendar:
                     case BatchServiceType.SPlanner:
                     case BatchServiceType.CalendarSync:
                     case BatchServiceType.Message_Import:
                     default:
                        return string.Format(Res.MNU_PartialTransmit, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                  }
               }
            }
            #endregion

            #region Failed
            // Failure flags are tested in order and the first true one picks the message. The
            // order is: no app, app memory full, OBEX timeout, device memory full (flag or
            // reason), OBEX error, local memory full, then the computer load, save and unknown
            // errors. If none of these match, the generic backup or restore failure is used.
            if (((BatchService)values[2]).State == BatchServiceState.Fail)
            {
               if (((BatchService)values[2])._isNoApp)
               {
                  return string.Format(Res.MSG_RestoreNoApp, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (((BatchService)values[2]).isMemoryFullBackupApp)
               {
                  return string.Format(Res.MSG_NotEnoughPhoneMemory, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (((BatchService)values[2]).CheckIsObexTimeOut)
               {
                  return string.Format(Res.MSG_DeviceNoResponse, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (((BatchService)values[2])._isDeviceMemoryFull || (BatchServiceSaveFailReason)values[1] == BatchServiceSaveFailReason.DeviceMemoryFull)
               {
                  // For the memory-full and OBEX cases, a target other than "Backup" or "Restore"
                  // gets no message here and ends at the plain name below.
                  if (target == "Backup")
                  {
                     return string.Format(Res.MSG_NotEnoughPhoneMemory, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                  }
                  else if (target == "Restore")
                  {
                     return string.Format(Res.MSG_NotEnoughPhoneMemory1, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                  }
               }
               else if (((BatchService)values[2])._isErrorObex)
               {
                  if (target == "Backup")
                  {
                     return string.Format(Res.MSG_BackupFailObexRsp, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                  }
                  else if (target == "Restore")
                  {
                     return string.Format(Res.MSG_RestoreFailObexRsp, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
                  }
               }
               else if ((BatchServiceSaveFailReason)values[1] == BatchServiceSaveFailReason.LocalMemoryFull)
               {
                  return string.Format(Res.MSG_DiscFailMasDiskFew, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (((BatchService)values[2])._isComputerErrorLoad)
               {
                  return string.Format(Res.MSG_RestoreFailFileLoad, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (((BatchService)values[2])._isComputerErrorSave)
               {
                  return string.Format(Res.MSG_BackupFailFileSave, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (((BatchService)values[2])._isComputerErrorUnknown)
               {
                  return string.Format(Res.error_undefined, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (target == "Backup")
               {
                  return string.Format(Res.MSG_MsgBackupFail, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
               else if (target == "Restore")
               {
                  return string.Format(Res.MSG_TooltipRestoreFail, BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture));
               }
            }
            #endregion
            // This is reached for any state or reason with no matching case, for example Done or
            // Ready. It shows the label with view-model variants applied.
            return BatchServiceContantNameConveter2.Convert(new object[] { values[0], VM }, null, null, culture);
         }

         // Fallback when the detailed inputs are missing. The first value goes through the
         // single-value converter, so no SD or calendar variants apply. With an empty array, the
         // result is an empty string.
         if (values.Length > 0)
         {
            return BatchServiceContantNameConveter.Convert(values[0], null, null, culture);
         }

         return string.Empty;
      }

      public Object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }

      /// <summary>
      /// One converter instance of each kind per tooltip converter, reused for every call. The
      /// calls above such as BatchServiceContantNameConveter2.Convert go through these fields,
      /// because Convert is an instance method.
      /// </summary>
      BatchServiceContantNameConveter BatchServiceContantNameConveter = new BatchServiceContantNameConveter();

      BatchServiceContantNameConveter2 BatchServiceContantNameConveter2 = new BatchServiceContantNameConveter2();
   }
}
