/*
 * Adapts the photo plugin to its host: the constructor builds a PhotoManagerVM and the first
 * LoadPlugin builds a PhotoManagerView bound to it, after which host events such as test actions,
 * tree and playlist selection, playlist edits and drag and drop are forwarded to that view model.
 * Unload runs its teardown in a deferred dispatcher pass, and only outside full mode does it save
 * columns, drop the view and view-model instance and force garbage collection. Column headers,
 * widths and the sort member are written to application settings on close checks and before the
 * view is removed.
 */
namespace Kies.Plugin.PhotoManager
{
    using Kies.Interface.Framework;
    using Kies.Locale.Resources;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Kies.MVVM;
    using Kies.Plugin.PhotoManager.Util;
    using Kies.Plugin.Properties;
    using Kies.UI;
    using GongSolutions.Wpf.DragDrop;

    using Action = System.Action;
    public class PhotoManager : Kies.Interface.Framework.PluginBase, IPlaylistFramework
    {
        /// <summary>
        /// Backing store for PlaylistList; it stays null until the property getter first runs.
        /// </summary>
        public ObservableCollection<IPluginPlaylist> _playlistList;

        public PhotoManager(IPluginHost pluginHost)
            : base(pluginHost)
        {
            base.PluginHost = pluginHost;
            PluginName = Res.MNU_Photo;
            // The view model gets a back-reference to this plugin, and every forwarding method
            // below reaches it through PluginMainVM.
            PluginMainVM = new PhotoManagerVM(this);
        }

