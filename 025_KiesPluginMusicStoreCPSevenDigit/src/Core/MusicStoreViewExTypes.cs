/*
 * Numbers the store's view identifiers; VideoView and AlbumView follow SubView as 15001 and 15002.
 */
using Kies.Plugin.StoreLib.Navigation;

namespace Kies.Plugin.MusicStore.CP.SevenDigital.Core
{
    public enum MusicStoreViewExTypes
    {
        MainView = 25,
        SubView = 15000,
        VideoView,
        AlbumView
    }
}
