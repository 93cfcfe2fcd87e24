/*
 * Defines the calls made on the firmware-update agent. FUSAgentHelper implements them by
 * forwarding each call through reflection to an agent object loaded at runtime.
 */
namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    public interface IFirmwareUpdateAgent
    {
        /// <summary>
        /// The enum argument reaches the agent as an int.
        /// </summary>
        bool Initialize(string DeviceID, string ModelName, string DisplayName, string SwBinVersion, string HidBinVersion, string ProductCode, string NationCode, string DevicePlatform, string IsPhoneSave, string PhoneNumber, string SecurityID, string SecurityPassword, string EmergencyOTPCode, int type, string IMEI, FUSUpdateBinaryType updateBinaryType, string MNC, string GALSAREN);
        FUSUpdateInfo GetUpdateInfo(FUSUpdateBinaryType binaryType);
        FUSUpdateInfo GetUpdateInfo_ZLog(FUSUpdateBinaryType binaryType);
        bool StartFUS(int type, string isPhoneSave);
        bool StartFUS(int type, string isPhoneSave, int updateBinaryType);
        int StartFUS_Obex(int type, string isPhoneSave, int updateBinaryType, string strKiesDevconInfo);
        int PostStartFUS_Obex();
        bool IsRecoveryList();
        bool IsAgentUpdate();
        string GetDescriptionString();
        string GetAddDescriptionString();
        bool StartUpdateAgent();
        bool ShowRecoveryMessageBox();
        /// <summary>
        /// The agent's int result is returned unchanged.
        /// </summary>
        int ShowCheckBackupView(FUSUpdateBinaryType updateBinaryType);
        bool ShowSNCheckForFbUpgrade();
        void ShowFactoryNotSupportPopup(string modelname);
        bool ShowFactoryBinaryUpdateCautionView();
        bool ShowFactoryBinaryUpdateCautionView(string strDisplayModelName);
        bool ShowFactoryCheckUpdateVersionPopup(string displayModelName, string currentVersion, string latestVersion);
        /// <summary>
        /// doNotNotify goes to the agent and returns holding the value the agent set.
        /// </summary>
        bool ShowNoticeWindows(string displayModelName, string currentVersion, string latestVersion, string latestMRVersion, ref bool doNotNotify);
        /// <summary>
        /// isSave starts as false and comes back holding the agent's value.
        /// </summary>
        bool ShowNormalCautionWindow(out bool isSave);
        bool ShowSizeCheckPopup(string dataMemory, long internalFreeSize);
        bool ShowBatLevelCheckPopup(string batLevel);
        void ShowSDCardCheckPopup();
        void Terminate();
        bool Predownload(bool p);
        bool SetupFUS();
        bool ShowAgentUpdateMessageBox();
        bool ContinueBackupFlgFromWeb();
        /// <summary>
        /// Returns 0 both when the agent call fails and when the agent itself returns 0.
        /// </summary>
        int SendBackUpFailLog(int nBackupStatus);
        /// <summary>
        /// strRecvDocument is filled from the agent's by-reference argument, or null if the agent
        /// leaves no string there.
        /// </summary>
        bool QueryLatestMP3PVersionFromServer(string strModelName, string strDevicePlatform, string strCurrentFirmwareVersion, string strBuyerCode, string strProductNumber, out string strRecvDocument);
        bool StartMP3PFus(string strModelName, string strDevicePlatform, string strCurrentFirmwareVersion, string strBuyerCode, string strProductNumber, string strTargetExternalDriveName);
        void SendGLogAgent();
        /// <summary>
        /// This call and the next two are forwarded to agent methods named ObexBatteryCheck,
        /// ObexMemSizeCheck and ObexRootingCheck.
        /// </summary>
        bool FUSObexBatteryCheck(string strBatteryCheck);
        bool FUSObexMemSizeCheck(int nMemorySizeType, string strMemSizeCheck);
        int FUSObexRootingCheck(string strRootingCheck);
        void ShowFUSNotEnoughDisk(int nMode, int nNeedSize);
    }
}
