/*
 * Two coverflow display choices: TopFree is zero, so it is the default value, and TopPaid is one.
 */
namespace Kies.Plugin.AStore.Models
{
    public enum CoverflowDisplayType
    {
        TopFree = 0,
        TopPaid,
    }
}
