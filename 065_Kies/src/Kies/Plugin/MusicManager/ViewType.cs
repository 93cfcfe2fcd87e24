/*
 * Defines three view kinds with explicit integer values zero through two.
 */
namespace Kies.Plugin.MusicManager
{
    public enum ViewType : int
    {
        AlbumInfo  = 0,
        ArtistInfo = 1,
        MediaInfo  = 2
    }
}
