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
        InstallTimeout,
        // Names that the AStore plug-in (044) uses: its names for members above, then its own kinds.
        OK = Success,
        Error = Fail,
        Uninstalling = 11,
        DifferentSignature = 12,
    }
}
