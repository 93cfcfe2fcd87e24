/*
 * Acts as the music plugin's bridge between the host and one MusicManagerVM, which is created in
 * the constructor. Host callbacks are checked and forwarded to that view model: loading, tree and
 * playlist selection, playlist edits, drag and drop, and batch test requests. LoadPlugin builds
 * the view lazily, binds it to the view model and hands it the host's lyrics and metadata
 * services. UnloadPlugin queues its teardown on the dispatcher, and outside full mode it saves
 * column settings and destroys the view. Column headers, widths and the sort member are written to
 * application settings both on view removal and when the host asks whether the plugin can close.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Kies.Interface.Framework;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.MainUI;
using Kies.MVVM;
using System.Windows.Threading;

namespace Kies.Plugin.MusicManager
{
    public class MusicManager : PluginBase, IPlaylistFramework, IPlayerControlFramework
    {
        /// <summary>
        /// Public field that backs PlaylistList; it stays null until the property is first read, so
        /// direct readers of the field may see null.
        /// </summary>
        public ObservableCollection<IPluginPlaylist> _playlistList;

        /// <summary>
        /// Returns the host's player, or null while no host is attached, so callers must check the
        /// result.
        /// </summary>
        public IPlayerControl Player
        {
            get
            {
                if (PluginHost != null)
                {
                    return PluginHost.Player;
                }
                return null;
            }
        }

        public ObservableCollection<IPluginPlaylist> PlaylistList
        {
            get
            {
                // Created on first access, so every later read returns the same instance and
                // bindings to it stay valid.
                if (_playlistList == null)
                    _playlistList = new ObservableCollection<IPluginPlaylist>();
                return _playlistList;
            }
        }

        public IPluginPlaylist SelectedPlaylist { get; set; }

        public MusicManagerVM PluginMainVM { get; set; }

        /// <summary>
        /// The view model exists from construction on, before any view, so the forwarding methods
        /// can reach it even before LoadPlugin runs.
        /// </summary>
        public MusicManager(IPluginHost pluginHost)
            : base(pluginHost)
        {
            PluginName = Kies.Locale.Resources.Res.MNU_Music;

            PluginMainVM = new MusicManagerVM(this);
        }

        public override void LoadPlugin()
        {
            base.LoadPlugin();

            // The view is built only while MainView is null; later loads reuse it, and after
            // RemoveView clears MainView the next load builds a fresh one.
            if (MainView == null)
            {
                MusicManagerView view = new MusicManagerView();
                view.DataContext = PluginMainVM;
                MainView = view;

                // MainView is read back as the concrete view type to pass it the host's lyrics
                // availability flag and metadata manager.
                MusicManagerView musicManagerView = MainView as MusicManagerView;
                if (musicManagerView != null)
                {
                    musicManagerView.IsLyricsServiceAvailable = this.PluginHost.LyricsHelper.IsLyricsServiceAvailable;
                    musicManagerView.IMetadataManager = this.PluginHost.MetadataManager;
                }
            }

            // OnPluginLoaded runs on every load, including loads that reuse an existing view.
            if (PluginMainVM != null)
            {
                PluginMainVM.OnPluginLoaded();
            }
        }

        public override void UnloadPlugin()
        {
            base.UnloadPlugin();

            // Main menu commands are detached at once, while the heavier teardown below is queued.
            PluginMainVM.UnSetMainMenuCommand();

            // Queued at ContextIdle priority, so it runs only after pending dispatcher work of
            // higher priority; the host mode is read when the action runs, not when it is queued.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                // In full mode the view and the list box controller are kept, and only the view
                // model's UnloadPlugin runs.
                if (this.PluginHost != null && this.PluginHost.IsKiesFullMode == false)
                {
                    RemoveView();
                }

                if (PluginMainVM != null)
                {
                    PluginMainVM.UnloadPlugin();
                    if (this.PluginHost != null && this.PluginHost.IsKiesFullMode == false)
                    {
                        ListBoxAttatch.RemoveListBoxController(PluginMainVM);
                    }
                }
            }));
        }

        /// <summary>
        /// SaveColumn runs first because it reads the live view. The view model's instance and the
        /// view are then deleted, the binding is cleared and a full collection is forced. Any
        /// exception is caught and discarded, so teardown can stop partway without notice.
        /// </summary>
        private void RemoveView()
        {
            try
            {
                SaveColumn();
                if (PluginMainVM != null)
                {
                    PluginMainVM.DeleteVMInstance();
                }

                if (MainView != null)
                {
                    MusicManagerView view = MainView as MusicManagerView;
                    if (view != null)
                    {
                        view.DeleteView();
                    }
                    // DataContext is cleared before MainView is released, which detaches the view
                    // from the view model.
                    MainView.DataContext = null;
                    MainView = null;
                    // Collects, waits for finalizers, then collects again, so objects released by
                    // finalizers are reclaimed as well.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.WaitForFullGCComplete();
                    GC.Collect();
                }
            }
            catch (Exception)
            {
            }
        }

        public override void OnPluginTreeItemSelected(bool isSelected)
        {
            base.OnPluginTreeItemSelected(isSelected);
            if (PluginMainVM != null)
            {
                PluginMainVM.OnPluginTreeItemSelected(isSelected);
            }
        }

        public void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            // Returns quietly after Dispose has set the view model to null.
            if (PluginMainVM == null)
                return;

            PluginMainVM.OnPlaylistSelected(playlist, isSelected);
        }

        public void OnDeletePlaylist(Kies.Interface.Framework.IPluginPlaylist playlist)
        {
            if (PluginMainVM != null)
            {
                PluginMainVM.DeleteCommand_Execute(playlist);
            }
        }

        public void OnRenamePlaylist(Kies.Interface.Framework.IPluginPlaylist playlist, string newPlaylistName)
        {

        }

        public void AddPlaylistItems(Kies.Interface.Framework.IPluginPlaylist playlist, string[] files)
        {
            if (PluginMainVM != null)
            {
                PluginMainVM.AddToPlaylist(playlist, files);
            }
        }

        public override void DragOver(object dropInfo)
        {
            // Only GongSolutions DropInfo arguments are forwarded; any other object is ignored
            // without error.
            if (dropInfo is DropInfo)
            {
                if (PluginMainVM != null)
                {
                    PluginMainVM.DragOver(dropInfo as DropInfo);
                }
            }
        }

        public override void Drop(object dropInfo)
        {
            if (dropInfo is DropInfo)
            {
                if (PluginMainVM != null)
                {
                    PluginMainVM.Drop(dropInfo as DropInfo);
                }
            }
        }

        public void OnDragOver(object dropInfo, IPluginPlaylist playlist)
        {
            // These playlist variants pass the target playlist to the view model together with the
            // drag data.
            var param = dropInfo as DropInfo;
            if (param != null)
            {
                if (PluginMainVM != null)
                {
                    PluginMainVM.DragOver(param, playlist);
                }
            }
        }

        public void OnDrop(object dropInfo, Kies.Interface.Framework.IPluginPlaylist playlist)
        {
            DropInfo param = dropInfo as DropInfo;
            if (param != null)
            {
                if (PluginMainVM != null)
                {
                    PluginMainVM.Drop(dropInfo as DropInfo, playlist);
                }
            }
        }

        public void OnStartDrag(object dragInfo, Kies.Interface.Framework.IPluginPlaylist playlist)
        {
            DragInfo drginfo = dragInfo as DragInfo;
            if (drginfo != null)
            {
                if (PluginMainVM != null)
                {
                    PluginMainVM.StartDrag(drginfo, playlist);
                }
            }
        }

        public override bool OnReceivePluginMessage(object param)
        {
            if (param != null)
            {
                // A DropInfo with IsDragging true is routed to DragOver, and one with it false to
                // Drop. Both cases return true to mark the message handled, and any other message
                // falls through to the base handler.
                if (param is DropInfo && (param as DropInfo).IsDragging)
                {
                    this.DragOver(param);
                    return true;
                }
                else if (param is DropInfo && !(param as DropInfo).IsDragging)
                {
                    this.Drop(param);
                    return true;
                }
            }

            return base.OnReceivePluginMessage(param);
        }

        /// <summary>
        /// Does nothing unless the header setting collection exists. Both setting lists are
        /// cleared, then refilled from the static MusicManagerView.view columns in their current
        /// order, storing each header's resource name from GetResourceName and its width. Columns
        /// without a header are skipped. If MainView is not a MusicManagerView, nothing is added
        /// and the lists stay empty. For example, two headed columns and one without a header store
        /// two names.
        /// </summary>
        private void SaveColumn()
        {
            if (Properties.Settings.Default.MusicColumnHeader != null)
            {
                MusicManagerView mainView = MainView as MusicManagerView;
                Properties.Settings.Default.MusicColumnHeaderSize.Clear();
                Properties.Settings.Default.MusicColumnHeader.Clear();
                foreach (Object c in MusicManagerView.view.Columns)
                {
                    GridViewColumn column = c as GridViewColumn;
                    if (column != null && column.Header != null && mainView != null)
                    {
                        Properties.Settings.Default.MusicColumnHeader.Add(mainView.GetResourceName(column.Header.ToString()));
                        if (column.Width != Double.NaN)
                        {
                            Properties.Settings.Default.MusicColumnHeaderSize.Add(column.Width);
                        }
                    }
                }
                // The sort member is saved through the view before the settings are written, so it
                // is included in the same Save.
                if (mainView != null)
                {
                    mainView.SaveMusicSortMember();
                }
                // A failure to write settings is logged and not rethrown, so closing or view
                // removal goes on.
                try
                {
                    Properties.Settings.Default.Save();
                }
                catch (Exception ex)
                {
                    PluginHost.KiesLogger.Log("[MusicManager.IsReadyToClose()] " + ex.Message);
                }
            }
        }

        public override bool IsReadyToClose()
        {
            // Columns are saved before the base decides whether closing may proceed, so settings
            // are written even if the base refuses.
            SaveColumn();
            return base.IsReadyToClose();
        }

        /// <summary>
        /// Records the action id, then sends the request to the view model method that matches its
        /// action, and that method fills the local response. Nothing runs when the view model is
        /// null. The base result is returned in every case, and the response object is not passed
        /// back to the caller.
        /// </summary>
        public override bool DoBasicTest(ActionRequest request)
        {
            BatActionID = request.ActionID;
            ActionResponse response = new ActionResponse();
            if (PluginMainVM != null)
            {
                if (request.Action == BATAction.PCMusic_Import)
                {
                    string[] files = null;
                    // Import sources are checked in the order Folder, FileList, File, and only the
                    // first one present is used; a request with a folder and two listed files
                    // imports just the folder. If none is set, files stays null and nothing is
                    // imported.
                    if (!string.IsNullOrEmpty(request.Parameter.Folder))
                    {
                        files = new string[1];
                        files[0] = request.Parameter.Folder;
                    }
                    else if (request.Parameter.FileList != null && request.Parameter.FileList.Count > 0)
                    {
                        files = new string[request.Parameter.FileList.Count];
                        int i = 0;
                        foreach (string s in request.Parameter.FileList)
                        {
                            files[i] = s;
                            i++;
                        }
                    }
                    else if (!string.IsNullOrEmpty(request.Parameter.File))
                    {
                        files = new string[1];
                        files[0] = request.Parameter.File;
                    }

                    if (files != null && files.Length > 0)
                        PluginMainVM.AddMediaItems(files, true, request.Parameter.LogFilePath, response);
                }
                else if (request.Action == BATAction.PCMusic_AddList)
                {
                    PluginMainVM.BAT_AddList(request.Parameter.Playlist, response);
                }
                else if (request.Action == BATAction.PCMusic_AddToList)
                {
                    PluginMainVM.BAT_AddToList(request.Parameter.Playlist, request.Parameter.File, response);
                }
                else if (request.Action == BATAction.PCMusic_AddAllToList)
                {
                    PluginMainVM.BAT_AddAllToList(request.Parameter.Playlist, response);
                }
                else if (request.Action == BATAction.PCMusic_DeleteList)
                {
                    // Only playlist deletion is marshalled synchronously onto the UI dispatcher,
                    // so this call blocks until the view model has handled it.
                    Application.Current.Dispatcher.Invoke(() =>
                        {
                            PluginMainVM.BAT_DeleteList(request.Parameter.Playlist, response);
                        });
                }
                else if (request.Action == BATAction.PCMusic_Play)
                {
                    PluginMainVM.BATMusicPlay(request.Parameter.File, response);
                }
                else if (request.Action == BATAction.PCMusic_Stop)
                {
                    PluginMainVM.BATMusicStop();
                }
                else if (request.Action == BATAction.PCMusic_Delete)
                {
                    PluginMainVM.BAT_Delete(request, response);
                }
                else if (request.Action == BATAction.PCMusic_DeleteAll)
                {
                    PluginMainVM.BAT_DeleteAll(request, response);
                }
                else if (request.Action == BATAction.PCMusic_ShowOverlap)
                {
                    PluginMainVM.ShowDuplicateItemsCommand_Execute(null);
                }
                else if(request.Action == BATAction.PCMusic_ShowAll)
                {
                    PluginMainVM.ShowAllItemsCommand_Execute(null);
                }
            }
            return base.DoBasicTest(request);
        }

        public override void Dispose()
        {
            // Runs base disposal first, then clears the name, removes the view's resources and
            // command bindings, and disposes the view model through ViewModelBase before nulling
            // it. MainView itself is not cleared here.
            base.Dispose();
            PluginName = string.Empty;
            MusicManagerView view = MainView as MusicManagerView;
            if (view != null)
            {
                view.RemoveResource();
                view.CommandBindings.Clear();
                view = null;
            }

            if (PluginMainVM != null)
            {
                ((ViewModelBase)PluginMainVM).Dispose();
                PluginMainVM = null;
            }
        }
    }
}
