/*
 * Contract for a playlist panel. It holds the selected playlist and an observable list of
 * playlists. It receives select, delete, rename, add-files and drag-and-drop events, each naming
 * the playlist it targets.
 */
using System.Collections.ObjectModel;

namespace Kies.Interface.Framework
{
    public interface IPlaylistFramework
    {
        IPluginPlaylist SelectedPlaylist { set; get; }
        ObservableCollection<IPluginPlaylist> PlaylistList { get; }

        void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected);
        void OnDeletePlaylist(IPluginPlaylist playlist);
        void OnRenamePlaylist(IPluginPlaylist playlist, string newPlaylistName);
        void AddPlaylistItems(IPluginPlaylist playlist, string[] files);

        void OnStartDrag(object dragInfo, IPluginPlaylist playlist);
        void OnDragOver(object dropInfo, IPluginPlaylist playlist);
        void OnDrop(object dropInfo, IPluginPlaylist playlist);
    }
}
