namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// State of an app in the download lists; None is the default, and Error is set together with
    /// an error message.
    /// </summary>
    public enum SideLoadingStatus
    {
        None,

        Installed, NotInstalled, Ready,

        Download, Sideloading, Install, Error, Cancel,
        // A state that the local data cannot tell.
        Unknown = Cancel + 1
    }
}
