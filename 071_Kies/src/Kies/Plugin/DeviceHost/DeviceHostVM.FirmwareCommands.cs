/*
 * Drives a connected device's firmware update (FUS) state in this view model, and adds a
 * per-device MDG entry and a context menu hook. InitFirmwareUpgrade picks the path. For the
 * plug-in path it starts a worker thread that asks the plugin host to check the device, calls
 * FusSetupUpdateInfo and then SetFusStatus. SetFusStatus turns the shared result code
 * _FusGetUpdateInfoResult, plus itfUpdateDeviceinfo and the _Fus display strings, into the bound
 * properties. It may also open the upgrade dialog. The lazily built test commands pass straight
 * through to DeviceHelper menu methods, and StartFactoryBinaryUpgrade runs the factory binary flow
 * on the UI dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Interface.Sync;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Common.Util;
using Kies.UI.Dialogs;
using Kies.Common.DeviceServiceLib.FirmwareUpdate;
using Kies.Locale;
using Kies.Locale.Resources;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using System.Windows.Controls;
using System.Diagnostics;
using System.Threading;


using FirmwareUpdateAgentHelper = Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : ViewModelBase, IDisposable, IHasChildContextMenu, IMultimediaSync, IShowLoadingAnimation
    {

        #region Command

        /// <summary>
        /// Built on first read and cached in _TaskCancelCommand, so every binding gets the same
        /// RelayCommand, and it can always execute.
        /// </summary>
        public ICommand TaskCancelCommand
        {
            get
            {
                if (_TaskCancelCommand == null)
                {
                    _TaskCancelCommand = new RelayCommand(excute => TaskCancelCommand_Execute(),
                        canexecute => true
                    );
                }
                return _TaskCancelCommand;
            }
        }
        public void TaskCancelCommand_Execute()
        {
            try
            {
                if (DeviceHost != null)
                {
                    IDeviceHelper deviceHelper = DeviceHost.DeviceHelper;
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region MDG Menu
        /// <summary>
        /// Adds the device's MDG entry under the Tool menu, but only when MDG is installed.
        /// </summary>
        public void AddMDGMenu()
        {
            String deviceName = DeviceHost.DeviceHelper.DeviceName;
            // Logs before the install check, so the log also shows the values for devices whose
            // menu is skipped.
            OBRARENLogger.Log(string.Format("[MDG] DeviceType = {0} DiviceName = {1} IsMDGInstalled = {2}", DeviceHost.DeviceHelper.Device.Type.ToString(), deviceName, IsMDGInstalled));

            if (!IsMDGInstalled)
            {
                return;
            }

            // SetMenuCommand gives the parent Tool/TransferMDG item DeviceMDGCommand, and
            // AddSubMenu then hangs a per-device item under it with the same command.
            DeviceHost.PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_TransferMDG, DeviceMDGCommand);

            var item = new MenuItem();
            item.Header = deviceName;
            item.Command = DeviceMDGCommand;
            // The item carries the Device object in Tag, and RemoveMDGMenu later passes that same
            // Device object to RemoveSubMenu.
            item.Tag = DeviceHost.DeviceHelper.Device;

            DeviceHost.PluginHost.MainMenu.AddSubMenu(Res.MNU_Tool, Res.MNU_TransferMDG, item);
        }

        public void RemoveMDGMenu()
        {
            string deviceName = DeviceHost.DeviceHelper.DeviceName;
            // Skips removal while the device name is empty or still equals the loading placeholder
            // text Res.MSG_LoadingText.
            if (string.IsNullOrEmpty(deviceName) || deviceName.Equals(Res.MSG_LoadingText))
            {
                return;
            }

            // Without MDG installed AddMDGMenu adds nothing, so there is nothing to remove.
            if (false == IsMDGInstalled)
            {
                return;
            }

            DeviceHost.PluginHost.MainMenu.RemoveSubMenu(Res.MNU_Tool, Res.MNU_TransferMDG, this.DeviceHost.DeviceHelper.Device);
        }

        #endregion

        #region Device Context Menu Event

        public void InitPluginContextMenu()
        {
            // Each call adds another subscription to ContextMenu.Opened, so ContextMenu_Opened
            // runs once for every call made. Call this once per view model.
            this.DeviceHost.ContextMenu.Opened += ContextMenu_Opened;
        }

        #endregion

        #region Init FUS

        public void InitFirmwareUpgrade()
        {
            // The firmware type is compared in upper case, so "mp3" and "MP3" both take the normal
            // path. Any other type takes the plug-in path.
            if (this.DeviceHost.DeviceHelper.Device.FirmwareType.ToUpperInvariant().CompareTo("MP3") == 0)
            {
                InitFirmwareUpgrade_Normal();
            }
            else
            {
                // -1 matches none of the codes SetFusStatus tests. If nothing assigns a new code,
                // the status falls into its last else branch, which clears the description and
                // marks the version as not valid.
                _FusGetUpdateInfoResult = -1;
                InitFirmwareUpgrade_PlugIn();
            }
        }

        private void InitFirmwareUpgrade_PlugIn()
        {
            // The outer try only covers creating and starting the thread. Failures inside the
            // thread are handled by the inner try.
            try
            {
                (new Thread((object a) =>
                {
                    // FUS 상태에 따른 UI 업데이트
                    try
                    {
                        // The completion handler is attached before CallCheckUpdateDevice, so a
                        // completion raised during that call is not missed. Each run of this
                        // method adds the handler again.
                        this.DeviceHost.PluginHost.CallCheckedUpdateDeviceCompletedEvent += new CallCheckUpdateDeviceCompletedHandler(PluginHost_CallCheckedUpdateDeviceCompletedEvent);
                        this.DeviceHost.PluginHost.CallCheckUpdateDevice(this.DeviceHost.DeviceHelper.Device);
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.OutputDebugString("[FUS2.0] InitFirmwareUpgrade_PlugIn Exception -> " + ex.Message);
                        OBRARENLogger.OutputDebugString("[FUS2.0] InitFirmwareUpgrade_PlugIn Exception -> " + ex.StackTrace);
                        // If the subscription or the check throws, the message and stack trace are
                        // logged and the thread ends without calling FusSetupUpdateInfo or
                        // SetFusStatus, so the UI status stays as it was.
                        return;
                    }
                    // FusSetupUpdateInfo and SetFusStatus run in this order on the worker thread,
                    // not on the UI dispatcher. SetFusStatus itself only moves back to the
                    // dispatcher for the automatic upgrade dialog.
                    this.FusSetupUpdateInfo();

                    this.SetFusStatus();
                })).Start();
            }
            catch (Exception)
            {
            }
        }

        #region BatteryLevel
        /// <summary>
        /// Lazily built, always executable test command. It ignores its parameter and asks
        /// DeviceHelper to send the battery-level check.
        /// </summary>
        public System.Windows.Input.ICommand FusBatteryChehckTestCommand
        {
            get
            {
                if (_fusBatteryChehckTestCommand == null)
                {
                    _fusBatteryChehckTestCommand = new RelayCommand(FusBatteryChehckTestCommand_Execute,
                        canexecute => true
                    );
                }
                return _fusBatteryChehckTestCommand;
            }
        }

        public void FusBatteryChehckTestCommand_Execute(object sender)
        {
            DeviceHost.DeviceHelper.SendFUSBatteryLevel_Menu();
        }
        #endregion

        #region Size
        /// <summary>
        /// Same pattern as the battery command, but it triggers DeviceHelper's size check.
        /// </summary>
        public System.Windows.Input.ICommand FusSizeChehckTestCommand
        {
            get
            {
                if (_fusSizeChehckTestCommand == null)
                {
                    _fusSizeChehckTestCommand = new RelayCommand(FusSizeChehckTestCommand_Execute,
                        canexecute => true
                    );
                }
                return _fusSizeChehckTestCommand;
            }
        }

        public void FusSizeChehckTestCommand_Execute(object sender)
        {
            DeviceHost.DeviceHelper.SendFUSSizeCheck_Menu();
        }
        #endregion

        #region SysScope
        /// <summary>
        /// Same pattern again, forwarding to DeviceHelper.SendFUSSysScope_Menu.
        /// </summary>
        public System.Windows.Input.ICommand FusSysScopeChehckTestCommand
        {
            get
            {
                if (_fusSysScopeChehckTestCommand == null)
                {
                    _fusSysScopeChehckTestCommand = new RelayCommand(FusSysScopeChehckTestCommand_Execute,
                        canexecute => true
                    );
                }
                return _fusSysScopeChehckTestCommand;
            }
        }

        public void FusSysScopeChehckTestCommand_Execute(object sender)
        {
            DeviceHost.DeviceHelper.SendFUSSysScope_Menu();
        }
        #endregion

        #region Enter FUS Mode
        /// <summary>
        /// Test command that asks DeviceHelper to put the device into FUS mode through
        /// EnterFUSMode_Menu.
        /// </summary>
        public System.Windows.Input.ICommand FusEnterFUSModeTestCommand
        {
            get
            {
                if (_fusEnterFUSModeTestCommand == null)
                {
                    _fusEnterFUSModeTestCommand = new RelayCommand(FusEnterFUSModeTestCommand_Execute,
                        canexecute => true
                    );
                }
                return _fusEnterFUSModeTestCommand;
            }
        }

        public void FusEnterFUSModeTestCommand_Execute(object sender)
        {
            DeviceHost.DeviceHelper.EnterFUSMode_Menu();
        }
        #endregion

        #region FUS External SDCard Encryption Check
        /// <summary>
        /// Test command forwarding to DeviceHelper's external SD card encryption check.
        /// </summary>
        public System.Windows.Input.ICommand FusExtSDCardEncryptionCheckTestCommand
        {
            get
            {
                if (_fusExtSDCardEncryptionCheckTestCommand == null)
                {
                    _fusExtSDCardEncryptionCheckTestCommand = new RelayCommand(FusExtSDCardEncryptionCheckTestCommand_Execute,
                        canexecute => true
                    );
                }
                return _fusExtSDCardEncryptionCheckTestCommand;
            }
        }

        public void FusExtSDCardEncryptionCheckTestCommand_Execute(object sender)
        {
            DeviceHost.DeviceHelper.FUSExtSDCardEncryptionCheck_Menu();
        }
        #endregion

        #region FactoryBianryUpgrade Start

        /// <summary>
        /// Menu command for the factory binary upgrade.
        /// </summary>
        public System.Windows.Input.ICommand StartFactoryBianryUpgradeMenuItemClickCommand
        {
            get
            {
                if (_startFactoryBianryUpgradeMenuItemClickCommand == null)
                {
                    _startFactoryBianryUpgradeMenuItemClickCommand = new RelayCommand(StartFactoryBianryUpgradeMenuItemClickCommand_Execute,
                        canexecute => true
                    );
                }
                return _startFactoryBianryUpgradeMenuItemClickCommand;
            }
        }

        public void StartFactoryBianryUpgradeMenuItemClickCommand_Execute(object sender)
        {
            // The click goes through ExecuteFUSInitializeMenu rather than calling
            // StartFactoryBinaryUpgrade directly.
            ExecuteFUSInitializeMenu();
        }
        #endregion

        #region FirmwareUpgrade
        /// <summary>
        /// Runs the factory binary flow in this order: support check, caution dialog,
        /// connected-device check, then the upgrade detail. The flow stops at the first step that
        /// fails.
        /// </summary>
        private void StartFactoryBinaryUpgrade()
        {
            try
            {
                // When _factorySupport is IsNotSupport or BinaryTooLarge, only the not-supported
                // popup for _AgentParameter.ModelName is shown and nothing runs on the dispatcher.
                if (_factorySupport == FirmwareUpdateAgentHelper.FactorySupport.IsNotSupport ||
                    _factorySupport == FirmwareUpdateAgentHelper.FactorySupport.BinaryTooLarge)
                {
                    FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.ShowFactoryNotSupportPopup(_AgentParameter.ModelName);
                    return;
                }
                // Dispatcher.Invoke is synchronous. The calling thread waits until the UI thread
                // is idle (SystemIdle) and the dialogs below have finished. An exception inside
                // the lambda comes back to this thread and is written to Trace by the catch.
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.SystemIdle,new Action(() =>
                    { 
                        bool bResult = false;
                        bResult = FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.ShowFactoryBinaryUpdateCautionView(this.itfUpdateDeviceinfo.DisplayModelName);
                        // Declining the caution view returns at once. CheckDeviceConnectList only
                        // runs after the user accepts.
                        if (bResult == true)
                            bResult = CheckDeviceConnectList();
                        else
                             return;

                        if (bResult == true)
                        {
                            // The manual factory path starts with the notification checkbox
                            // cleared. The automatic path in SetFusStatus sets bNotiCheckBox to
                            // true before calling FirmwareUpgradeDetail.
                            this.bNotiCheckBox = false;
                            FirmwareUpgradeDetail(FirmwareUpdateAgentHelper.FUSUpdateBinaryType.FactoryFirmware);
                        }
                    }
                ));
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("[FirmwareUpdate] StartFactoryBinaryUpgrade Exception : " + ex.Message);
            }
        }
        
        /// <summary>
        /// Turns the update-check result into the firmware panel's bound properties. First it may
        /// override the code: 2 when the agent is blocking, then 99 when all version fields are
        /// empty. Because 99 is assigned second, it wins when both conditions hold. Next it sets
        /// default version texts and registers the OBEX callback. Then it branches on the code,
        /// applies the BT/ETHERNET restriction, and may open the upgrade dialog automatically.
        /// </summary>
        private void SetFusStatus()
        {
            try
            {
                if (this.DeviceHost.PluginHost.IsFusAgentBlocking)
                {
                    // This forces code 2 whatever the check returned. Branch 2 below tests
                    // IsFusAgentBlocking again to choose between the agent-update message and the
                    // general blocking message.
                    _FusGetUpdateInfoResult = 2;
                }

                // All three of FirmwareVersion, DisplayFirmwareVersion and ProductCode must be
                // empty to get 99. A single non-empty field keeps the code from the check.
                if (itfUpdateDeviceinfo != null && string.IsNullOrEmpty(itfUpdateDeviceinfo.FirmwareVersion) && string.IsNullOrEmpty(itfUpdateDeviceinfo.DisplayFirmwareVersion)
                    && string.IsNullOrEmpty(itfUpdateDeviceinfo.ProductCode))
                {
                    _FusGetUpdateInfoResult = 99;
                    OBRARENLogger.OutputDebugString("[FUS2.0] SetFusStatus : Get Device Version FAIL !!!!!!!");
                }

                // Updates are enabled by default here. Codes 6, 7 and 9 and BT/ETHERNET
                // connections switch this off again below.
                EnableFirmwareUpdate = true;
                LatestFirmwareVersion = itfUpdateDeviceinfo.DisplayNewVersion; // 최신펌웨어.
                CurrentFirmwareVersion = itfUpdateDeviceinfo.DisplayFirmwareVersion; // 펌웨어버젼.

                // Non-empty _Fus display strings take precedence over itfUpdateDeviceinfo. For
                // example, DisplayNewVersion "A" with _FusLatestDisplayVersion "B" shows "B" as
                // the latest version.
                if (!string.IsNullOrEmpty(_FusLatestDisplayVersion))
                {
                    LatestFirmwareVersion = _FusLatestDisplayVersion;
                }

                if (!string.IsNullOrEmpty(_FusCurrentDisplayVersion))
                {
                    CurrentFirmwareVersion = _FusCurrentDisplayVersion;
                }

                // 개별 펌웨어 업그레이드
                if (_FusObexSupport == FirmwareUpdateAgentHelper.ObexSupport.Available)
                {
                    // FirmwareUpgradeDetail_Obex is registered with DeviceHelper only when OBEX is
                    // Available. Otherwise no callback is registered by this method.
                    this.DeviceHost.DeviceHelper.InitStartFUSFunc(FirmwareUpgradeDetail_Obex);
                }

                if (_FusGetUpdateInfoResult == 0) // FirmwareAvail
                {
                    ExistLatestVersion = true;                                                              //Update버튼활성화
                    FirmwareUpdateButtonVisible = true;                                                     //Update버튼 Visible
                    AlreadyLatestVersion = false;
                    IsCurrentVersion = true;                                                                //현재 펌웨어버젼임
                    IsValidVersion = true;                                                                  //업그레이드유효함
                    IsShowFirmwareInfo = false;                                                             //Red_Alarm이미지안보이게함
                    ModelName = itfUpdateDeviceinfo.ModelName;
                    ServiceName = itfUpdateDeviceinfo.ModelName + " " + Res.MSG_FWU_ServiceName;
                    ServiceVersion = _FusLatestDisplayVersion;
                    ServiceContent = _FusDescriptionString;

                    // The MR firmware entry is shown only when OS MR is supported and
                    // _FusButtonType is the string "3". The same test is repeated in branches 3, 6
                    // and 7.
                    if (_FusIsOSMRSupport == true && _FusButtonType.CompareTo("3") == 0)
                    {
                        IsExistMRFirmware = true;
                    }
                    else
                    {
                        IsExistMRFirmware = false;
                    }

                    MRFirmwareVersion = _FusMRLatestDisplayVersion;
                    MRFirmwareServiceName = itfUpdateDeviceinfo.ModelName + " " + Res.MSG_FWU_ServiceName;
                    MRFirmwareServiceVersion = _FusMRLatestDisplayVersion;
                    MRFirmwareServiceContent = _FusMRDescriptionString;

                    // An empty ServiceContent hides the firmware info button, and any description
                    // text shows it.
                    if (ServiceContent.CompareTo("") == 0 || ServiceContent.Length == 0)
                    {
                        IsShowFirmwareInfoButton = false;
                    }
                    else
                    {
                        IsShowFirmwareInfoButton = true;
                    }

                    FirmwareVersionDesc = Res.MSG_FWU_Info_VersionDesc2;
                    FirmwareVersionDesc2 = Res.MSG_FWU_Info_VersionDesc3;

                    // Even with an update available, BT and ETHERNET connections get no update
                    // button. The panel shows MSG_FWU_Bluetooth and reports the version as already
                    // latest.
                    if (this.DeviceHost.DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.BT
                        || this.DeviceHost.DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.ETHERNET)
                    {
                        EnableFirmwareUpdate = false;
                        ExistLatestVersion = false;
                        FirmwareUpdateButtonVisible = false;
                        AlreadyLatestVersion = true;
                        FirmwareVersionDesc = Res.MSG_FWU_Bluetooth;                                     //등록 불가 (USB 로 연결 하세요!)
                    }
                }
                else
                {
                    // Defaults for every non-zero code: no update button and already latest. The
                    // branches below then adjust these.
                    ExistLatestVersion = false;                                            //Update버튼비활성화
                    FirmwareUpdateButtonVisible = false;                                   //Update버튼 Invisible
                    AlreadyLatestVersion = true;                                           //최신버젼임

                    if (_FusGetUpdateInfoResult == 1 || _FusGetUpdateInfoResult == 10) // FirmwareUnavail
                    {
                        // The product code is appended in parentheses unless the product code,
                        // model name or platform is in this fixed list. For example, firmware "X1"
                        // with product code "ABC" shows "X1 (ABC)", while a listed product code
                        // shows just "X1".
                        if (itfUpdateDeviceinfo.ProductCode.ToUpperInvariant().CompareTo("LGT") != 0
                            && itfUpdateDeviceinfo.ProductCode.ToUpperInvariant().CompareTo("RENLENIX") != 0
                            && itfUpdateDeviceinfo.ProductCode.ToUpperInvariant().CompareTo("SKT") != 0
                            && itfUpdateDeviceinfo.ProductCode.ToUpperInvariant().CompareTo("MPK") != 0
                            && itfUpdateDeviceinfo.ProductCode.ToUpperInvariant().CompareTo("T00") != 0
                            && itfUpdateDeviceinfo.ProductCode.ToUpperInvariant().CompareTo("U00") != 0
                            && itfUpdateDeviceinfo.ProductCode.ToUpperInvariant().CompareTo("M00") != 0
                            && itfUpdateDeviceinfo.ProductCode.ToUpperInvariant().CompareTo("ANY") != 0
                            && itfUpdateDeviceinfo.ModelName.ToUpperInvariant().CompareTo("SPH-D710") != 0
                            && itfUpdateDeviceinfo.ModelName.ToUpperInvariant().CompareTo("SCH-I919") != 0
                            && itfUpdateDeviceinfo.ModelName.ToUpperInvariant().CompareTo("SCH-I919U") != 0
                            && itfUpdateDeviceinfo.ModelName.ToUpperInvariant().CompareTo("SCH-I779") != 0
                            && itfUpdateDeviceinfo.DevicePlatform.ToUpperInvariant().CompareTo("LTE_A") != 0
                            && itfUpdateDeviceinfo.DevicePlatform.ToUpperInvariant().CompareTo("LTE_B") != 0
                            )
                        {
                            CurrentFirmwareVersion = this.DeviceHost.DeviceHelper.Device.FirmwareVersion + string.Format(" ({0})", itfUpdateDeviceinfo.ProductCode);
                        }
                        else
                        {
                            CurrentFirmwareVersion = this.DeviceHost.DeviceHelper.Device.FirmwareVersion;
                        }

                        IsShowFirmwareInfo = false;                                         //Red_Alarm이미지안보이게함
                        IsShowFirmwareInfoButton = false;
                        IsValidVersion = false;                                             //아직펌웨어버젼이최신버젼임
                        // Both codes show the same panel layout. 1 gets the "latest version" text
                        // and 10 gets the non-upgradeable-device text.
                        if (_FusGetUpdateInfoResult == 1) // FirmwareUnavail
                            FirmwareVersionDesc = Res.MSG_FWU_Caution_Latest_Version_Ex;
                        else                              // NonSupportProcode
                            FirmwareVersionDesc = Res.MSG_FWU_NonUpgradeDevice;

                        FirmwareVersionDesc2 = "";
                        // This writes the raw device firmware version back into
                        // itfUpdateDeviceinfo, so later readers of DisplayFirmwareVersion see that
                        // version instead of the display string.
                        if (itfUpdateDeviceinfo != null)
                            itfUpdateDeviceinfo.DisplayFirmwareVersion = this.DeviceHost.DeviceHelper.Device.FirmwareVersion;
                    }
                    else if (_FusGetUpdateInfoResult == 2)     // FUS.Agent.Blocking
                    {
                        IsShowFirmwareInfo = false;             //Red_Alarm이미지안보이게함
                        IsShowFirmwareInfoButton = false;
                        IsValidVersion = false;
                        // When the code was forced to 2 above, this test is true and the button
                        // text becomes an agent update. A code 2 that comes from the check itself
                        // gets the live update text.
                        if (this.DeviceHost.PluginHost.IsFusAgentBlocking)
                        {
                            FirmwareVersionDesc = Res.FUS_MSG_NEED_AGENT_UPDATE;
                            KiesUpdate = Res.MNU_Update;
                        }
                        else
                        {
                            FirmwareVersionDesc = Res.MSG_FWU_Caution_Blocking;
                            KiesUpdate = Res.MSG_FWU_LiveUpdate;

                        }
                        // Unlike the other non-zero codes, code 2 keeps the update button visible
                        // and enabled, so the user can act on the blocking message.
                        AlreadyLatestVersion = false;
                        ExistLatestVersion = true;              //Update버튼활성화
                        FirmwareUpdateButtonVisible = true;
                        FirmwareVersionDesc2 = "";

                        if (itfUpdateDeviceinfo != null)
                            itfUpdateDeviceinfo.DisplayFirmwareVersion = this.DeviceHost.DeviceHelper.Device.FirmwareVersion;
                    }
                    else if (_FusGetUpdateInfoResult == 3)
                    {
                        IsValidVersion = true;
                        IsShowFirmwareInfoButton = false;
                        IsShowFirmwareInfo = true;
                        // Code 3 makes latest and current the same: DisplayNewVersion is copied
                        // from DisplayFirmwareVersion, and LatestFirmwareVersion takes
                        // _FusCurrentDisplayVersion. The red alarm image is shown and the update
                        // button stays hidden.
                        itfUpdateDeviceinfo.DisplayNewVersion = itfUpdateDeviceinfo.DisplayFirmwareVersion;
                        FirmwareVersionDesc = Res.MSG_FWU_Caution_Latest_Version_Ex;
                        ServiceName = itfUpdateDeviceinfo.ModelName + " " + Res.MSG_FWU_ServiceName;
                        ServiceVersion = _FusLatestDisplayVersion;
                        ServiceContent = _FusDescriptionString;
                        LatestFirmwareVersion = _FusCurrentDisplayVersion;

                        if (_FusIsOSMRSupport == true && _FusButtonType.CompareTo("3") == 0)
                        {
                            IsExistMRFirmware = true;
                        }
                        else
                        {
                            IsExistMRFirmware = false;
                        }

                        MRFirmwareVersion = _FusMRLatestDisplayVersion;
                        MRFirmwareServiceName = itfUpdateDeviceinfo.ModelName + " " + Res.MSG_FWU_ServiceName;
                        MRFirmwareServiceVersion = _FusMRLatestDisplayVersion;
                        MRFirmwareServiceContent = _FusMRDescriptionString;
                    }
                    else if (_FusGetUpdateInfoResult == 4 || _FusGetUpdateInfoResult == 5)
                    {
                        IsShowFirmwareInfo = true;                                          
                        IsShowFirmwareInfoButton = false;
                        // Codes 4 and 5 show the text from itfFirmwareException.ErrorMessage and
                        // clear the latest version.
                        FirmwareVersionDesc = itfFirmwareException.ErrorMessage; 

                        LatestFirmwareVersion = ""; 

                        // Prefers the display version for the current version and falls back to
                        // the device's raw firmware version. Either way the product code is added
                        // in parentheses.
                        if (!string.IsNullOrEmpty(itfUpdateDeviceinfo.DisplayFirmwareVersion))
                        {
                            CurrentFirmwareVersion = itfUpdateDeviceinfo.DisplayFirmwareVersion + string.Format(" ({0})", itfUpdateDeviceinfo.ProductCode);
                        }
                        else
                        {
                            CurrentFirmwareVersion = this.DeviceHost.DeviceHelper.Device.FirmwareVersion + string.Format(" ({0})", itfUpdateDeviceinfo.ProductCode);
                        }
                    }
                    else if (_FusGetUpdateInfoResult == 6)
                    {
                        //Firmware Upgrade is forbidden( OverDownload )

                        IsShowFirmwareInfoButton = false;
                        // The update state is marked as existing, but the button is hidden and
                        // updates are disabled. Code 6 is also excluded from the automatic dialog
                        // further down.
                        ExistLatestVersion = true;                                  //Update버튼활성화
                        FirmwareUpdateButtonVisible = false;
                        AlreadyLatestVersion = false;
                        IsCurrentVersion = true;                                    //현재 펌웨어버젼임
                        IsValidVersion = true;                                      //업그레이드유효함
                        IsShowFirmwareInfo = false;                                 //Red_Alarm이미지안보이게함
                        EnableFirmwareUpdate = false;
                        ModelName = itfUpdateDeviceinfo.ModelName;
                        ServiceName = itfUpdateDeviceinfo.ModelName + " " + Res.MSG_FWU_ServiceName;
                        ServiceVersion = _FusLatestDisplayVersion;
                        ServiceContent = _FusDescriptionString;

                        FirmwareVersionDesc = Res.MSG_FWU_OverDownloadCount;

                        if (_FusIsOSMRSupport == true && _FusButtonType.CompareTo("3") == 0)
                        {
                            IsExistMRFirmware = true;
                        }
                        else
                        {
                            IsExistMRFirmware = false;
                        }

                        MRFirmwareVersion = _FusMRLatestDisplayVersion;
                        MRFirmwareServiceName = itfUpdateDeviceinfo.ModelName + " " + Res.MSG_FWU_ServiceName;
                        MRFirmwareServiceVersion = _FusMRLatestDisplayVersion;
                        MRFirmwareServiceContent = _FusMRDescriptionString;
                    }
                    else if (_FusGetUpdateInfoResult == 7)
                    {
                        // Same layout as code 6, except that the info button follows
                        // ServiceContent and the text is MSG_FWU_LimitBinary.
                        ExistLatestVersion = true;                                  //Update버튼활성화
                        FirmwareUpdateButtonVisible = false;
                        AlreadyLatestVersion = false;
                        IsCurrentVersion = true;                                    //현재 펌웨어버젼임
                        IsValidVersion = true;                                      //업그레이드유효함
                        IsShowFirmwareInfo = false;                                 //Red_Alarm이미지안보이게함
                        EnableFirmwareUpdate = false;

                        ModelName = itfUpdateDeviceinfo.ModelName;
                        ServiceName = itfUpdateDeviceinfo.ModelName + " " + Res.MSG_FWU_ServiceName;
                        ServiceVersion = _FusLatestDisplayVersion;
                        ServiceContent = _FusDescriptionString;

                        if (ServiceContent.CompareTo("") == 0 || ServiceContent.Length == 0)
                        {
                            IsShowFirmwareInfoButton = false;
                        }
                        else
                        {
                            IsShowFirmwareInfoButton = true;
                        }

                        FirmwareVersionDesc = Res.MSG_FWU_LimitBinary;

                        if (_FusIsOSMRSupport == true && _FusButtonType.CompareTo("3") == 0)
                        {
                            IsExistMRFirmware = true;
                        }
                        else
                        {
                            IsExistMRFirmware = false;
                        }

                        MRFirmwareVersion = _FusMRLatestDisplayVersion;
                        MRFirmwareServiceName = itfUpdateDeviceinfo.ModelName + " " + Res.MSG_FWU_ServiceName;
                        MRFirmwareServiceVersion = _FusMRLatestDisplayVersion;
                        MRFirmwareServiceContent = _FusMRDescriptionString;

                    }
                    else if (_FusGetUpdateInfoResult == 9)
                    {
                        // Code 9 disables updates and shows the upgrade-later text.
                        // ExistLatestVersion keeps the false set by the default block.
                        EnableFirmwareUpdate = false;
                        FirmwareUpdateButtonVisible = false;
                        IsShowFirmwareInfo = false;
                        IsShowFirmwareInfoButton = false;
                        IsValidVersion = false;
                        FirmwareVersionDesc = Res.FUS_MSG_Upgrade_Later;
                        FirmwareVersionDesc2 = "";

                        CurrentFirmwareVersion = this.DeviceHost.DeviceHelper.Device.FirmwareVersion
                            + string.Format(" ({0})", itfUpdateDeviceinfo.ProductCode);

                        if (itfUpdateDeviceinfo != null)
                            itfUpdateDeviceinfo.DisplayFirmwareVersion = this.DeviceHost.DeviceHelper.Device.FirmwareVersion;
                    }
                    else if (_FusGetUpdateInfoResult == 99)
                    {
                        // The empty-version state clears the current version and shows
                        // FUS_MSG_Error_EmptyVersion with no buttons.
                        IsShowFirmwareInfo = false;
                        IsShowFirmwareInfoButton = false;
                        ExistLatestVersion = false;
                        FirmwareUpdateButtonVisible = false;
                        IsValidVersion = false;
                        FirmwareVersionDesc = Res.FUS_MSG_Error_EmptyVersion;
                        FirmwareVersionDesc2 = "";
                        CurrentFirmwareVersion = "";
                    }
                    else
                    {
                        // Catches -1, 8 and any code not tested above. Code 8 still opens the
                        // upgrade detail through the else-if at the end of the method.
                        FirmwareVersionDesc = "";
                        IsValidVersion = false;                        //아직펌웨어버젼이최신버젼임
                        IsShowFirmwareInfoButton = false;
                    }

                    // The BT/ETHERNET restriction is applied to every non-zero code as well. Here
                    // AlreadyLatestVersion is left as its branch set it.
                    if (this.DeviceHost.DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.BT
                        || this.DeviceHost.DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.ETHERNET)
                    {
                        EnableFirmwareUpdate = false;
                        ExistLatestVersion = false;
                        FirmwareUpdateButtonVisible = false;

                        FirmwareVersionDesc = string.Format(Res.MSG_FWU_Bluetooth);
                    }
                }
                // ExistLatestVersion is true only after codes 0, 2, 6 and 7. Codes 6 and 7 are
                // excluded here and 2 inside the lambda, so only code 0 over USB can open the
                // dialog automatically.
                if (ExistLatestVersion && _FusGetUpdateInfoResult != 6 && _FusGetUpdateInfoResult != 7 &&
                    _FusGetUpdateInfoResult != 8 && this.DeviceHost.DeviceHelper.Device.DeviceConnectionMode != DeviceConnectMode.BT && this.DeviceHost.DeviceHelper.Device.DeviceConnectionMode != DeviceConnectMode.ETHERNET)
                {
                    // BeginInvoke queues the check on the UI thread at SystemIdle and returns at
                    // once, so SetFusStatus does not wait for the dialog.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle,
                        new Action(() =>
                        {

                            // The dialog opens only when the stored notification option for this
                            // DeviceID is false and a popup frame can be shown.
                            bool option = GetFusNotificationInfo(itfUpdateDeviceinfo.DeviceID);

                            // This IsPossiblePopup call only logs its result. The condition below
                            // calls it again.
                            if (KiesPopupFrame.IsPossiblePopup())
                                OBRARENLogger.OutputDebugString("[FUS] KiesPopupFrame Is Possible Popup?   true ");
                            else
                                OBRARENLogger.OutputDebugString("[FUS] KiesPopupFrame Is Possible Popup?  false - Fus Show Notice Window = SKIP");


                            if (option == false && _FusGetUpdateInfoResult != 2 && KiesPopupFrame.IsPossiblePopup())
                            {
                                this.bNotiCheckBox = true;
                                this.FirmwareUpgradeDetail(FirmwareUpdateAgentHelper.FUSUpdateBinaryType.FactoryKies);
                            }
                        }));
                }
                else if(_FusGetUpdateInfoResult == 8)
                {
                    // Code 8 opens the upgrade detail straight away on the thread running
                    // SetFusStatus, which is the worker thread when called from
                    // InitFirmwareUpgrade_PlugIn. It does not check the notification option or
                    // popup availability.
                    this.FirmwareUpgradeDetail(FirmwareUpdateAgentHelper.FUSUpdateBinaryType.FactoryKies);
                }
            }
            catch (Exception e)
            {
                // Any exception leaves the panel in an error look: red alarm image shown, info
                // button hidden and latest version cleared.
                OBRARENLogger.OutputDebugString("SetFusStatus Exception");
                OBRARENLogger.OutputDebugString(e.Message);
                OBRARENLogger.OutputDebugString(e.StackTrace);

                try
                {
                    if (this != null)
                    {
                        IsShowFirmwareInfo = true;
                        IsShowFirmwareInfoButton = false;

                        if (!string.IsNullOrEmpty(LatestFirmwareVersion))
                            LatestFirmwareVersion = "";
                    }
                }
                catch
                {
                }

                // The current version is set to the raw device firmware version plus the product
                // code only when DeviceHost, DeviceHelper, Device and itfUpdateDeviceinfo are all
                // present. Otherwise it keeps its last value.
                if ( this.DeviceHost != null && this.DeviceHost.DeviceHelper != null && this.DeviceHost.DeviceHelper.Device != null && itfUpdateDeviceinfo != null )
                {
                    CurrentFirmwareVersion = this.DeviceHost.DeviceHelper.Device.FirmwareVersion
                        + string.Format(" ({0})", itfUpdateDeviceinfo.ProductCode);
                }
            }
        }
        #endregion
        #endregion
    }
}
