/*
 * Three sideloading progress states; Sideloading is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreSideloadingStatus
    {
        Sideloading,
        SideloadingSuccess,
        SideloadingFail
    }
}
