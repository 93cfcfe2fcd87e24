/*
 * Handles the shared behaviour of a content list view: deleting files, wiring its commands, inline
 * cell edits, star marks, smart playlists, playlist import and delayed thumbnail tooltips.
 * Deletion walks either a file list supplied with a batch response or the current SelectedItems
 * and calls DelMediaFile for each path. Selection changes and the final completion callback are
 * sent to the plugin dispatcher. Cell edits and star toggles go through SetDataRowValue, which
 * writes to MyContentsDB and, while a user playlist is shown, copies the value into ItemsTable.
 * Commands are built on first access and cached in backing fields. The hover tooltip shares one
 * DispatcherTimer whose Tag carries the hovered element between the enter, tick and leave
 * handlers.
 */
namespace Kies.Plugin.ContentsManagerLib
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using GongSolutions.Wpf.DragDrop;
    using Kies.Interface.Database;
    using Kies.Interface.Framework;
    using Kies.Interface.MainUI;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Util;
    using Kies.Locale.Resources;
    using Kies.MVVM;
    using Kies.UI.Controls;
    using Kies.UI.Dialogs;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Evvinor.UI.Controls;
    
    public abstract partial class ContentsManagerBaseVM : ViewModelBase, IDropTarget, IDragSource, IListBoxController, IDragInfoObject, IShowLoadingAnimation,
        IViewProperties, IViewInWindowsExplorer
    {
        #region Methods

        // Delete
        public virtual void DeleteItemsWorker(object deleteItemsParameter)
        {
            // The argument may be null, which means an interactive delete of the current
            // selection, or a DeleteItemsParameter. Any other type makes the method return at
            // once, with no completion callback.
            DeleteItemsParameter parameter = null;
            if (null != deleteItemsParameter)
            {
                parameter = deleteItemsParameter as DeleteItemsParameter;
                if (null == parameter)
                {
                    return;
                }
            }

            // Batch mode is used only when the parameter carries a BATResponse, and the paths then
            // come from SelectedFiles. A parameter without a response falls back to selection
            // mode, the same as null.
            string[] selectedItemFiles = null;
            ActionResponse response = null;
            if (null != parameter)
            {
                if (null != parameter.BATResponse)
                {
                    selectedItemFiles = parameter.SelectedFiles;
                    response = parameter.BATResponse;
                }
            }

            // validateError keeps the result of the last processed file, so a later success
            // overwrites an earlier failure. It is reported through the response only in batch
            // mode.
            BATErrorCode validateError = BATErrorCode.Success;

            // nSuccessCount is a field, reset here so the count reported at the end covers this
            // run only.
            nSuccessCount = 0;

            try
            {
                int listcount = 0;
                if (null != response)
                {
                    listcount = selectedItemFiles.Length;
                }
                else
                {
                    listcount = this.SelectedItems.Count;
                }

                // In selection mode, items are taken from the end of SelectedItems, so removing
                // one never shifts the index of the next. For example, with 3 selected the indexes
                // visited are 2, then 1, then 0, as the selection shrinks.
                int remainCount = listcount;
                
                for (int index = 0; index < listcount; index++)
                {
                    // In batch mode remainCount never changes, so deleteItemIndex stays at
                    // listcount-1 and only guards the loop. The path then comes from
                    // selectedItemFiles[index].
                    int deleteItemIndex = remainCount - 1;
                    // Stops early once the selection is empty, for example when SelectedItems
                    // shrank faster than the loop counter advanced.
                    if (deleteItemIndex < 0)
                        break;

                    string strFilePath = string.Empty;
                    if (null != response)
                    {
                        strFilePath = selectedItemFiles[index];
                    }
                    else
                    {
                        DataRowView dataRow = (DataRowView)this.SelectedItems[deleteItemIndex];
                        strFilePath = GetFilePath(dataRow);
                    }

                    // On success the status bar is refreshed after every single file, so its
                    // content info tracks progress during a long delete.
                    if (this.DelMediaFile(strFilePath))
                    {
                        nSuccessCount++;
                        validateError = BATErrorCode.Success;
                        this.Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
                    }
                    else
                    {
                        // Failures are classified and logged only when a batch action id is set.
                        // An interactive failure only leaves the count unchanged.
                        if (!string.IsNullOrEmpty(this.Plugin.BatActionID))
                        {
                            validateError = BATErrorCode.Fail;
                            
                            // Rows.Find looks the path up as the table's primary key. A path that
                            // is no longer in the contents table is reported as FileNotFound
                            // rather than a generic Fail.
                            if (this.MyContentsDB.ContentsDataTable.Rows.Find(strFilePath) == null)
                            {
                                validateError = BATErrorCode.FileNotFound;
                            }
                            // The log line holds a millisecond timestamp, the batch id and the
                            // path, and is written to the log file named by the parameter.
                            string sLogMessage = string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} - BatActionID({1}) - File Add Fail({2})", DateTime.Now, this.Plugin.BatActionID, strFilePath);
                            this.WriteBATLogMessage(this.Plugin.BatActionID, sLogMessage, parameter.LogFilePath);
                        }
                    }

                    //원래는 del 후에 리스트에 이전 항목이 제거되지만, unmanaged에서 테이블을 추가하는 구조이므로 종종 갱신이 늦어짐.
                    //그래서 del 을 명령 하고 나서 이벤트에서 row 갯수가 변할때까지 체크하고 사용자에게 반응을 보내도록 작성함.
                    if (null == response)
                    {
                        // An unchanged count means the row removal has not come through yet, so
                        // the item is removed from the selection by hand. Invoke is synchronous,
                        // so the removal is done before the recount below.
                        if (this.SelectedItems.Count == remainCount)
                        {
                            this.Plugin.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                if (this.SelectedItems.Count > 0)
                                {
                                    try
                                    {
                                        // Bounds are checked again inside the callback because the
                                        // selection may change between the count check and the
                                        // dispatcher running it. Errors are logged and do not stop
                                        // the loop.
                                        if (deleteItemIndex >= 0 && deleteItemIndex < this.SelectedItems.Count)
                                        {
                                            this.SelectedItems.RemoveAt(deleteItemIndex);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        KiesLogger.Log("DeleteItemsWorker : " + ex.ToString());
                                    }
                                }
                            }));
                        }

                        // The recount feeds the next deleteItemIndex, whichever path removed the
                        // item.
                        remainCount = this.SelectedItems.Count;
                    }
                }

                //update detail info
                if (this.AddFilesViewVisibility != Visibility.Visible)
                {
                    if (!this.IsUserPlaylistSelected)
                    {
                        this.RefreshDefaultView();
                    }
                }

                this.Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
                IsRefreshed = false;
            }
            catch (Exception exp)
            {
                // Any exception in the loop is written to the console and swallowed, so the
                // completion step below still runs.
                Console.WriteLine(exp);
            }

            // Completion is queued at ContextIdle priority, so it runs only after higher-priority
            // dispatcher work has been processed.
            this.Plugin.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                if (this.IsUserPlaylistSelected)
                {
                    // For a user playlist, pending row changes in ItemsTable are committed here.
                    this.ItemsTable.AcceptChanges();
                }

                // In batch mode the last error code and the success count go into the response
                // before DeleteItemsWorkerThreadCompleted gets it. In selection mode that method
                // receives null.
                if (null != response)
                {
                    response.Parameter.ErrorCode = validateError;
                    response.Parameter.ValidFileCount = nSuccessCount;
                }

                this.DeleteItemsWorkerThreadCompleted(response);
            }));
        }

        /// <summary>
        /// Created on first access. Double click can always execute, because
        /// DoubleClick_CanExecuted returns true.
        /// </summary>
        public ICommand DoubleClickCommand
        {
            get
            {
                if (_doubleClickCommand == null)
                {
                    _doubleClickCommand = new RelayCommand(DoubleClickCommand_Executed, p => DoubleClick_CanExecuted());
                }
                return _doubleClickCommand;
            }
        }

        /// <summary>
        /// Releases the references this view model holds: the element stored on the tooltip timer,
        /// the single selected item and the selection list, which is emptied before being dropped.
        /// </summary>
        public virtual void DeleteVMInstance()
        {

            if(_ThumbnailTooltipTimer != null)
                _ThumbnailTooltipTimer.Tag= null;
            _selectedItem = null;
            if (SelectedItems != null)
            {
                _selectedItems.Clear();
                _selectedItems = null;
            }
            
        }
        public bool DoubleClick_CanExecuted()
        {
            return true;
        }

        public ICommand PreviewMouseLeftButtonDownCommand
        {
            get
            {
                if (_PreviewMouseLeftButtonDownCommand == null)
                {
                    _PreviewMouseLeftButtonDownCommand = new RelayCommand(PreviewMouseLeftButtonDownCommand_Execute, PreviewMouseLeftButtonDownCommand_CanExecute);
                }
                return _PreviewMouseLeftButtonDownCommand;
            }
        }

        public bool PreviewMouseLeftButtonDownCommand_CanExecute(object sender)
        {
            return true;
        }

        /// <summary>
        /// For a mouse-button event, the element that was clicked goes to the host's drag-drop
        /// helper twice. The first call checks whether it is a draggable control, the second
        /// whether the point lies in the current selection. Other argument types are ignored.
        /// </summary>
        public void PreviewMouseLeftButtonDownCommand_Execute(object sender)
        {
            MouseButtonEventArgs ev = sender as MouseButtonEventArgs;
            if (null != ev)
            {
                Plugin.PluginHost.DragDropHelper.CheckIsOnDraggableControl(ev.OriginalSource as FrameworkElement);
                Plugin.PluginHost.DragDropHelper.CheckPointIsInSelecteItems(ev.OriginalSource as FrameworkElement, SelectedItems);
            }

        }

        /// <summary>
        /// Built on first access and always executable.
        /// </summary>
        public ICommand MakeSmartPlaylistCommand
        {
            get
            {
                if (_MakeSmartPlaylistCommand == null)
                {
                    _MakeSmartPlaylistCommand = new RelayCommand(execute =>
                    {
                        MakeSmartPlayistCommand_Executed();
                    },
                        canexecute => { return true; });
                }

                return _MakeSmartPlaylistCommand;
            }
        }

        /// <summary>
        /// Runs only after a confirmed dialog with at least one condition. The list then shows the
        /// whole contents table, sorted by the playlist's order only when a limit is set and
        /// filtered by its conditions. The new playlist's tree item is put into edit mode and
        /// selected, and a new-playlist action is recorded.
        /// </summary>
        public void MakeSmartPlayistCommand_Executed()
        {
            SmartPlaylistProperty smartPlayStruct = null;
            bool bRet = OpenSmartPlayListEditDialog(false, ref smartPlayStruct);
            if (bRet)
            {
                ItemsTable = MyContentsDB.ContentsDataTable;
                if (smartPlayStruct.IsCheckLimit)
                {
                    MyContentsDB.ContentsDataTable.DefaultView.Sort = smartPlayStruct.GetSmartPlaylistOrder();
                }

                MyContentsDB.ContentsDataTable.DefaultView.RowFilter = smartPlayStruct.GetSmartPlaylistFilter();

                IPluginTreeItem pluTreeItm = Plugin.PluginHost.PluginTree.GetPluginPlaylistVM(this.Plugin, smartPlayStruct.Title);
                if (pluTreeItm != null)
                {
                    pluTreeItm.IsInEditMode = true;
                    Plugin.PluginHost.PluginTree.GotoPlugin(Plugin);
                    Plugin.PluginHost.PluginTree.SelectPlaylist(Plugin, smartPlayStruct.Title);
                }

                Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.NewPlaylist);
            }
        }

        /// <summary>
        /// Shows the smart playlist dialog modally over the main window, blank for a new playlist
        /// or filled from property for an edit. Returns true only if the dialog was confirmed, a
        /// limit or condition box is checked, at least one condition exists, and AddSmartPlaylist
        /// succeeds. property is replaced as soon as a box is checked, even when false is returned
        /// afterwards.
        /// </summary>
        bool OpenSmartPlayListEditDialog(bool bEdit, ref SmartPlaylistProperty property)
        {
            SmartPlayList ctrlRet = new SmartPlayList();
            SmartPlayListVM smartPlayListCtrlVM = null;
            if (!bEdit)
            {
                smartPlayListCtrlVM = new SmartPlayListVM(Plugin);
                smartPlayListCtrlVM.SmartTextVisbility = Visibility.Visible;
                ctrlRet.DataContext = smartPlayListCtrlVM;
                KiesPopupFrame.Show(Application.Current.MainWindow, ctrlRet, Res.MNU_NewSmartPlaylist, true);
            }
            else
            {
                smartPlayListCtrlVM = new SmartPlayListVM(Plugin, property);
                smartPlayListCtrlVM.SmartTextVisbility = Visibility.Hidden;
                ctrlRet.DataContext = smartPlayListCtrlVM;
                // An edit dialog's title is the playlist title, a space, then the localized Edit
                // label.
                string popupWindowTitle = property.Title + " " + Res.MNU_Edit;
                KiesPopupFrame.Show(Application.Current.MainWindow, ctrlRet, popupWindowTitle, true);
            }

            if (ctrlRet.DialogResult)
            {
                if (!bEdit)
                {
                    // New playlists get a generated title. An edited playlist keeps the title held
                    // in its struct.
                    smartPlayListCtrlVM.smartPlayStruct.Title = GetNewSmartPlaylistTitle();
                }
                if (smartPlayListCtrlVM.LimitCheck || smartPlayListCtrlVM.ConditionCheck)
                {
                    property = smartPlayListCtrlVM.smartPlayStruct;
                    if (property.SmartPlaylistConditionList.Count > 0)
                    {
                        return this.MyContentsDB.AddSmartPlaylist(smartPlayListCtrlVM.smartPlayStruct);
                    }
                }
            }
            return false;
        }

        public ICommand ListViewColumnEditableTextChangedCommand
        {
            get
            {
                if (_ListViewColumnEditableTextChangedCommand == null)
                {
                    _ListViewColumnEditableTextChangedCommand = new RelayCommand(ListViewColumnEditableTextChangedCommand_Execute,
                        canexecute => { return true; });
                }

                return _ListViewColumnEditableTextChangedCommand;
            }
        }

        /// <summary>
        /// Handles a committed inline edit of a list cell, where the cell's Tag names what to
        /// change. "FileName" renames the file on disk, "Tag" goes through the tag manager, and any
        /// other Tag is written as the column of that name.
        /// </summary>
        public virtual void ListViewColumnEditableTextChangedCommand_Execute(object sender)
        {
            EditableTextChangedEventArgs e = sender as EditableTextChangedEventArgs;
            if (null != e)
            {
                EditableTextBlock editableText = e.Source as EditableTextBlock;
                if (null != editableText)
                {
                    // Empty or whitespace-only text puts the old text back and stops. The trimmed
                    // value is used only for this check, and later steps use the untrimmed
                    // NewValue. A null NewValue skips the check.
                    if (null != e.NewValue)
                    {
                        var ss = e.NewValue;
                        ss = ss.Trim();
                        if (ss.Length <= 0)
                        {
                            if (null != e.OldValue)
                            {
                                editableText.Text = e.OldValue;
                            }
                            return;
                        }
                    }

                    DataRowView dataRow = editableText.DataContext as DataRowView;
                    if (null != dataRow && null != editableText.Tag)
                    {
                        try
                        {
                            if (editableText.Tag.Equals("FileName"))
                            {
                                string strOrigFilePath = dataRow.Row.Field<string>("FilePath");
                                string fileName = Path.GetFileName(strOrigFilePath);
                                string ext = Path.GetExtension(strOrigFilePath);
                                string folderName = Path.GetDirectoryName(strOrigFilePath);
                                string newName = e.NewValue;

                                // The edited text is the name without its extension, so the folder
                                // and extension are kept. For example, C:\Music\a.mp3 edited to
                                // "b" gives C:\Music\b.mp3. An unchanged path does nothing.
                                string renameFilePath = string.Format(@"{0}\{1}{2}", folderName, newName, ext);
                                if (renameFilePath == strOrigFilePath)
                                {
                                    return;
                                }

                                try
                                {
                                    // The file is moved first, and the row is touched only if the
                                    // move succeeds. Both calls look the row up by the FilePath
                                    // read at call time, so FileName is written while the old path
                                    // still finds the row, and FilePath is changed last.
                                    File.Move(strOrigFilePath, renameFilePath);

                                    SetDataRowValue(dataRow.Row.Field<string>("FilePath"), "FileName", newName + ext);
                                    SetDataRowValue(dataRow.Row.Field<string>("FilePath"), "FilePath", renameFilePath);

                                    return;
                                }
                                catch (Exception exp)
                                {
                                    // When the move fails, the cell shows the old name again and
                                    // the error message is shown. The row is left as it was.
                                    editableText.Text = e.OldValue;
                                    KiesMessageBox.Show(exp.Message, Res.MNU_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                                    return;
                                }
                            }
                            else if (editableText.Tag.Equals("Tag"))
                            {
                                // A tag update that the tag manager rejects puts the old text back
                                // in the cell.
                                if (!this.UpdateTag(e.NewValue))
                                {
                                    editableText.Text = e.OldValue;
                                }
                                return;
                            }
                            else
                            {
                                // Exceptions from this write and from the lookups above are caught
                                // and dropped by the empty handler below.
                                SetDataRowValue(dataRow.Row.Field<string>("FilePath"), editableText.Tag.ToString(), e.NewValue);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a TagManagerVM over the current contents database and one other database: the
        /// photo database when this view is not photos, otherwise the video database. It also gets
        /// the current selection, and its UpdateTag result is returned.
        /// </summary>
        private bool UpdateTag(string tag)
        {
            IMediaDB otherDb = MyContentsDB;

            TagManagerVM tagManager;
            
            if (this.MyContentsType != EContentsType.Photo)
            {
                IMediaDB image_db = this.Plugin.PluginHost.PhotoDB;
                tagManager = new TagManagerVM(otherDb, image_db, this.SelectedItems, this.Plugin.PluginHost.CRMManager, this.MyContentsType);
            }
            else
            {
                IMediaDB video_db = this.Plugin.PluginHost.VideoDB; 
                tagManager = new TagManagerVM(otherDb, video_db, this.SelectedItems, this.Plugin.PluginHost.CRMManager, this.MyContentsType);
            }

            return tagManager.UpdateTag(tag);
        }

        /// <summary>
        /// The DataRow and DataRowView overloads read the row's FilePath, the key used for every
        /// lookup, and forward to the path overload.
        /// </summary>
        public void SetDataRowValue(DataRow dataRow, string columnName, object newValue)
        {
            this.SetDataRowValue(dataRow.Field<string>("FilePath"), columnName, newValue);
        }

        public void SetDataRowValue(DataRowView dataRowView, string columnName, object newValue)
        {
            this.SetDataRowValue(dataRowView.Row.Field<string>("FilePath"), columnName, newValue);
        }

        /// <summary>
        /// Always writes to the shared contents database by path. When a user playlist is shown,
        /// ItemsTable holds its own rows, so the row with that path is found there and updated
        /// between BeginEdit and EndEdit. Paths not in the playlist are skipped.
        /// </summary>
        public virtual void SetDataRowValue(string filePath, string columnName, object newValue)
        {
            MyContentsDB.SetDataRowValue(filePath, columnName, newValue);

            if (this.IsUserPlaylistSelected)
            {
                DataRow selectedItem = this.ItemsTable.Rows.Find(filePath);
                if (null != selectedItem)
                {
                    selectedItem.BeginEdit();
                    selectedItem[columnName] = newValue;
                    selectedItem.EndEdit();
                }
            }
        }

        public ICommand MarkStarMouseLeftButtonDownCommand
        {
            get
            {
                if (_MarkStarMouseLeftButtonDownCommand == null)
                {
                    _MarkStarMouseLeftButtonDownCommand = new RelayCommand(MarkStarMouseLeftButtonDownCommand_Execute,
                        canexecute => { return true; });
                }

                return _MarkStarMouseLeftButtonDownCommand;
            }
        }

        /// <summary>
        /// The sender is the clicked button or grid, and its DataContext row is the star target. A
        /// row inside the selection sets every selected row to one shared value. A row outside it
        /// becomes SelectedItem and only its own star flips.
        /// </summary>
        public virtual void MarkStarMouseLeftButtonDownCommand_Execute(object sender)
        {
            ButtonBase btn = sender as ButtonBase;
            Grid grid = sender as Grid;
            DataRowView thumbnailDataContext = null;
            if (null != btn)
            {
                // The toggle's check state is flipped back from what the click set, so the button
                // itself does not decide the star. The row value is written below.
                ToggleButton toggle = btn as ToggleButton;
                if (null != toggle)
                {
                    bool bBtnChecked = toggle.IsChecked.Value;
                    toggle.IsChecked = !bBtnChecked;
                }

                thumbnailDataContext = btn.DataContext as DataRowView;
            }
            else if (null != grid)
            {
                thumbnailDataContext = grid.DataContext as DataRowView;
            }

            if (null != thumbnailDataContext)
            {
                if (null != SelectedItems)
                {
                    if (SelectedItems.Contains(thumbnailDataContext))
                    {
                        var selectedItems = this.SelectedItems.Cast<DataRowView>();

                        // True only if every selected row is already starred, in which case all
                        // are unstarred. Otherwise all are starred. For example, 2 of 3 starred
                        // gives false, so all three are set to true.
                        bool bMarkStar = selectedItems.All(o => o.Row.Field<bool>("IsChecked"));

                        if (null != selectedItems)
                        {
                            int itemsSelectedCount = selectedItems.Count();
                            for (int nIndex = 0; nIndex < itemsSelectedCount; nIndex++)
                            {
                                try
                                {
                                    // If no row is found at nIndex, the first selected row is
                                    // written instead.
                                    DataRowView selectedRow = selectedItems.ElementAtOrDefault(nIndex);
                                    if (null != selectedRow)
                                    {
                                        SetDataRowValue(selectedRow, "IsChecked", !bMarkStar);
                                    }
                                    else
                                    {
                                        DataRowView firstRow = selectedItems.FirstOrDefault<DataRowView>();
                                        if (null != firstRow)
                                        {
                                            SetDataRowValue(firstRow, "IsChecked", !bMarkStar);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    this.Plugin.KiesLogger.Log("ContentsManagerBaseVM - MarkStarMouseLeftButtonDownCommand_Execute" + ex.Message);
                                }
                            }
                        }

                        // One action is recorded per click: the photo category for photo views and
                        // the video category for all other views.
                        if (this.MyContentsType == EContentsType.Photo)
                        {
                            this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Photo, PCPhotoAction.CheckStar, true);
                        }
                        else
                        {
                            this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.CheckStar, true);
                        }
                    }
                    else
                    {
                        try
                        {
                            // A clicked row outside the selection becomes the single SelectedItem,
                            // and only its own star value is inverted.
                            SelectedItem = thumbnailDataContext;
                            SetDataRowValue(thumbnailDataContext, "IsChecked", !thumbnailDataContext.Row.Field<bool>("IsChecked"));

                            if (this.MyContentsType == EContentsType.Photo)
                            {
                                this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Photo, PCPhotoAction.CheckStar, true);
                            }
                            else
                            {
                                this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.CheckStar, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Plugin.KiesLogger.Log("ContentsManagerBaseVM - MarkStarMouseLeftButtonDownCommand_Execute" + ex.Message);
                        }
                    }
                }
                else
                {
                    // With no selection list the same single-row toggle happens, but no CRM action
                    // is recorded.
                    try
                    {
                        SelectedItem = thumbnailDataContext;
                        SetDataRowValue(thumbnailDataContext, "IsChecked", !thumbnailDataContext.Row.Field<bool>("IsChecked"));
                    }
                    catch (Exception ex)
                    {
                        this.Plugin.KiesLogger.Log("ContentsManagerBaseVM - MarkStarMouseLeftButtonDownCommand_Execute" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Built on first access and enabled only in thumbnail view.
        /// </summary>
        public ICommand ThumbnailIncreaseSortCommand
        {
            get
            {
                if (_thumbnailIncreaseSortCommand == null)
                {
                    _thumbnailIncreaseSortCommand = new RelayCommand(execute =>
                    {
                        ThumbnailIncreaseSort_Executed();
                    },
                        p => ThumbnailIncreaseSort_CanExecuted());
                }
                return _thumbnailIncreaseSortCommand;
            }
        }

        public bool ThumbnailIncreaseSort_CanExecuted()
        {
            return this.IsThumbnailViewSelected;
        }

        /// <summary>
        /// Does nothing here. Subclasses override it to sort.
        /// </summary>
        public virtual void ThumbnailIncreaseSort_Executed()
        {
        }

        /// <summary>
        /// Built on first access and enabled only in thumbnail view.
        /// </summary>
        public ICommand ThumbnailDecreaseSortCommand
        {
            get
            {
                if (_thumbnailDecreaseSortCommand == null)
                {
                    _thumbnailDecreaseSortCommand = new RelayCommand(execute =>
                        {
                            ThumbnailDecreaseSort_Executed();
                        },
                        p => ThumbnailDecreaseSort_CanExecuted());
                }
                return _thumbnailDecreaseSortCommand;
            }
        }

        public bool ThumbnailDecreaseSort_CanExecuted()
        {
            return this.IsThumbnailViewSelected;
        }

        /// <summary>
        /// Does nothing here. Subclasses override it to sort.
        /// </summary>
        public virtual void ThumbnailDecreaseSort_Executed()
        {
        }

        public ICommand ThumbnailSortCommand
        {
            get
            {
                if (_thumbnailSortCommand == null)
                {
                    _thumbnailSortCommand = new RelayCommand(execute =>
                    {
                        ThumbnailSort_Executed();
                    },
                        p => ThumbnailSort_CanExecuted());
                }
                return _thumbnailSortCommand;
            }
        }

        /// <summary>
        /// Executing does nothing here. Only the can-execute state matters.
        /// </summary>
        public void ThumbnailSort_Executed()
        {
        }

        /// <summary>
        /// Disabled in contents view mode and when ItemsTable exists but has no rows. A null
        /// ItemsTable falls through to the thumbnail view check.
        /// </summary>
        public bool ThumbnailSort_CanExecuted()
        {
            if (IsContentsViewMode)
                return false;

            if (null != ItemsTable)
            {
                if (ItemsTable.Rows.Count <= 0)
                {
                    return false;
                }
            }

            return IsThumbnailViewSelected;
        }

        public ICommand ImportItunesPlayListCommand
        {
            get
            {
                if (_ImportItunesPlayListCommand == null)
                {
                    _ImportItunesPlayListCommand = new RelayCommand(execute =>
                    {
                        ImportItunesPlayListCommand_Executed();
                    },
                        canexecute => { return ImportItunesPlayListCommand_CanExecuted(); });
                }
                return _ImportItunesPlayListCommand;
            }
        }

        /// <summary>
        /// Imports playlists through ImportPlayList with a new iTunes helper.
        /// </summary>
        public void ImportItunesPlayListCommand_Executed()
        {
            ITunesHelper ithelper = new ITunesHelper();

            this.ImportPlayList(ithelper);
        }

        /// <summary>
        /// A new helper is created on every availability check, and its IsAvailable answer enables
        /// the command.
        /// </summary>
        public bool ImportItunesPlayListCommand_CanExecuted()
        {
            ITunesHelper ithelper = new ITunesHelper();

            return ithelper.IsAvailable();
        }

        public ICommand ImportWMPPlayListCommand
        {
            get
            {
                if (_ImportWMPPlayListCommand == null)
                {
                    _ImportWMPPlayListCommand = new RelayCommand(execute =>
                    {
                        ImportWMPPlayListCommand_Executed();
                    },
                        canexecute => { return ImportWMPPlayListCommand_CanExecuted(); });
                }
                return _ImportWMPPlayListCommand;
            }
        }

        /// <summary>
        /// Imports playlists through ImportPlayList with a new WMP helper.
        /// </summary>
        public void ImportWMPPlayListCommand_Executed()
        {
            WMPHelper wmphelper = new WMPHelper();

            this.ImportPlayList(wmphelper);
        }

        /// <summary>
        /// A new helper is created on every availability check, and its IsAvailable answer enables
        /// the command.
        /// </summary>
        public bool ImportWMPPlayListCommand_CanExecuted()
        {
            WMPHelper wmphelper = new WMPHelper();

            return wmphelper.IsAvailable();
        }

        /// <summary>
        /// The default filter string is empty. Subclasses build one from the group description and
        /// content.
        /// </summary>
        protected virtual string GetFilterString(string Description, string Content)
        {
            return string.Empty;
        }

        /// <summary>
        /// The default runs DataTable.Select on ItemsTable with the given filter and ignores the
        /// other two arguments.
        /// </summary>
        protected virtual IEnumerable<DataRow> GetFilteredItems(string filter, string Description, string Content)
        {
            return this.ItemsTable.Select(filter);
        }

        /// <summary>
        /// Selecting a group part does nothing here.
        /// </summary>
        public void GroupPartSelectCommand(string Description, string Content)
        {
        }

        /// <summary>
        /// Unselecting a group part does nothing here.
        /// </summary>
        public void GroupPartUnSelectCommand(string Description, string Content)
        {
        }

        /// <summary>
        /// Deleting a group part's items does nothing here. Subclasses may override it.
        /// </summary>
        public virtual void GroupPartItemsDeleteCommand(string Description, string Content)
        {
        }

        public ICommand ThumbnailItemMouseEnterCommand
        {
            get
            {
                if (_ThumbnailItemMouseEnterCommand == null)
                {
                    _ThumbnailItemMouseEnterCommand = new RelayCommand(ThumbnailItemMouseEnterCommand_Execute,
                        CanExecute => { return true; });
                }
                return _ThumbnailItemMouseEnterCommand;
            }
        }
        
        /// <summary>
        /// Starts a one-second delay before a tooltip appears over a thumbnail. The hovered element
        /// is stored in the timer's Tag and the row's FileName is cached in the grid's Tag as the
        /// tooltip text.
        /// </summary>
        public void ThumbnailItemMouseEnterCommand_Execute(object sender)
        {
            _ThumbnailTooltipTimer.Interval = new TimeSpan(0, 0, 1);
            // Every enter adds one subscription. The tick and leave handlers each remove one with
            // -=, which keeps the count in step with enters.
            _ThumbnailTooltipTimer.Tick += new EventHandler(ThumbnailTooltipTimer_Tick);
            
            MouseEventArgs arg = sender as MouseEventArgs;
            if (null != arg)
            {
                 
                _ThumbnailTooltipTimer.Tag = arg.Source;
                Grid ctrl = arg.Source as Grid;

                if(null != ctrl)
                {
                    if (ctrl.DataContext is DataRowView)
                    {
                        var dataRow = ctrl.DataContext as DataRowView;
                        // The row is read only while it is still attached and not deleted.
                        // Otherwise the grid keeps its previous Tag.
                        if (null != dataRow &&
                             null != dataRow.Row &&
                             dataRow.Row.RowState != DataRowState.Detached &&
                             dataRow.Row.RowState != DataRowState.Deleted)
                        {
                            string fileName = dataRow["FileName"].ToString();
                            ctrl.Tag = fileName;
                        }
                    }
                    // Any existing tooltip is cleared so that nothing shows before the delay has
                    // passed.
                    ctrl.ToolTip = null;
                }
            }

            _ThumbnailTooltipTimer.Start();
        }
        
        /// <summary>
        /// Stops the timer so it fires once per hover and unsubscribes. It then sets _IsTimerTicked
        /// so the leave handler knows a tooltip may be open, and opens a tooltip with the cached
        /// file name on the stored grid.
        /// </summary>
        private void ThumbnailTooltipTimer_Tick(object sender, EventArgs e)
        {
            _ThumbnailTooltipTimer.Stop();
            _ThumbnailTooltipTimer.Tick -= new EventHandler(ThumbnailTooltipTimer_Tick);

            _IsTimerTicked = true;

            Grid ctrl = _ThumbnailTooltipTimer.Tag as Grid;
            if (null != ctrl)
            {
                ToolTip tooltip = new ToolTip();
                tooltip.Content = ctrl.Tag;
                ctrl.ToolTip = tooltip; 
                tooltip.IsOpen = true;
            }
        }

        /// <summary>
        /// Built on first access and always executable.
        /// </summary>
        public ICommand ThumbnailItemMouseLeaveCommand
        {
            get
            {
                if (_ThumbnailItemMouseLeaveCommand == null)
                {
                    _ThumbnailItemMouseLeaveCommand = new RelayCommand(ThumbnailItemMouseLeaveCommand_Execute,
                        CanExecute => { return true; });
                }
                return _ThumbnailItemMouseLeaveCommand;
            }
        }
        
        /// <summary>
        /// Stopping the timer and unsubscribing means a pending tooltip never appears after the
        /// pointer leaves. Only after a tick is there a tooltip to close and a cached name to
        /// clear. The flag is reset for the next hover.
        /// </summary>
        public void ThumbnailItemMouseLeaveCommand_Execute(object sender)
        {
            _ThumbnailTooltipTimer.Stop();
            _ThumbnailTooltipTimer.Tick -= new EventHandler(ThumbnailTooltipTimer_Tick);

            if (_IsTimerTicked)
            {
                MouseEventArgs arg = sender as MouseEventArgs;
                if (null != arg)
                {
                    _ThumbnailTooltipTimer.Tag = arg.Source;
                    Grid ctrl = arg.Source as Grid;
                    if (null != ctrl)
                    {
                        ToolTip tooltip = ctrl.ToolTip as ToolTip;
                        if (null != tooltip)
                        {
                            tooltip.IsOpen = false;
                        }
                        ctrl.Tag = null;
                    }
                }
            }
            _IsTimerTicked = false;
        }

        /// <summary>
        /// Built on first access and always executable.
        /// </summary>
        public ICommand AllShareDeviceSelectedCommand
        {
            get
            {
                if (_AllShareDeviceSelectedCommand == null)
                {
                    _AllShareDeviceSelectedCommand = new RelayCommand(AllShareDeviceSelectedCommand_Execute,
                        param => { return true; });
                }

                return _AllShareDeviceSelectedCommand;
            }
        }

        #endregion Methods 
    }
}
