/*
 * Handles the firmware-update side of a device view model. It turns the device's raw firmware
 * version into a display string, and on a background thread it gets the latest version through
 * GetFWLatestVersionFromServer. If ExistLatestVersion is then set, it queues a popup on the UI
 * dispatcher that can start the upgrade. Per-device choices, such as do-not-notify and the Wi-Fi
 * connection state, live under current-user registry keys; small helpers read and write them, log
 * errors to the console and fall back to false, empty or null. FusSetupUpdateInfo gathers device
 * fields into an AgentParameter, including a buyer code parsed from the software revision, before
 * it initialises the update agent. The remaining members build context menus from the device's
 * capabilities, connection mode and lock state, and raise change notifications for the
 * loading-animation bindings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DeviceHost.Popup;
using DeviceHost.ViewModel;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Sync;
using Kies.MVVM;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using Kies.UI.Util;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.FirmwareUpdate;
using System.Threading;
using System.Net.Sockets;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Microsoft.Win32;
using System.Timers;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using System.Runtime.CompilerServices;


using FirmwareUpdateAgentHelper = Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using RegistryManager = Kies.Common.DeviceServiceLib.DeviceDataService.RegistryManager;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : Kies.MVVM.ViewModelBase, IDisposable, Kies.Interface.Sync.IMultimediaSync, IHasChildContextMenu, IShowLoadingAnimation
    {
        #region firmware update

        /// <summary>
        /// Builds the version text shown to the user. MP3 returns Version unchanged. For
        /// ADKR/ADGSM/ADCDMA and WINCE/WINKR, Version must have four '/'-separated parts; it takes
        /// the tail of part 0 as PDA, part 2 as PHONE and part 1 as CSC. QUALCOMM_KOREA joins ';'
        /// fields. Any other platform, or a version with the wrong part count, gives the empty
        /// string. An exception, such as a part shorter than the tail length, is swallowed and
        /// returns whatever displayInfo already held.
        /// </summary>
        private string GetDisplayInfo(string DevicePlatform, string Version)
        {
            // The braceless outer if guards the inner one, so a null platform skips the MP3 test
            // instead of throwing.
            if(DevicePlatform != null)
            if ((DevicePlatform.ToUpperInvariant()).CompareTo("MP3") == 0)
            {
                return Version;
            }

            string displayInfo = string.Empty;
            try
            {
                if (DevicePlatform != null && (DevicePlatform.ToUpperInvariant().Contains("ADKR") || DevicePlatform.ToUpperInvariant().Contains("ADGSM") || DevicePlatform.ToUpperInvariant().Contains("ADCDMA")))
                {
                    bool bDisplayCSC = false;
                    // CSC is shown unless the platform contains ADKR without WIN. For example,
                    // "ADGSM" gives true and "ADKR" gives false.
                    if (DevicePlatform.ToUpperInvariant().Contains("WIN") || !DevicePlatform.ToUpperInvariant().Contains("ADKR"))
                    {
                        bDisplayCSC = true;
                    }

                    // Tail length is 3, or 4 only when the platform is exactly "ADKR". With ADGSM
                    // and "I9000XXJF3/I9000OXAJF3/I9000XXJF1/x", the result is "PDA:JF3 /
                    // PHONE:JF1 / CSC:JF3"; part 3 is never read.
                    int TrimStartPosition = 3;
                    if (DevicePlatform.ToUpperInvariant().CompareTo("ADKR") == 0)
                    {
                        TrimStartPosition = 4;
                    }

                    string[] splitBody = Version.Split('/');
                    if (splitBody.Length == 4)
                    {
                        string sPDA = splitBody[0].Substring(splitBody[0].Length - TrimStartPosition);
                        string sPHONE = splitBody[2].Substring(splitBody[2].Length - TrimStartPosition);

                        displayInfo = string.Format("PDA:{0}", sPDA);
                        // The PHONE part is left out for any model containing "YP-" and for three
                        // exact model names.
                        if (!ModelName.ToUpperInvariant().Contains("YP-") && ModelName.ToUpperInvariant().CompareTo("SHW-M180W") != 0 && ModelName.ToUpperInvariant().CompareTo("SHW-M180K") != 0 && ModelName.ToUpperInvariant().CompareTo("GT-P1010") != 0)
                        {
                            displayInfo += " / PHONE:" + sPHONE;
                        }
                        if (bDisplayCSC)
                        {
                            displayInfo += " / CSC:" + splitBody[1].Substring(splitBody[1].Length - TrimStartPosition);
                        }
                    }
                }
                else
                {
                    if (DevicePlatform != null && DevicePlatform.ToUpperInvariant().Contains("BROADCOM"))
                    {
                        //send version as-is
                    }
                    else if (DevicePlatform != null && DevicePlatform.ToUpperInvariant().Contains("QUALCOMM_KOREA"))
                    {
                        char[] delimiterChars = { ';' };
                        string[] split = Version.Split(delimiterChars);
                        displayInfo = String.Empty;
                        // Skips the first two fields and the last one. For example, "a;b;c;d;e"
                        // splits into 5 fields, i runs over 2 and 3, and the result is "c/d", with
                        // no slash after the final field.
                        for (int i = 2; i < split.Length - 1; i++)
                        {
                            displayInfo += split[i];
                            if (i != (split.Length - 2))
                                displayInfo += "/";
                        }
                    }
                    else if (DevicePlatform != null && DevicePlatform.ToUpperInvariant().Contains("WINCE") || DevicePlatform.ToUpperInvariant().Contains("WINKR"))
                    {
                        // Both WINCE and WINKR contain "WIN", so CSC is shown whenever this branch
                        // formats a version.
                        bool bDisplayCSC = false;
                        if (DevicePlatform.ToUpperInvariant().Contains("WIN") || !DevicePlatform.ToUpperInvariant().Contains("ADKR"))
                        {
                            bDisplayCSC = true;
                        }

                        int TrimStartPosition = 3;
                        // As in the Android branch, only an exact "WINKR" widens the tail to 4
                        // characters. Here PHONE is always included.
                        if (DevicePlatform.ToUpperInvariant().CompareTo("WINKR") == 0)
                        {
                            TrimStartPosition = 4;
                        }

                        string[] splitBody = Version.Split('/');
                        if (splitBody.Length == 4)
                        {
                            string sPDA = splitBody[0].Substring(splitBody[0].Length - TrimStartPosition);
                            string sPHONE = splitBody[2].Substring(splitBody[2].Length - TrimStartPosition);

                            displayInfo = string.Format("PDA:{0} / PHONE:{1}", sPDA, sPHONE);
                            if (bDisplayCSC)
                            {
                                displayInfo += " / CSC:" + splitBody[1].Substring(splitBody[1].Length - TrimStartPosition);
                            }
                        }
                    }
                    else
                    {
                        //send version as-is - e.g. SDIO
                    }
                }

            }
            catch (Exception)
            {
            }

            return displayInfo;
        }

        /// <summary>
        /// Reads HKCU\Software\Quavilor\FUS\LocalTest. Only the exact lowercase string "true"
        /// counts. A missing key or value gives false.
        /// </summary>
        private bool IsBinaryLocalTest()
        {
            bool isLocalTest = false;

            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
            if (regKey != null)
            {
                // When the LocalTest value is absent, the default "false" is returned. The
                // comparison is case-sensitive.
                string isLocalTestString = (string)regKey.GetValue("LocalTest", "false");
                if (isLocalTestString.CompareTo("true") == 0)
                {
                    isLocalTest = true;
                }
                regKey.Close();
            }

            return isLocalTest;
        }

        /// <summary>
        /// First sets a provisional CurrentFirmwareVersion ending in "." on the calling thread,
        /// then starts a thread that does the slow work. The surrounding try covers only creating
        /// and starting the thread, not exceptions raised inside its body.
        /// </summary>
        private void InitFirmwareUpgrade_Normal()
        {
            if (DeviceHelper != null)
            {
                // MP3 devices get their version from the plugin host rather than from
                // GetDisplayInfo.
                if (DeviceHelper.Device.FirmwareType.ToUpperInvariant().CompareTo("MP3") == 0)
                { 
                    string ver = string.Empty;
                    ver = DeviceHost.PluginHost.CallGetMP3Version(DeviceHost.DeviceHelper.Device);
                    CurrentFirmwareVersion = ver + ".";
                }
                else
                {
                    CurrentFirmwareVersion = GetDisplayInfo(DeviceHost.DeviceHelper.Device.FirmwareType, DeviceHost.DeviceHelper.Device.FirmwareVersion) + ".";
                }
            }
            
            try
            {
                // This body runs off the UI thread. It sets the bindable properties directly and
                // moves to the dispatcher only for the popup.
                System.Threading.Thread t = new System.Threading.Thread(o =>
                {
                    if (DeviceHost.PluginHost.IsFusAgentBlocking)
                    {
                        // When the agent is blocking, no server query is made. Instead, the update
                        // button is shown with the agent-update message, and the version info is
                        // hidden.
                        this._FusGetUpdateInfoResult = 2;
                        IsShowFirmwareInfo = false;
                        IsShowFirmwareInfoButton = false;
                        IsValidVersion = false;

                        if (DeviceHost.PluginHost.IsFusAgentBlocking)
                        {
                            FirmwareVersionDesc = Kies.Locale.Resources.Res.FUS_MSG_NEED_AGENT_UPDATE;
                            KiesUpdate = Kies.Locale.Resources.Res.MNU_Update;
                        }
                        else
                        {
                            FirmwareVersionDesc = Kies.Locale.Resources.Res.MSG_FWU_Caution_Blocking;
                            KiesUpdate = Kies.Locale.Resources.Res.MSG_FWU_LiveUpdate;
                        }
                        AlreadyLatestVersion = false;
                        ExistLatestVersion = true;
                        FirmwareUpdateButtonVisible = true;
                        FirmwareVersionDesc2 = "";

                        // The raw device version is copied into the shared device info, which
                        // later code reads as DisplayFirmwareVersion.
                        if (itfUpdateDeviceinfo != null)
                            itfUpdateDeviceinfo.DisplayFirmwareVersion = DeviceHost.DeviceHelper.Device.FirmwareVersion;
                    }
                    else
                    {
                        bool bYesNo = false;

                        // ExistLatestVersion is read only after this call returns, and it decides
                        // whether the user is prompted.
                        LatestFirmwareVersion = GetFWLatestVersionFromServer();
                            

                        if (itfUpdateDeviceinfo != null)
                        {                            
                            // QUALCOMM_KOREA re-formats the version without the trailing ".".
                            // Other platforms take DisplayFirmwareVersion when it is non-empty,
                            // and otherwise keep the provisional value set before the thread
                            // started.
                            if (itfUpdateDeviceinfo.DevicePlatform.ToUpperInvariant().Contains("QUALCOMM_KOREA"))
                            {
                                CurrentFirmwareVersion = GetDisplayInfo(DeviceHost.DeviceHelper.Device.FirmwareType, DeviceHost.DeviceHelper.Device.FirmwareVersion);
                            }
                            else if (itfUpdateDeviceinfo.DisplayFirmwareVersion != "")
                            {
                                CurrentFirmwareVersion = itfUpdateDeviceinfo.DisplayFirmwareVersion;                             
                            }
                        }
                        else
                        {
                            CurrentFirmwareVersion = DeviceHost.DeviceHelper.Device.FirmwareVersion;  
                        }

                        if (ExistLatestVersion)
                        {
                            // The popup must be created on the UI thread. SystemIdle priority
                            // delays it until the dispatcher has no other work, and BeginInvoke
                            // lets this worker thread finish without waiting.
                            System.Windows.Threading.Dispatcher currAppDispatcher = Application.Current.Dispatcher;

                            currAppDispatcher.BeginInvoke(new Action
                            (
                                () =>
                                {
                                    // Reads the per-device "do not notify" choice saved by
                                    // WriteFusNotificationInfo.
                                    bool isDoNotNotify = GetFusNotificationInfo(itfUpdateDeviceinfo.DeviceID);

                                    if (KiesPopupFrame.IsPossiblePopup())
                                    {
                                        Kies.Common.Util.OBRARENLogger.OutputDebugString("[FUS] KiesPopupFrame Is Possible Popup?   true ");
                                    }
                                    else
                                    {
                                        Kies.Common.Util.OBRARENLogger.OutputDebugString("[FUS] KiesPopupFrame Is Possible Popup?  false - Fus Show Notice Window = SKIP");
                                    }

                                    // The prompt appears only when the user has not opted out, no
                                    // firmware popup has been shown yet, and the popup frame
                                    // allows popups.
                                    if (!isDoNotNotify                  // DoNotNotify is false 
                                        && !IsFirmwareUpdatePopupExcuted // not show status
                                        && KiesPopupFrame.IsPossiblePopup() ) { // popup is possible (false in case sync in progress)

                                        // The flag is set before the modal Show so that a second
                                        // queued callback cannot open another prompt.
                                        IsFirmwareUpdatePopupExcuted = true;

                                        cuv = new CheckFirmwareUpdateVersion();
                                        cuv.DataContext = new CheckFirmwareUpdateVersionVM(itfUpdateDeviceinfo.ModelName, CurrentFirmwareVersion, LatestFirmwareVersion);
                                        // Show is modal; its bool result decides below whether the
                                        // upgrade starts.
                                        bYesNo = KiesPopupFrame.Show(Application.Current.MainWindow, cuv, Kies.Locale.Resources.Res.MNU_QuavilorKies);

                                        if (cuv != null) {
                                            // The checkbox state is saved for this device whatever
                                            // the user answered, so a later connection can skip
                                            // the prompt.
                                            bool doNotAskLater = ((CheckFirmwareUpdateVersionVM)cuv.DataContext).IsDoNotAskLater;
                                            WriteFusNotificationInfo(itfUpdateDeviceinfo.DeviceID, doNotAskLater);

                                            if (bYesNo) {
                                                StartFirmwareUpgradeCommand_Execute(null);
                                            }
                                        }                
                                    }
                                }
                            ), System.Windows.Threading.DispatcherPriority.SystemIdle);
                        }
                    }
                });
                t.Start();


            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stores FusDoNotNotify under DeviceDB\&lt;deviceID&gt;. It returns false only when the
        /// DeviceDB key itself is missing; a failed write is logged and still returns true.
        /// </summary>
        private bool WriteFusNotificationInfo(string deviceID, bool value) {

            //open the DeviceDB/deviceID path to write
            RegistryKey regMainKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\DeviceDB");
            if (regMainKey == null)
            {
                return false;
            }
            // Name holds the full path starting with the hive name, which the static
            // Registry.SetValue/GetValue need.
            string mainKeyPath = regMainKey.Name + "\\" + deviceID;

            try
            {
                // A bool is not a registry numeric type, so SetValue stores it as the string
                // "True" or "False". GetFusNotificationInfo compares case-insensitively for that
                // reason.
                Registry.SetValue(mainKeyPath, "FusDoNotNotify", value);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            regMainKey.Close();
            return true;
        }

        /// <summary>
        /// Writes the State string for one Wi-Fi device under
        /// AutoWiFiConnectionDevice\&lt;wifiUniqueId&gt;. It does nothing when the parent key is
        /// missing, and every error is only logged.
        /// </summary>
        private void SetAutoWifiConnectionDeviceState(string wifiUniqueId, string value) {
            try
            {
                //open the Connect/AutoWiFiConnectionDevice path to check
                RegistryKey regMainKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\Connect\AutoWiFiConnectionDevice");
                if (regMainKey == null)
                {
                    return;
                }
                string mainKeyPath = regMainKey.Name + "\\" + wifiUniqueId;

                //write the device's state on selected registry key
                try
                {
                    Registry.SetValue(mainKeyPath, "State", value);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                regMainKey.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns "" when the parent key is missing or on error. When the device subkey is
        /// missing, the static GetValue returns null instead of the default, so callers can receive
        /// null as well as "".
        /// </summary>
        private string GetAutoWifiConnectionDeviceState(string wifiUniqueId)
        {
            string wifiConnectionDeviceState = string.Empty;

            try
            {
                //open the Connect/AutoWiFiConnectionDevice path to check
                RegistryKey regMainKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\Connect\AutoWiFiConnectionDevice");
                if (regMainKey == null)
                {
                    return "";
                }
                string mainKeyPath = regMainKey.Name + "\\" + wifiUniqueId;

                //read the device's state on selected registry key
                try
                {
                    wifiConnectionDeviceState = Registry.GetValue(mainKeyPath, "State", "") as string;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                regMainKey.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return wifiConnectionDeviceState;
        }

        /// <summary>
        /// Reads the WifiUniqueID that DeviceDB keeps for deviceID, which the
        /// AutoWiFiConnectionDevice helpers use as their subkey name. Empty when DeviceDB is
        /// missing or on error; null when the device subkey does not exist.
        /// </summary>
        private string GetWifiUniqueIDInfo(string deviceID)
        {
            string wifiUniqueID = string.Empty;

            try
            {
                RegistryKey regMainKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\DeviceDB");
                if (regMainKey == null)
                {
                    return wifiUniqueID;
                }
                string mainKeyPath = regMainKey.Name + "\\" + deviceID;

                //read the device's WifiUniqueID on selected registry key
                try
                {
                    wifiUniqueID = Registry.GetValue(mainKeyPath, "WifiUniqueID", "") as string;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                regMainKey.Close();
            }
            catch
            {
                return wifiUniqueID;
            }

            return wifiUniqueID;
        }

        /// <summary>
        /// True only when FusDoNotNotify is the string "true" in any case, matching the "True"
        /// written by WriteFusNotificationInfo. A missing value yields the "false" default, a
        /// missing device subkey yields null, and both give false.
        /// </summary>
        private bool GetFusNotificationInfo(string deviceID) {
            bool result = false;
            RegistryKey regMainKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\DeviceDB");
            if (regMainKey == null)
            {
                return false;
            }
            string mainKeyPath = regMainKey.Name + "\\" + deviceID;

            try
            {
                string doNotNotifyString = Registry.GetValue(mainKeyPath, "FusDoNotNotify", "false") as string;

                if (string.IsNullOrEmpty(doNotNotifyString))
                {
                    result = false;
                }
                else if (doNotNotifyString.ToUpperInvariant().Equals("TRUE"))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            regMainKey.Close();
            return result;
        }

        #region Text        

        /// <summary>
        /// Shows the external-memory area at once, then refreshes its status later on the
        /// dispatcher, so the handler returns without waiting for SetMemoryStatus.
        /// </summary>
        private void AddableConnection_Event(object sender, EventArgs e)
        {
            IsVisibilityExternalMemory = Visibility.Visible;
            Application.Current.Dispatcher.BeginInvoke(
               new Action(() => { SetMemoryStatus(VolumeInfo.External); })
               );
        }

        #endregion

        #endregion


        #region ContextMenu

        /// <summary>
        /// Built once on first get and reused until the setter replaces it. The menu items created
        /// here are added to DeviceHost.ContextMenu, while the returned menu gets only the
        /// Visibility binding.
        /// </summary>
        public ContextMenu DeviceHostContextMenu
        {
            get
            {
                if (_deviceHostContextMenu == null)
                {
                    _deviceHostContextMenu = new ContextMenu();
                    
                    MenuItem syncMenu = new MenuItem();
                    syncMenu.Header = Kies.Locale.Resources.Res.MNU_Sync;
                    syncMenu.Command = DeviceSyncCommand;

                    MenuItem backupMenu = new MenuItem();
                    backupMenu.Header = Kies.Locale.Resources.Res.MNU_Backup;
                    backupMenu.Command = BackupTabSelectCommand;

                    MenuItem restoreMenu = new MenuItem();
                    restoreMenu.Header = Kies.Locale.Resources.Res.MNU_Recovery;
                    restoreMenu.Command = RestoreTabSelectCommand;

                    MenuItem firmwareUpgradeMenu = new MenuItem();
                    firmwareUpgradeMenu.Header = Kies.Locale.Resources.Res.MNU_FirmwareUpgrade;
                    firmwareUpgradeMenu.Command = DeviceFirmwareUpgradeCommand;

                    MenuItem mdgPluginMenu = new MenuItem();
                    mdgPluginMenu.Header = Kies.Locale.Resources.Res.MNU_TransferMDG;
                    mdgPluginMenu.Command = DeviceMDGCommand;
                    // The two-way binding to MdgToVisibility drives the Visibility of the whole
                    // returned menu, not just the MDG item.
                    Binding mdgPluginMenuVisibility = new Binding("MdgToVisibility");
                    mdgPluginMenuVisibility.Mode = BindingMode.TwoWay;
                    _deviceHostContextMenu.SetBinding(ContextMenu.VisibilityProperty, mdgPluginMenuVisibility);

                    #region "Event Set to ContextMenu"
                    this.DeviceHost.ContextMenu.Items.Add(syncMenu);
                    this.DeviceHost.ContextMenu.Items.Add(backupMenu);
                    this.DeviceHost.ContextMenu.Items.Add(restoreMenu);
                    this.DeviceHost.ContextMenu.Items.Add(firmwareUpgradeMenu);
                    this.DeviceHost.ContextMenu.Items.Add(mdgPluginMenu);
                    #endregion
                }
                return _deviceHostContextMenu;

            }
            // Assigning null makes the next get build the menu and items again.
            set
            {
                _deviceHostContextMenu = value;
                OnPropertyChanged("DeviceHostContextMenu");
            }
        }
        
        /// <summary>
        /// The base menu is the lazily built DeviceHostContextMenu; no child menu is offered.
        /// </summary>
        public ContextMenu BaseContextMenu
        {
            get
            {
                return DeviceHostContextMenu;
            }
        }

        public ContextMenu ChildContextMenu
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Rebuilds the menu contents each time it opens, based on the current device state. The
        /// steps run in order: build items, add Disconnect, add the conditional items, then apply
        /// UseLimit and sync-running restrictions. A non-ContextMenu sender takes the else branch.
        /// </summary>
        void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            if (menu != null)
            {
                // Items from the previous opening are dropped; otherwise every opening would
                // append duplicates.
                menu.Items.Clear();

                MenuItem disconnectMenu = new MenuItem();
                disconnectMenu.Header = Kies.Locale.Resources.Res.MNU_DisconnectDevice;
                disconnectMenu.Command = DeviceCloseCommand;

                MenuItem changeDeviceNameMenu = new MenuItem();
                changeDeviceNameMenu.Header = Kies.Locale.Resources.Res.MNU_ChangeDeviceName;
                changeDeviceNameMenu.Command = ChangeDeviceNameCommand;

                MenuItem syncMenu = new MenuItem();
                syncMenu.Header = Kies.Locale.Resources.Res.MNU_Sync;
                syncMenu.Command = DeviceSyncCommand;

                MenuItem firmwareUpgradeMenu = new MenuItem();
                firmwareUpgradeMenu.Header = Kies.Locale.Resources.Res.MNU_FirmwareUpgrade1;
                firmwareUpgradeMenu.Command = DeviceFirmwareUpgradeCommand;
                                   

                // Finds the rename editor by name inside the Grid the menu opened over. A disc
                // host uses one name, other hosts the "2" variant, and the rename item is disabled
                // when neither is found.
                if (menu.PlacementTarget is Grid)
                {
                    IDiscHost discHost = this.DeviceHost as IDiscHost;
                    if (discHost != null)
                    {
                        EditableTextBlock _DeviceName = (VisualTreeSearch.GetDescendantByName(menu.PlacementTarget as Grid, "ui_EditableTextBlockDeivceName") as EditableTextBlock);
                        if (_DeviceName != null)
                            changeDeviceNameMenu.CommandParameter = _DeviceName;
                        else
                            changeDeviceNameMenu.IsEnabled = false;
                    }
                    else
                    {
                        EditableTextBlock _DeviceName = (VisualTreeSearch.GetDescendantByName(menu.PlacementTarget as Grid, "ui_EditableTextBlockDeivceName2") as EditableTextBlock);
                        if (_DeviceName != null)
                            changeDeviceNameMenu.CommandParameter = _DeviceName;
                        else
                            changeDeviceNameMenu.IsEnabled = false;
                    }
                }

                // Disconnect is always the first item and is the only one that stays enabled under
                // UseLimit.
                menu.Items.Add(disconnectMenu);
                
                if (DeviceHelper != null && DeviceHelper.Device != null)
                {
                    bool IsFirmwareOnly = DeviceHelper.Device.IsFirmwareOnly;
                    bool IsFileManagementOnly = DeviceHelper.Device.IsFileManagementOnly;
                    
                    // Sync is offered only for devices that are neither firmware-only nor
                    // file-management-only.
                    if (!IsFirmwareOnly && !IsFileManagementOnly)
                    {
                        menu.Items.Add(syncMenu);
                    }
                }

                if (surpportBackupRestore && isBackupRestore)
                {
                    MenuItem backupMenu = new MenuItem();
                    backupMenu.Header = Kies.Locale.Resources.Res.MNU_Backup;

                    MenuItem restoreMenu = new MenuItem();
                    restoreMenu.Header = Kies.Locale.Resources.Res.MNU_Recovery;


                    // Over Wi-Fi the backup and restore items open their tabs; on any other
                    // connection both run OpenBnRnotSupportCommand.
                    if (isWiFi)
                    {
                        backupMenu.Command = BackupTabSelectCommand;
                        restoreMenu.Command = RestoreTabSelectCommand;
                    }
                    else
                    {
                        backupMenu.Command = OpenBnRnotSupportCommand;
                        restoreMenu.Command = OpenBnRnotSupportCommand;
                    }

                    menu.Items.Add(backupMenu);
                    menu.Items.Add(restoreMenu);
                }

                if (DeviceHost != null && DeviceHost.DeviceHelper != null && DeviceHost.DeviceHelper.Device != null)
                {
                    // The firmware-upgrade item goes into DeviceHost.ContextMenu, and only for USB
                    // connections.
                    if (DeviceHost.DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.USB)
                    {
                        DeviceHost.ContextMenu.Items.Add(firmwareUpgradeMenu);
                    }

                    // The MDG transfer item needs MDG installed and a KIES_MOBILE device, and it
                    // is withheld from foreign-classic devices.
                    if (IsMDGInstalled && DeviceHelper.Device.Type == DeviceType.KIES_MOBILE)
                    {
                        MenuItem mdgPluginMenu = new MenuItem();
                        mdgPluginMenu.Header = Kies.Locale.Resources.Res.MNU_TransferMDG;
                        mdgPluginMenu.Command = DeviceMDGCommand;
                        mdgPluginMenu.IsEnabled = true;
                        // Fix Transfer menu state
                        if (!DeviceHost.DeviceHelper.Device.IsForeignClassic)
                        {
                            menu.Items.Add(mdgPluginMenu);
                        }
                    }

                    // Under UseLimit, items are matched by their localized header text, and
                    // everything except Disconnect is disabled. The foreach casts each item to
                    // MenuItem, so it relies on all items added above being MenuItems.
                    if (DeviceHost.DeviceHelper.Device.ConnectionLock == LockInfo.UseLimit)
                    {
                        foreach (MenuItem mnItem in menu.Items)
                        {
                            if (mnItem.Header.ToString() != Kies.Locale.Resources.Res.MNU_DisconnectDevice)
                            {
                                mnItem.IsEnabled = false;
                            }
                        }
                    }

                    if (DeviceHost.DeviceHelper.Device.IsForeignClassic)
                    {
                        // ItemCollection.Remove on an item that was never added does nothing, so
                        // these calls are harmless when Sync was skipped.
                        menu.Items.Remove(syncMenu);
                        menu.Items.Remove(firmwareUpgradeMenu);
                    }
                }
                // Runs last, so a running sync can only disable Sync, never re-enable it.
                if (IsSyncRun(SyncInstanceCount))
                {
                    syncMenu.IsEnabled = false;
                }
                menu.Visibility = Visibility.Visible;
                menu.IsOpen = true;
            }
            else
            {
                menu.Visibility = Visibility.Hidden;
                menu.IsOpen = false;
            }
        }

        #endregion

        #region IShowLoadingAnimation

        /// <summary>
        /// Clearing this flag also clears LoadingDeviceMessage. The message is shared with
        /// ShowLoadingAnimation_restore, so turning off either flag empties it.
        /// </summary>
        public bool ShowLoadingAnimation
        {
            get { return _showLoadingAnimation; }
            set
            {
                _showLoadingAnimation = value;
                if (!_showLoadingAnimation) LoadingDeviceMessage = string.Empty;
                OnPropertyChanged("ShowLoadingAnimation");
            }
        }

        public bool ShowLoadingAnimation_restore
        {
            get { return _showLoadingAnimation_restore; }
            set
            {
                _showLoadingAnimation_restore = value;
                if (!_showLoadingAnimation_restore) LoadingDeviceMessage = string.Empty;
                OnPropertyChanged("ShowLoadingAnimation_restore");
            }
        }

        public bool isAnimationLoading
        {
            get { return _isAnimationLoading; }
            set
            {
                _isAnimationLoading = value;
                OnPropertyChanged("isAnimationLoading");
            }
        }

        public string LoadingDeviceMessage
        {
            get
            {
                return _loadingDeviceMessage;
            }
            set
            {
                _loadingDeviceMessage = value;
                OnPropertyChanged("LoadingDeviceMessage");
            }
        }
        #endregion

        #region FUS 2.0

        /// <summary>
        /// The fields sent to the update agent, all held as strings, including IsPhoneSave.
        /// SetAgentParameter fills a copy and stores it in _AgentParameter.
        /// </summary>
        private struct AgentParameter
        {
            public string ModelName;
            public string DisplayName;
            public string SwBinVersion;
            public string HidBinVersion;
            public string ProductCode;
            public string NationCode;
            public string DevicePlatform;
            public string DeviceID;
            public string IsPhoneSave;
            public string IMEI;
            public string GALSAREN;
            public string MNC;
        };

        /// <summary>
        /// Debug tracing is on only when HKCU\Software\Quavilor\Kies2.0\FUS\trace is "true", in any
        /// case. A missing key or any error leaves or makes it off.
        /// </summary>
        public void SetFusDebug()
        {
            try
            {
                string subKey = @"Software\Quavilor\Kies2.0\FUS";
                RegistryKey regFusKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey);
                if (regFusKey == null)
                {
                    _FusDebugMode = false;
                    return;
                }

                // The value is read through the static GetValue using the opened key's full name.
                // A non-string value makes the as-cast give null, which counts as off.
                string fusTrace = Microsoft.Win32.Registry.GetValue(regFusKey.Name, "trace", "") as string;
                if (string.IsNullOrEmpty(fusTrace))
                {
                    _FusDebugMode = false;
                }
                else if (fusTrace.ToUpperInvariant() == "TRUE")    // if fus trace is enabled, it is "true" 
                {
                    _FusDebugMode = true;
                }
                else
                {
                    _FusDebugMode = false;
                }

                regFusKey.Close();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Returns false only when there is no device info, and then leaves _AgentParameter
        /// unchanged. Otherwise it copies the device fields and returns true.
        /// </summary>
        private bool SetAgentParameter()
        {
            if (itfUpdateDeviceinfo == null)
            {
                return false;
            }

            AgentParameter aP = new AgentParameter();
            aP.ModelName = itfUpdateDeviceinfo.ModelName;
            aP.DisplayName = itfUpdateDeviceinfo.DisplayModelName;
            aP.SwBinVersion = itfUpdateDeviceinfo.FirmwareVersion;
            aP.HidBinVersion = itfUpdateDeviceinfo.HiddenFirmwareVersion;
            aP.ProductCode = itfUpdateDeviceinfo.ProductCode;
            // The buyer code parsed from the revision takes priority. The device's BuyerCode is
            // used only when parsing gives null or "".
            aP.NationCode = GetBuyerCodeFromSoftwareRevision(itfUpdateDeviceinfo.DevicePlatform, itfUpdateDeviceinfo.FirmwareVersion, itfUpdateDeviceinfo.ModelName);
            if (string.IsNullOrEmpty(aP.NationCode))
            {
                aP.NationCode = itfUpdateDeviceinfo.BuyerCode;
            }
            aP.DevicePlatform = itfUpdateDeviceinfo.DevicePlatform;
            aP.DeviceID = Convert.ToString(DeviceID);
            aP.IsPhoneSave = "false";
            aP.IMEI = itfUpdateDeviceinfo.ProductNumber;
            aP.GALSAREN = itfUpdateDeviceinfo.GALSAREN_Num;
            aP.MNC = itfUpdateDeviceinfo.MNC_Num;
            _AgentParameter = aP;

            string progPath = RegistryManager.GetValue(string.Empty, "WorkingFolder", System.Environment.CurrentDirectory);
            if (progPath.EndsWith("\\") == false)
            {
                progPath = progPath + "\\";
            }

            return true;
        }

        /// <summary>
        /// Takes the text before the first '_', removes the first model form found (dashless, full,
        /// or the part after the first dash), and returns the first two characters left. For
        /// example, model "GT-I9000" with "I9000XXJF3" matches only "I9000", which leaves "XXJF3"
        /// and gives "XX". Fewer than two remaining characters makes Substring throw to the caller.
        /// </summary>
        private string GetBuyerCode(string softwareRevision, bool isCDMA)
        {
            string buyercode = "";
            string[] binvers = softwareRevision.Split('_');
            string model = itfUpdateDeviceinfo.ModelName;
            string[] tokenModelName = model.Split('-');
            string noDashModelName = model.Replace("-", "");

            if (!string.IsNullOrEmpty(binvers[0]))
            {
                //JIRA 20835 MIL 54428 fixed
                //E.g.
                //Model SHV-E120S, Firmware E120SKSKE9
                //fon verion: E120SKSK  SW: E9  buyercode = KS
                //Model SHVE120L, Firmware E120LKLKA5
                //fon verion: E120LKLK  SW: A5  buyercode = KL
                //Model SHVE160S, Firmware E160SOLJD9
                //fon verion: E160SOLJ  SW: D9  buyercode = OL
                if (binvers[0].IndexOf(noDashModelName) > -1)
                {
                    binvers[0] = binvers[0].Replace(noDashModelName, "");
                }
                else if (binvers[0].IndexOf(model) > -1)
                {
                    binvers[0] = binvers[0].Replace(model, "");
                }
                else if (tokenModelName.Length > 1 && binvers[0].IndexOf(tokenModelName[1]) > -1)
                {
                    binvers[0] = binvers[0].Replace(tokenModelName[1], "");
                }
                buyercode = binvers[0].Substring(0, 2);
            }

            return buyercode;
        }

        private string GetBuyerCodeFromSoftwareRevision(string devicePlatform, string fullSoftwareRevision, string modelName)
        {
            char[] delimiterChars = { '/' };
            string[] SVersion = null;
            string BuyerCode = "";

            // The split is done before the switch, so each case that uses SVersion has it,
            // although several cases split again.
            SVersion = fullSoftwareRevision.Trim().Split(delimiterChars);

            // Unlisted platforms return "". Revisions shorter than 6 characters are skipped in the
            // guarded cases, which keeps GetBuyerCode's two-character Substring from running on
            // very short strings.
            switch (devicePlatform.ToUpperInvariant())
            {
                case "QSCGSM":
                case "BROADCOM3G":
                case "NORMALCDMA":
                case "NXP":
                case "IFN":
                    SVersion = fullSoftwareRevision.Trim().Split(delimiterChars);
                    // With several '/' parts only the first is parsed; a single part is parsed the
                    // same way with the other flag value.
                    if (SVersion.Length > 1)
                    {
                        if (SVersion[0] != null && SVersion[0].Length >= 6)
                        {
                            BuyerCode = GetBuyerCode(SVersion[0], false);
                        }
                    }
                    else if (SVersion.Length == 1)
                    {
                        if (SVersion[0] != null && SVersion[0].Length >= 6)
                        {
                            BuyerCode = GetBuyerCode(SVersion[0], true);
                        }
                    }
                    break;
                case "QUALCOMM":
                    BuyerCode = GetBuyerCode(fullSoftwareRevision, false);
                    break;
                case "ADKR":
                case "ADCDMA":
                case "ADGSM":
                    SVersion = fullSoftwareRevision.Trim().Split(delimiterChars);
                    if (devicePlatform.ToUpperInvariant().CompareTo("ADKR") == 0)
                    {
                        // ADKR needs no parsing; its buyer code is always "KR".
                        BuyerCode = "KR";
                    }
                    else if (devicePlatform.ToUpperInvariant().CompareTo("ADCDMA") == 0)
                    {
                        if (SVersion[0] != null && SVersion[0].Length >= 6)
                        {
                            BuyerCode = GetBuyerCode(SVersion[0], true);
                        }
                    }
                    else if (devicePlatform.ToUpperInvariant().CompareTo("ADGSM") == 0)
                    {
                        if (SVersion[0] != null && SVersion[0].Length >= 6)
                        {
                            BuyerCode = GetBuyerCode(SVersion[0], false);
                        }
                    }
                    break;
                case "SYMBIAN":
                    SVersion = fullSoftwareRevision.Split(delimiterChars);
                    if (SVersion.Length == 3)
                    {
                        // Needs exactly three parts. For example, model "GT-X" with part 0
                        // "gt-xeuja" uppercases to "GT-XEUJA", removes "GT-X" to leave "EUJA", and
                        // gives "EU".
                        BuyerCode = SVersion[0].ToUpperInvariant().Replace(modelName, "").Substring(0, 2);
                    }
                    break;
            }
            return BuyerCode;
        }

        /// <summary>
        /// The order matters. Set the debug flag, give up when version, display version and product
        /// code are all empty, then fill _AgentParameter, which CallFUSObex reads, before
        /// initialising the agent and requesting update info for the SW binary type.
        /// </summary>
        private void FusSetupUpdateInfo()
        {
            SetFusDebug();

            if (itfUpdateDeviceinfo != null)
                if (string.IsNullOrEmpty(itfUpdateDeviceinfo.FirmwareVersion) &&
                    string.IsNullOrEmpty(itfUpdateDeviceinfo.DisplayFirmwareVersion) &&
                    string.IsNullOrEmpty(itfUpdateDeviceinfo.ProductCode))
                {

                    return; 
                }

            // With null device info the emptiness check is skipped, but SetAgentParameter returns
            // false, so the method still stops here.
            bool bSuccess = false;
            bSuccess = SetAgentParameter();
            if (!bSuccess)
            {
                return;
            }

            FusIntialize(FirmwareUpdateAgentHelper.FUSUpdateBinaryType.SWVersion);
            FusGetUpdateInfo_SupportZLog(FirmwareUpdateAgentHelper.FUSUpdateBinaryType.SWVersion);

            // The description strings are fetched after the update-info request so they reflect
            // its result.
            _FusDescriptionString = FusGetDescriptionString();
            _FusMRDescriptionString = FusGetAddDescriptionString();
            if (_FusDebugMode)
            {
                string DebugLogString = string.Format("[FUS2.0] FusGetUpdateInfo Result -> {0}", Convert.ToString(_FusGetUpdateInfoResult));
                OBRARENLogger.OutputDebugString(DebugLogString);
            }
        }

        #region Using FUSObex
        /// <summary>
        /// Chooses how the FUS request reaches the device. The direct path is used when the
        /// UseObexPlugIn option is "true" in any case, or for three exact model names; it sends
        /// SysScope when rooting is supported and the battery level otherwise. All other devices
        /// use the Wi-Fi Obex battery-level call.
        /// </summary>
        private void CallFUSObex(int nBinaryType)
        {
            bool bUsingBtPlugIn = false;

            string sUsingObexPlugIn = "";
            // use with option
            sUsingObexPlugIn = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\FUS", "UseObexPlugIn", null);
            if (string.IsNullOrEmpty(sUsingObexPlugIn) == false)
            {
                if (sUsingObexPlugIn.ToUpperInvariant().CompareTo("TRUE") == 0)
                {
                    bUsingBtPlugIn = true;
                }
            }

            if (bUsingBtPlugIn || _AgentParameter.ModelName.CompareTo("SHV-E310S") == 0 || _AgentParameter.ModelName.CompareTo("SHV-E310K") == 0 || _AgentParameter.ModelName.CompareTo("SHV-E310L") == 0)
            {
                // USING FUSObex
                if (_FusRootingSupport == FirmwareUpdateAgentHelper.RootingSupport.RootingSupport)
                {
                    this.DeviceHost.DeviceHelper.SendFUSSysScope(_FusMemorySizeCheck, nBinaryType);
                }
                else
                {
                    this.DeviceHost.DeviceHelper.SendFUSBatteryLevel(_FusMemorySizeCheck, nBinaryType);
                }
            }
            else
            {
                this.DeviceHost.DeviceHelper.SendFUSBatteryLevel_WifiObex(_FusMemorySizeCheck, nBinaryType);
            }                
        }
        #endregion 

        #endregion
    }
}
