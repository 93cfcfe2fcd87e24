/*
 * Exposes navigation over the plug-in tree: which plug-in is current, moving to a plug-in, device
 * or playlist, looking up tree items, and tracking the last playlist selected.
 * INotifyPropertyChanged lets views follow those changes.
 */
using System.ComponentModel;
using Kies.Interface.Device;

namespace Kies.Interface.Framework
{
    public interface IPluginTree : INotifyPropertyChanged
    {
        IPlugin CurrentPlugin { get; set; }

        void GotoPlugin(IPlugin toPlugin);
        void GotoPluginNotExpanded(IPlugin toPlugin);
        void GotoDevicePlugin(IDeviceInfo Info);

        // 만약 Playlist를 선택하면 => SelectPlaylist(plugin, playlistName)
        void LiteForGotoPlugin(IPlugin toPlugin);
        void SelectPlaylist(IPlugin plugin, string playlistName);
        IPluginTreeItem GetPluginPlaylistVM(IPlugin plugin, string playlistName);
        void ExpandDefaultPlugin();

        /// <summary>
        /// Looks up an item by category and type full name, the same pair that
        /// IPluginHost.SendPluginMessage accepts.
        /// </summary>
        IPluginTreeItem FindPluginTreeItem(PluginCategoryEnum pluginCategoryType, string pluginTypeFullName);
        bool IsPlayListSelected { get; set; }

        IPluginTreeItem LastSelectedPlayListTreeItem { get; set; }
    }
}
