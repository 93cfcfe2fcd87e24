using Kies.Interface.Framework;
using Kies.MVVM;
using Kies.Plugin.StoreLib;
using Kies.Plugin.StoreLib.Navigation;

namespace Kies.Plugin.MusicStore.ViewModels
{
    /// <summary>
    /// View model of the music store's main view: the page on display and the playlist that the
    /// host's playlist panel selected.
    /// </summary>
    public class MusicStoreMainVM : ViewModelBase, INavigationOwner
    {
        private readonly PluginBase _plugin;
        private INavigatableVM _displayingVM;
        private IPluginPlaylist _selectedPlaylist;

        public MusicStoreMainVM(PluginBase plugin)
        {
            _plugin = plugin;
        }

        public INavigatableVM DisplayingVM
        {
            get { return _displayingVM; }
            set
            {
                _displayingVM = value;
                // Raised on every set, even when the same page is set again.
                OnPropertyChanged("DisplayingVM");
            }
        }

        public IPluginPlaylist SelectedPlaylist
        {
            get { return _selectedPlaylist; }
            private set
            {
                _selectedPlaylist = value;
                OnPropertyChanged("SelectedPlaylist");
            }
        }

        public void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            // A deselect clears the selection only when it names the current playlist. This means
            // a late deselect of an older playlist cannot wipe out a newer selection. The
            // comparison is by reference.
            if (isSelected)
            {
                SelectedPlaylist = playlist;
            }
            else if (SelectedPlaylist == playlist)
            {
                SelectedPlaylist = null;
            }
        }

        /// <summary>
        /// Removes the playlist from the plug-in's playlist panel.
        /// </summary>
        public void OnDeletePlaylist(IPluginPlaylist playlist)
        {
            // If the plug-in has no IPlaylistFramework, the panel is left as it is. The selection
            // is still cleared below.
            var playlistFramework = _plugin as IPlaylistFramework;
            if (playlistFramework != null)
            {
                playlistFramework.PlaylistList.Remove(playlist);
            }
            // Clears the selection so that the view does not keep pointing at a playlist that was
            // removed.
            if (SelectedPlaylist == playlist)
            {
                SelectedPlaylist = null;
            }
        }
    }
}
