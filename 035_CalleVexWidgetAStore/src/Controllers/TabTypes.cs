/*
 * Two tab kinds, ApplicationStore at 0 and MyDownloads at 1.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum TabTypes
    {
        ApplicationStore,
        MyDownloads
    }
}
