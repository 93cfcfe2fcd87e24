/*
 * Builds the view model's lists of media import/export entries and device-to-device transfer
 * entries from what the connected device supports, and switches busy state on those entries.
 * MakeMultimediaImportExortItemList asks the device helper which services exist and adds photo,
 * music and video entries, plus ringtone, own-image and voice-memo entries in custom connection
 * mode. MakeTransferList empties TransferItemsList and refills it: a batch entry first, then
 * per-type entries only when a target device is selected and both sides report support for that
 * type. SetIsVerificationNeededForMultimediaItem and SetIsProcessing find entries by title, so
 * they depend on the titles used when the entries were created.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using Kies.MVVM;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Sync;
using Kies.Interface.MainUI;
using Kies.Common.DeviceServiceLib.Util;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.Util;
using Kies.Locale.Resources;
using Evvinor.UI.Dialogs;
using Kies.Common.DeviceService;
using Kies.Plugin.DeviceHost.Properties;

namespace Kies.Plugin.DeviceHost
{
    #region DeviceHostVM

    public partial class DeviceHostVM : ViewModelBase, System.IDisposable, IMultimediaSync, IHasChildContextMenu, IShowLoadingAnimation
    {
        /// <summary>
        /// Adds multimedia entries through AddImportExportMultimediaItem, one service check at a
        /// time. The order of the checks below is the order in which the entries are added.
        /// </summary>
        private void MakeMultimediaImportExortItemList()
        {
            // Every later step dereferences these objects, so if any link in the chain is missing
            // the method returns and adds nothing.
            if (this.DeviceHost == null
                || this.DeviceHost.SelectConnectionInfo == null
                || this.DeviceHost.DeviceHelper == null
                || this.DeviceHost.DeviceHelper.Device == null)
            {
                return;
            }

            // The photo entry is the only one in this method that passes the
            // EXPORT_PHOTO_OnlyNotSavedChk setting and its message; every other call passes false
            // and an empty string in those two places.
            if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.MULTIMEDIA))
            {
                AddImportExportMultimediaItem(
                   Res.MNU_Photo, //title
                    Res.MNU_Photo, //uploadTitle
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Photo.png",
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Photo_d.png",
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Photo.png",
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Photo_d.png",
                    SendtoDeviceForPhoto_ClickCommand,
                    SendtoDeviceForFolderPhoto_ClickCommand,
                    UploadtoPCForPhoto_ClickCommand,

                    string.Format(Res.MSG_SelectFileStored, Res.MNU_Photo),
                    "",
                    string.Format(Res.MSG_AllExported, Res.MNU_Photo),
                    "",
                    true,
                    true,
                    true,
                    Settings.Default.EXPORT_PHOTO_OnlyNotSavedChk,
                    string.Format(Res.MSG_NotSaveExport, Res.MNU_Photo)
                 );
            }

            // The music defaults are supported both ways, no help text, and entry created. The
            // branches below can only narrow these values.
            bool isMusicImportSupported = true;
            bool isMusicExportSupported = true;
            string musicImportHelpMsg = string.Empty;
            string musicExportHelpMsg = string.Empty;
            bool isCreate = true;
            // Read before the MUSIC check because the iPod Touch branch uses its PhoneInfoElements
            // count. Parent must be castable to IDevice here.
            PhoneInfoParser phoneInfoPaser = ((IDevice)this.DeviceHost.SelectConnectionInfo.Parent).PhoneInfoHelper;

            // When MUSIC is supported, the entry is always created. Only the iPod Touch path can
            // change the support flags.
            if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.MUSIC))
            {
                // All three conditions must hold. For any other device type, or an empty
                // transferType, music stays fully supported with no help text.
                if (this.DeviceHost.SelectConnectionInfo.Parent.Type == DeviceType.IPODTouch
                     && phoneInfoPaser.PhoneInfoElements.Count > 0
                     && !string.IsNullOrEmpty(this.DeviceHost.SelectConnectionInfo.Parent.MusicInfo.transferType))
                {
                    // PhoneNumber2 is used only when PhoneNumber is null or empty.
                    string strphoneNumber = this.DeviceHost.SelectConnectionInfo.Parent.PhoneNumber;
                    if (string.IsNullOrEmpty(strphoneNumber))
                    {
                        strphoneNumber = this.DeviceHost.SelectConnectionInfo.Parent.PhoneNumber2;
                    }
                    // If both numbers are empty, strphoneNumber stays empty or null and is passed
                    // to CertificateDosirak unchanged.
                    if (!string.IsNullOrEmpty(strphoneNumber))
                    {
                        // Hyphens are removed by splitting and concatenating. For example,
                        // "12-34-56" splits into "12", "34" and "56" and becomes "123456". A
                        // number without hyphens comes back as a single piece and is unchanged.
                        string[] stringNumber = strphoneNumber.Split('-');
                        if (stringNumber != null)
                        {
                            strphoneNumber = string.Empty;
                            for (int index = 0; index < stringNumber.Length; index++)
                            {
                                strphoneNumber += stringNumber[index];
                            }
                        }
                    }
                    // Both comparisons ignore case: transferType must contain "dcf" and the
                    // upper-cased Operator must contain "KT".
                    if (this.DeviceHost.SelectConnectionInfo.Parent.MusicInfo.transferType.ToLowerInvariant().Contains("dcf")
                         && !string.IsNullOrEmpty(this.DeviceHost.DeviceHelper.Device.Operator)
                         && this.DeviceHost.DeviceHelper.Device.Operator.ToUpperInvariant().Contains("KT"))
                    {
                        // Import and export share one certification result. The help texts below
                        // are assigned whether certification passes or fails.
                        isMusicImportSupported = isMusicExportSupported = this.DeviceHost.DeviceHelper.CertificateDosirak(strphoneNumber);
                        string importHelpMsg = string.Format(Res.MSG_ImportMusicService, this.DeviceHost.DeviceHelper.Device.ModelName);
                        // The verification note is appended on its own line after the
                        // model-specific import message. The export message below is built the
                        // same way.
                        importHelpMsg = importHelpMsg + "\n" + string.Format(Res.MSG_VarificationNeededToUseMusicService, Res.MSG_DosirakSite);
                        musicImportHelpMsg = importHelpMsg;
                        string exportHelpMsg = string.Format(Res.MSG_MusicServicesCertification, this.DeviceHost.DeviceHelper.Device.ModelName);
                        exportHelpMsg = exportHelpMsg + "\n" + string.Format(Res.MSG_VarificationNeededToUseMusicService, Res.MSG_DosirakSite);
                        musicExportHelpMsg = exportHelpMsg;
                    }
                }
            }
            else
            {
                // This branch runs only when MUSIC is not supported. If Operator contains "SKT"
                // and the device is in custom connection mode, the music entry is still created,
                // but it is disabled in both directions and shows these messages.
                if (!string.IsNullOrEmpty(this.DeviceHost.DeviceHelper.Device.Operator)
                     && this.DeviceHost.DeviceHelper.Device.Operator.ToUpperInvariant().Contains("SKT")
                     && this.DeviceHost.DeviceHelper.Device.PCLinkConnectionMode == ConnectionMode.Custom)
                {
                    isMusicImportSupported = isMusicExportSupported = false;
                    musicImportHelpMsg = string.Format(Res.MSG_NotSupportImport, this.DeviceHost.DeviceHelper.Device.ModelName);
                    musicExportHelpMsg = string.Format(Res.MSG_MusicServiceExport, this.DeviceHost.DeviceHelper.Device.ModelName);
                }
                else
                {
                    isCreate = false; //음악 테스크가 아예 안만들어진다.
                }
            }
            // isCreate is false only in the last else branch, so devices that report MUSIC support
            // always get a music entry.
            if (isCreate)
            {
                // The computed support flags and help messages go in the same places where the
                // photo entry passes true and empty strings.
                AddImportExportMultimediaItem(
                    Res.MNU_Music, //title
                    Res.MNU_Music, //uploadTitle
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Music.png",
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Music_d.png",
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Music.png",
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Music_d.png",
                    SendtoDeviceForMusic_ClickCommand,
                    SendtoDeviceForFolderMusic_ClickCommand,
                    UploadtoPCForMusic_ClickCommand,

                    string.Format(Res.MSG_SelectFileStored,
                    Res.MNU_Music),
                    musicImportHelpMsg,
                    string.Format(Res.MSG_AllExported, Res.MNU_Music),
                    musicExportHelpMsg,
                    isMusicImportSupported,
                    isMusicExportSupported,
                    true,
                    false,
                    string.Empty
                 );
            }
            // The video entry is added only when VIDEO is supported. It uses the same argument
            // layout as the photo entry.
            if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.VIDEO))
            {
                AddImportExportMultimediaItem(
                   Res.MNU_Video, //title
                    Res.MNU_Video, //uploadTitle
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video.png",
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video_d.png",
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video.png",
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video_d.png",
                    SendtoDeviceForVideo_ClickCommand,
                    SendtoDeviceForFolderVideo_ClickCommand,
                    UploadtoPCForVideo_ClickCommand,

                    string.Format(Res.MSG_SelectFileStored, Res.MNU_Video),
                    @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video_d.png",
                    string.Format(Res.MSG_AllExported, Res.MNU_Video),
                    "",
                    true,
                    true,
                    true,
                    false,
                    string.Empty
                 );
            }

            // The ringtone, own-image and voice-memo entries exist only in custom connection mode.
            if (this.DeviceHost.DeviceHelper.Device.PCLinkConnectionMode == ConnectionMode.Custom)
            {
                // A single RINGTONES check controls both the ringtone entry and the own-image
                // entry. Both pass a send-to-device command and null in place of a second command.
                if (this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.RINGTONES))
                { 
                    AddImportExportMultimediaItem(
                       Res.MNU_Ringtones, //title
                        Res.MNU_Ringtones, //uploadTitle
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Host/device_ringtone_icon.png ",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Host/device_ringtone_icon_dim.png",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Host/device_ringtone_icon.png ",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Host/device_ringtone_icon_dim.png",
                        SendtoDeviceForRingTone_ClickCommand,
                        null,
                        string.Format(Res.MSG_SelectFileStored, Res.MNU_Ringtones),
                        "",
                        string.Format(Res.MSG_AllExported, Res.MNU_Ringtones),
                        "",
                        true,
                        true,
                        true,
                        false,
                        string.Empty
                     );
                    AddImportExportMultimediaItem(
                       Res.MNU_OwnImage, //title
                        Res.MNU_OwnImage, //uploadTitle
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Host/device_myphoto_icon.png",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Host/device_myphoto_icon_dim.png",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Host/device_myphoto_icon.png",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Host/device_myphoto_icon_dim.png",
                        SendtoDeviceForMyImage_ClickCommand,
                        null,
                        string.Format(Res.MSG_SelectFileStored, Res.MNU_OwnImage),
                        "",
                        string.Format(Res.MSG_AllExported, Res.MNU_OwnImage),
                        "",
                        true,
                        true,
                        true,
                        false,
                        string.Empty
                     );
                }

                // The voice-memo entry depends on phone info being used. It is also skipped when
                // the lookup below returns no folder, no formats or no data connection.
                if (this.DeviceHost.DeviceHelper.Device.IsUsedPhoneinfo())
                {
                    try
                    {
                        // GetVMemoInformation fills the three instance fields by reference. Their
                        // values stay on the view model after this call.
                        this.DeviceHost.GetVMemoInformation(ref _systemDCForMMDA, ref _vmemoFolderPath, ref _vmemoFormatList);
                        // All three values must be usable before the entry is added: a non-empty
                        // folder path, at least one format and a non-null connection.
                        if (!string.IsNullOrEmpty(_vmemoFolderPath) && _vmemoFormatList.Count > 0 && _systemDCForMMDA != null)
                        {
                            // The voice-memo entry has only an upload-to-PC command. Its other
                            // command slots are null.
                            AddImportExportMultimediaItem(
                                Res.MNU_VoiceMemo, //title
                                 Res.MNU_VoiceMemo, //uploadTitle
                                 @"pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_voice_memo_icon.png",
                                 @"pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_voice_memo_icon_dim.png",
                                 @"pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_voice_memo_icon.png",
                                 @"pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_voice_memo_icon_dim.png",
                                 null,
                                 UploadtoPCForVMemo_ClickCommand,
                                 null,
                                 null,
                                 Res.MSG_RecordingVoiceMemoStoredPC,
                                 string.Empty,
                                 false,
                                 true,
                                 false,
                                 false,
                                 string.Empty
                              );
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while reading voice-memo information is logged and the entry
                        // is left out. The rest of the method still runs.
                        OBRARENLogger.OutputDebugString(string.Format("[devlog]<DeviceHostVM> MakeMultimediaImportExportList : Error => {0}", ex.Message));
                    }
                }
            }

            this.DeviceHost.DeviceHelper.CheckSupportApp(DeviceServiceEnum.PHOTOMOVIE);
        }

        /// <summary>
        /// Rebuilds the device-to-device transfer list. Any exception is caught, so items added
        /// before the failure stay in the list.
        /// </summary>
        private void MakeTransferList()
        {
            try
            {
                // The transfer tab's visibility follows SendToOtherDeviceVisibility.
                if (SendToOtherDeviceVisibility == Visibility.Visible)
                {
                    TransferTabVisibility = Visibility.Visible;
                }
                else
                {
                    TransferTabVisibility = Visibility.Collapsed;
                    // If the transfer tab is hidden while it is the current tab, the view moves to
                    // the import tab so it is not left on a collapsed tab.
                    if (CurrentTab == CurrentImportExportTransferTab.TRANSFER_TAB)
                    {
                        CurrentTab = CurrentImportExportTransferTab.IMPORT_TAB;
                    }
                }

                // The list is cleared first so that repeated calls do not duplicate entries.
                TransferItemsList.Clear();
                // The batch entry is added before the target check, so the list holds at least
                // this entry even when no target device is selected. Its literal title is also the
                // argument formatted into its message.
                AddImportExportTransferItem(
                        "일괄 다른기기로 전송",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_backup_list_icon_24.png",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/Backup/device_backup_list_icon_24_dim.png",
                        Res.MNU_TransferAnotherDevice,
                        BatchTransferItemsCommand,
                        string.Format(Res.MSG_SelectedDeviceTransferred, "일괄 다른기기로 전송")
                        );
                // 선택된 전송 대상 기기가 있을 경우..//
                if (ConnectedDeviceItemsList.Count > SelectedTargetDeviceIndex && SelectedTargetDeviceIndex > -1)
                {
                    // This is reached only when SelectedTargetDeviceIndex is in the range [0,
                    // Count). For example, with 2 connected devices, index 1 passes, while index 2
                    // or -1 adds nothing past the batch entry. The phonebook entry has no
                    // capability check.
                    AddImportExportTransferItem(
                        Res.MNU_Phonebook,
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook.png",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook_d.png",
                        Res.MNU_TransferAnotherDevice,
                        PhonebookTransferToDeviceButtonClickCommand,
                        string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_Phonebook)
                    );

                    // The extended-event check and the BASIC calendar item are checked on the
                    // source device only. When both hold, a single SPlanner entry stands in for
                    // the task and calendar entries in the else branch.
                    if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_EXTEND_EVENT) &&
                            this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Calendar").CheckItem((int)EvvinorCalendarErrorEventEnum.ERROR_EVENT_CAN_NOT_SEND_TO_DEVICE_TYPE_BASIC))
                    {
                        AddImportExportTransferItem(
                        Res.MNU_SPlanner,
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SPlanner.png",
                        @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SPlanner_d.png",
                        Res.MNU_TransferAnotherDevice,
                        SPlannerTransferToDeviceButtonClickCommand,
                        string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_SPlanner));
                    }
                    else
                    {
                        // The task entry needs the extended event category and the LEGACY calendar
                        // item on both the source device and the target device.
                        if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_EXTEND_EVENT) &&
                            this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Calendar").CheckItem((int)EvvinorCalendarErrorEventEnum.ERROR_EVENT_CAN_NOT_SEND_TO_DEVICE_TYPE_LEGACY) &&
                            ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_EXTEND_EVENT) &&
                            ConnectedDeviceItemsList[SelectedTargetDeviceIndex].GetDeviceProfile("Calendar").CheckItem((int)EvvinorCalendarErrorEventEnum.ERROR_EVENT_CAN_NOT_SEND_TO_DEVICE_TYPE_LEGACY)
                            )
                        {
                            AddImportExportTransferItem(
                            Res.MNU_TodoString,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Task.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Task_d.png",
                            Res.MNU_TransferAnotherDevice,
                            TaskTransferToDeviceButtonClickCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_TodoString));
                        }
                        // In this else branch, the calendar entry is added without further checks,
                        // whether or not the task entry was added.
                        AddImportExportTransferItem(
                            Res.MNU_Schedule,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Calendar.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Calendar_d.png",
                            Res.MNU_TransferAnotherDevice,
                            CalendarTransferToDeviceButtonClickCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_Schedule));
                    }

                    // Both devices must support SMS. Each message profile's parser-version field
                    // then chooses the description text.
                    if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_SMS) &&
                            ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_SMS))
                    {
                        IDeviceProfile selectedDeviceMessageProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Message");
                        IDeviceProfile targetDeviceMessageProfile = ConnectedDeviceItemsList[SelectedTargetDeviceIndex].GetDeviceProfile("Message");
                        DataFieldInfo selectedFieldInfo = selectedDeviceMessageProfile.GetFieldInfo((int)WAB_EVVINOR_MESSAGE_FIELDS.WAB_PARSER_VERSION);
                        DataFieldInfo targetFieldInfo = targetDeviceMessageProfile.GetFieldInfo((int)WAB_EVVINOR_MESSAGE_FIELDS.WAB_PARSER_VERSION);

                        // The "SMS and MMS" text is used only when both parser versions equal
                        // "3.0". A null field, an empty value or any other version on either side
                        // falls back to the SMS-only text, with the same command.
                        if ((selectedFieldInfo != null && !string.IsNullOrEmpty(selectedFieldInfo.value) && selectedFieldInfo.value.ToString() == "3.0")
                            && (targetFieldInfo != null && !string.IsNullOrEmpty(targetFieldInfo.value) && targetFieldInfo.value.ToString() == "3.0"))
                        {
                            AddImportExportTransferItem(
                            Res.MNU_Message,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Message.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Message_d.png",
                            Res.MNU_TransferAnotherDevice,
                            MessageTransferToDeviceButtonClickCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MSG_SMSandMMS));
                        }
                        else
                        {
                            AddImportExportTransferItem(
                            Res.MNU_Message,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Message.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Message_d.png",
                            Res.MNU_TransferAnotherDevice,
                            MessageTransferToDeviceButtonClickCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MSG_SMS));
                        }
                    }

                    // The source must support the memo category. The target may support any of the
                    // three categories listed.
                    if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_memo) &&
                            (ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_memo) ||
                            ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE4_memo) ||
                            ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_NA10M))
                        )
                    {
                        AddImportExportTransferItem(
                            Res.MNU_Memo,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Memo.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Memo_d.png",
                            Res.MNU_TransferAnotherDevice,
                            MemoTransferToDeviceButtonClickCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_Memo));
                    }

                    // S Memo1
                    if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE4_memo) &&
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE4_memo))
                    {
                        // The S Memo entry needs NOTE4 memo support on both the source device and
                        // the target device.
                        AddImportExportTransferItem(
                            Res.MNU_SMemo,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SMemo.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SMemo_d.png",
                            Res.MNU_TransferAnotherDevice,
                            SMemoTransferToDeviceButtonClickCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_SMemo));
                    }

                    // S Memo2
                    if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE_Android) &&
                        (ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE_Android) || 
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_SNOTE) ||
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_TABLETNOTE_Android) ||
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_NA10M)))
                    {
                        // This check uses the source's NOTE_Android category and accepts a target
                        // that supports any of the four note categories. It uses a different
                        // command from the NOTE4 entry above, under the same title.
                        AddImportExportTransferItem(
                            Res.MNU_SMemo,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SMemo.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SMemo_d.png",
                            Res.MNU_TransferAnotherDevice,
                            SMemo2TransferToAnotherDeviceCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_SMemo));
                    }

                    // T Memo2
                    if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_NA10M) &&
                        (ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE_Android) || 
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_SNOTE) ||
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_TABLETNOTE_Android) ||
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_NA10M)))
                    {
                        // The title is Res.MNU_Memo, but the images are the TMemo ones. The target
                        // categories accepted are the same four as in the S Memo 2 check.
                        AddImportExportTransferItem(
                            Res.MNU_Memo,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/TMemo.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/TMemo_d.png",
                            Res.MNU_TransferAnotherDevice,
                            TMemo2TransferToAnotherDeviceCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_Memo));
                    }

                    // SNote
                    if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_SNOTE) &&
                        (ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE_Android) ||
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_SNOTE) ||
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_TABLETNOTE_Android) ||
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_NA10M)))
                    {
                        // The source must support SNOTE. The target may support any of the four
                        // note categories.
                        AddImportExportTransferItem(
                            Res.MNU_SNote,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SNote.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SNote_d.png",
                            Res.MNU_TransferAnotherDevice,
                            SNoteTransferToAnotherDeviceCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_SNote));
                    }

                    // SNote
                    if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_TABLETNOTE_Android) &&
                        ConnectedDeviceItemsList[SelectedTargetDeviceIndex].CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_TABLETNOTE_Android))
                    {
                        // Tablet note on both sides adds an entry with the same title and command
                        // as the SNote block above.
                        AddImportExportTransferItem(
                            Res.MNU_SNote,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SNote.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/SNote_d.png",
                            Res.MNU_TransferAnotherDevice,
                            SNoteTransferToAnotherDeviceCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_SNote));
                    }

                    // 선택된 타겟 장치의 장치 정보//
                    IDeviceInfo targetDeviceInfo = ConnectedDeviceItemsList[SelectedTargetDeviceIndex];
                    // The target's helper comes from the plugin host's DeviceCenter. The media
                    // checks below use service checks on the helpers of both devices rather than
                    // profile categories.
                    IDeviceHelper targetDeviceHelper = this.DeviceHost.PluginHost.DeviceCenter.GetDeviceHelper(targetDeviceInfo);

                    // The photo transfer entry appears only when both the source helper and the
                    // target helper report MULTIMEDIA.
                    if (DeviceHelper.CheckSupportApp(DeviceServiceEnum.MULTIMEDIA) &&
                            targetDeviceHelper.CheckSupportApp(DeviceServiceEnum.MULTIMEDIA))
                    {
                        AddImportExportTransferItem(
                            Res.MNU_Photo,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Photo.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Photo_d.png",
                            Res.MNU_TransferAnotherDevice,
                            PhotoTransferToAnotherDeviceCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_Photo));
                    }
                    // Music transfer requires CheckSupportMusicWithCertDosirak to be true on both
                    // helpers.
                    if (DeviceHelper.CheckSupportMusicWithCertDosirak() &&
                            targetDeviceHelper.CheckSupportMusicWithCertDosirak())
                    {
                        AddImportExportTransferItem(
                            Res.MNU_Music,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Music.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Music_d.png",
                            Res.MNU_TransferAnotherDevice,
                            MusicTransferToAnotherDeviceCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_Music));
                    }
                    // The video transfer entry appears only when both helpers report VIDEO.
                    if (DeviceHelper.CheckSupportApp(DeviceServiceEnum.VIDEO) &&
                            targetDeviceHelper.CheckSupportApp(DeviceServiceEnum.VIDEO))
                    {
                        AddImportExportTransferItem(
                            Res.MNU_Video,
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video.png",
                            @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Video_d.png",
                            Res.MNU_TransferAnotherDevice,
                            VideoTransferToAnotherDeviceCommand,
                            string.Format(Res.MSG_SelectedDeviceTransferred, Res.MNU_Video));
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The list stays as built up to the point of
                // failure.
                OBRARENLogger.Log(string.Format(ex.Message));
            }
        }

        /// <summary>
        /// Finds a multimedia import/export entry by title and switches its import or export
        /// support. An unknown title does nothing.
        /// </summary>
        private void SetIsVerificationNeededForMultimediaItem(CurrentImportExportTransferTab targetTab, string title, bool isVerificationNeeded, string helpMsg)
        {
            global::DeviceHost.Model.ImportOrExportMultimediaModel model = GetImportOrExportMultimediaItem(title);

            if (model != null)
            {
                switch (targetTab)
                {
                    case CurrentImportExportTransferTab.IMPORT_TAB:
                        {
                            // When verification is needed, the help message is stored and import
                            // is disabled. Otherwise import is re-enabled, and any help message
                            // stored earlier stays on the model.
                            if (isVerificationNeeded)
                            {
                                model.NotSupportedImportHelpMsg = helpMsg;
                                model.IsImportSupported = false;
                            }
                            else
                            {
                                model.IsImportSupported = true;
                            }

                            break;
                        }
                    case CurrentImportExportTransferTab.EXPORT_TAB:
                        {
                            // The export case mirrors the import case and uses the export help
                            // message and flag.
                            if (isVerificationNeeded)
                            {
                                model.NotSupportedExportHelpMsg = helpMsg;
                                model.IsExportSupported = false;
                            }
                            else
                            {
                                model.IsExportSupported = true;
                            }

                            break;
                        }
                    // The transfer tab is rejected with an exception. This happens only when an
                    // entry with the given title was found, because a missing entry skips the
                    // switch.
                    case CurrentImportExportTransferTab.TRANSFER_TAB:
                        {
                            throw new Exception("이 함수는 다른 기기로 전송하기에 관한 인증 설정에 관여하지 않습니다.");
                        }
                }
            }
        }
        /// <summary>
        /// Chooses the lookup by tab. Import and export share the PIMS or multimedia lookup,
        /// selected by isPims, and the transfer tab ignores isPims. Any other tab value, or a
        /// result that is not a base model, returns null.
        /// </summary>
        private global::DeviceHost.Model.ImportOrExportOrTransferBaseModel GetImportOrExportOrTransferBaseModelItem(CurrentImportExportTransferTab targetTab, bool isPims, string title)
        {
            global::DeviceHost.Model.ImportOrExportOrTransferBaseModel model = null;
            switch (targetTab)
            {
                case CurrentImportExportTransferTab.IMPORT_TAB:
                case CurrentImportExportTransferTab.EXPORT_TAB:
                    {
                        if (isPims)
                        {
                            model = GetImportOrExportPimsItem(title) as global::DeviceHost.Model.ImportOrExportOrTransferBaseModel;
                        }
                        else
                        {
                            model = GetImportOrExportMultimediaItem(title) as global::DeviceHost.Model.ImportOrExportOrTransferBaseModel;
                        }
                        break;
                    }
                case CurrentImportExportTransferTab.TRANSFER_TAB:
                    {
                        model = GetTransferItem(title) as global::DeviceHost.Model.ImportOrExportOrTransferBaseModel;
                        break;
                    }
            }

            return model;
        }
        /// <summary>
        /// Turns busy state on or off for one entry and the view model. A missing entry does
        /// nothing, so the start call and the finish call must use the same tab, isPims and title.
        /// </summary>
        private void SetIsProcessing(CurrentImportExportTransferTab targetTab, string title, bool isPims, bool isImporting, bool isProcessing)
        {
            global::DeviceHost.Model.ImportOrExportOrTransferBaseModel model = GetImportOrExportOrTransferBaseModelItem(targetTab, isPims, title);
            if (model != null)
            {
                if (isProcessing)
                {
                    // On start, the entry's spinner and the view model's ShowLoadingAnimation are
                    // both turned on.
                    model.ShowLoading = true;
                    this.ShowLoadingAnimation = true;
                    if (model is global::DeviceHost.Model.ImportOrExportPimsModel)
                    {
                        // This point is reached only when the model is also an
                        // ImportOrExportPimsModel. Multimedia models set both importing flags
                        // instead of disabling the tabs, while other PIMS models disable all tabs.
                        if (model is global::DeviceHost.Model.ImportOrExportMultimediaModel)
                        {
                            this.IsImportingOrExportingMultimedia = true;
                            this.IsImportingOrExportingPims = true;
                        }
                        else
                        {
                            this.EnableOrDisableAllTabs(false);
                        }
                        // isImporting decides which direction flag is raised. The other flag is
                        // cleared, so at most one of the two is true.
                        if (isImporting)
                        {
                            ((global::DeviceHost.Model.ImportOrExportPimsModel)model).IsImporting = true;
                            ((global::DeviceHost.Model.ImportOrExportPimsModel)model).IsExporting = false;
                        }
                        else
                        {
                            ((global::DeviceHost.Model.ImportOrExportPimsModel)model).IsImporting = false;
                            ((global::DeviceHost.Model.ImportOrExportPimsModel)model).IsExporting = true;
                        }
                    }
                    else
                    {
                        // Models that are not PIMS, such as transfer entries, disable all tabs
                        // while they are busy.
                        this.EnableOrDisableAllTabs(false);
                    }
                }
                else
                {
                    // On finish, both spinners are turned off.
                    model.ShowLoading = false;
                    this.ShowLoadingAnimation = false;
                    if (model is global::DeviceHost.Model.ImportOrExportPimsModel)
                    {
                        // Multimedia models clear the two importing flags. Other PIMS models
                        // re-enable the tabs, and both direction flags are reset.
                        if (model is global::DeviceHost.Model.ImportOrExportMultimediaModel)
                        {
                            this.IsImportingOrExportingMultimedia = false;
                            this.IsImportingOrExportingPims = false;
                        }
                        else
                        {
                            this.EnableOrDisableAllTabs(true);
                        }

                        ((global::DeviceHost.Model.ImportOrExportPimsModel)model).IsImporting = false;
                        ((global::DeviceHost.Model.ImportOrExportPimsModel)model).IsExporting = false;
                    }
                    else
                    {
                        // For models that are not PIMS, the tabs are re-enabled only if
                        // IsTransferingToOtherDevice is still true at this point. If that flag is
                        // cleared before this call, the tabs stay disabled.
                        if (this.IsTransferingToOtherDevice)
                        {
                            this.EnableOrDisableAllTabs(true);
                        }
                    }
                }
            }
        }
#endregion
    }
}
