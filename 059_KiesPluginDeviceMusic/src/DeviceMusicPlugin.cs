/*
 * Connects a music view model and its view to the plugin host. It forwards drag-and-drop, playlist
 * events and batch-test actions to that view model. The constructor builds the view model,
 * LoadPlugin builds and binds the view on first use and refreshes the list when needed, and
 * UnloadPlugin defers cleanup to idle dispatcher time. NeedReload and SetListedStatus set the
 * IsListed flag that the next LoadPlugin reads to decide whether to refetch contents.
 * IsReadyToClose persists the grid column layout to user settings, and DoBasicTest maps each batch
 * action to one view-model call.
 */
using System;
using System.Collections.ObjectModel;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using System.Threading;
using Kies.Locale.Resources;
using Kies.Plugin.DeviceMusic.Properties;
using Kies.Plugin.DeviceMusic.List;
using System.Windows;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using Kies.Plugin.DeviceMusic;
using Kies.Common.Util;
using System.Windows.Threading;
using Kies.Interface.Multimedia;

namespace Kies.Plugin.DeviceMusic
{
    public class DeviceMusicPlugin : DevicePluginBase, IPlayerControlFramework, IPlaylistFramework
    {
        public DeviceMusicVM PluginMainVM { get; set; }

        /// <summary>
        /// Backing field for PlaylistList, which creates it on first read. Dispose sets it to null,
        /// so a later read of PlaylistList returns a new, empty collection.
        /// </summary>
        public ObservableCollection<IPluginPlaylist> _playlistList;
        public ObservableCollection<IPluginPlaylist> PlaylistList { get { if (this._playlistList == null) { this._playlistList = new ObservableCollection<IPluginPlaylist>(); } return this._playlistList; } }
        public IPluginPlaylist SelectedPlaylist { get; set; }
        /// <summary>
        /// Returns null when there is no host, for example after Dispose has cleared PluginHost.
        /// </summary>
        public IPlayerControl Player { get { if (this.PluginHost != null) { return this.PluginHost.Player; } return null; } }

        #region Constructors
        /// <summary>
        /// Only the view model is created here; the view is built lazily in LoadPlugin.
        /// </summary>
        public DeviceMusicPlugin(IPluginHost pluginHost, IDeviceHost deviceHost)
            : base(pluginHost, deviceHost)
        {
            this.PluginHost = pluginHost;
            this.PluginName = Res.MNU_Music;
            this.PluginTreeIconPath = @"pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarMusic.png";
            this.PluginTreeSelectedIconPath = @"pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarMusic_p.png";

            this.PluginMainVM = new DeviceMusicVM(this);
        }
        #endregion

        #region Methods

        #region Pluing IO
        /// <summary>
        /// DropInfo messages are handled here and reported as handled with true; all other messages
        /// go to the base class.
        /// </summary>
        public override bool OnReceivePluginMessage(object param)
        {
            if (param is DropInfo)
            {
                this.Drop(param);
                return true;
            }
            return base.OnReceivePluginMessage(param);
        }

        public override void DragOver(object dropInfo)
        {
            // A null argument is ignored. A non-null object that is not a DropInfo reaches the
            // view model as null through the as cast.
            if (null != dropInfo) this.PluginMainVM.DragOver(dropInfo as DropInfo);
        }
        public override void Drop(object dropInfo)
        {
            // Unlike DragOver there is no null check here: any argument that is not a DropInfo is
            // passed on as null.
            this.PluginMainVM.Drop(dropInfo as DropInfo);
        }
        #endregion

        public override void LoadPlugin()
        {
            // The view is built once and reused while MainView stays set. The view model is
            // recreated if Dispose has nulled it.
            if (this.MainView == null)
            {
                this.MainView = new DeviceMusicView();
                if (this.PluginMainVM != null) this.MainView.DataContext = this.PluginMainVM;
                else
                {
                    this.PluginMainVM = new DeviceMusicVM(this);
                    this.MainView.DataContext = this.PluginMainVM;
                }
            }

            if (this.PluginMainVM != null)
            {
                this.PluginMainVM.OnPluginLoaded();
                // The contents are refetched only when the list is not marked listed or no items
                // were added. StatusMessageOwner is set first so that SetContentsInfo runs with it
                // true.
                if (this.PluginMainVM.IsListed == false || this.PluginMainVM.IsItemsAdded == false)
                {
                    this.PluginMainVM.StatusMessageOwner = true;
                    this.PluginMainVM.SetContentsInfo();
                }
            }

            base.LoadPlugin();
        }

