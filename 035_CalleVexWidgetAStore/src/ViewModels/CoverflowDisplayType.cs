/*
 * Two coverflow modes, TopFree at 0 and TopPaid at 1.
 */
namespace CalleVex.Widget.AStore.ViewModels
{
    public enum CoverflowDisplayType
    {
        TopFree,
        TopPaid
    }
}
