/*
 * Bridges managed callers to the native Agent.dll firmware-update engine. Almost every public
 * member marshals its arguments into one P/Invoke export and returns the native result unchanged.
 * Construction does the setup work. It reads a test-mode flag from the current user's FUS registry
 * key and may show a hidden helper window on the WPF dispatcher. It then writes a machine-derived
 * 32-byte key and 16-byte IV to two file locations, registers the calling program, records the
 * install mode in the registry, and starts the predownloader last. Result-reading calls pass
 * preallocated StringBuilder buffers for the native side to fill, then copy them into managed
 * strings or an FUSUpdateInfo.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using FirmwareUpdate.Agent.Enum;
using System.IO;
using System.Linq;
using KiesActiveDeactiver;

using System.Security.AccessControl;
using Microsoft.Win32;

namespace FirmwareUpdate.Agent
{
    /// <summary>
    /// Native work goes through the extern declarations below. The CallNative_ wrappers add no
    /// checks, so argument validation and error reporting are left entirely to Agent.dll.
    /// </summary>
    public class FirmwareUpdateAgent : Interface.IFirmwareUpdateAgent
    {
        /// <summary>
        /// Set by either constructor from the NativeAgentTest registry value. Constructor #1 uses
        /// it to skip the hidden window, and the finalizer reads it only to write a trace line.
        /// </summary>
        private Boolean m_bIsTestModeOrNot = false;

        /// <summary>
        /// Declarations without a CharSet use the P/Invoke default, ANSI, for String parameters;
        /// those marked CharSet.Unicode pass UTF-16. A Boolean return or ref Boolean is marshaled
        /// as a 4-byte Win32 BOOL, so the native side must use a 4-byte zero or non-zero value.
        /// </summary>
        [DllImport("Agent.dll")]
        private static extern void SetCallerProgram_Exported(int nCallerProgram);

        [DllImport("Agent.dll")]
        private static extern void StartPredownloader_Exported();

        /// <summary>
        /// Takes 18 arguments in a fixed order, and the native side matches them only by position.
        /// Reordering here must be mirrored in Agent.dll. Every string is passed as UTF-16.
        /// </summary>
        [DllImport("Agent.dll",CharSet = CharSet.Unicode)]
        private static extern Boolean Initialize_Exported(String DeviceID, String ModelName, String DisplayName,
            String SwBinVersion, String HidBinVersion, String ProductCode, String NationCode,
            String DevicePlatform, String IsPhoneSave, String PhoneNumber, String SecurityID, String SecurityPassword,
            String EmergencyOTPCode, int type, String IMEI, int updateBinaryType, String MNC, String GALSAREN);

        // for compatibility
        private static bool Initialize_Exported(String DeviceID, String ModelName, String DisplayName,
          String SwBinVersion, String HidBinVersion, String ProductCode, String NationCode,
          String DevicePlatform, String IsPhoneSave, String PhoneNumber, String SecurityID, String SecurityPassword,
          String EmergencyOTPCode, int type, String IMEI, int updateBinaryType)
        {
            // Passes empty MNC and GALSAREN strings.
            return Initialize_Exported(DeviceID, ModelName, DisplayName,
                SwBinVersion, HidBinVersion, ProductCode, NationCode,
                DevicePlatform, IsPhoneSave, PhoneNumber, SecurityID, SecurityPassword,
                EmergencyOTPCode, type, IMEI, updateBinaryType, "", "");
        }

        /// <summary>
        /// Each StringBuilder is an output buffer whose current capacity sets the size the
        /// marshaler gives the native side to write into. Each ref int and ref Boolean is both read
        /// and written. Callers in this class size the short strings at 256 characters and
        /// strMemoryAnnounce at 5120.
        /// </summary>
        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean GetUpdateInfo_Exported(int binaryType,  
            StringBuilder strlatestDisplayVersion, StringBuilder strMRLatestDisplayVersion, StringBuilder strCurrentDisplayVersion, 
            ref Boolean bIsOSMRSupport, StringBuilder strButtonType, ref Boolean bIsAlarmNotify, ref int nErrorCode,
            StringBuilder strDisplayModelName, ref int nFactorySupport, ref int nFactoryFileExist, ref int nSupportObex, ref int nRootingSupport, ref int nMemorySizeCheck, StringBuilder strMemoryAnnounce, ref int nBinarySize);

        /// <summary>
        /// Same signature and buffer contract as GetUpdateInfo_Exported; only the native entry
        /// point differs.
        /// </summary>
        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean GetUpdateInfo_Zlog_Exported(int binaryType,
            StringBuilder strlatestDisplayVersion, StringBuilder strMRLatestDisplayVersion, StringBuilder strCurrentDisplayVersion,
            ref Boolean bIsOSMRSupport, StringBuilder strButtonType, ref Boolean bIsAlarmNotify, ref int nErrorCode,
            StringBuilder strDisplayModelName, ref int nFactorySupport, ref int nFactoryFileExist, ref int nSupportObex, ref int nRootingSupport, ref int nMemorySizeCheck, StringBuilder strMemoryAnnounce, ref int nBinarySize);

        /// <summary>
        /// bIsSave is passed by ref, so the native side can both read it and overwrite it. That is
        /// why the public wrapper seeds it before the call.
        /// </summary>
        [DllImport("Agent.dll")]
        private static extern Boolean ShowNormalCautionWindow_Exported(ref Boolean bIsSave);

        /// <summary>
        /// strPhoneSave travels as a UTF-16 string rather than a Boolean, so the caller's text
        /// reaches the native side exactly as given.
        /// </summary>
        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean StartFUS_Exported(int type, String strPhoneSave, int updateBinaryType);

        /// <summary>
        /// The entry point is taken from the method name, so renaming this declaration breaks the
        /// binding unless EntryPoint is set. The public IsRecoveryList reaches it under a different
        /// spelling.
        /// </summary>
        [DllImport("Agent.dll")]
        private static extern Boolean IsRecovertyList_Exported();

        [DllImport("Agent.dll")]
        private static extern Boolean IsAgentUpdate_Exported();

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern void GetDescriptionString_Exported(StringBuilder strDescription);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern void GetAddDescriptionString_Exported(StringBuilder strAddDescription);

        [DllImport("Agent.dll")]
        private static extern Boolean StartUpdateAgent_Exported();

        [DllImport("Agent.dll")]
        private static extern Boolean ShowRecoveryMessageBox_Exported();

        /// <summary>
        /// Returns an int rather than a Boolean. The public ShowCheckBackupView passes it through
        /// unchanged, so callers see the native codes directly.
        /// </summary>
        [DllImport("Agent.dll")]
        private static extern int ShowCheckBackupView_Exported(int updateBinaryType);

        [DllImport("Agent.dll")]
        private static extern Boolean ShowSNCheckForFbUpgrade_Exported();

        /// <summary>
        /// No CharSet is given here, so strDisplayModelName is marshaled with the default ANSI
        /// conversion, while neighbouring declarations pass UTF-16. Adding CharSet.Unicode would
        /// change the bytes the native function receives.
        /// </summary>
        [DllImport("Agent.dll")]
        private static extern Boolean ShowFactoryBinaryUpdateCautionView_Exported(String strDisplayModelName);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean ShowFactoryCheckUpdateVersionPopup_Exported(String strDisplayModelName, String strCurrentVersion, String strLatestVersion);

        /// <summary>
        /// doNotNotify is an in/out flag. The native window can change it, and the public
        /// ShowNoticeWindows hands the updated value back to its caller by ref.
        /// </summary>
        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean ShowNoticeWindows_Exported(String strDisplayModelName, String strCurrentVersion, String strLatestVersion, String strLatestMRVersion, ref Boolean doNotNotify);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean ShowOSMRSelectPopup_Exported(String strCurrentOSVersion, String strLatestOSVersion);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean ShowOSMRSelectPopup2_Exported(String strCurrentOSVersion, String strLatestOSVersion, String strAddOSVersion);

        /// <summary>
        /// internalFreeSize is a 64-bit integer, so the matching native parameter must also be
        /// 64-bit for the call to line up.
        /// </summary>
        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean ShowSizeCheckPopup_Exported(String strDataMemory, Int64 internalFreeSize);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean ShowBatLevelCheckPopup_Exported(String strBatLevel);

        [DllImport("Agent.dll")]
        private static extern void ShowSDCardCheckPopup_Exported();

        [DllImport("Agent.dll")]
        private static extern void TerminateAllAgentAction_Exported();

        /// <summary>
        /// One export covers two actions, selected by bStartOrFinish. The public Predownload
        /// forwards the flag untouched.
        /// </summary>
        [DllImport("Agent.dll")]
        private static extern Boolean Predownload_Exported(Boolean bStartOrFinish);

        [DllImport("Agent.dll")]
        private static extern Boolean SetupFUS_Exported();
        
        [DllImport("Agent.dll")]
        private static extern Boolean ShowAgentUpdateMessageBox_Exported();

        [DllImport("Agent.dll")]
        private static extern Boolean ContinueBackupFlgFromWeb_Exported();

        [DllImport("Agent.dll")]
        private static extern int SendBackUpFailLog_Exported(int nBackupStatus);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern void ShowFactoryNotSupportPopup1_Exported(String strSN, String strModelName);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern void ShowFactoryNotSupportPopup2_Exported(String strModelName);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern void ShowFactoryNotSupportPopup3_Exported(String strSN, String strModelName, String strInfo, String strTitle);


        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern void TestInterface_Exported(String strType, String strText);

        /// <summary>
        /// strRecvDocument is an output buffer. The public wrapper gives it a capacity of 25600
        /// characters, which bounds how much the native side can write.
        /// </summary>
        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean QueryLatestMP3PVersionFromServer_Exported(String strModelName, String strDevicePlatform, String strCurrentFirmwareVersion, String strBuyerCode, String strProductNumber, StringBuilder strRecvDocument);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean StartMP3PFus_Exported(String strModelName, String strDevicePlatform, String strCurrentFirmwareVersion, String strBuyerCode, String strProductNumber, String strTargetExternalDriveName);

        [DllImport("Agent.dll")]
        private static extern void SendGLogAgent_Exported();

        [DllImport("Agent.dll",CharSet = CharSet.Unicode)]
        private static extern Boolean ObexBatteryCheck_Exported(String strBatteryCheck);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern Boolean ObexMemSizeCheck_Exported(int nMemorySizeType, String strMemSizeCheck);

        /// <summary>
        /// Returns an int code, unlike the Boolean battery and memory checks beside it.
        /// </summary>
        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern int ObexRootingCheck_Exported(String strRootingCheck);

        /// <summary>
        /// The public ShowFUSNotEnoughDisk returns void, so this int result never reaches its
        /// callers.
        /// </summary>
        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern int ShowFUSNotEnoughDisk_Exported(int nMode, int nNeedSize);

        /// <summary>
        /// Returns int rather than Boolean and takes an extra strKiesDevconInfo string compared
        /// with StartFUS_Exported. StartFUS_Obex passes its result straight back.
        /// </summary>
        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern int StartFUS_Obex_Exported(int type, String strPhoneSave, int updateBinaryType, String strKiesDevconInfo);

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern int PostStartFUS_Obex_Exported();

        [DllImport("Agent.dll", CharSet = CharSet.Unicode)]
        private static extern int ShowEmergencyRepairAndInitialize_Exported();

        /// <summary>
        /// The CallNative_ wrappers give one managed entry point per export and add nothing to the
        /// extern call. Most public members call these wrappers. The Obex checks,
        /// ShowFUSNotEnoughDisk, StartFUS_Obex and PostStartFUS_Obex call their externs directly.
        /// </summary>
        private void CallNative_SetCallerProgram(int nCallerProgram)
        {
            SetCallerProgram_Exported(nCallerProgram);
        }

        private void CallNative_StartPredownloader()
        {
            StartPredownloader_Exported();
        }

        /// <summary>
        /// The only route into the 18-argument native Initialize. All three public overloads come
        /// through here, filling in defaults for arguments they do not take.
        /// </summary>
        private Boolean CallNative_Initialize(String DeviceID, String ModelName, String DisplayName,
            String SwBinVersion, String HidBinVersion, String ProductCode, String NationCode,
            String DevicePlatform, String IsPhoneSave, String PhoneNumber, String SecurityID, String SecurityPassword,
            String EmergencyOTPCode, int type, String IMEI, int updateBinaryType, String MNC, String GALSAREN)
        {
            return Initialize_Exported(DeviceID, ModelName, DisplayName,
                SwBinVersion, HidBinVersion, ProductCode, NationCode,
                DevicePlatform, IsPhoneSave, PhoneNumber, SecurityID, SecurityPassword,
                EmergencyOTPCode, type, IMEI, updateBinaryType, MNC, GALSAREN);
        }

        /// <summary>
        /// Pure pass-through. The caller owns the buffers and their capacities, and reads the ref
        /// values back after the call.
        /// </summary>
        private Boolean CallNative_GetUpdateInfo(int binaryType, StringBuilder strlatestDisplayVersion, StringBuilder strMRLatestDisplayVersion, StringBuilder strCurrentDisplayVersion,
            ref Boolean bIsOSMRSupport, StringBuilder strButtonType, ref Boolean bIsAlarmNotify, ref int nErrorCode,
            StringBuilder strDisplayModelName, ref int nFactorySupport, ref int nFactoryFileExist, ref int nSupportObex, ref int nRootingSupport, ref int nMemorySizeCheck, StringBuilder strMemoryAnnounce, ref int nBinarySize)
        {
            return GetUpdateInfo_Exported(binaryType,
                strlatestDisplayVersion, strMRLatestDisplayVersion, strCurrentDisplayVersion,
                ref bIsOSMRSupport, strButtonType, ref bIsAlarmNotify, ref nErrorCode,
                strDisplayModelName, ref nFactorySupport, ref nFactoryFileExist, ref nSupportObex, ref nRootingSupport, ref nMemorySizeCheck, strMemoryAnnounce, ref nBinarySize);
        }

        private Boolean CallNative_GetUpdateInfo_ZLog(int binaryType, StringBuilder strlatestDisplayVersion, StringBuilder strMRLatestDisplayVersion, StringBuilder strCurrentDisplayVersion,
            ref Boolean bIsOSMRSupport, StringBuilder strButtonType, ref Boolean bIsAlarmNotify, ref int nErrorCode,
            StringBuilder strDisplayModelName, ref int nFactorySupport, ref int nFactoryFileExist, ref int nSupportObex, ref int nRootingSupport, ref int nMemorySizeCheck, StringBuilder strMemoryAnnounce, ref int nBinarySize)
        {
            return GetUpdateInfo_Zlog_Exported(binaryType,
                strlatestDisplayVersion, strMRLatestDisplayVersion, strCurrentDisplayVersion,
                ref bIsOSMRSupport, strButtonType, ref bIsAlarmNotify, ref nErrorCode,
                strDisplayModelName, ref nFactorySupport, ref nFactoryFileExist, ref nSupportObex, ref nRootingSupport, ref nMemorySizeCheck, strMemoryAnnounce, ref nBinarySize);
        }

        private Boolean CallNative_ShowNormalCautionWindow(ref Boolean bIsSave)
        {
            return ShowNormalCautionWindow_Exported(ref bIsSave);
        }

        private Boolean CallNative_StartFUS(int type, String strPhoneSave, int updateBinaryType)
        {
            return StartFUS_Exported(type, strPhoneSave, updateBinaryType);
        }

        private Boolean CallNative_IsRecovertyList()
        {
            return IsRecovertyList_Exported();
        }        

        private Boolean CallNative_IsAgentUpdate()
        {
            return IsAgentUpdate_Exported();
        }

        private void CallNative_GetDescriptionString(StringBuilder strDescription)
        {
            GetDescriptionString_Exported(strDescription);
        }

        private void CallNative_GetAddDescriptionString(StringBuilder strAddDescription)
        {
            GetAddDescriptionString_Exported(strAddDescription);
        }

        private Boolean CallNative_StartUpdateAgent()
        {
            return StartUpdateAgent_Exported();
        }

        private Boolean CallNative_ShowRecoveryMessageBox()
        {
            return ShowRecoveryMessageBox_Exported();
        }

        private int CallNative_ShowCheckBackupView(int updateBinaryType)
        {
            return ShowCheckBackupView_Exported(updateBinaryType);
        }

        private Boolean CallNative_ShowSNCheckForFbUpgrade()
        {
            return ShowSNCheckForFbUpgrade_Exported();
        }

        private Boolean CallNative_ShowFactoryBinaryUpdateCautionView(String strDisplayModelName)
        {
            return ShowFactoryBinaryUpdateCautionView_Exported(strDisplayModelName);
        }

        private Boolean CallNative_ShowFactoryCheckUpdateVersionPopup(String strDisplayModelName, String strCurrentVersion, String strLatestVersion)
        {
            return ShowFactoryCheckUpdateVersionPopup_Exported(strDisplayModelName, strCurrentVersion, strLatestVersion);
        }

        private Boolean CallNative_ShowNoticeWindows(String strDisplayModelName, String strCurrentVersion, String strLatestVersion, String strLatestMRVersion, ref Boolean doNotNotify)
        {
            return ShowNoticeWindows_Exported(strDisplayModelName, strCurrentVersion, strLatestVersion, strLatestMRVersion, ref doNotNotify);
        }

        private Boolean CallNative_ShowOSMRSelectPopup(String strCurrentOSVersion, String strLatestOSVersion)
        {
            return ShowOSMRSelectPopup_Exported(strCurrentOSVersion, strLatestOSVersion);
        }

        private Boolean CallNative_ShowOSMRSelectPopup2(String strCurrentOSVersion, String strLatestOSVersion, String strAddOSVersion)
        {
            return ShowOSMRSelectPopup2_Exported(strCurrentOSVersion, strLatestOSVersion, strAddOSVersion);
        }

        private Boolean CallNative_ShowSizeCheckPopup(String strDataMemory, long internalFreeSize)
        {
            return ShowSizeCheckPopup_Exported(strDataMemory, internalFreeSize);
        }

        private Boolean CallNative_ShowBatLevelCheckPopup(String strBatLevel)
        {
            return ShowBatLevelCheckPopup_Exported(strBatLevel);
        }

        private void CallNative_ShowSDCardCheckPopup()
        {
            ShowSDCardCheckPopup_Exported();
        }

        private void CallNative_TerminateAllAgentAction()
        {
            TerminateAllAgentAction_Exported();
        }

        private Boolean CallNative_Predownload(Boolean bStartOrFinish)
        {
            return Predownload_Exported(bStartOrFinish);
        }

        private Boolean CallNative_SetupFUS()
        {
            return SetupFUS_Exported();            
        }

        private Boolean CallNative_ShowAgentUpdateMessageBox()
        {
            return ShowAgentUpdateMessageBox_Exported();
        }

        private Boolean CallNative_ContinueBackupFlgFromWeb()
        {
            return ContinueBackupFlgFromWeb_Exported();
        }

        private int CallNative_SendBackUpFailLog(int nBackupStatus)
        {
            return SendBackUpFailLog_Exported(nBackupStatus);
        }

        private void CallNative_ShowFactoryNotSupportPopup1(String strSN, String strModelName)
        {
            ShowFactoryNotSupportPopup1_Exported(strSN, strModelName);
        }

        private void CallNative_ShowFactoryNotSupportPopup2(String strModelName)
        {
            ShowFactoryNotSupportPopup2_Exported(strModelName);
        }

        private void CallNative_ShowFactoryNotSupportPopup3(String strSN, String strModelName, String strInfo, String strTitle)
        {
            ShowFactoryNotSupportPopup3_Exported(strSN, strModelName, strInfo, strTitle);
        }

        private void CallNative_TestInterface(String strType, String strText)
        {
            TestInterface_Exported(strType, strText);
        }

        private Boolean CallNative_QueryLatestMP3PVersionFromServer(String strModelName, String strDevicePlatform, String strCurrentFirmwareVersion, String strBuyerCode, String strProductNumber, StringBuilder strRecvDocument)
        {
            return QueryLatestMP3PVersionFromServer_Exported(strModelName, strDevicePlatform, strCurrentFirmwareVersion, strBuyerCode, strProductNumber, strRecvDocument);
        }

        private Boolean CallNative_StartMP3PFus(String strModelName, String strDevicePlatform, String strCurrentFirmwareVersion, String strBuyerCode, String strProductNumber, String strTargetExternalDriveName)
        {
            return StartMP3PFus_Exported(strModelName, strDevicePlatform, strCurrentFirmwareVersion, strBuyerCode, strProductNumber, strTargetExternalDriveName);
        }

        /// <summary>
        /// Public, unlike the other CallNative_ wrappers, so it can be called from outside as well
        /// as through SendGLogAgent.
        /// </summary>
        public void CallNative_SendGLogAgent()
        {
            SendGLogAgent_Exported();
        }
        
        

        /// <summary>
        /// The native int result is discarded, so callers have no way to read what the emergency
        /// repair step returned.
        /// </summary>
        public void CallNative_ShowEmergencyRepairAndInitialize()
        {
            ShowEmergencyRepairAndInitialize_Exported();
        }

        IntPtr m_hModule = IntPtr.Zero;

        /// <summary>
        /// Setup runs in this order: test-mode flag, hidden window, key and IV files, caller
        /// registration, install-mode value, then the predownloader. The predownloader therefore
        /// starts only after the key files and KInstallMode have been written. Outside test mode a
        /// running WPF Application is required, because the window step goes through
        /// Application.Current.Dispatcher.
        /// </summary>
        public FirmwareUpdateAgent()
        {
            Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), FirmwareUpdateAgent constructor #1 Called");

            Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), CurrentDirectory = " + Environment.CurrentDirectory);

            // Opened read-only here. If the FUS key does not exist, the test-mode flag stays
            // false.
            RegistryKey TestModeRegi = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0\FUS", false);
            if (TestModeRegi != null)
            {
                // A missing NativeAgentTest value reads as "false". Test mode needs the value set
                // to exactly true; CompareTo is case-sensitive, so True or TRUE do not count.
                String bTestMode = TestModeRegi.GetValue("NativeAgentTest", "false") as String;

                if (bTestMode.CompareTo("true") == 0)
                {
                    Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), Agent Test Mode");
                    m_bIsTestModeOrNot = true;
                }
            }

            Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), KiesActiveDeactiveDlgForXPOnly");
            if (!m_bIsTestModeOrNot)
            {
                // Invoke runs the lambda synchronously on the UI thread, so the constructor waits
                // until the window has been created and shown. When called from the UI thread
                // itself, the lambda runs inline.
                Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    KiesActiveDeactiveDlgForXPOnly myWin2 = new KiesActiveDeactiveDlgForXPOnly();

                    // Setting the main window as owner ties this window's lifetime to it.
                    // ShowInTaskbar false keeps it out of the taskbar.
                    myWin2.Owner = Application.Current.MainWindow;
                    myWin2.ShowInTaskbar = false;

                    // Manual placement puts the window 1000 units past the primary screen's full
                    // width and height, outside the primary screen. For example, with a 1920 by
                    // 1040 full-screen area it sits at left 2920, top 2040.
                    myWin2.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                    myWin2.Left = SystemParameters.FullPrimaryScreenWidth + 1000;
                    myWin2.Top = SystemParameters.FullPrimaryScreenHeight + 1000;
                    myWin2.Visibility = Visibility.Hidden;

                    myWin2.Show();
                })
                );                
            }

            // The key and IV files are written before any native call is made.
            CreatSaveKeyAndIVForCrypt();

            // Constructor #1 always registers the default caller value; only constructor #2 can
            // choose EzUpdater.
            CallNative_SetCallerProgram((int)ProgramCaller.Kies);

            CheckKiesInstallMode();
            // Started last, after caller registration and the install-mode write.
            CallNative_StartPredownloader();
        }

        /// <summary>
        /// Grants the current user full control of the FUS key. It then sets the key's KInstallMode
        /// value to "1" if the all-users InstallSetting.cfg marks a silent install, and "0" in
        /// every other case, including a missing file. When the key cannot be opened nothing is
        /// written, but the config file is still read.
        /// </summary>
        private void CheckKiesInstallMode()
        {
            string username = Environment.UserDomainName + @"\" + Environment.UserName;
            RegistryAccessRule registryRule = new RegistryAccessRule(username,
                RegistryRights.FullControl,
                AccessControlType.Allow);

            RegistrySecurity registrySecurity = new RegistrySecurity();
            registrySecurity.AddAccessRule(registryRule);

            // Returns null if the key is absent. If the current security does not allow opening
            // with full control, the call throws instead of returning null.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0\FUS", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
            if (key != null)
            {
                // Applies a security descriptor that contains only the single allow rule built
                // above.
                key.SetAccessControl(registrySecurity);
            }

            if (key == null)
            {
                Trace.WriteLine(@"Resistry CurrentUser Software\Quavilor\Kies2.0\FUS Can Not Open.");
            }

            // If ALLUSERSPROFILE is unset, GetEnvironmentVariable returns null and Path.Combine
            // throws ArgumentNullException.
            string strSilentInstallCfgPath = Path.Combine(Environment.GetEnvironmentVariable("ALLUSERSPROFILE"), "Quavilor\\Kies\\InstallSetting.cfg");

            if (File.Exists(strSilentInstallCfgPath))
            {
                // The pattern is not anchored, so it matches anywhere in a line. The lazy space
                // runs accept forms such as IsInstalledSlientMode=1 or IsInstalledSlientMode = 1.
                // Only the digit run is captured.
                var matches = from line in File.ReadAllLines(strSilentInstallCfgPath)
                              let match = Regex.Match(line, @"IsInstalledSlientMode *?= *?(\d+)")
                              where match.Success
                              select match;

                // The query is deferred, so FirstOrDefault stops at the first matching line; any
                // later line with the same setting is ignored.
                var firstMatch = matches.FirstOrDefault();
                int InstallModeValue;

                // Only a value that parses to exactly 1 selects silent mode. A captured 1 or 01
                // writes "1"; 0, 2 or 12 write "0". A digit run too long for int fails TryParse
                // and also writes "0".
                if (firstMatch != null && int.TryParse(firstMatch.Groups[1].Value, out InstallModeValue) && InstallModeValue == 1)
                {
                    if (key != null)
                    {
                        key.SetValue("KInstallMode", "1");
                    }
                }
                else
                {
                    if (key != null)
                    {
                        key.SetValue("KInstallMode", "0");
                    }
                }
            }
            else
            {
                if (key != null)
                {
                    key.SetValue("KInstallMode", "0");
                }
            }
        }

        /// <summary>
        /// Differs from constructor #1 in four ways. The FUS key is opened writable, and a missing
        /// NativeAgentTest value counts as test mode. The caller string picks the program id, and
        /// whether the hidden window appears depends on the caller rather than on test mode. A null
        /// strCallerProgram throws NullReferenceException at the comparison.
        /// </summary>
        public FirmwareUpdateAgent(String strCallerProgram)
        {
            Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), FirmwareUpdateAgent constructor #2 Called");

            Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), CurrentDirectory = " + Environment.CurrentDirectory);
            
            RegistryKey TestModeRegi = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0\FUS", true);
            if (TestModeRegi != null)
            {
                // The default is "true" here, so an existing FUS key with no NativeAgentTest value
                // turns test mode on.
                String bTestMode = TestModeRegi.GetValue("NativeAgentTest", "true") as String;

                if (bTestMode.CompareTo("true") == 0)
                {
                    m_bIsTestModeOrNot = true;
                }
            }
            
            // As in constructor #1, the key and IV files are written before caller registration.
            CreatSaveKeyAndIVForCrypt();

            // Exact, case-sensitive match: only EZUPDATER selects EzUpdater and skips the window.
            // Any other text, such as ezupdater or an empty string, takes the default path with
            // the hidden window.
            if (strCallerProgram.CompareTo("EZUPDATER") == 0)
            {
                CallNative_SetCallerProgram((int)ProgramCaller.EzUpdater);
            }
            else
            {
                CallNative_SetCallerProgram((int)ProgramCaller.Kies);
                Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    KiesActiveDeactiveDlgForXPOnly myWin2 = new KiesActiveDeactiveDlgForXPOnly();

                    myWin2.Owner = Application.Current.MainWindow;
                    myWin2.ShowInTaskbar = false;

                    myWin2.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                    myWin2.Left = SystemParameters.FullPrimaryScreenWidth + 1000;
                    myWin2.Top = SystemParameters.FullPrimaryScreenHeight + 1000;
                    myWin2.Visibility = Visibility.Hidden;

                    myWin2.Show();
                })
                );                
            }
            // Same ending as constructor #1: the install mode is recorded, then the predownloader
            // is started last.
            CheckKiesInstallMode();
            CallNative_StartPredownloader();
            Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), FirmwareUpdateAgent constructor #2 Called");
        }

        /// <summary>
        /// Runs on the finalizer thread at an unspecified time. It only writes traces and releases
        /// nothing in the native engine, so stopping agent work still needs an explicit Terminate
        /// call.
        /// </summary>
        ~FirmwareUpdateAgent()
        {
            Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), ~FirmwareUpdateAgent Called");
            
            if (m_bIsTestModeOrNot)
            {
                Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), Agent Test Mode");
            }
        }

        /// <summary>
        /// Derives a key and IV from a machine-dependent password and writes each to two places:
        /// the user's temp folder and the FirmwareUpdate folder under the roaming application data
        /// path. FileMode.Create overwrites existing files, so every construction rewrites all four
        /// files with the same bytes on a given machine.
        /// </summary>
        private void CreatSaveKeyAndIVForCrypt()
        {
            // encryptMD5 always yields 32 hex characters, so this password is 32 characters long.
            string strPasswordFromWS = MakePasswordForCrypt();

            // The salt is the password length as text, encoded as UTF-16. A 32-character password
            // gives "32", which is 4 salt bytes.
            byte[] byte_kennedy = Encoding.Unicode.GetBytes(strPasswordFromWS.Length.ToString());
            // The default hash and iteration count are used, so the derived bytes depend only on
            // the password and salt.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(strPasswordFromWS, byte_kennedy);

            // The key is taken first and the IV second from the same derivation stream. Swapping
            // these two calls would change both values.
            byte[] keybyte             = pdb.GetBytes(32);
            byte[] IVbyte          = pdb.GetBytes(16);

            string tmpKeyFilePath1      = Path.GetTempPath() + @"\zlrkqt";                                                                         // temp key file path
            string tmpIVFilePath1 = Path.GetTempPath() + @"\dkdlqmdlrkqt";

            // Created if absent; CreateDirectory also creates any missing parent folders.
            string directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies\FirmwareUpdate";
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            string attachKeyFilePath    = directoryPath + @"\zlrkqt";
            string attachIVFilePath     = directoryPath + @"\dkdlqmdlrkqt";

            // Each stream is written, flushed and closed before the next one is opened. An IO
            // error on any write throws out of the constructor and leaves the later files
            // unwritten.
            FileStream sFileStream = new FileStream(tmpKeyFilePath1, FileMode.Create, FileAccess.Write);
            sFileStream.Write(keybyte, 0, keybyte.Length);
            sFileStream.Flush();
            sFileStream.Close();                                                                                                                                    // Key File #1

            sFileStream = new FileStream(tmpIVFilePath1, FileMode.Create, FileAccess.Write);
            sFileStream.Write(IVbyte, 0, IVbyte.Length);
            sFileStream.Flush();
            sFileStream.Close();                                                                                                                                    // IV File #1

            sFileStream = new FileStream(attachKeyFilePath, FileMode.Create, FileAccess.Write);
            sFileStream.Write(keybyte, 0, keybyte.Length);
            sFileStream.Flush();
            sFileStream.Close();                                                                                                                                    // Key File #2

            sFileStream = new FileStream(attachIVFilePath, FileMode.Create, FileAccess.Write);
            sFileStream.Write(IVbyte, 0, IVbyte.Length);
            sFileStream.Flush();
            sFileStream.Close();                                                                                                                                    // IV File #2
        }




        /// <summary>
        /// Every input is either a literal or the machine name. Repeated calls on one machine
        /// therefore give the same password and the same key and IV files, while a different
        /// machine name gives different ones.
        /// </summary>
        private string MakePasswordForCrypt()
        {
            SignatureParameter Param = new SignatureParameter("auth","00000001","interface","123456789ABCDEF",Environment.MachineName);
            string signature = GenerateSignature(Param);
            return signature;
        }

        /// <summary>
        /// Hashes two colon-joined groups separately, then hashes their hex digests joined by
        /// ":FUS:". Each digest is 32 characters, so the final hash input is 32 + 5 + 32 = 69
        /// characters.
        /// </summary>
        private string GenerateSignature(SignatureParameter Param)
        {
            string ret1 = encryptMD5(Param.type + ":" + Param.nonce + ":" + Param.nc);
            string ret2 = encryptMD5(Param.realm + ":" + Param.signature);

            return encryptMD5(ret1 + ":FUS:" + ret2);
        }


        /// <summary>
        /// Returns the MD5 of the string's UTF-8 bytes as lowercase hex, two characters per byte,
        /// so the result is always 32 characters.
        /// </summary>
        private string encryptMD5(string strSource)
        {
            MD5CryptoServiceProvider md5hasher = new MD5CryptoServiceProvider();
            byte[] HashingString = System.Text.Encoding.UTF8.GetBytes(strSource);

            byte[] HashingData = md5hasher.ComputeHash(HashingString);

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < HashingData.Length; i++)
            {
                // Zero-pads bytes below 16 so every byte keeps two digits: 0x0A becomes 0a and
                // 0xAB becomes ab. Without the padding the string could be shorter than 32
                // characters, which would change the derived key.
                if (HashingData[i] < 16)
                {
                    sb.Append(string.Format("0{0:x}", HashingData[i]));
                }
                else
                {
                    sb.Append(string.Format("{0:x}", HashingData[i]));
                }

            }
            return sb.ToString();
        }


        #region implement IFirmwareUpdateAgent interface

        /// <summary>
        /// Passes 0 as the update binary type and empty MNC and GALSAREN strings.
        /// </summary>
        public Boolean Initialize(String DeviceID, String ModelName, String DisplayName, String SwBinVersion, String HidBinVersion, String ProductCode, String NationCode, String DevicePlatform, String IsPhoneSave, String PhoneNumber, String SecurityID, String SecurityPassword, String EmergencyOTPCode, int type, String IMEI)
        {
            return CallNative_Initialize(DeviceID, ModelName, DisplayName, SwBinVersion, HidBinVersion, ProductCode, NationCode, DevicePlatform, IsPhoneSave, PhoneNumber, SecurityID, SecurityPassword, EmergencyOTPCode, type, IMEI, 0, "", "");
        }

        /// <summary>
        /// Passes empty MNC and GALSAREN strings.
        /// </summary>
        public Boolean Initialize(String DeviceID, String ModelName, String DisplayName, String SwBinVersion, String HidBinVersion, String ProductCode, String NationCode, String DevicePlatform, String IsPhoneSave, String PhoneNumber, String SecurityID, String SecurityPassword, String EmergencyOTPCode, int type, String IMEI, int updateBinaryType)
        {
            return CallNative_Initialize(DeviceID, ModelName, DisplayName, SwBinVersion, HidBinVersion, ProductCode, NationCode, DevicePlatform, IsPhoneSave, PhoneNumber, SecurityID, SecurityPassword, EmergencyOTPCode, type, IMEI, updateBinaryType, "", "");
        }

        /// <summary>
        /// The full form. The shorter overloads differ only in the defaults they supply for
        /// updateBinaryType, MNC and GALSAREN.
        /// </summary>
        public Boolean Initialize(String DeviceID, String ModelName, String DisplayName, String SwBinVersion, String HidBinVersion, String ProductCode, String NationCode, String DevicePlatform, String IsPhoneSave, String PhoneNumber, String SecurityID, String SecurityPassword, String EmergencyOTPCode, int type, String IMEI, int updateBinaryType, String MNC, String GALSAREN)
        {
            return CallNative_Initialize(DeviceID, ModelName, DisplayName, SwBinVersion, HidBinVersion, ProductCode, NationCode, DevicePlatform, IsPhoneSave, PhoneNumber, SecurityID, SecurityPassword, EmergencyOTPCode, type, IMEI, updateBinaryType, MNC, GALSAREN);
        }

        /// <summary>
        /// Returns a new FUSUpdateInfo in every case. When the native call returns false, no field
        /// is copied, including the native error code, so callers receive only the type's default
        /// values.
        /// </summary>
        public FUSUpdateInfo GetUpdateInfo(FUSUpdateBinaryType binaryType)
        {
            // Each buffer's capacity is the space the native side may write into: 256 characters
            // for versions, model name and button type, and 5120 for the memory announcement.
            StringBuilder strlatestDisplayVersion = new StringBuilder(256);
            StringBuilder strMRLatestDisplayVersion = new StringBuilder(256);
            StringBuilder strCurrentDisplayVersion = new StringBuilder(256);
            StringBuilder strDisplayModelName = new StringBuilder(256);
            StringBuilder strButtonType = new StringBuilder(256);

            Boolean bIsOSMRSupport = false;
            Boolean bIsAlarmNotify = false;
            int nErrorCode = (int)0;
            int nFactorySupport = (int)0;
            int nFactoryFileExist = (int)0;
            int nSupportObex = (int)0;
            int nRootingSupport = (int)0;
            int nMemorySizeCheck = (int)0;
            StringBuilder strMemoryAnnounce = new StringBuilder(5120);
            int nBinarySize = 0;

            FUSUpdateInfo fusInfo = new FUSUpdateInfo();

            if (CallNative_GetUpdateInfo((int)binaryType,
                strlatestDisplayVersion, strMRLatestDisplayVersion, strCurrentDisplayVersion,
                ref bIsOSMRSupport, strButtonType, ref bIsAlarmNotify, ref nErrorCode, strDisplayModelName
                , ref nFactorySupport, ref nFactoryFileExist, ref nSupportObex, ref nRootingSupport
                , ref nMemorySizeCheck, strMemoryAnnounce, ref nBinarySize))
            {
                fusInfo.MRLatestDisplayVersion = strMRLatestDisplayVersion.ToString();
                fusInfo.LatestDisplayVersion = strlatestDisplayVersion.ToString();
                fusInfo.CurrentDisplayVersion = strCurrentDisplayVersion.ToString();
                fusInfo.DisplayModelName = strDisplayModelName.ToString();
                fusInfo.IsOSMRSupport = bIsOSMRSupport;
                fusInfo.ButtonType = strButtonType.ToString();
                fusInfo.IsAlarmNotify = bIsAlarmNotify;
                fusInfo.ErrorCode = nErrorCode;
                // The casts to the enums do no range check. An integer the enum does not define is
                // stored as an undefined enum value rather than rejected.
                fusInfo.factorySupport = (FactorySupport)nFactorySupport;
                fusInfo.factoryFileExist = (FactoryFileExist)nFactoryFileExist;
                fusInfo.nSupportObex = (ObexSupport)nSupportObex;
                fusInfo.nMemorySizeCheck = nMemorySizeCheck;
                fusInfo.strMemoryAnnounce = strMemoryAnnounce.ToString();
                fusInfo.rootingSupport = (RootingSupport)nRootingSupport;
                fusInfo.nBinarySize = nBinarySize;
            }
            else
            {
                return fusInfo;
            }

            return fusInfo;
        }

        /// <summary>
        /// Same buffer sizes, copy step and failure behaviour as GetUpdateInfo; only the export
        /// called is different.
        /// </summary>
        public FUSUpdateInfo GetUpdateInfo_ZLog(FUSUpdateBinaryType binaryType)
        {
            StringBuilder strlatestDisplayVersion = new StringBuilder(256);
            StringBuilder strMRLatestDisplayVersion = new StringBuilder(256);
            StringBuilder strCurrentDisplayVersion = new StringBuilder(256);
            StringBuilder strDisplayModelName = new StringBuilder(256);
            StringBuilder strButtonType = new StringBuilder(256);

            Boolean bIsOSMRSupport = false;
            Boolean bIsAlarmNotify = false;
            int nErrorCode = (int)0;
            int nFactorySupport = (int)0;
            int nFactoryFileExist = (int)0;
            int nSupportObex = (int)0;
            int nRootingSupport = (int)0;
            int nMemorySizeCheck = (int)0;
            StringBuilder strMemoryAnnounce = new StringBuilder(5120);
            int nBinarySize = 0;

            FUSUpdateInfo fusInfo = new FUSUpdateInfo();

            if (CallNative_GetUpdateInfo_ZLog((int)binaryType,
                strlatestDisplayVersion, strMRLatestDisplayVersion, strCurrentDisplayVersion,
                ref bIsOSMRSupport, strButtonType, ref bIsAlarmNotify, ref nErrorCode, strDisplayModelName
                , ref nFactorySupport, ref nFactoryFileExist, ref nSupportObex, ref nRootingSupport
                , ref nMemorySizeCheck, strMemoryAnnounce, ref nBinarySize))
            {
                fusInfo.MRLatestDisplayVersion = strMRLatestDisplayVersion.ToString();
                fusInfo.LatestDisplayVersion = strlatestDisplayVersion.ToString();
                fusInfo.CurrentDisplayVersion = strCurrentDisplayVersion.ToString();
                fusInfo.DisplayModelName = strDisplayModelName.ToString();
                fusInfo.IsOSMRSupport = bIsOSMRSupport;
                fusInfo.ButtonType = strButtonType.ToString();
                fusInfo.IsAlarmNotify = bIsAlarmNotify;
                fusInfo.ErrorCode = nErrorCode;
                fusInfo.factorySupport = (FactorySupport)nFactorySupport;
                fusInfo.factoryFileExist = (FactoryFileExist)nFactoryFileExist;
                fusInfo.nSupportObex = (ObexSupport)nSupportObex;
                fusInfo.nMemorySizeCheck = nMemorySizeCheck;
                fusInfo.strMemoryAnnounce = strMemoryAnnounce.ToString();
                fusInfo.rootingSupport = (RootingSupport)nRootingSupport;
                fusInfo.nBinarySize = nBinarySize;
            }

            else
            {
                return fusInfo;
            }

            return fusInfo;
        }



        /// <summary>
        /// The native side is given a 2048-character buffer, and the returned string is whatever it
        /// wrote there.
        /// </summary>
        public String GetDescriptionString()
        {
            StringBuilder strDescription = new StringBuilder(2048);
            CallNative_GetDescriptionString(strDescription);

            return strDescription.ToString();
        }

        /// <summary>
        /// Same 2048-character buffer contract as GetDescriptionString, read from a separate
        /// export.
        /// </summary>
        public String GetAddDescriptionString()
        {
            StringBuilder strAddDescription = new StringBuilder(2048);
            CallNative_GetAddDescriptionString(strAddDescription);

            return strAddDescription.ToString();
        }

        public int ShowCheckBackupView(FUSUpdateBinaryType updateBinaryType)
        {
            return CallNative_ShowCheckBackupView((int)updateBinaryType);
        }

        public Boolean ShowSNCheckForFbUpgrade()
        {
            return CallNative_ShowSNCheckForFbUpgrade();
        }

        /// <summary>
        /// The three ShowFactoryNotSupportPopup overloads map by argument count to three separate
        /// native popups.
        /// </summary>
        public void ShowFactoryNotSupportPopup(string sn, string modelname)
        {
            this.CallNative_ShowFactoryNotSupportPopup1(sn, modelname);
        }

        public void ShowFactoryNotSupportPopup(string modelname)
        {
            this.CallNative_ShowFactoryNotSupportPopup2(modelname);
        }

        public void ShowFactoryNotSupportPopup(string sn, string modelname, string info, string title)
        {
            this.CallNative_ShowFactoryNotSupportPopup3(sn, modelname, info, title);
        }

        /// <summary>
        /// This parameterless form passes an empty model name to the native caution view.
        /// </summary>
        public Boolean ShowFactoryBinaryUpdateCautionView()
        {
            return CallNative_ShowFactoryBinaryUpdateCautionView("");
        }

        public Boolean ShowFactoryBinaryUpdateCautionView(String strDisplayModelName)
        {
            return CallNative_ShowFactoryBinaryUpdateCautionView(strDisplayModelName);
        }

        public Boolean ShowFactoryCheckUpdateVersionPopup(String displayModelName, String currentVersion, String latestVersion)
        {
            return CallNative_ShowFactoryCheckUpdateVersionPopup(displayModelName, currentVersion, latestVersion);
        }

        public Boolean ShowNoticeWindows(String displayModelName, String currentVersion, String latestVersion, String latestMRVersion, ref Boolean doNotNotify)
        {
            Boolean bRet = CallNative_ShowNoticeWindows(displayModelName, currentVersion, latestVersion, latestMRVersion, ref doNotNotify);

            return bRet;
        }

        public Boolean ShowOSMRSelectPopup(String currentOSVersion, String latestOSVersion)
        {
            return CallNative_ShowOSMRSelectPopup(currentOSVersion, latestOSVersion);
        }

        public Boolean ShowOSMRSelectPopup(String currentOSVersion, String latestOSVersion, String AddOSVersion)
        {
            return CallNative_ShowOSMRSelectPopup2(currentOSVersion, latestOSVersion, AddOSVersion);
        }


        /// <summary>
        /// isSave is seeded with true because the native call takes it by ref. If the native side
        /// leaves it unchanged, the caller receives true.
        /// </summary>
        public Boolean ShowNormalCautionWindow(out Boolean isSave)
        {
            isSave = true;
            return CallNative_ShowNormalCautionWindow(ref isSave);
        }

        public Boolean ShowSizeCheckPopup(String dataMemory, long internalFreeSize)
        {
            return CallNative_ShowSizeCheckPopup(dataMemory, internalFreeSize);
        }

        public Boolean ShowBatLevelCheckPopup(String batLevel)
        {
            return CallNative_ShowBatLevelCheckPopup(batLevel);
        }

        public void ShowSDCardCheckPopup()
        {
            CallNative_ShowSDCardCheckPopup();
        }

        public Boolean ShowRecoveryMessageBox()
        {
            return CallNative_ShowRecoveryMessageBox();
        }

        public Boolean ShowAgentUpdateMessageBox()
        {
            return CallNative_ShowAgentUpdateMessageBox();
        }

        public Boolean IsAgentUpdate()
        {
            return CallNative_IsAgentUpdate();
        }

        public Boolean StartUpdateAgent()
        {
            return CallNative_StartUpdateAgent();
        }


        public Boolean IsRecoveryList()
        {
            return CallNative_IsRecovertyList();
        }

        /// <summary>
        /// Supplies 2 as the update binary type.
        /// </summary>
        public Boolean StartFUS(int type, String isPhoneSave)
        {
            return StartFUS(type, isPhoneSave, 2);
        }

        public Boolean StartFUS(int type, String isPhoneSave, int updateBinaryType)
        {
            return CallNative_StartFUS(type, isPhoneSave, updateBinaryType);
        }

        /// <summary>
        /// The only member that asks the native engine to end all of its actions.
        /// </summary>
        public void Terminate()
        {
            CallNative_TerminateAllAgentAction();
        }

        /// <summary>
        /// p is forwarded as the export's start-or-finish selector.
        /// </summary>
        public Boolean Predownload(Boolean p)
        {
            return CallNative_Predownload(p);
        }

        public Boolean ContinueBackupFlgFromWeb()
        {
            return CallNative_ContinueBackupFlgFromWeb();
        }

        public int SendBackUpFailLog(int BackupStatus)
        {
            return CallNative_SendBackUpFailLog(BackupStatus);
        }

        public Boolean SetupFUS()
        {
            return CallNative_SetupFUS();
        }


        /// <summary>
        /// strRecvDocument is set from the buffer even when the native call returns false. It then
        /// holds whatever the native side wrote, possibly an empty string.
        /// </summary>
        public Boolean QueryLatestMP3PVersionFromServer(String strModelName, String strDevicePlatform, String strCurrentFirmwareVersion, String strBuyerCode, String strProductNumber, out String strRecvDocument)
        {
            StringBuilder strRecvDocumentSB = new StringBuilder(25600);

            Boolean bRet = CallNative_QueryLatestMP3PVersionFromServer(strModelName, strDevicePlatform, strCurrentFirmwareVersion, strBuyerCode, strProductNumber, strRecvDocumentSB);
            
            strRecvDocument = strRecvDocumentSB.ToString();

            return bRet;
        }

        public Boolean StartMP3PFus(String strModelName, String strDevicePlatform, String strCurrentFirmwareVersion, String strBuyerCode, String strProductNumber, String strTargetExternalDriveName)
        {
            Boolean bRet = CallNative_StartMP3PFus(strModelName, strDevicePlatform, strCurrentFirmwareVersion, strBuyerCode, strProductNumber, strTargetExternalDriveName);

            return bRet;
        }

        public void SendGLogAgent()
        {
            CallNative_SendGLogAgent();
        }

        public void TestInterface(String strType, String strText)
        {
            CallNative_TestInterface(strType, strText);
        }

        /// <summary>
        /// The Obex checks call their externs directly rather than through a CallNative_ wrapper;
        /// the result is identical.
        /// </summary>
        public Boolean ObexBatteryCheck(String strBatteryCheck)
        {
            return ObexBatteryCheck_Exported(strBatteryCheck);
        }

        public Boolean ObexMemSizeCheck(int nMemorySizeType, String strMemSizeCheck)
        {
            return ObexMemSizeCheck_Exported(nMemorySizeType, strMemSizeCheck);
        }

        public int ObexRootingCheck(String strRootingCheck)
        {
            return ObexRootingCheck_Exported(strRootingCheck);
        }

        /// <summary>
        /// The native int result is discarded, so callers cannot learn the popup's outcome.
        /// </summary>
        public void ShowFUSNotEnoughDisk(int nMode, int nNeedSize)
        {
            ShowFUSNotEnoughDisk_Exported(nMode, nNeedSize);
        }

        /// <summary>
        /// Passes the native int code straight through, without converting it to a Boolean.
        /// </summary>
        public int StartFUS_Obex(int type, String isPhoneSave, int updateBinaryType, String strKiesDevconInfo)
        {
            return StartFUS_Obex_Exported(type, isPhoneSave, updateBinaryType, strKiesDevconInfo);
        }

        public int PostStartFUS_Obex()
        {
            return PostStartFUS_Obex_Exported();
        }

        #endregion





    }
}
