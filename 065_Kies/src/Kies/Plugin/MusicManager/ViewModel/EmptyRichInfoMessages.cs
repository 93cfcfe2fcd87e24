/*
 * Reasons the rich-info panel shows a message instead of details.
 */
namespace Kies.Plugin.MusicManager.ViewModel
{
    public enum EmptyRichInfoMessages : int
    {
        NoMusicInfo = 0,
        NoUpdate    = 1,
        NoAuth      = 2,
        Loading     = 3,
        NoSelected  = 4
    }
}