        public override void UnloadPlugin()
        {
            // The base unload runs at once. The rest is queued at ApplicationIdle priority, so it
            // runs after pending UI work. The null checks inside matter because Dispose may clear
            // PluginMainVM and PluginHost before the delegate executes.
            base.UnloadPlugin();

            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(delegate()
            {
                if (this.PluginMainVM != null)
                {
                    // The drag list is deleted and the view is discarded only when the host is not
                    // in full mode. In full mode the view is kept so the next LoadPlugin reuses
                    // it.
                    if (this.PluginHost != null && this.PluginHost.IsKiesFullMode == false)
                        this.PluginMainVM.DeleteMultiDragList();

                    this.PluginMainVM.UnloadPlugin();
                }

                if (this.PluginHost != null && this.PluginHost.IsKiesFullMode == false && this.MainView != null)
                {
                    this.MainView.DataContext = null;
                    this.MainView = null;
                    // Collect, wait for finalizers, then collect again, so that objects released
                    // by finalizers are reclaimed in the second pass.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.WaitForFullGCComplete();
                    GC.Collect();
                }
            }));
        }
        #endregion

        #region IPlaylistFramework Methods

        /// <summary>
        /// The playlist selection is forwarded only when the view model exists.
        /// </summary>
        public void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            if (this.PluginMainVM == null)
                return;

