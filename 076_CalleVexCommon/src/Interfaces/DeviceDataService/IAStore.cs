/*
 * Contract for apps on a connected device: IAStore covers install and uninstall in direct and
 * callback forms, the installed app list read by count and index through IAppInfo, and device
 * readings such as memory, battery and identifiers. IAStoreEx adds volume-aware install, registry
 * access, further device codes and per-app size. Callback results arrive through the three
 * delegates at the end, with InstallResult giving the outcome of an extended install. The enums
 * name partitions, package kinds and install outcomes, each with aliases that share values.
 */
using System;

using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface IAStore
    {
        /// <summary>
        /// Obsolete with a message only, so calls still compile, with a warning rather than an
        /// error.
        /// </summary>
        [Obsolete("Do not use IAStore.Install method.")]
        int Install(string appPath);
        
        bool Uninstall(string appName);

        /// <summary>
        /// Both sizes come back through out parameters, read after the call returns.
        /// </summary>
        void GetMemorySize(out long available, out long total);

        int GetBatteryLevel();

        int AppListCount();

        /// <summary>
        /// Apps are read one at a time by index, with AppListCount giving how many there are.
        /// </summary>
        IAppInfo GetAppInfo(int index);

        /// <summary>
        /// The async forms return an IAsyncResult and report through a callback:
        /// JobCompletedInstall receives an int result, JobCompleted a success flag.
        /// </summary>
        IAsyncResult AsyncInstall(string appPath, JobCompletedInstall callback);

        IAsyncResult AsyncUninstall(string appName, JobCompleted callback);

        string GetIMEI();

        string GetIMSI();

        string GetODCVersion();

        void DeInit();

        void TerminateWceloadProcess();

        bool IsWceloadProcessAlive();

        int GetCurrentProgress();
    }

    public interface IAStoreEx : IAStore
    {
        IDeviceConnection GetConnection();

        string GetCSC();

        string GetGALSAREN();

        string GetMNC();

        /// <summary>
        /// Two overloads: the first takes only a TargetVolume; the second adds an explicit
        /// connection and a PartitionType.
        /// </summary>
        void GetMemorySizeEx(TargetVolume volume, out long available, out long total);

        void GetMemorySizeEx(IDeviceConnection connMTP, TargetVolume volume, out long available, out long total, PartitionType partition);
        
        string GetRegistry(string path);

        bool SetRegistry(string path, string value);

        string GetPhoneNumber();

        string GetRIRequestData(string purchaseResponse);

        string GetOpenApiVersion();

        TargetVolume GetInstallationSetting();

        bool SetInstallSetting(int state);

        /// <summary>
        /// Install and Uninstall here are new overloads with more parameters, not replacements; the
        /// IAStore forms stay callable, and the argument list picks which one runs. These report
        /// through InstallCompleted and UnInstallCompleted instead of returning a value.
        /// </summary>
        void Install(string appFileName, string licensePath, TargetVolume vol, FileType fileType, string appID, string iconPath, InstallCompleted callback);

        void Uninstall(string appID, UnInstallCompleted callback);

        long GetAppSize(string appId);
    }

    /// <summary>
    /// Every app detail, sizes and dates included, is a string, so numeric or date use needs
    /// parsing by the caller.
    /// </summary>
    public interface IAppInfo
    {
        string AppName { get; }
        string AppID { get; }
        string Icon { get; }
        string Manufacturer { get; }
        string Version { get; }
        string Size { get; }
        string DataSize { get; }
        string PurchaseDate { get; }
        string ExpirationDate { get; }
        string Description { get; }
        string RecordID { get; }
    }

    public enum PartitionType
    {
        MediaPartition = 0,
        AppInstallPartition = 1,
        // Names that the device data service uses.
        ExternalInternal_Memory = 2,
        LastZero_Storage = 3,
        // Names that the AStore widget (035) uses.
        LOGICAL = LastZero_Storage + 1,
        PHYSICAL = LastZero_Storage + 2
    }

    /// <summary>
    /// Package kinds 0 to 4; the underscored names are aliases with the same values.
    /// </summary>
    public enum FileType
    {
        NativeApplication,
        NativeWidget,
        JavaApplication,
        AgentApplication,
        ThemeApplication,
        // Names that the AStore widget (035) uses.
        Native_APP = NativeApplication,
        Native_WIDGET = NativeWidget,
        Java_APP = JavaApplication,
        AgentApp = AgentApplication
    }

    /// <summary>
    /// Explicit codes 0 to 10: 0 is success and every other code names a reason the install did not
    /// finish.
    /// </summary>
    public enum InstallResult
    {
        Success = 0,                                    // 설치 성공
        Fail = 1,                                    // 설치 실패
        RecvPhoneCall = 2,                          // 폰으로 전화가 옴
        Disconnect = 3,                          // 단말과 Active Sync or mDev가 끊어짐
        UserCanceled = 4,                                    // 설치 도중 사용자가 직접 취소
        LackMemory = 5,                                    // 메모리 용량 부족
        ExceedMaxAppCount = 6,                                 // 어플리케이션 최대 설치 개수 초과
        InstallingOtherApp = 7,                                 // 다른 어플 설치 중
        UnusableAppPackage = 8,                                // 패키지 파일 오류
        LicenseFileError = 9,                                // 라이선스 파일 오류
        InstallTimeout = 10, // 설치 시간 초과
        // Names that the AStore widget (035) uses.
        SUCCESS = Success,
        FAILURE = Fail,
        PHONECALL = RecvPhoneCall,
        LACK_OF_MEMORY = LackMemory,
        EXCEED_MAXIMUM_APP_NUM = ExceedMaxAppCount,
        INSTALLATION_ON_PROGRESS = InstallingOtherApp,
        UNUSABLE_PACKAGE = UnusableAppPackage,
        MISSING_LICENCE_FILE = LicenseFileError,
        /// <summary>
        /// INVALID_SIGNATURE, COM_EXCEPTION and UNKNOWN are 11, 12 and 13, counted from
        /// InstallTimeout (10), so a new code given 11 would collide with INVALID_SIGNATURE.
        /// </summary>
        INVALID_SIGNATURE = InstallTimeout + 1,
        COM_EXCEPTION = InstallTimeout + 2,
        UNKNOWN = InstallTimeout + 3
    }

    /// <summary>
    /// InstallCompleted takes an IAStoreEx and the other two an IAStore, matching the interfaces
    /// whose methods accept them.
    /// </summary>
    public delegate void InstallCompleted(IAStoreEx astore, InstallResult result);
    public delegate void JobCompleted(IAStore astore, bool isSucceeded);
    public delegate void JobCompletedInstall(IAStore astore, int rValue);
}
