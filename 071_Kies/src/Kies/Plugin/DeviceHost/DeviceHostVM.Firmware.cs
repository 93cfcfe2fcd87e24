using System;
using System.Windows.Input;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using FirmwareUpdateAgentHelper = Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;

namespace Kies.Plugin.DeviceHost
{
    // The firmware update steps the panel and menus call (FusSetupUpdateInfo, SetFusStatus,
    // StartFactoryBinaryUpgrade): the update agent is set up with _AgentParameter, asked for the
    // update information (whose fields fill the _Fus* state that SetFusStatus reads) and started
    // for the chosen binary, over OBEX when the device takes it.
    public partial class DeviceHostVM
    {
        private string _kiesUpdate;
        /// <summary>The firmware panel's update button label.</summary>
        public string KiesUpdate
        {
            get { return _kiesUpdate; }
            set
            {
                _kiesUpdate = value;
                OnPropertyChanged("KiesUpdate");
            }
        }

        private bool _isCurrentVersion;
        /// <summary>The panel shows the device's current firmware version line.</summary>
        public bool IsCurrentVersion
        {
            get { return _isCurrentVersion; }
            set
            {
                _isCurrentVersion = value;
                OnPropertyChanged("IsCurrentVersion");
            }
        }

        /// <summary>
        /// The host's update check answered: its device information is what the agent is set up
        /// with (SetAgentParameter) and what the panel shows.
        /// </summary>
        private void PluginHost_CallCheckedUpdateDeviceCompletedEvent(IFUSUpdateDeviceInfo info, IFUSFirmwareException firmwareException)
        {
            this.DeviceHost.PluginHost.CallCheckedUpdateDeviceCompletedEvent -= new CallCheckUpdateDeviceCompletedHandler(PluginHost_CallCheckedUpdateDeviceCompletedEvent);
            itfUpdateDeviceinfo = info;
        }

        /// <summary>Sets the update agent up for the binary kind with this device's parameters.</summary>
        private bool FusIntialize(FirmwareUpdateAgentHelper.FUSUpdateBinaryType binaryType)
        {
            return FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.Initialize(
                _AgentParameter.DeviceID, _AgentParameter.ModelName, _AgentParameter.DisplayName,
                _AgentParameter.SwBinVersion, _AgentParameter.HidBinVersion, _AgentParameter.ProductCode,
                _AgentParameter.NationCode, _AgentParameter.DevicePlatform, _AgentParameter.IsPhoneSave,
                string.Empty, string.Empty, string.Empty, string.Empty, 0, _AgentParameter.IMEI,
                binaryType, _AgentParameter.MNC, _AgentParameter.GALSAREN);
        }

        /// <summary>
        /// Asks the agent for the update information of the binary kind and keeps what it reports
        /// (its error code is the status SetFusStatus maps).
        /// </summary>
        private void FusGetUpdateInfo_SupportZLog(FirmwareUpdateAgentHelper.FUSUpdateBinaryType binaryType)
        {
            FirmwareUpdateAgentHelper.FUSUpdateInfo info = FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.GetUpdateInfo_ZLog(binaryType);
            if (info == null)
            {
                return;
            }

            _FusGetUpdateInfoResult = info.ErrorCode;
            _FusLatestDisplayVersion = info.LatestDisplayVersion;
            _FusMRLatestDisplayVersion = info.MRLatestDisplayVersion;
            _FusCurrentDisplayVersion = info.CurrentDisplayVersion;
            _FusIsAlarmNotify = info.IsAlarmNotify;
            _FusButtonType = info.ButtonType;
            _FusIsOSMRSupport = info.IsOSMRSupport;
            _FusObexSupport = info.supportObex;
            _FusMemorySizeCheck = info.nMemorySizeCheck;
            _FusRootingSupport = info.rootingSupport;
            _factorySupport = info.factorySupport;
            _factoryFileExist = info.factoryFileExist;
            _BinarySize = info.nBinarySize;
        }

        private string FusGetDescriptionString()
        {
            return FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.GetDescriptionString();
        }

        private string FusGetAddDescriptionString()
        {
            return FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.GetAddDescriptionString();
        }