        public override bool DoBasicTest(ActionRequest request)
        {
            {
                // The action id is recorded before any dispatch, even when there is no view model,
                // and base.DoBasicTest still runs afterwards.
                BatActionID = request.ActionID;
                ActionResponse response = new ActionResponse();

                if (null != PluginMainVM)
                {
                    if (request.Action == BATAction.PCPhoto_Import)
                    {
                        // The import source is picked in a fixed order: Folder wins over FileList,
                        // and FileList wins over File. For example, a request with Folder set and
                        // a FileList of three paths imports a one-element array that holds only
                        // the folder.
                        string[] files = null;

                        if (!string.IsNullOrEmpty(request.Parameter.Folder))
                        {
                            files = new string[1];
                            files[0] = request.Parameter.Folder;
                        }
                        else if (request.Parameter.FileList != null && request.Parameter.FileList.Count > 0)
                        {
                            files = new string[request.Parameter.FileList.Count];

                            int i = 0;
                            foreach (var file in request.Parameter.FileList)
                            {
                                files[i] = file;
                                i++;
                            }
                        }
                        else if (!string.IsNullOrEmpty(request.Parameter.File))
                        {
                            files = new string[1];
                            files[0] = request.Parameter.File;
                        }

                        // When none of the three sources is given, files stays null and no import
                        // is started.
                        if (null != files && files.Length > 0)
                        {
                            PluginMainVM.AddMediaItems(files, true, request.Parameter.LogFilePath, response);
                        }
                    }
                    else if (request.Action == BATAction.PCPhoto_AddList)
                    {
                        PluginMainVM.BAT_AddList(request.Parameter.Playlist, response);
                    }
                    else if (request.Action == BATAction.PCPhoto_AddToList)
                    {
                        PluginMainVM.BAT_AddToList(request.Parameter.Playlist, request.Parameter.File, response);
                    }
                    else if (request.Action == BATAction.PCPhoto_AddAllToList)
                    {
                        PluginMainVM.BAT_AddAllToList(request.Parameter.Playlist, response);
                    }
                    else if (request.Action == BATAction.PCPhoto_DeleteList)
                    {
                        // DeleteList is the only action that is marshalled to the UI dispatcher,
                        // and Invoke blocks until it finishes; the other actions run on the
                        // calling thread.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            PluginMainVM.BAT_DeleteList(request.Parameter.Playlist, response);
                        }));
                    }
                    else if (request.Action == BATAction.PCPhoto_Delete)
                    {
                        PluginMainVM.BAT_Delete(request, response);
                    }
                    else if (request.Action == BATAction.PCPhoto_DeleteAll)
                    {
                        PluginMainVM.BAT_DeleteAll(request, response);
                    }
                    else if (request.Action == BATAction.PCPhoto_ShowOverlap) // 중복항목
                    {
                        PluginMainVM.ShowDuplicateItemsCommand_Execute(null);
                    }
                    else if (request.Action == BATAction.PCPhoto_ShowAll) // 전체항목
                    {
                        PluginMainVM.ShowAllItemsCommand_Execute(null);
                    }
                }
            }


            // The response filled in by the view model is not returned from here; the caller gets
            // only the base result.
            return base.DoBasicTest(request);
        }

        public override void LoadPlugin()
        {

            // The view is built only once; a later load reuses it unless RemoveView has cleared
            // MainView.
            if (null == this.MainView)
            {
                this.MainView = new PhotoManagerView();
                this.MainView.DataContext = PluginMainVM;
            }

            if (null != PluginMainVM)
            {
                PluginMainVM.OnPluginLoaded();
            }

            base.LoadPlugin();
        }

        public override void UnloadPlugin()
        {
            // Base unload and clearing the main menu command happen at once; everything else is
            // queued.
            base.UnloadPlugin();


            PluginMainVM.UnSetMainMenuCommand();
            // BeginInvoke returns immediately, and ContextIdle priority lets the queued teardown
            // run only after the dispatcher's higher-priority work, such as input and rendering,
            // is done.
            Application.Current.Dispatcher.BeginInvoke((DispatcherPriority.ContextIdle), (Action)(() =>
            {
                // In full mode the view is kept, so it survives for the next load.
                if ((null != PluginHost) && (!PluginHost.IsKiesFullMode))
                {
                    RemoveView();
                }

                // Temporary files are cleared in both modes.
                TempFile.ClearDisposedFiles();

                if (null != PluginMainVM)
                {
                    PluginMainVM.UnloadPlugin();
                    if ((null != PluginHost) && (!PluginHost.IsKiesFullMode))
                    {
                        // The list-box controller is removed only outside full mode, matching the
                        // view removal above.
                        ListBoxAttatch.RemoveListBoxController(PluginMainVM);
                    }
                }
            }));
        }

        /// <summary>
        /// Columns are saved first because SaveColumn reads the view's columns, which are gone once
        /// the view is deleted. Any exception is swallowed so teardown failures do not escape the
        /// dispatcher callback.
        /// </summary>
        private void RemoveView()
        {
            try
            {
                SaveColumn();

                if (null != PluginMainVM)
                {
                    PluginMainVM.DeleteVMInstance();
                }

                if (null != MainView)
                {
                    if (MainView is PhotoManagerView)
                    {
                        PhotoManagerView el = this.MainView as PhotoManagerView;
                        el.DeleteView();
                    }
                    MainView.DataContext = null;
                    // Clearing both the data context and MainView releases the view, so the next
                    // LoadPlugin creates a fresh one.
                    MainView = null;

                    // Collecting twice around the finalizer wait lets objects that were kept alive
                    // only until their finalizers ran be reclaimed by the second pass.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.WaitForFullGCComplete();
                    GC.Collect();
                }

            }
            catch (Exception)
            { }
        }

        public override void Dispose()
        {
            // The base is disposed first, then the view model and its list-box controller, and
            // finally the updater reached through its static Instance.
            base.Dispose();

            if (PluginMainVM != null)
            {
                PluginMainVM.Dispose();

                Kies.MVVM.ListBoxAttatch.RemoveListBoxController(PluginMainVM);
            }

            ItemsSourceUpdater.Instance.Dispose();
        }

        public override void OnPluginTreeItemSelected(bool isSelected)
        {
            base.OnPluginTreeItemSelected(isSelected);

            if (null != PluginMainVM)
            {
                PluginMainVM.OnPluginTreeItemSelected(isSelected);
            }
        }

        public override void RefreshPlugin()
        {
            // The refresh flags are set on the view model before the base refresh runs.
            if (null != PluginMainVM)
            {
                PluginMainVM.UpdateTagGroupingTable();
                PluginMainVM.IsRefreshed = true;
                PluginMainVM.Sortupdate = true;
            }

            base.RefreshPlugin();
        }

        #region IPlaylistFramework

        /// <summary>
        /// The collection is created lazily, and the same instance is returned on every later call.
        /// </summary>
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

        public IPluginPlaylist SelectedPlaylist { get; set; }

        public PhotoManagerVM PluginMainVM { get; set; }

        public void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            if (null == PluginMainVM)
            {
                return;
            }

            // After the selection is forwarded, the group tile drag adorner on the photo list is
            // rebuilt, but only when the current view is a PhotoManagerView.
            PluginMainVM.OnPlaylistSelected(playlist, isSelected);
            PhotoManagerView pluginMainView = this.MainView as PhotoManagerView;
            if (pluginMainView != null)
            {
                pluginMainView.ui_lsvPhotoList.CreateGroupTilePanelDragAdorner();
            }
        }

        public void OnDeletePlaylist(IPluginPlaylist playlist)
        {
            PluginMainVM.DeleteCommand_Execute(playlist);
        }

        /// <summary>
        /// Renaming a playlist has no effect in this plugin.
        /// </summary>
        public void OnRenamePlaylist(IPluginPlaylist playlist, string newPlaylistName)
        {

        }

        public void AddPlaylistItems(IPluginPlaylist playlist, string[] files)
        {
            PluginMainVM.AddToPlaylist(playlist, files);
        }

        /// <summary>
        /// Objects that are not a DropInfo are ignored without notice; the same holds for the
        /// playlist-targeted drag handlers below.
        /// </summary>
        public override void DragOver(object dropInfo)
        {
            if (dropInfo is DropInfo)
            {
                this.PluginMainVM.DragOver(dropInfo as DropInfo);
            }
        }

        public override void Drop(object dropInfo)
        {
            if (dropInfo is DropInfo)
            {
                this.PluginMainVM.Drop(dropInfo as DropInfo);
            }
        }

        public void OnDragOver(object dropInfo, IPluginPlaylist playlist)
        {
            DropInfo dropInfoClass = dropInfo as DropInfo;
            if (dropInfoClass != null)
            {
                this.PluginMainVM.DragOver(dropInfoClass, playlist);
            }
        }

        public void OnDrop(object dropInfo, IPluginPlaylist playlist)
        {
            DropInfo dropInfoClass = dropInfo as DropInfo;
            if (dropInfoClass != null)
            {
                this.PluginMainVM.Drop(dropInfoClass, playlist);
            }
        }

        public void OnStartDrag(object dragInfo, IPluginPlaylist playlist)
        {
            DragInfo dragInfoClass = dragInfo as DragInfo;
            if (dragInfoClass != null)
            {
                this.PluginMainVM.StartDrag(dragInfoClass, playlist);
            }
        }

        #endregion

        public override bool IsReadyToClose()
        {
            // Columns are saved on every close check while the view exists, whether or not the
            // base then allows closing.
            if (this.MainView is PhotoManagerView)
            {
                SaveColumn();
            }

            return base.IsReadyToClose();
        }

        private void SaveColumn()
        {
            // Nothing is saved when the header setting is null. Otherwise both lists are cleared
            // and then refilled together, so index i of the names always matches index i of the
            // widths.
            if (Settings.Default.PhotoColumnHeader != null)
            {
                Settings.Default.PhotoColumnHeaderSize.Clear();
                Settings.Default.PhotoColumnHeader.Clear();
                // The columns are read from the static PhotoManagerView.view, not from the
                // MainView instance.
                foreach (var item in PhotoManagerView.view.Columns)
                {
                    // Columns without a header are left out of both lists. For example, four
                    // columns with one headerless column store three names and three widths.
                    if (item.Header != null)
                    {
                        Settings.Default.PhotoColumnHeader.Add(((this.MainView as PhotoManagerView).GetResourceName(item.Header.ToString())));
                        Settings.Default.PhotoColumnHeaderSize.Add(item.Width);
                    }
                }
                PhotoManagerView pv = this.MainView as PhotoManagerView;
                if (pv != null)
                {
                    pv.SavePhotoSortMember();
                }

                try
                {
                    Settings.Default.Save();
                }
                catch (Exception ex)
                {
                    // A failed save is only logged under the IsReadyToClose tag and is not
                    // rethrown, so closing or unloading goes on.
                    PluginHost.KiesLogger.Log("[PhotoManager.IsReadyToClose()] " + ex.Message);
                }
            }
        }
    }
}
