/*
 * Sideloading failure reasons; None is 0, the unset default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreSideloadingError
    {
        None,
        Fail,
        Disconnect,
        /// <summary>
        /// Valued 3 here but 9 in AStoreInstallError, so casting between the two enums mismatches.
        /// </summary>
        DeviceNotConnected,
        EmptyQueue,
        RightsIssueError,
        UserCanceled,
        LackMemory,
        ExceedMaxAppCount,
        DrmNetworkError
    }
}
