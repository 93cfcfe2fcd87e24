/*
 * Backup and restore state for the device view model: auto-backup on/off is stored per device both
 * in the registry (under a path built from a 14-character IMEI hashed by DeviceHost) and in a
 * BackupSettings object kept in an application-settings Hashtable keyed by DeviceTableKey. The
 * backup, restore and other-device tab flags exclude each other, so checking one clears the other
 * two. Checking the restore tab also starts a worker thread that shows the loading animation and
 * then queues a history refresh on the UI dispatcher. The aggregate properties filter the export,
 * import and transfer item lists, skipping items flagged Background, and treat an item as selected
 * when its state is neither Pass nor CanNotTransfer. Their setters write Ready or Pass to each
 * matching item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using Microsoft.Win32;
using Kies.Interface.Sync;
using Kies.Interface.MainUI;
using Kies.Plugin.DeviceHost.Properties;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : ViewModelBase, IDisposable, IMultimediaSync, IHasChildContextMenu,IShowLoadingAnimation
    {
        /// <summary>
        /// Static, so one value is shared by every DeviceHostVM instance.
        /// </summary>
        public static bool IsBackUpData{get; set;} 
        /// <summary>
        /// Nullable static shared across instances, so null is a third state distinct from false.
        /// </summary>
        public static bool? IsSupportMMS{get; set;}
        #region Properties

        /// <summary>
        /// The auto-backup choice persists as the string value "AutoBackupSetting" under the
        /// device's registry path, so it survives restarts.
        /// </summary>
        public bool UseAutoBackup
        {
            get
            {
                // FENLEVEL connections never report auto-backup. This check reads the static
                // DeviceHelper.Device before the null checks below, which guard only the instance
                // chain through DeviceHost.
                if (DeviceHelper.Device.DeviceConnectionMode==DeviceConnectMode.FENLEVEL)
                    return false;

                if(this.DeviceHost==null||
                    this.DeviceHost.DeviceHelper==null||
                    this.DeviceHost.DeviceHelper.Device==null)
                return false;



                // The null chain checked above means GetAutobackupRegistryPath receives a device
                // and does not take its own null-DeviceHost branch here.
                var autobackupSetting =RegistryManager.GetValue(GetAutobackupRegistryPath(this.DeviceHost.DeviceHelper.Device.IMEI), "AutoBackupSetting", null);
                if (string.IsNullOrEmpty(autobackupSetting))
                {                   
                    return false;
                }



                // The comparison is exact and case-sensitive: "on", "Off" or any other text falls
                // through to the final false, just as a missing or empty value does.
                if (autobackupSetting == "ON")
                    return true;
                if (autobackupSetting == "OFF")
                    return false;

                return false;

            }
            set
            {
                // When the device is in FENLEVEL mode, the setter is a silent no-op and no change
                // notification is raised.
                if (DeviceHelper.Device.DeviceConnectionMode != DeviceConnectMode.FENLEVEL)
                {
                    // The registry is read before writing to detect a device that has never had
                    // the setting. A missing or empty value triggers the notice and switches to
                    // the backup-and-restore view, but the write below still happens.
                    var autobackupSetting = RegistryManager.GetValue(GetAutobackupRegistryPath(this.DeviceHost.DeviceHelper.Device.IMEI), "AutoBackupSetting", null);
                    if (string.IsNullOrEmpty(autobackupSetting))
                    {
                        KiesMessageBox.Show(Res.MSG_AutoBackupSelectBackupAndRestoreTab,
                                                        Res.MNU_Notify);
                        // Setting this flag clears the other top-level view flags and runs
                        // SetBRInitialize, through that property's setter.
                        ShowBnRChecked = true;
                        IsAutoBackupItemSelectGuide = true;

                    }
                    // Any failure from the registry write or the settings update is logged here
                    // and then rethrown to the caller.
                    try
                    {
                        // The setter writes "ON" or "OFF", which are the two strings the getter
                        // maps back to true and false.
                        RegistryManager.SetValue<string>(GetAutobackupRegistryPath(this.DeviceHost.DeviceHelper.Device.IMEI),
                                        "AutoBackupSetting", value == true ? "ON" : "OFF", RegistryValueKind.String);

                        // Mirrors the choice into the per-device BackupSettings. GetBackUpSettings
                        // creates and saves an entry when none exists, so this normally finds an
                        // object.
                        var backupSetting = GetBackUpSettings();
                        if (backupSetting != null)
                        {
                            try
                            {
                                // The inner catch rethrows unchanged; only the outer catch logs,
                                // so an exception is logged once.
                                backupSetting.AutoBackupSetting = (value==true)?AutoBackupSetting.ON:AutoBackupSetting.OFF;
                                Settings.Default.Save();
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                           
                        }
                      
                        
                        // Raised after both stores are updated, and raised even when the new value
                        // equals the old one.
                        OnPropertyChanged("UseAutoBackup");

                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log(ex.ToString());
                        throw;
                    }
                }
               
            }
        }

        /// <summary>
        /// Turned on by the UseAutoBackup setter when the device has no stored auto-backup value.
        /// Notifies only on a real change.
        /// </summary>
        public bool IsAutoBackupItemSelectGuide
        {
            get { return isAutoBackupItemSelectGuide; }
            set
            {
                if (isAutoBackupItemSelectGuide == value)
                    return;
                isAutoBackupItemSelectGuide = value;
                OnPropertyChanged("IsAutoBackupItemSelectGuide");
            }
        }

        /// <summary>
        /// Returns null when DeviceHost is null. Otherwise it normalizes imei to exactly 14
        /// characters, hashes that with DeviceHost.HashString, and appends the hash to the root
        /// path with a backslash. imei must be non-null, since its Length is read directly.
        /// </summary>
        public string GetAutobackupRegistryPath(string imei)
        {
            if (this.DeviceHost == null)
                return null;

            // This initial value is always overwritten by one of the two branches below.
            string tempIMEI = "00000000000000";

            // Length 14 or more keeps the first 14 characters; for example, a 15-character
            // "123456789012345" becomes "12345678901234". A value of exactly 14 is returned
            // unchanged.
            if (imei.Length > 13)
            {
                tempIMEI = imei.Substring(0, 14);
            }
            else
            {
                tempIMEI = imei;
                // Only inputs of 13 characters or fewer reach this loop, so appending '0' one at a
                // time ends at 14. For example, "12345" becomes "12345000000000".
                while (true)
                {
                    if (tempIMEI.Length == 14)
                        break;
                    tempIMEI += "0";
                }
            }
            OBRARENLogger.Log(string.Format("tempIMEI:{0}", tempIMEI));
            // Because of the normalization, two IMEIs that share their first 14 characters map to
            // the same registry key.
            return string.Format("{0}\\{1}",
                    _autobackupRegestryRootPath
                   , this.DeviceHost.HashString(tempIMEI));
        }

        /// <summary>
        /// Reads a bool property named IsKiesAutoBackupSideSync from the running Application's
        /// runtime type through reflection. It returns false when there is no current Application
        /// or that type has no such property. A property that is not bool-typed fails at the cast.
        /// </summary>
        public static bool UseSideSyncAutoBackup
        {
            get
            {
                if (Application.Current != null)
                {
                    var sideSyncBackupProperty = Application.Current.GetType().GetProperty("IsKiesAutoBackupSideSync");
                    if (sideSyncBackupProperty != null)
                    {
                        return (bool)sideSyncBackupProperty.GetValue(Application.Current, null);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same reflection lookup as UseSideSyncAutoBackup, but for the property
        /// IsKiesBackupSetting, with the same false default.
        /// </summary>
        public static bool IsKiesBackupSetting
        {
            get
            {
                if (Application.Current != null)
                {
                    var sideSyncBackupProperty = Application.Current.GetType().GetProperty("IsKiesBackupSetting");
                    if (sideSyncBackupProperty != null)
                    {
                        return (bool)sideSyncBackupProperty.GetValue(Application.Current, null);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Creates the table and the device's entry on first use, and saves settings only when a
        /// new entry is added. A newly created table always lacks the key, so it is persisted
        /// together with that entry.
        /// </summary>
        public BackupSettings GetBackUpSettings()
        {
            if (Settings.Default.BackupSettingTable == null)
            {
                Settings.Default.BackupSettingTable = new Hashtable();
            }

            // DeviceTableKey separates devices, so each one keeps its own BackupSettings. The
            // UseAutoBackup setter and SettingBackupSelectedService both update the object
            // returned here.
            string key = this.DeviceTableKey;
            if (!Settings.Default.BackupSettingTable.ContainsKey(key))
            {
                OBRARENLogger.Log("Theres;s no backup setting key");
                Settings.Default.BackupSettingTable[key] = new BackupSettings();
                Settings.Default.Save();
            }
            // The cast requires the stored value to be a BackupSettings; any other object under
            // this key would fail here.
            return (BackupSettings)Settings.Default.BackupSettingTable[key];
        }



        /// <summary>
        /// Adds or removes one service type in the device's selected-services list and then saves
        /// settings. The add path skips duplicates, so the list holds each type at most once.
        /// </summary>
        public void SettingBackupSelectedService(bool add, BatchServiceType type)
        {
            var backupSetting = GetBackUpSettings();

            if (backupSetting == null)
            {
                return;
            }
            else
            {
                if (add)
                {
                    // An existing match means the type is already selected, so nothing is added
                    // and the list stays duplicate-free.
                    var Items = backupSetting.SelectedServices.FindAll(i => i == type);
                    if (Items == null || Items.Count == 0)
                        backupSetting.SelectedServices.Add(type);
                }
                else
                    backupSetting.SelectedServices.Remove(type);
            }
            // Reached by both the add and the remove branch; only the null-settings early return
            // skips the save.
            Settings.Default.Save();

        }
        #endregion

        private bool? MMSSupportDevice
        {
            get
            {
                return _MMSSupportDevice;
            }
        }
        /// <summary>
        /// Turning this on hides the export/import, general, sync and BnR views and reinitializes
        /// backup-and-restore. Turning it off only raises the change notice.
        /// </summary>
        public bool ShowBnRChecked
        {
            get
            {
                return _ShowBnRChecked;
            }

            set
            {
               
                // The equality guard keeps repeated sets from running SetBRInitialize again or
                // raising a duplicate notice.
                if (value == _ShowBnRChecked)
                {
                    return;
                }

                _ShowBnRChecked = value;

                // The backing field was assigned just above, so this reads the new value.
                if (this.ShowBnRChecked)
                {
                    this.ShowExImport = false;
                    this.ShowGeneral = false;
                    this.ShowSync = false;
                    this.ShowBnR = false;
                    SetBRInitialize();
                }

                this.OnPropertyChanged("ShowBnRChecked");
            }
        }

        /// <summary>
        /// The three tab flags exclude each other. Clearing the others re-enters their setters,
        /// which return at their equality guard when those flags are already false.
        /// </summary>
        public bool ShowBackUpTabChecked
        {
            get
            {
                return _ShowBackUpTabChecked;
            }
            set
            {
                if (value == _ShowBackUpTabChecked)
                {
                    return;
                }

                _ShowBackUpTabChecked = value;
                if (_ShowBackUpTabChecked)
                {
                    this.ShowRestoreTabChecked = false;
                    this.ShowOtherDeviceTabChecked = false;

                    // The backup folder is checked only while the backup-and-restore view is
                    // showing.
                    if (this.ShowBnRChecked)
                    {
                        this.CheckBackupFolder();
                    }

                }
                this.OnPropertyChanged("ShowBackUpTabChecked");
            }
        }

        /// <summary>
        /// Runs on the worker thread that ShowRestoreTabChecked starts. It turns on the loading
        /// state, waits 500 ms on that thread, then queues BackUpHistoryRefresh on the UI
        /// dispatcher and returns without waiting for the refresh.
        /// </summary>
        private void vRun()
        {
            ShowLoadingAnimation = true;
            isAnimationLoading = false;
            LoadingDeviceMessage = Res.MSG_OpenBackupFileIndex;
            Thread.Sleep(500);
                // Background priority places the refresh after pending higher-priority dispatcher
                // work. Exceptions from the refresh are logged and swallowed inside the queued
                // action, so they never reach the dispatcher.
                Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background,
                  new Action(() =>
                  {
                      try
                      {
                          BackUpHistoryRefresh();
                      }
                      catch (Exception ex)
                      {
                          OBRARENLogger.Log(ex.ToString());
                      }
                  }));
        }

        /// <summary>
        /// Each time this turns on, a new thread is created and assigned to threadLoadHistory,
        /// which replaces the reference to any earlier one. Turning it off only notifies.
        /// </summary>
        public bool ShowRestoreTabChecked
        {
            get
            {
                return _ShowRestoreTabChecked;
            }
            set
            {
                if (value == _ShowRestoreTabChecked)
                {
                    return;
                }

                _ShowRestoreTabChecked = value;
                if (_ShowRestoreTabChecked)
                {
                    this.ShowBackUpTabChecked = false;
                    this.ShowOtherDeviceTabChecked = false;
                    threadLoadHistory = new Thread(vRun);
                    threadLoadHistory.Start();
                    
                    
                   
                }
                this.OnPropertyChanged("ShowRestoreTabChecked");
            }
        }

        /// <summary>
        /// Turning this tab on clears the other two tabs and then runs CheckSupportDeviceItems.
        /// </summary>
        public bool ShowOtherDeviceTabChecked
        {
            get
            {
                return _ShowOtherDeviceTabChecked;
            }
            set
            {
                if (value == _ShowOtherDeviceTabChecked)
                {
                    return;
                }

                _ShowOtherDeviceTabChecked = value;

                if (_ShowOtherDeviceTabChecked)
                {
                    this.ShowRestoreTabChecked = false;
                    this.ShowBackUpTabChecked = false;

                    this.CheckSupportDeviceItems();
                }
                this.OnPropertyChanged("ShowOtherDeviceTabChecked");
            }
        }

        /// <summary>
        /// Backed by a single application setting rather than a per-device entry. Settings are
        /// saved and a change notice is raised only when the date actually differs.
        /// </summary>
        public DateTime LastBackUpDate
        {
            get
            {
                return Settings.Default.LastBackupDate;
            }
            set
            {
                if (Settings.Default.LastBackupDate != value)
                {
                    Settings.Default.LastBackupDate = value;
                    Settings.Default.Save();
                    OnPropertyChanged("LastBackUpDate");
                }
            }
        }

        /// <summary>
        /// Exposed as LastRestoreDate but stored in the LastImportedDate setting, with the same
        /// save-on-change behavior.
        /// </summary>
        public DateTime LastRestoreDate
        {
            get
            {
                return Settings.Default.LastImportedDate;
            }
            set
            {
                if (Settings.Default.LastImportedDate != value)
                {
                    Settings.Default.LastImportedDate = value;
                    Settings.Default.Save();
                    
                    OnPropertyChanged("LastRestoreDate");
                }
            }
        }
        
        /// <summary>
        /// Lazily creates the export view model on first access, so this getter never returns null.
        /// </summary>
        public BackupMenuViewModel BatchExportVM
        {
            get
            {
                if (_BatchExportVM == null)
                    _BatchExportVM = new BackupMenuViewModel();
                return _BatchExportVM;
            }
        }
        public string SelectedDataForBackupDisplay
        {
            get
            {
                if (BatchExportVM != null)
                {
                    // Counts the selected export items and formats that count through
                    // MSG_Unit_Multi.
                    return SelectedDataforBackupDisplayStatic(BatchExportVM.InfomationItem);
                }
                else
                {
                    return String.Format(Res.MSG_Unit_Multi, 0);
                }
            }
        }

        /// <summary>
        /// Counts items that are not flagged Background and whose state is neither Pass nor
        /// CanNotTransfer. For example, with five items (one Background, and among the other four
        /// two Ready, one Pass and one CanNotTransfer), the count is 2. A null item or list yields
        /// a count of 0.
        /// </summary>
        static string SelectedDataforBackupDisplayStatic(BatchInfomationItem batchInfomationItem)
        {
            int count = 0;

            if (batchInfomationItem != null && batchInfomationItem.ItemsInfo != null)
            {
                count = batchInfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Count(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
            }
            return String.Format(Res.MSG_Unit_Multi, count);
        }



        /// <summary>
        /// Uses the same counting rule as the backup display, applied to the transfer view model's
        /// items.
        /// </summary>
        public string SelectedDataForTransferDisplay
        {
            get
            {
                int count = 0;
                if (BatchTransferVM != null && BatchTransferVM.InfomationItem != null && BatchTransferVM.InfomationItem.ItemsInfo != null)
                {
                    count = BatchTransferVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Count(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
                }
                return String.Format(Res.MSG_Unit_Multi, count);
            }
        }

        /// <summary>
        /// True only when at least one non-background export item exists and every such item is
        /// selected.
        /// </summary>
        public bool AllDataForBackupChecked
        {
            get
            {
                return BatchExportVM != null &&
                    BatchExportVM.InfomationItem != null &&
                    AllDataForBackupCheckedGetStatic(BatchExportVM.InfomationItem);
            }
            set
            {
                if (BatchExportVM != null)
                {
                    AllDataForBackupCheckedSetStatic(BatchExportVM.InfomationItem, value);
                }
                // Raised on every set, whether or not any item state changed.
                OnPropertyChanged("AllDataForBackupChecked");
            }
        }

        /// <summary>
        /// The Any guard matters because All over an empty sequence is true. Without it, a list
        /// with only Background items would read as fully checked.
        /// </summary>
        static bool AllDataForBackupCheckedGetStatic(BatchInfomationItem batchInfomationItem)
        {
            if (batchInfomationItem != null && batchInfomationItem.ItemsInfo != null)
            {
                if (batchInfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Any())
                {
                    return batchInfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).All(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
                }
            }
            return false;
        }

        /// <summary>
        /// Writes Ready or Pass to every non-background item, including ones in CanNotTransfer,
        /// which then take the new state.
        /// </summary>
        static void AllDataForBackupCheckedSetStatic(BatchInfomationItem batchInfomationItem, bool value)
        {
            if (batchInfomationItem != null && batchInfomationItem.ItemsInfo != null)
            {
                foreach (var item in batchInfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)))
                {
                    item.State = value ? BatchServiceState.Ready : BatchServiceState.Pass;
                }
            }
        }

        /// <summary>
        /// Same as AllDataForBackupChecked, but limited to export items whose service type maps to
        /// DisplayType.Setting. It is false when no such item exists.
        /// </summary>
        public bool AllDataForBackupSettingChecked
        {
            get
            {

                if (BatchExportVM != null && BatchExportVM.InfomationItem != null && BatchExportVM.InfomationItem.ItemsInfo != null)
                {

                    if (BatchExportVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Any(item => (MenuViewModel.GetDisPlayTypeFromServiceType(item.Type) == DisplayType.Setting)))
                    {
                        return BatchExportVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Where(item => (MenuViewModel.GetDisPlayTypeFromServiceType(item.Type) == DisplayType.Setting)).All(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
                    }
                }
                return false;
            }
            set
            {
                if (BatchExportVM != null && BatchExportVM.InfomationItem != null && BatchExportVM.InfomationItem.ItemsInfo != null)
                {
                    // Only Setting-type, non-background items are changed; the other items keep
                    // their state.
                    foreach (var item in BatchExportVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Where(item => (MenuViewModel.GetDisPlayTypeFromServiceType(item.Type) == DisplayType.Setting)))
                    {
                        item.State = value ? BatchServiceState.Ready : BatchServiceState.Pass;
                    }
                }
                OnPropertyChanged("AllDataForBackupSettingChecked");
            }
        }

        /// <summary>
        /// Restore skips CanNotTransfer items in both the check and the setter, so untransferable
        /// items never change state. After that filter, the All condition reduces to "no item is
        /// Pass". For example, Ready, Ready and CanNotTransfer reads as true.
        /// </summary>
        public bool AllDataForRestoreChecked
        {
            get
            {
                if (BatchImportVM != null && BatchImportVM.InfomationItem != null && BatchImportVM.InfomationItem.ItemsInfo != null)
                {
                    if (BatchImportVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Any(item => !(item.State == BatchServiceState.CanNotTransfer)))
                    {
                        return BatchImportVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Where(item => !(item.State == BatchServiceState.CanNotTransfer)).All(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
                    }
                }
                return false;
            }
            set
            {
                if (BatchImportVM != null && BatchImportVM.InfomationItem != null && BatchImportVM.InfomationItem.ItemsInfo != null)
                {
                    // Items already in CanNotTransfer are left untouched, unlike in the backup and
                    // transfer setters.
                    foreach (var item in BatchImportVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Where(item => !(item.State == BatchServiceState.CanNotTransfer)))
                    {
                        item.State = value ? BatchServiceState.Ready : BatchServiceState.Pass;
                    }
                }
                OnPropertyChanged("AllDataForRestoreChecked");
            }
        }

        /// <summary>
        /// Transfer follows the backup rule: every non-background item is checked and set,
        /// CanNotTransfer ones included.
        /// </summary>
        public bool AllDataForTransferChecked
        {
            get
            {
                if (BatchTransferVM != null && BatchTransferVM.InfomationItem != null && BatchTransferVM.InfomationItem.ItemsInfo != null)
                {
                    if (BatchTransferVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Any())
                    {
                        return BatchTransferVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).All(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
                    }
                }
                return false;
            }
            set
            {
                if (BatchTransferVM != null && BatchTransferVM.InfomationItem != null && BatchTransferVM.InfomationItem.ItemsInfo != null)
                {
                    foreach (var item in BatchTransferVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)))
                    {
                        item.State = value ? BatchServiceState.Ready : BatchServiceState.Pass;
                    }
                }

                OnPropertyChanged("AllDataForTransferChecked");
            }
        }
        /// <summary>
        /// Same as AllDataForTransferChecked, but limited to items whose service type maps to
        /// DisplayType.Setting.
        /// </summary>
        public bool AllDataForTransferSettingChecked
        {
            get
            {
                if (BatchTransferVM != null && BatchTransferVM.InfomationItem != null && BatchTransferVM.InfomationItem.ItemsInfo != null)
                {
                    if (BatchTransferVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Any(item => (MenuViewModel.GetDisPlayTypeFromServiceType(item.Type) == DisplayType.Setting)))
                    {
                        return BatchTransferVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Where(item => (MenuViewModel.GetDisPlayTypeFromServiceType(item.Type) == DisplayType.Setting)).All(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
                    }
                }
                return false;
            }
            set
            {
                if (BatchTransferVM != null && BatchTransferVM.InfomationItem != null && BatchTransferVM.InfomationItem.ItemsInfo != null)
                {
                    foreach (var item in BatchTransferVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Where(item => (MenuViewModel.GetDisPlayTypeFromServiceType(item.Type) == DisplayType.Setting)))
                    {
                        item.State = value ? BatchServiceState.Ready : BatchServiceState.Pass;
                    }
                }
                OnPropertyChanged("AllDataForTransferSettingChecked");
            }
        }

        /// <summary>
        /// Returns true in either of two cases: BnRMessage is deselected (Pass) while Message is
        /// Ready, or any selected non-background, transferable item is Configuration, MiniDiary,
        /// PenMemo or BnRMessage.
        /// </summary>
        public bool IsNeedRestoreReboot
        {
            get
            {

                bool RestoreNeedReboot = false;
                bool BnRMessageNeedReboot = false;
                if (BatchImportVM == null || BatchImportVM.InfomationItem == null || BatchImportVM.InfomationItem.ItemsInfo == null)
                {
                    return false;
                }

                // This first case scans the unfiltered list, so Background items count here too.
                if (BatchImportVM.InfomationItem.ItemsInfo.Any(item => item.Type == BatchServiceType.BnRMessage && item.State==BatchServiceState.Pass))
                {
                    BnRMessageNeedReboot = BatchImportVM.InfomationItem.ItemsInfo.Any(item => item.Type == BatchServiceType.Message && item.State == BatchServiceState.Ready);
                }
                if (BatchImportVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Any(item => !(item.State == BatchServiceState.CanNotTransfer)))
                {
                    // For example, a Ready Configuration item gives true, while a list whose only
                    // selected item is a contact type gives false.
                    RestoreNeedReboot = BatchImportVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Where(item => !(item.State == BatchServiceState.CanNotTransfer)).Any(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer && (item.Type == BatchServiceType.Configuration || item.Type == BatchServiceType.MiniDiary || item.Type == BatchServiceType.PenMemo || item.Type == BatchServiceType.BnRMessage));
                }
                // The first case takes precedence, but either case alone is enough to return true.
                if (BnRMessageNeedReboot)
                {
                    return true;
                }
                else
                {
                    return RestoreNeedReboot;
                }
            }
        }

        /// <summary>
        /// Read-only here; the view sees whatever the backing field currently holds.
        /// </summary>
        public string RestoreMessage_1
        {
            get
            {
                return _RestoreMessage_1;
            }
        }

        public string RestoreMessage_2
        {
            get
            {
                return _RestoreMessage_2;
            }
        }

        /// <summary>
        /// Write-only. It toggles the first Application-type export item, if there is one, and
        /// raises AllDataForBackupChecked so the aggregate checkbox re-reads. No notice is raised
        /// when no such item exists.
        /// </summary>
        public bool BackupApplicationCheck
        {
            set
            {
                if (BatchExportVM != null && BatchExportVM.InfomationItem != null && BatchExportVM.InfomationItem.ItemsInfo != null)
                {
                    var item = BatchExportVM.InfomationItem.ItemsInfo.FirstOrDefault(infoItem => infoItem.Type == BatchServiceType.Application);
                    if (item != null)
                    {
                        item.State = value ? BatchServiceState.Ready : BatchServiceState.Pass;
                        OnPropertyChanged("AllDataForBackupChecked");
                    }
                }
            }
        }
        /// <summary>
        /// Write-only counterpart for restore. It toggles the first Application-type import item
        /// and refreshes AllDataForRestoreChecked, with no CanNotTransfer exclusion.
        /// </summary>
        public bool RestoreApplicationCheck
        {
            set
            {
                if (BatchImportVM != null && BatchImportVM.InfomationItem != null && BatchImportVM.InfomationItem.ItemsInfo != null)
                {
                    var item = BatchImportVM.InfomationItem.ItemsInfo.FirstOrDefault(infoItem => infoItem.Type == BatchServiceType.Application);
                    if (item != null)
                    {
                        item.State = value ? BatchServiceState.Ready : BatchServiceState.Pass;
                        OnPropertyChanged("AllDataForRestoreChecked");
                    }
                }
            }
        }



        /// <summary>
        /// Static form of the AnyDataForBackup test: true when any non-background item is neither
        /// Pass nor CanNotTransfer, and false for a null item or list.
        /// </summary>
        static bool AnyDataforBackupDisplayStatic(BatchInfomationItem batchInfomationItem)
        {
            if (batchInfomationItem != null && batchInfomationItem.ItemsInfo != null)
            {
                return batchInfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Any(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
            }
            return false;
        }

        /// <summary>
        /// True when at least one non-background export item is selected; it is false for an empty
        /// list.
        /// </summary>
        public bool AnyDataForBackup
        {
            get
            {

                if (BatchExportVM != null && BatchExportVM.InfomationItem != null && BatchExportVM.InfomationItem.ItemsInfo != null)
                {
                    return BatchExportVM.InfomationItem.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Any(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the import view model's SelectedBundle rather than its InfomationItem. Each read
        /// of this getter also calls UpdateRestoreAlertMessage before computing the result.
        /// </summary>
        public bool AnyDataForRestore
        {
            get
            {
                if (BatchImportVM != null && BatchImportVM.SelectedBundle != null && BatchImportVM.SelectedBundle.ItemsInfo != null)
                {

                    UpdateRestoreAlertMessage();

                    return BatchImportVM.SelectedBundle.ItemsInfo.Where(item => ((item.ServiceProperty & BatchServiceProperty.Background) != BatchServiceProperty.Background)).Any(item => item.State != BatchServiceState.Pass && item.State != BatchServiceState.CanNotTransfer);
                }
                return false;
            }
        }
    }
}
