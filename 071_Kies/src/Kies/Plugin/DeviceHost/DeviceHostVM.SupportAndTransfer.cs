/*
 * Builds, for the connected device, the map of data types that a backup, restore or
 * firmware-update backup can offer, and starts device-to-device transfer of photos, music or
 * video. GetSupportDic walks the PIMS and multimedia item lists and reads the device's
 * BackupRestore and Contents profiles. For each supported BatchServiceType it stores a
 * semicolon-joined descriptor built with GetMtpUtilData or GetBnrType, and along the way it sets
 * _MMSSupportDevice, HasNetworkBookmark, IsOrginNetworkBookmark and HasConfigurationAirPlain. The
 * transfer commands clear _multimediaFileList, have the device helper list files, collect matching
 * paths in the listing callback, and on completion pass the list to the target device's helper,
 * with the transfer tab's progress ring shown meanwhile. The SNote, SMemo2 and TMemo2 commands set
 * the shared appType and appName fields and then call ImportStart or ExportStart.
 */
using System;
using Kies.MVVM;
using Kies.Interface.Device;
using Kies.Common.Util;
using System.Collections.Generic;
using System.Linq;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Locale.Resources;
using Kies.Interface.Multimedia;
using System.IO;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Input;
using DeviceHost;
using DeviceHost.Model;
using System.Threading.Tasks;
using Kies.Interface;
using Kies.Interface.Sync;

using Kies.Interface.MainUI;
using DeviceHost.ViewModel;

