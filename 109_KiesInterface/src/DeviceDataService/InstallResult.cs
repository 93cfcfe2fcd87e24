namespace Kies.Interface.DeviceDataService
{
    /// <summary>
    /// Success has to stay first, at value 0.
    /// </summary>
    public enum InstallResult
    {
        Success,
        Fail,
        RecvPhoneCall,
        Disconnect,
        UserCanceled,
        LackMemory,
        ExceedMaxAppCount,
        InstallingOtherApp,
        UnusableAppPackage,
        LicenseFileError,
        InstallTimeout

    }
}
