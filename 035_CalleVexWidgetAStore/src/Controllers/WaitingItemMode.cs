/*
 * Three waiting modes; FreeMode is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum WaitingItemMode
    {
        FreeMode,
        PaidMode,
        ReDownMode
    }
}
