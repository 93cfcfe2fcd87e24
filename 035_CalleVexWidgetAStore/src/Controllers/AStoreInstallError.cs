/*
 * Install failure reasons; None is 0, so an unassigned field reads None.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreInstallError
    {
        None,

        /// <summary>
        /// The failure reasons count up from 1 in declared order.
        /// </summary>
        Fail,
        Disconnect,
        ExceedMaxAppCount,
        InstallingOtherApp,
        LackMemory,
        LicenseFileError,
        RecvPhoneCall,
        UnusableAppPackage,
        DeviceNotConnected,
        EmptyQueue,
        RightsIssueError
    }
}