using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using AppType = Kies.Plugin.DeviceHost.SNoteBatchService.AppType;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : ViewModelBase, IDisposable, IMultimediaSync, IHasChildContextMenu, Kies.Interface.MainUI.IShowLoadingAnimation
    {
        /// <summary>
        /// What a support list is asked for: backup, restore or the firmware-update backup.
        /// </summary>
        public enum SupportType
        {
            BackUp,
            Restore,
            /// <summary>
            /// FUSBackup takes the same paths as BackUp in the Music, Network and call-log checks
            /// below, and it is the only type that turns on the Application fallback for the two
            /// listed model names.
            /// </summary>
            FUSBackup,
        }

        /// <summary>
        /// Returns a map from BatchServiceType to a descriptor string for everything the device
        /// offers for the given supportType. It is filled in three passes: PIMS items, then
        /// multimedia items, then profile fields from the Contents profile for USB connections.
        /// Dictionary.Add throws if a key is already present, so no two passes may add the same
        /// key. The result is empty if the PIMS list or the device chain is null.
        /// </summary>
        public Dictionary<BatchServiceType, string> GetSupportDic(SupportType supportType)
        {
            OBRARENLogger.Log(String.Format("GetSupportDic: {0} ", supportType));
            Dictionary<BatchServiceType, string> supportDic = new Dictionary<BatchServiceType, string>();

            // With no PIMS list nothing is added at all, not even multimedia items.
            if (ImportExportPimsItemsList == null)
            {
                return supportDic;
            }

            // Everything below reads DeviceHost.DeviceHelper.Device, so the method stops here with
            // an empty map when any link in that chain is missing.
            if (this.DeviceHost == null || this.DeviceHost.DeviceHelper == null || this.DeviceHost.DeviceHelper.Device == null)
            {
                return supportDic;
            }

            // The BackupRestore profile is loaded only if its file exists on disk. When it is
            // absent, the restoreonly filter is skipped and every item that depends on this
            // profile (call log, home screen, alarm, Shealth, bookmark, NMemo and the rest) is
            // silently left out.
            string pBackupProfilePath = this.DeviceHost.DeviceHelper.Device.GetDeviceProfilePath("BackupRestore", true);
            IDeviceProfile pBackupRestoreProfile = null;
            if (File.Exists(pBackupProfilePath))
            {
                pBackupRestoreProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfileFromFile(pBackupProfilePath);
            }
		           
			string deviceModelName = this.DeviceHost.DeviceHelper.Device.ModelName;
            // Read once here and used only by the third pass, which is skipped entirely if this
            // profile is null.
            IDeviceProfile contentsProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Contents");
            OBRARENLogger.Log(String.Format("ModelName: {0} ", deviceModelName));
            OBRARENLogger.Log("Add PimsItem List");

            // Pims - Import,Export
            foreach (ImportOrExportPimsModel bundle in ImportExportPimsItemsList)
            {
                if (pBackupRestoreProfile != null )
                {
                    // For BackUp and FUSBackup every item is checked. For Restore only
                    // AsyncBookmark is checked. The profile path drops "Async" from the title, so
                    // "AsyncBookmark" reads Applications/Application:Bookmark/Detail.
                    if (bundle.Title.Equals("AsyncBookmark") || supportType != SupportType.Restore)
                    {
                        DataFieldInfo asyncBookmarkInfo = pBackupRestoreProfile.GetFieldInfo(String.Format("Applications/Application:{0}/Detail", bundle.Title.Replace("Async", "")));

                        // An item whose Detail contains "restoreonly" (case-insensitive) is
                        // skipped for this support type and never reaches the mapping below.
                        if (asyncBookmarkInfo != null && asyncBookmarkInfo.value != null && asyncBookmarkInfo.value.ToLowerInvariant().Contains("restoreonly"))
                        {
                            continue;
                        }
                    }
                }

                // Some titles are compared with localized resource strings and others with fixed
                // literals. A bundle whose title matches none of them adds nothing.
                if (bundle.Title == Res.MNU_Phonebook)//contacts
                {
                    supportDic.Add(BatchServiceType.Contacts, bundle.Title);
                }
                else if (bundle.Title == Res.MNU_Schedule)//calendar
                {
                    supportDic.Add(BatchServiceType.Calendar, bundle.Title);
                }
                else if (bundle.Title == Res.MNU_TodoString)
                {
                    supportDic.Add(BatchServiceType.Task, bundle.Title);
                }
                else if (bundle.Title == Res.MNU_Message)
                {
                    // Along with adding Message, this branch records in _MMSSupportDevice whether
                    // the message profile reports platform version "3.0". The third pass reads
                    // that flag to decide whether BnRMessage is also added.
                    supportDic.Add(BatchServiceType.Message, bundle.Title);

                    if (this.DeviceHost == null || this.DeviceHost.DeviceHelper == null || this.DeviceHost.DeviceHelper.Device == null)
                    {
                        _MMSSupportDevice = null;
                    }
                    else
                    {
                        IDeviceProfile messageProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfile("Message");

                        // If the message profile is null, only a log line is written and
                        // _MMSSupportDevice keeps whatever value it had before this call.
                        if (messageProfile != null)
                        {
                            DataFieldInfo mmsPlatformVersion = messageProfile.GetFieldInfo(458785);

                            if (mmsPlatformVersion != null && !string.IsNullOrEmpty(mmsPlatformVersion.value) && mmsPlatformVersion.value.ToString() == "3.0")
                            {
                                _MMSSupportDevice = true;
                            }
                            else
                            {
                                _MMSSupportDevice = false;
                            }
                        }
                        else
                        {
                            OBRARENLogger.Log("Message profile is null.");
                        }
                    }
                }
                else if (bundle.Title == Res.MNU_Memo)
                {
                    // A device with the TMemo2 app gets TMemo2 in place of Memo. Exactly one of
                    // the two keys is added per memo bundle.
                    if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null && this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PICS_TMEMO_V2))
                    {
                        supportDic.Add(BatchServiceType.TMemo2, bundle.Title);
                    }
                    else
                    {
                        supportDic.Add(BatchServiceType.Memo, bundle.Title);
                    }
                }
                else if (bundle.Title == Res.MNU_SMemo)
                {
                    if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null && this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PICS_SMEMO))
                    {
                        // On Restore, SMemo is added next to SMemo2 only when the Contents profile
                        // property read here equals "TRUE" in any case. Otherwise, and for the
                        // backup types, only SMemo2 is added.
                        if (supportType == SupportType.Restore)
                        {
                            string bSync = DeviceHelper.Device.GetPropertyValueFromProfile("Contents", 2162690);
                            if (!string.IsNullOrEmpty(bSync) && bSync.ToUpper() == "TRUE")
                            {
                                supportDic.Add(BatchServiceType.SMemo, bundle.Title);
                            }
                        }
                        supportDic.Add(BatchServiceType.SMemo2, bundle.Title);
                    }
                    else
                    {
                        // Devices without the SMemo app fall back to the plain SMemo key.
                        supportDic.Add(BatchServiceType.SMemo, bundle.Title);
                    }
                }
                else if (bundle.Title == Res.MNU_SNote)
                {
                    // SNote3 replaces SNote on devices that report the SNote app. One key is added
                    // either way.
                    if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null && this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PICS_SNOTE))
                    {
                        supportDic.Add(BatchServiceType.SNote3, bundle.Title);
                    }
                    else
                    {
                        supportDic.Add(BatchServiceType.SNote, bundle.Title);
                    }
                }
                else if (bundle.Title == Res.MNU_SPlanner)
                {
                    supportDic.Add(BatchServiceType.SPlanner, bundle.Title);
                }
                else if (bundle.Title == Res.MNU_CallLog) 
                {
                    // Descriptor format is "title;supportVersion;mtpUtilData". A null
                    // supportVersion concatenates as empty text, so an item with no version and no
                    // package field gives "CallLog title;;".
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82070);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82069);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82126);
                        // The third segment comes from GetMtpUtilData and is empty when the
                        // package field is missing or has no value.
                        supportDic.Add(BatchServiceType.Calllog, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }
                else if (bundle.Title == Res.MNU_HomeScreen)
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82073);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82072);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82127);
                        supportDic.Add(BatchServiceType.Wallpaper, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }
                else if (bundle.Title == Res.MNU_Alarm) 
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82076);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82075);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82128);
                        supportDic.Add(BatchServiceType.Alarm, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }
                else if (bundle.Title == "Shealth")
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82080);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82079);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82129);
                        supportDic.Add(BatchServiceType.SHealth, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }

                else if (bundle.Title == "AsyncBookmark")
                {
                    if (pBackupRestoreProfile != null)
                    {
                        // The bookmark item is looked up by path strings instead of numeric field
                        // ids, but its descriptor uses the same three-part layout.
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo("Applications/Application:Bookmark/Compatibility");
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo("Applications/Application:Bookmark/Platform");
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo("Applications/Application:Bookmark/SupportVersion");

                        supportDic.Add(BatchServiceType.AsyncBookmark, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }
                else if (bundle.Title == "NMemo")
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82083);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82082);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82130);
                        DataFieldInfo applicationProvider = pBackupRestoreProfile.GetFieldInfo(82086);

                        // NMemo is the only item whose descriptor gets a fourth segment, appended
                        // from the provider field.
                        supportDic.Add(BatchServiceType.NMemo, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType) + ";" + applicationProvider);

                    }
                }
                else if (bundle.Title == "StoryAlbum")
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82089);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82088);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82131);
                        supportDic.Add(BatchServiceType.StoryAlbum, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }
                else if (bundle.Title == "LocationServiceVzw")
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82095);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82094);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82132);
                        supportDic.Add(BatchServiceType.LocationServiceVzw, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }
                else if (bundle.Title == "WIFI")
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82099);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82098);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82133);
                        DataFieldInfo syncConnectionType = pBackupRestoreProfile.GetFieldInfo(82100);
                        // When the connection-type field contains "usbonly", WIFI is added only
                        // over a USB connection. Otherwise it is added whatever the connection
                        // mode.
                        if (syncConnectionType != null && !string.IsNullOrEmpty(syncConnectionType.value) && syncConnectionType.value.Contains("usbonly"))
                        {
                            if (DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.USB)
                            {
                                supportDic.Add(BatchServiceType.WIFI, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));
                            }
                        }
                        else
                        {
                            supportDic.Add(BatchServiceType.WIFI, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));
                        }

                    }
                }
                else if (bundle.Title == "LockScreen")
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82104);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82103);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82134);
                        supportDic.Add(BatchServiceType.LockScreen, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }
                else if (bundle.Title == "Ringtone")
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82108);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82107);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82135);
                        supportDic.Add(BatchServiceType.AsyncRingtone, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }
                else if (bundle.Title == "Radio")
                {
                    if (pBackupRestoreProfile != null)
                    {
                        DataFieldInfo packageName = pBackupRestoreProfile.GetFieldInfo(82114);
                        DataFieldInfo packageType = pBackupRestoreProfile.GetFieldInfo(82113);
                        DataFieldInfo supportVersion = pBackupRestoreProfile.GetFieldInfo(82136);
                        supportDic.Add(BatchServiceType.Radio, bundle.Title + ";" + (supportVersion != null ? supportVersion.value : null) + ";" + GetMtpUtilData(packageName, packageType));

                    }
                }
            }

            // A null multimedia list ends the method here, so the PIMS entries already added are
            // returned and the third pass is skipped.
            if (ImportExportMultimediaItemsList == null)
            {
                return supportDic;
            }

            // Multimedia - Import,Export
            OBRARENLogger.Log("Add Multimedia List");
            foreach (ImportOrExportMultimediaModel bundle in ImportExportMultimediaItemsList)
            {
                if (bundle.Title == Res.MNU_Video)
                {
                    supportDic.Add(BatchServiceType.Video, bundle.Title);
                }
                else if (bundle.Title == Res.MNU_Music)
                {
                    // Music alone is filtered by direction: Restore needs IsImportSupported, while
                    // BackUp and FUSBackup need IsExportSupported. Video and Photo are added
                    // whenever their bundle is present.
                    if ((supportType == SupportType.Restore && bundle.IsImportSupported) || (supportType == SupportType.BackUp && bundle.IsExportSupported) || (supportType == SupportType.FUSBackup && bundle.IsExportSupported))
                    {
                        supportDic.Add(BatchServiceType.Music, bundle.Title);
                    }
                }
                else if (bundle.Title == Res.MNU_Photo)
                {
                    supportDic.Add(BatchServiceType.Photo, bundle.Title);
                }
            }

            // MtpUtilData - Import,Export
            OBRARENLogger.Log("Add OldBnR List");
            // The third pass runs only when the first two found something, the Contents profile
            // exists and the device is on USB. Its entries use "supportVersion;bnrType", where the
            // second part comes from GetBnrType.
            if (supportDic.Count > 0 && this.DeviceHost != null && DeviceHelper != null && DeviceHelper.Device != null && contentsProfile != null 
                && DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.USB)
            {
                if (supportType == SupportType.BackUp || supportType == SupportType.Restore || supportType == SupportType.FUSBackup)
                {
                    DataFieldInfo mTPUtilDataInfo = contentsProfile.GetFieldInfo(81986);  //Mtputil DataType
                    if (mTPUtilDataInfo != null)
                    {
                        // Others gets only the GetBnrType text, with no version segment in front.
                        supportDic.Add(BatchServiceType.Others, GetBnrType(mTPUtilDataInfo.dataType));
                          
                    }

                    mTPUtilDataInfo = contentsProfile.GetFieldInfo(82018);  //Application manager
                    if (mTPUtilDataInfo != null)
                    {
                        supportDic.Add(BatchServiceType.Application, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                    }
                    else if (this.DeviceHost.DeviceHelper.Device.ModelName.Contains("GT-I9500") || this.DeviceHost.DeviceHelper.Device.ModelName.Contains("GT-I9505"))
                    {
                        if(supportType == SupportType.FUSBackup)
                            supportDic.Add(BatchServiceType.Application, "2.0;"+GetBnrType("Device"));
                    }

                    mTPUtilDataInfo = contentsProfile.GetFieldInfo(82007);  //Email
                    if (mTPUtilDataInfo != null)
                    {
                        supportDic.Add(BatchServiceType.EMail, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                    }
                    
                    mTPUtilDataInfo = contentsProfile.GetFieldInfo(82001);  //Network
                    if (mTPUtilDataInfo != null)
                    {
                        // On backup types, a "nobookmark" detail means the Network entry carries
                        // no bookmark. It is then added only if the PIMS pass did not add Radio,
                        // and HasNetworkBookmark records which case applied. Without that detail,
                        // Network is always added and HasNetworkBookmark is false.
                        if ( supportType == SupportType.BackUp  || supportType == SupportType.FUSBackup)
                        {
                            if (mTPUtilDataInfo.detail != null && mTPUtilDataInfo.detail.ToLowerInvariant().Contains("nobookmark"))
                            {
                                if (supportDic.ContainsKey(BatchServiceType.Radio))
                                {
                                        HasNetworkBookmark = false;
                                }
                                else
                                {
                                    HasNetworkBookmark = true;
                                    supportDic.Add(BatchServiceType.Network, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                                    if  (this.DeviceHost.DeviceHelper.Device.Platform.ToString().Equals("Android"))
                                    {
                                        IsOrginNetworkBookmark = true;
                                    }
                                    else
                                    {
                                        IsOrginNetworkBookmark = true;
                                    }
                                }
                            }
                            else
                            {
                                HasNetworkBookmark = false;
                                supportDic.Add(BatchServiceType.Network, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                            }
                        }
                        else if(supportType == SupportType.Restore)
                        {
                            supportDic.Add(BatchServiceType.Network, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                        }
                    }
                    
                    mTPUtilDataInfo = contentsProfile.GetFieldInfo(81942);  //Configuration
                    if (mTPUtilDataInfo != null)
                    {
                        supportDic.Add(BatchServiceType.Configuration, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                        // HasConfigurationAirPlain is true unless the detail contains
                        // "noAirplain", which is a case-sensitive match.
                        HasConfigurationAirPlain = (mTPUtilDataInfo.detail == null || !mTPUtilDataInfo.detail.Contains("noAirplain") ) ? true : false;
                    }

                    mTPUtilDataInfo = contentsProfile.GetFieldInfo(81947);  //Bookmark
                    if (mTPUtilDataInfo != null)
                    {
                        // When supportVersion is empty but version is set, version is written into
                        // this field info object before the descriptor is built. For example,
                        // supportVersion "" with version "1.2" gives "1.2;...".
                        if (string.IsNullOrEmpty(mTPUtilDataInfo.supportVersion) && !string.IsNullOrEmpty(mTPUtilDataInfo.version))
                        {
                            mTPUtilDataInfo.supportVersion = mTPUtilDataInfo.version;
                        }
                        supportDic.Add(BatchServiceType.BookMark, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                    }

                    mTPUtilDataInfo = contentsProfile.GetFieldInfo(82053); //Minidiary
                    if (mTPUtilDataInfo != null)
                    {
                        supportDic.Add(BatchServiceType.MiniDiary, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                    }
                     
                    // For backups, BnRCallLog is added only when the PIMS pass produced no Calllog
                    // entry. On Restore it is added whenever the field exists, so both keys can be
                    // present together.
                    if (supportType == SupportType.BackUp || supportType == SupportType.FUSBackup)
                    {
                        if (!supportDic.ContainsKey(BatchServiceType.Calllog))
                        {
                            mTPUtilDataInfo = contentsProfile.GetFieldInfo(82013);  //Calllog
                            if (mTPUtilDataInfo != null)
                            {
                                supportDic.Add(BatchServiceType.BnRCallLog, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));

                            }
                        }
                    }
                    else if (supportType == SupportType.Restore)
                    {
                        mTPUtilDataInfo = contentsProfile.GetFieldInfo(82013);  //Calllog
                        if (mTPUtilDataInfo != null)
                        {
                            supportDic.Add(BatchServiceType.BnRCallLog, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                        }
                    }
                     
                    mTPUtilDataInfo = contentsProfile.GetFieldInfo(82054); //PenMemo
                    if (mTPUtilDataInfo != null)
                    {
                        supportDic.Add(BatchServiceType.PenMemo, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                    }
                   
                    mTPUtilDataInfo = contentsProfile.GetFieldInfo(81951);  //Message
                    if (mTPUtilDataInfo != null)
                    {
                        // BnRMessage is left out only when the PIMS Message entry exists and the
                        // device reported MMS platform "3.0". A null or false flag lets it
                        // through.
                        if (supportDic.ContainsKey(BatchServiceType.Message) && _MMSSupportDevice != null && _MMSSupportDevice == true)
                        {
                            //Do not add the bnr message. Use smart switch data message
                        }
                        else
                        {
                            supportDic.Add(BatchServiceType.BnRMessage, mTPUtilDataInfo.supportVersion + ";" + GetBnrType(mTPUtilDataInfo.dataType));
                        }
                    }
                }
            }
            
            return supportDic;
        }
        /// <summary>
        /// Turns a profile dataType into the locator text used in descriptors: "Platform" gives
        /// "bnr;platform;&lt;platform&gt;", "Custom" gives "bnr;custom;&lt;model&gt;", and "Device"
        /// gives a serial/IMEI form. Null or any other value returns an empty string. It reads
        /// DeviceHost.DeviceHelper.Device without null checks, so callers need that chain set.
        /// </summary>
        public string GetBnrType(string bnrType)
        {
            if (bnrType == null)
            {
                return "";
            }
            if (bnrType.Equals("Platform"))
            {
                return "bnr;platform;" + this.DeviceHost.DeviceHelper.Device.Platform.ToString();
            }
            else if (bnrType.Equals("Custom"))
            {
                return "bnr;custom;" + this.DeviceHost.DeviceHelper.Device.ModelName;
            }
            else if (bnrType.Equals("Device"))
            {
                // With a non-empty real serial the result is "bnr;device;;<serial>;<IMEI>", where
                // the empty slot between the two semicolons stays in the text. Without a serial it
                // is "bnr;device;<IMEI>".
                if (this.DeviceHost.DeviceHelper.Device.RealSerialNumber != null && !this.DeviceHost.DeviceHelper.Device.RealSerialNumber.Equals(""))
                {
                    return "bnr;device;;" + this.DeviceHost.DeviceHelper.Device.RealSerialNumber + ";" + this.DeviceHost.DeviceHelper.Device.IMEI;
                }
                else
                {
                    return "bnr;device;" + this.DeviceHost.DeviceHelper.Device.IMEI;
                }
            }
            else
                return "";
        }

        /// <summary>
        /// Builds the "MtpUtilData;&lt;value&gt;;..." segment from a package field. It returns an
        /// empty string when the field or its value is null or empty. platformInfo is accepted but
        /// not read here.
        /// </summary>
        public string GetMtpUtilData(Kies.Interface.Device.DataFieldInfo fieldInfo, Kies.Interface.Device.DataFieldInfo platformInfo)
        {
            if (fieldInfo == null)
            {
                return "";
            }
            if (string.IsNullOrEmpty(fieldInfo.value))
            {
                return "";
            }

            string mtpUtilFlag = "MtpUtilData";
            // The raw value is kept with its original casing, while the checks below compare it
            // lower-cased. For example, value "Platform" gives "MtpUtilData;Platform;" followed by
            // the device platform.
            string mtpUtilString = mtpUtilFlag + ";" + fieldInfo.value + ";";

            if (fieldInfo.value.ToLower() == "device")
            {
                if (this.DeviceHost.DeviceHelper.Device.RealSerialNumber != null && !this.DeviceHost.DeviceHelper.Device.RealSerialNumber.Equals(""))
                {
                    // Because the prefix already ends in ";", this step yields
                    // "MtpUtilData;device;;<serial>;<IMEI>" with a doubled separator, or
                    // "MtpUtilData;device;;<IMEI>" without a serial.
                    mtpUtilString += ";" + this.DeviceHost.DeviceHelper.Device.RealSerialNumber + ";" + this.DeviceHost.DeviceHelper.Device.IMEI;
                }
                else
                {
                    mtpUtilString += ";" + this.DeviceHost.DeviceHelper.Device.IMEI;
                }
            }
            else
            {
                // Any value other than device, platform or model is returned as just
                // "MtpUtilData;<value>;".
                if (fieldInfo.value.ToLower() == "platform")
                {
                    mtpUtilString += this.DeviceHost.DeviceHelper.Device.Platform;
                }
                else if (fieldInfo.value.ToLower() == "model")
                {
                    mtpUtilString += this.DeviceHost.DeviceHelper.Device.ModelName;
                }
            }
            return mtpUtilString;
        }

        /// <summary>
        /// Returns true as soon as one service in the bundle has type BnRMessage, MiniDiary,
        /// PenMemo or Configuration, matched by the enum name's text. An empty item list returns
        /// false.
        /// </summary>
        private bool isCheckRebootAfterRestore(BatchServiceBundle bundle)
        {
            bool isCheckRebootAfterRestore = false;
            foreach(BatchService service in bundle.ItemList)
            {
                string pType = service.Type.ToString();
                if (pType == "BnRMessage" || pType == "MiniDiary" || pType == "PenMemo" || pType == "Configuration")
                {
                    isCheckRebootAfterRestore = true;
                    return isCheckRebootAfterRestore;
                }
            }
            return isCheckRebootAfterRestore;
        }

        /*
		 * COMMANDS
		 */
        public ICommand PhotoTransferToAnotherDeviceCommand
        {
            // Created on first access and cached in its backing field, so bindings always receive
            // the same command instance. The parameter is passed through as the sender but is not
            // used further.
            get
            {
                if (_photoTransferToAnotherDeviceCommand == null)
                {
                    _photoTransferToAnotherDeviceCommand = new RelayCommand((reactivate) => PhotoTransferToAnotherDevice_Execute(reactivate),
                        canexecute => PhotoTransferToAnotherDevice_CanExecute());
                }
                return _photoTransferToAnotherDeviceCommand;
            }
        }

        private void PhotoTransferToAnotherDevice_Execute(object sender)
        {
            MultimediaTransferToAnotherDevice(EContentsType.PHOTO);
        }

        /// <summary>
        /// Always true, so the command is never disabled by this check.
        /// </summary>
        public bool PhotoTransferToAnotherDevice_CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Same lazy creation and caching as the photo command, but for music content.
        /// </summary>
        public ICommand MusicTransferToAnotherDeviceCommand
        {
            get
            {
                if (_musicTransferToAnotherDeviceCommand == null)
                {
                    _musicTransferToAnotherDeviceCommand = new RelayCommand((reactivate) => MusicTransferToAnotherDevice_Execute(reactivate),
                        canexecute => MusicTransferToAnotherDevice_CanExecute());
                }
                return _musicTransferToAnotherDeviceCommand;
            }
        }
        private void MusicTransferToAnotherDevice_Execute(object sender)
        {
            MultimediaTransferToAnotherDevice(EContentsType.MUSIC);
        }

        public bool MusicTransferToAnotherDevice_CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Same lazy creation and caching as the photo command, but for video content.
        /// </summary>
        public ICommand VideoTransferToAnotherDeviceCommand
        {
            get
            {
                if (_videoTransferToAnotherDeviceCommand == null)
                {
                    _videoTransferToAnotherDeviceCommand = new RelayCommand((reactivate) => VideoTransferToAnotherDevice_Execute(reactivate),
                        canexecute => VideoTransferToAnotherDevice_CanExecute());
                }
                return _videoTransferToAnotherDeviceCommand;
            }
        }
        private void VideoTransferToAnotherDevice_Execute(object sender)
        {
            MultimediaTransferToAnotherDevice(EContentsType.VIDEO);
        }

        public bool VideoTransferToAnotherDevice_CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Starts one transfer round. It clears the shared path list, picks the listing callback
        /// and the tab title that SetMultimediaRingProgress uses, then asks the source device to
        /// list every file of the type. The list must be cleared before listing, because the
        /// callback only appends and the finished step sends the whole list.
        /// </summary>
        private void MultimediaTransferToAnotherDevice(EContentsType contentType)
        {
			ExecCallback multimediaCallBack = null;

			_multimediaFileList.Clear();

			if (contentType == EContentsType.PHOTO)
			{
				multimediaCallBack = new ExecCallback(PhotoListed_Callback);
				_currentTransferToAnotherDeviceTitle = Res.MNU_Photo;
			}
			else if (contentType == EContentsType.MUSIC)
			{
				multimediaCallBack = new ExecCallback(MusicListed_Callback);
				_currentTransferToAnotherDeviceTitle = Res.MNU_Music;
			}
			else if (contentType == EContentsType.VIDEO)
			{
				multimediaCallBack = new ExecCallback(VideoListed_Callback);
				_currentTransferToAnotherDeviceTitle = Res.MNU_Video;
			}

			// Without an internal connection nothing is listed and the progress ring is never
			// started.
			if (_internalDC != null)
			{
                SetMultimediaRingProgress(true);
                this.DeviceHost.DeviceHelper.ListAllFiles(_internalDC, contentType, multimediaCallBack);
			}
        }

        /// <summary>
        /// Shows or hides the busy ring for the item named by _currentTransferToAnotherDeviceTitle
        /// on the transfer tab. That field must be set before this is called.
        /// </summary>
        private void SetMultimediaRingProgress(bool start)
        {
            SetIsProcessing(CurrentImportExportTransferTab.TRANSFER_TAB, _currentTransferToAnotherDeviceTitle, false, false, start);
        }

        private bool PhotoListed_Callback(CallbackInfo info)
        {
            return MultimediaFileListFunction(info, EMediaType.IMAGE);
        }

        private bool MusicListed_Callback(CallbackInfo info)
        {
            return MultimediaFileListFunction(info, EMediaType.SONG);
        }

        private bool VideoListed_Callback(CallbackInfo info)
        {
            return MultimediaFileListFunction(info, EMediaType.VIDEO);
        }

        /// <summary>
        /// Called repeatedly while the source device lists files. Each in-progress call can add one
        /// path to _multimediaFileList. The Finished call then either stops the ring when nothing
        /// matched, or starts the device-to-device transfer. Any reported error returns false at
        /// once.
        /// </summary>
        private bool MultimediaFileListFunction(CallbackInfo info, EMediaType eType)
        {
			if (info.Error != CallError.None)
			{
				return false;
			}

			if (info.Status == CallStatus.Finished)
			{
				string contentTypeStr = Res.MNU_Music;

				switch (eType)
				{
				case EMediaType.SONG:
					contentTypeStr = Res.MNU_Music;
					break;
				case EMediaType.IMAGE:
					contentTypeStr = Res.MNU_Photo;
					break;
				case EMediaType.VIDEO:
					contentTypeStr = Res.MNU_Video;
					break;
				}

 				// With no matching files there is nothing to send, so the ring is turned off and
 				// no transfer starts.
 				if (_multimediaFileList.Count <= 0)
				{

                    SetMultimediaRingProgress(false);
				}
                else
                {
                    IDeviceConnectionInfo fromDeviceConnectionInfo = _internalDC;

                    int targetDeviceIndex = SelectedTargetDeviceIndex;

                    // A negative selection such as -1, meaning nothing is chosen, falls back to
                    // the first connected device.
                    if (targetDeviceIndex < 0) targetDeviceIndex = 0;

                    IDeviceInfo targetDeviceInfo = ConnectedDeviceItemsList[targetDeviceIndex];

                    IDeviceHelper targetDeviceHelper = this.DeviceHost.PluginHost.DeviceCenter.GetDeviceHelper(targetDeviceInfo);
					IDeviceConnectionInfo toDeviceConnectionInfo = null;

					// The destination is the first connection on the target that is an SD volume
					// and can be browsed. If there is none, the ring is turned off and nothing is
					// sent.
					foreach (IDeviceConnectionInfo connectionInfo in targetDeviceInfo.DeviceConnectionList)
					{
						if (connectionInfo.VolumeInfo == VolumeInfo.SD && connectionInfo.CanBeBrowsed == true)
						{
							toDeviceConnectionInfo = connectionInfo;
							break;
						}
					}

					if (fromDeviceConnectionInfo != null && toDeviceConnectionInfo != null)
					{
                        targetDeviceHelper.TransferDeviceToDevice(fromDeviceConnectionInfo, _multimediaFileList.ToArray(), toDeviceConnectionInfo, new ExecCallback(MultimediaTransfer_Callback), true, true);
					}
					else
					{
                        SetMultimediaRingProgress(false);
					}
				}
			}
			else
			{
				// Directories and entries without file info are skipped but still return true.
				if (info.FileInfo == null || info.FileInfo.IsDirectory == true)
					return true;

				EMediaType eContentsType = EMediaType.UNKNOWN;
				// When the host rejects the entry for export, this returns false instead of
				// skipping it.
				if (this.DeviceHost.IsAllowExportList(info, out eContentsType) == false)
					return false;

				// The reported type is a flag set, and a path is kept only when it contains every
				// bit of eType.
				if ((eContentsType & eType) == eType)
				{
					_multimediaFileList.Add(info.FileInfo.Path);
				}
			}
			
			return true;
        }

		/// <summary>
		/// Receives progress from TransferDeviceToDevice and always returns true. A null info is
		/// ignored.
		/// </summary>
		public bool MultimediaTransfer_Callback(CallbackInfo info)
		{
            if (info != null)
            {
                if (info.Status == CallStatus.Finished)
                {
                    SetMultimediaRingProgress(false);
                }
                else if(info.Status == CallStatus.Processing)
                {
                    SetMultimediaRingProgress(false);
                }
            }
            return true;
		}

        // SNote Click
        public ICommand ImportSNote_ClickCommand
        {
            // Lazily created and cached like the transfer commands. It can always execute and
            // ignores its parameter.
            get
            {
                if (_importSNote_ClickCommand == null)
                {
                    _importSNote_ClickCommand = new RelayCommand(p => ImportSNote_ClickCommand_Execute(),
                        canexecute => true);
                }
                return _importSNote_ClickCommand;
            }
        }

        /// <summary>
        /// Sets the shared appType and appName fields first, so they hold the SNote values when
        /// ImportStart runs.
        /// </summary>
        public void ImportSNote_ClickCommand_Execute()
        {
            appType = AppType.SNOTE;
            appName = Res.MNU_SNote;
            ImportStart();
        }

        public ICommand ExportSNote_ClickCommand
        {
            get
            {
                if (_exportSNote_ClickCommand == null)
                {
                    _exportSNote_ClickCommand = new RelayCommand(p => ExportSNote_ClickCommand_Execute(),
                        canexecute => true);
                }
                return _exportSNote_ClickCommand;
            }
        }

        /// <summary>
        /// Sets the same fields as the import command but then calls ExportStart.
        /// </summary>
        public void ExportSNote_ClickCommand_Execute()
        {
            appType = AppType.SNOTE;
            appName = Res.MNU_SNote;
            ExportStart();
        }
        	

        // SMEMO2 Click
        public ICommand ImportSMemo2_ClickCommand
        {
            get
            {
                if (_importSMemo2_ClickCommand == null)
                {
                    _importSMemo2_ClickCommand = new RelayCommand(p => ImportSMemo2_ClickCommand_Execute(),
                        canexecute => true);
                }
                return _importSMemo2_ClickCommand;
            }
        }

        /// <summary>
        /// SMemo2 is paired with the general SMemo menu title, so the SMemo display name is used
        /// for it.
        /// </summary>
        public void ImportSMemo2_ClickCommand_Execute()
        {
            appType = AppType.SMEMO2;
            appName = Res.MNU_SMemo;
            ImportStart();
        }

        public ICommand ExportSMemo2_ClickCommand
        {
            get
            {
                if (_exportSMemo2_ClickCommand == null)
                {
                    _exportSMemo2_ClickCommand = new RelayCommand(p => ExportSMemo2_ClickCommand_Execute(),
                        canexecute => true);
                }
                return _exportSMemo2_ClickCommand;
            }
        }

        public void ExportSMemo2_ClickCommand_Execute()
        {
            // Export counterpart of the SMemo2 import, with the same appType and appName values.
            appType = AppType.SMEMO2;
            appName = Res.MNU_SMemo;
            ExportStart();
        }




        // TMEMO2 Click
        public ICommand ImportTMemo2_ClickCommand
        {
            get
            {
                if (_importTMemo2_ClickCommand == null)
                {
                    _importTMemo2_ClickCommand = new RelayCommand(p => ImportTMemo2_ClickCommand_Execute(),
                        canexecute => true);
                }
                return _importTMemo2_ClickCommand;
            }
        }

        /// <summary>
        /// TMemo2 is paired with the general Memo menu title before the import starts.
        /// </summary>
        public void ImportTMemo2_ClickCommand_Execute()
        {
            appType = AppType.TMEMO2;
            appName = Res.MNU_Memo;
            ImportStart();
        }

        public ICommand ExportTMemo2_ClickCommand
        {
            get
            {
                if (_exportTMemo2_ClickCommand == null)
                {
                    _exportTMemo2_ClickCommand = new RelayCommand(p => ExportTMemo2_ClickCommand_Execute(),
                        canexecute => true);
                }
                return _exportTMemo2_ClickCommand;
            }
        }

        /// <summary>
        /// Export counterpart of the TMemo2 import, setting the same two fields before ExportStart.
        /// </summary>
        public void ExportTMemo2_ClickCommand_Execute()
        {
            appType = AppType.TMEMO2;
            appName = Res.MNU_Memo;
            ExportStart();
        }
    }
}