            this.PluginMainVM.OnPlaylistSelected(playlist, isSelected);
        }

        public void OnDeletePlaylist(IPluginPlaylist playlist)
        {

        }

        public void OnRenamePlaylist(IPluginPlaylist playlist, string newPlaylistName)
        {

        }

        public void AddPlaylistItems(IPluginPlaylist playlist, string[] files) { 
        
        }

        public void OnDragOver(object dropInfo, IPluginPlaylist playlist)
        {
            // The is check also excludes null.
            if (dropInfo != null && dropInfo is DropInfo)
                this.PluginMainVM.DragOver(dropInfo as DropInfo, playlist);
        }

        public void OnDrop(object dropInfo, IPluginPlaylist playlist)
        {
            if (dropInfo is DropInfo)
                this.PluginMainVM.Drop(dropInfo as DropInfo, playlist);
        }

        /// <summary>
        /// Only playlists whose type is None start a drag through the view model. Any other
        /// playlist gets Effects set to None, which refuses the drag.
        /// </summary>
        public void OnStartDrag(object dragInfo, IPluginPlaylist playlist)
        {
            if (!(dragInfo is DragInfo))
                return;

            var DI = dragInfo as DragInfo;

            if (playlist.PlaylistType == EPlaylistType.None)
            {
                this.PluginMainVM.PlayListDrag(dragInfo as DragInfo, playlist);
                return;
            }
            DI.Effects = DragDropEffects.None;
        }

        #endregion

        #region IDisposable Methods

        /// <summary>
        /// The view model is disposed before base.Dispose. Host, view and playlist references are
        /// cleared only after base.Dispose returns, so they are still set while it runs.
        /// </summary>
        public override void Dispose()
        {
            if (this.PluginMainVM != null) this.PluginMainVM.Dispose();

            this.PluginMainVM = null;

            base.Dispose();

            this.PluginHost = null;
            this.DeviceHost = null;
            this.MainView = null;
            this._playlistList = null;
        }

        #endregion Dispose

        #region Batch

        /// <summary>
        /// The column layout is saved only when the view exists, its list uses a GridView and
        /// ColumnHeaders is non-null. The base result is returned in every case, and a failed save
        /// does not block closing.
        /// </summary>
        public override bool IsReadyToClose() 
        {
            DeviceMusicView view = this.MainView as DeviceMusicView;

            if (view != null)
            {
                GridView gv = view.ui_listview.View as GridView;
                if (gv != null)
                {
                    if (Settings.Default.ColumnHeaders != null)
                    {
                        // Both lists are cleared and refilled together so that entry i of
                        // ColumnHeaders pairs with entry i of ColumnHeaderSize. For example,
                        // columns Title, an unheadered column and Artist store two names and two
                        // widths, because headerless columns are skipped in both lists.
                        Settings.Default.ColumnHeaderSize.Clear();
                        Settings.Default.ColumnHeaders.Clear();

                        foreach (var gridViewColumn in gv.Columns)
                        {
                            var item = gridViewColumn as GridViewColumn;
                            if (item.Header != null)
                            {
                                Settings.Default.ColumnHeaders.Add(view.GetResourceName((gridViewColumn as GridViewColumn).Header.ToString()));
                                Settings.Default.ColumnHeaderSize.Add(item.Width);
                            }
                        }

                        view.SaveDeviceMusicSortMember();
                        // A failed save is logged and closing proceeds.
                        try
                        {
                            Settings.Default.Save();
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log(e.ToString());
                        }
                    }
                }
            }
            
            return base.IsReadyToClose(); 
        }
        /// <summary>
        /// Clearing IsListed makes the next LoadPlugin call SetContentsInfo. The playlist view is
        /// requested only when this plugin is not the one currently shown in the plugin tree.
        /// </summary>
        public override void NeedReload()
        {
            if (this.PluginMainVM != null)
            {
                this.PluginMainVM.IsListed = false;
                if (this.PluginHost.PluginTree.CurrentPlugin != this)
                {
                    this.PluginMainVM.IsShowPlayList = true;
                }
                this.PluginMainVM.InitListFlag();
            }
        }

        /// <summary>
        /// Marks the contents as listed, so LoadPlugin skips the refresh unless IsItemsAdded is
        /// false.
        /// </summary>
        public override void SetListedStatus()
        {
            if (this.PluginMainVM != null)
            {
                this.PluginMainVM.IsListed = true;
            }
        }

        public override void GetMetadata()
        {
            if (this.PluginMainVM != null)
            {
                this.PluginMainVM.GetMetaData();
            }
        }

        public override void ShowLoadingAnimation(bool Active)
        {
            if (this.PluginMainVM != null)
            {
                this.PluginMainVM.ShowLoadingAnimation = Active;
            }
        }

        /// <summary>
        /// Records the action ID, then dispatches exactly one view-model call for the requested
        /// action. If the view model is null, nothing is dispatched. The base result is returned
        /// either way.
        /// </summary>
        public override bool DoBasicTest(ActionRequest request)
        {
            this.BatActionID = request.ActionID;
            System.Diagnostics.Trace.WriteLine("Test BAT - " + "Device Music");
            
            if (this.PluginMainVM != null)
            {
                // Delete, make and save-single playlist actions pass the named playlist;
                // ListPlaylist passes null.
                if (request.Action == BATAction.DelPlaylist || 
                    request.Action == BATAction.MakePlaylist || 
                    request.Action == BATAction.SaveSinglePlaylist)
                {
                    this.PluginMainVM.BATAddPlaylist(request.Parameter.Playlist, request.Action, EMediaType.Music);
                }
                else if(request.Action == BATAction.ListPlaylist)
                {
                    this.PluginMainVM.BATAddPlaylist(null, request.Action, EMediaType.Music);
                }
                else if(request.Action == BATAction.AddToPlaylist)
                {
                    if (request.Parameter != null)
                    {
                        this.PluginMainVM.BATAddToList(request.Parameter.FileList.ToArray(), request.Parameter.Playlist, EMediaType.Music);
                    }
                }
                else if(request.Action == BATAction.ImportFromPC)
                {
                    // An explicit file list takes precedence over a folder, and a folder is
                    // expanded with GetFilesFromDirectory. A null expansion ends the test with
                    // RequestFileError. With neither a file list nor a folder, no call is made
                    // here.
                    if (request.Parameter != null)
                    {
                        if (request.Parameter.FileList.Count > 0)
                        {
                            this.PluginMainVM.BATImportTest(request.Parameter.FileList.ToArray(), request.Parameter.Playlist, false);
                        }
                        else if (!string.IsNullOrEmpty(request.Parameter.Folder))
                        {
                            string[] files = this.PluginMainVM.GetFilesFromDirectory(request.Parameter.Folder);
                            if (files != null)
                                this.PluginMainVM.BATImportTest(files, request.Parameter.Playlist, false);
                            else
                                this.PluginMainVM.EndTest(BATErrorCode.RequestFileError, string.Empty);
                        }
                    }
                }
                else if (request.Action == BATAction.DelFromPlaylist)
                {
                    this.PluginMainVM.BATDeleteTest(request.Parameter.FileList, EMediaType.Music);
                }
                else if(request.Action == BATAction.DelAllFromPlaylist)
                {
                    this.PluginMainVM.BATDeleteAllTest(EMediaType.Music);
                }
                else if(request.Action == BATAction.ListContents)
                {
                    if (request.Parameter != null && !string.IsNullOrEmpty(request.Parameter.Folder))
                        this.PluginMainVM.BATListTest(EContentsType.Music, request.Parameter.Folder);
                    else
                        this.PluginMainVM.BATListTest(EContentsType.Music);
                }
                else if (request.Action == BATAction.StartPlayer)
                {
                    // After starting playback, the calling thread blocks for one second before
                    // continuing.
                    this.PluginMainVM.BATMusicPlay();
                    Thread.Sleep(1000);
                }
                else if (request.Action == BATAction.StopPlayer)
                {
                    this.PluginMainVM.BATMusicStop();
                }
                else if (request.Action == BATAction.ExportToPC)
                {
                    // Export needs both files and a destination folder; if either is missing,
                    // nothing is called. ExportAllToPC below passes a null file list to mean every
                    // item.
                    if (request.Parameter != null && request.Parameter.FileList.Count > 0 && !string.IsNullOrEmpty(request.Parameter.Folder))
                        this.PluginMainVM.BATExportTest(request.Parameter.FileList.ToArray(),request.Parameter.Folder, EMediaType.Music, false);
                }
                else if(request.Action == BATAction.ExportAllToPC)
                {
                    if (request.Parameter != null && !string.IsNullOrEmpty(request.Parameter.Folder))
                        this.PluginMainVM.BATExportTest(null, request.Parameter.Folder, EMediaType.Music, false);
                }
                else if(request.Action == BATAction.SaveAllPlaylist)
                {
                    // Follows the same path as ImportFromPC with the final flag set to true. The
                    // difference is that a request with neither files nor a folder ends with
                    // ParameterError.
                    if (request.Parameter != null)
                    {
                        if (request.Parameter.FileList.Count > 0)
                        {
                            this.PluginMainVM.BATImportTest(request.Parameter.FileList.ToArray(), request.Parameter.Playlist, true);
                        }
                        else if (!string.IsNullOrEmpty(request.Parameter.Folder))
                        {
                            string[] files = this.PluginMainVM.GetFilesFromDirectory(request.Parameter.Folder);
                            if (files != null)
                                this.PluginMainVM.BATImportTest(files, request.Parameter.Playlist, true);
                            else
                                this.PluginMainVM.EndTest(BATErrorCode.RequestFileError, string.Empty);
                        }
                        else
                        {
                            this.PluginMainVM.EndTest(BATErrorCode.ParameterError, string.Empty);
                        }
                    }
                }
                else if (request.Action == BATAction.SaveSelectPlaylist)
                {
                    // Follows the same checks as ExportToPC with the final flag set to true.
                    if (request.Parameter != null && request.Parameter.FileList.Count > 0 && !string.IsNullOrEmpty(request.Parameter.Folder))
                        this.PluginMainVM.BATExportTest(request.Parameter.FileList.ToArray(), request.Parameter.Folder, EMediaType.Music, true);
                }
            }

            return base.DoBasicTest(request);
        }
        
        #endregion
    }
}
