/*
 * Hosts the 7Digital music store as a plugin for the host application. The constructor stores
 * itself in the static Plugin and builds a ContentsProviderInfo from the providers in Core. It
 * hands that to MusicStoreManager and registers with the host's store manager as a music store.
 * LoadPlugin then builds the shared main view once, merges this plugin's theme into it and binds a
 * MusicStoreMainVM. That view model later receives the host's playlist selection and deletion
 * calls, and UnloadPlugin destroys the manager. The remaining playlist and player members satisfy
 * the host interfaces by forwarding or doing nothing.
 */
using System;
using Kies.Interface.Framework;
using Kies.Plugin.StoreLib.WebData;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Interface.StoreService;
using Kies.Plugin.MusicStore.Views;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.SignIn;
using Kies.Plugin.MusicStore.CP.SevenDigital.Core;
using Kies.Plugin.StoreLib.Navigation;
using System.Windows.Controls.Primitives;
using Kies.Interface.MainUI;

namespace Kies.Plugin.MusicStore.CP.SevenDigital
{
    public class SevenDigitalStorePlugin : PluginBase,
                                  IPlaylistFramework, IPlayerControlFramework
    {
        /// <summary>
        /// Backing field for PlaylistList, created on first read of the property; because it is
        /// public, direct readers can see null before then.
        /// </summary>
        public ObservableCollection<IPluginPlaylist> _playlistList;

        #region member vars
        public MusicStoreMainVM MusicStoreMainVM { get; set; }
        /// <summary>
        /// Static handle to the most recently constructed instance, assigned first in the
        /// constructor.
        /// </summary>
        public static PluginBase Plugin { get; set; }
        #endregion


        #region constructor
        public SevenDigitalStorePlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
            Plugin = this;

            PluginHost = pluginHost;
            PluginName = "SevenDigital Store";

            //IPluginFramwork Triggers
            ContentsProviderInfo cpInfo = new ContentsProviderInfo("7Digital",
                                                                   new SevenDigitalNavigationProvider(),
                                                                   null,
                                                                   new SevenDigitalDataProvider(),
                                                                   new SevenDigitalSignInProvider(), null);
            MusicStoreManager.Create(this, cpInfo);
            // Plugin was set above, so this registers the current instance with the host's store
            // manager.
            Plugin.PluginHost.StoreManager.RegisterStorePlugin(StoreType.Music, this);
            // Any region other than "JP" marks the service unavailable, but the registration above
            // has already happened.
            if (PluginHost.EnvironVar.Region != "JP")
            {
                IsServiceAvailable = false;
            }
        }
        #endregion

        #region implemented abstract members of PlugIn
        public override void LoadPlugin()
        {
            // The view and view model are created only on the first load; later loads reuse them
            // and go straight to the base.
            if (MainView == null)
            {
                MainView = new MusicStoreMainView();
                // Loads the theme dictionary from this plugin's assembly and merges it so the
                // shared view picks up the 7Digital styles.
                var resources = System.Windows.Application.LoadComponent(new System.Uri("CPSevenDigitalPlugin;component/Themes/Generic.xaml", UriKind.Relative)) as ResourceDictionary;
                MainView.Resources.MergedDictionaries.Add(resources);

                // The view model is created after the view and bound as its DataContext.
                MusicStoreMainVM = new MusicStoreMainVM(this);
                MainView.DataContext = MusicStoreMainVM;
            }

            base.LoadPlugin();
        }

        public override void UnloadPlugin()
        {
            // Destroys the manager created in the constructor before the base class unloads.
            MusicStoreManager.Destroy();
            base.UnloadPlugin();
        }

        #endregion

        #region IPlugInWithPlaylist

        public IPluginPlaylist SelectedPlaylist { get; set; }

        public void AddPlaylistItems(IPluginPlaylist playlist, string[] files)
        {
        }

        public ObservableCollection<IPluginPlaylist> PlaylistList
        {
            get
            {
                if (_playlistList == null)
                {
                    _playlistList = new ObservableCollection<IPluginPlaylist>();
                }
                return _playlistList;
            }
        }

        //when user click each play list in left panel
        public void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            // Selections that arrive before LoadPlugin has created the view model are ignored.
            if (MusicStoreMainVM == null)
            {
                return;
            }
            MusicStoreMainVM.OnPlaylistSelected(playlist, isSelected);
        }

        public void OnDeletePlaylist(IPluginPlaylist playlist)
        {
            // There is no null guard here, so this relies on LoadPlugin having run first.
            MusicStoreMainVM.OnDeletePlaylist(playlist);
        }

        public void OnRenamePlaylist(IPluginPlaylist playlist, string newPlaylistName)
        {
        }

        #endregion

        #region IPlugInWithPlayerControl
        public IPlayerControl Player
        {
            get
            {
                // Returns the host's player, or null when no host is set.
                if (PluginHost != null)
                {
                    return PluginHost.Player;
                }
                return null;
            }
        }

        public void OnDragOver(object dropInfo, IPluginPlaylist playlist)
        {
            // Drag-over and drop onto playlists are not supported and throw.
            throw new NotImplementedException();
        }

        public void OnDrop(object dropInfo, IPluginPlaylist playlist)
        {
            throw new NotImplementedException();
        }

        public void OnStartDrag(object dragInfo, IPluginPlaylist playlist)
        {
        }
        #endregion
}

}