        /// <summary>
        /// Asks the update server (through the agent) for the newest firmware: sets
        /// ExistLatestVersion and returns the newest version, or the current one when none is newer.
        /// </summary>
        private string GetFWLatestVersionFromServer()
        {
            FusSetupUpdateInfo();
            ExistLatestVersion = _FusGetUpdateInfoResult == 0 && !string.IsNullOrEmpty(_FusLatestDisplayVersion);
            return ExistLatestVersion ? _FusLatestDisplayVersion : CurrentFirmwareVersion;
        }

        /// <summary>The factory binary menu: the agent is set up for that binary before the upgrade starts.</summary>
        private void ExecuteFUSInitializeMenu()
        {
            if (!SetAgentParameter())
            {
                return;
            }
            FusIntialize(FirmwareUpdateAgentHelper.FUSUpdateBinaryType.FactoryBinary);
            FusGetUpdateInfo_SupportZLog(FirmwareUpdateAgentHelper.FUSUpdateBinaryType.FactoryBinary);
            StartFactoryBinaryUpgrade();
        }

        /// <summary>
        /// The firmware update runs with this device alone: true when no other device is
        /// connected.
        /// </summary>
        private bool CheckDeviceConnectList()
        {
            if (ConnectedDeviceItemsList != null)
            {
                foreach (IDeviceInfo device in ConnectedDeviceItemsList)
                {
                    if (device.DeviceGUID != this.DeviceHost.DeviceHelper.Device.DeviceGUID)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Starts the update of the binary kind: over OBEX (the device answers through
        /// FirmwareUpgradeDetail_Obex) when it takes it, else the agent's own caution and update.
        /// </summary>
        public void FirmwareUpgradeDetail(FirmwareUpdateAgentHelper.FUSUpdateBinaryType binaryType)
        {
            if (_FusObexSupport == FirmwareUpdateAgentHelper.ObexSupport.Available)
            {
                CallFUSObex((int)binaryType);
                return;
            }

            bool isSave;
            if (!FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.ShowNormalCautionWindow(out isSave))
            {
                return;
            }
            _AgentParameter.IsPhoneSave = isSave ? "true" : "false";
            this.DeviceHost.IsFusInProgress = true;
            FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.StartFUS(0, _AgentParameter.IsPhoneSave, (int)binaryType);
        }

        /// <summary>The device's answer to the OBEX checks: the agent starts the update over OBEX.</summary>
        private void FirmwareUpgradeDetail_Obex(int nBinaryType)
        {
            this.DeviceHost.IsFusInProgress = true;
            if (FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.StartFUS_Obex(0, _AgentParameter.IsPhoneSave, nBinaryType, string.Empty) == 0)
            {
                FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.PostStartFUS_Obex();
            }
        }

        /// <summary>
        /// The update button: a blocking agent is updated first; otherwise, with this device the
        /// only one connected, the home binary update starts.
        /// </summary>
        public void StartFirmwareUpgradeCommand_Execute(object sender)
        {
            if (this.DeviceHost.PluginHost.IsFusAgentBlocking)
            {
                if (FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.ShowAgentUpdateMessageBox())
                {
                    FirmwareUpdateAgentHelper.FUSAgentHelper.Instance.StartUpdateAgent();
                }
                return;
            }

            if (!CheckDeviceConnectList())
            {
                return;
            }
            this.bNotiCheckBox = sender == null;
            FirmwareUpgradeDetail(FirmwareUpdateAgentHelper.FUSUpdateBinaryType.HomeBinary);
        }

        public ICommand DeviceFirmwareUpgradeCommand
        {
            get
            {
                return _DeviceFirmwareUpgradeCommand ?? (_DeviceFirmwareUpgradeCommand = new RelayCommand(p => DeviceFirmwareUpgradeCommand_Execute()));
            }
        }

        /// <summary>The firmware menu: the device page is shown and the firmware upgrade popup opens.</summary>
        private void DeviceFirmwareUpgradeCommand_Execute()
        {
            this.DeviceHost.PluginHost.PluginTree.GotoPluginNotExpanded(this.DeviceHost);
            _isFirmwareTabChecked = true;
            FUSStart_Execute();
        }
    }
}
