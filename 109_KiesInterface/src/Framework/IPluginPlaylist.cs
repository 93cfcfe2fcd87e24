/*
 * Describes one playlist as the tree shows it: its name, path, kind, WPF context menu, properties,
 * and icon paths for the normal and selected states. Change notification lets bound views refresh.
 */
using System.Windows.Controls;
using System.ComponentModel;
using Kies.Interface.Multimedia;

namespace Kies.Interface.Framework
{
    public interface IPluginPlaylist : INotifyPropertyChanged
    {
        string Name { get; set; }
        string FullPath { get; set; }
        EPlaylistType PlaylistType { get; set; }
        ContextMenu ContextMenu { get; set; }
        PlaylistProperty PlaylistProperty { get; set; }
        string TreeIconPath { get; set; }
        string TreeIconSelectedPath { get; set; }
    }
}
