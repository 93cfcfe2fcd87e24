/*
 * Wraps one plug-in as a tree node. When the plug-in offers a playlist list, the node's children
 * are view models for those playlists. The children are built in the constructor and rebuilt in
 * full on any change to that list. Selecting the node tells the plug-in, and makes it the tree's
 * current plug-in after unloading the previous one. Drag and drop over the node go straight to the
 * plug-in.
 */
using System.Collections.Specialized;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;

namespace Kies.MainFrame
{
    /// <summary>
    /// A plug-in in the tree. Its children are the plug-in's playlists (IPlaylistFramework);
    /// selecting it unloads the current plug-in and loads this one.
    /// </summary>
    public class PluginVM : PluginTreeItemVM
    {
        public PluginVM(IPlugin plugin, PluginTreeItemVM parent)
            : base(parent, false)
        {
            Plugin = plugin;
            // The tree is taken from the parent only here. A node made with a null parent has no
            // tree, and OnSelected then skips the plug-in switch.
            PluginTree = parent != null ? parent.PluginTree : null;
            // This node is not lazily loaded, so the playlists are read at once.
            LoadChildren();
            IPlaylistFramework playlistFramework = plugin as IPlaylistFramework;
            if (playlistFramework != null && playlistFramework.PlaylistList != null)
                playlistFramework.PlaylistList.CollectionChanged += PlaylistList_CollectionChanged;
        }

        public IPlugin Plugin { get; private set; }

        public string Name { get { return Plugin.PluginName; } }
        public string PluginTreeIcon { get { return Plugin.PluginTreeIconPath; } }
        public string PluginTreeIconSelected { get { return Plugin.PluginTreeSelectedIconPath; } }

        public override object DataContext
        {
            get { return Plugin; }
            set { }
        }

        public override ContextMenu ContextMenu
        {
            get { return Plugin.ContextMenu; }
        }

        protected override void LoadChildren()
        {
            IPlaylistFramework playlistFramework = Plugin as IPlaylistFramework;
            if (playlistFramework == null || playlistFramework.PlaylistList == null)
                return;
            foreach (IPluginPlaylist playlist in playlistFramework.PlaylistList)
                Children.Add(new PluginPlaylistVM(playlist, this));
        }

        private void PlaylistList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change, of whatever kind, clears and rebuilds every playlist node. State held on
            // the old nodes, such as selection or expansion, is not carried over.
            Children.Clear();
            LoadChildren();
        }

        protected override void OnSelected()
        {
            // The plug-in hears of both selection and deselection; only a selection below can
            // switch plug-ins.
            Plugin.IsPluginTreeItemSelected = IsSelected;
            Plugin.OnPluginTreeItemSelected(IsSelected);
            // Selecting the plug-in that is already current loads nothing again.
            if (IsSelected && PluginTree != null && PluginTree.CurrentPlugin != Plugin)
            {
                if (PluginTree.CurrentPlugin != null)
                    PluginTree.CurrentPlugin.UnloadPlugin();
                Plugin.LoadPlugin();
                PluginTree.CurrentPlugin = Plugin;
            }
        }

        public override void DragOver(DropInfo dropInfo)
        {
            Plugin.DragOver(dropInfo);
        }

        public override void Drop(DropInfo dropInfo)
        {
            Plugin.Drop(dropInfo);
        }
    }
}
