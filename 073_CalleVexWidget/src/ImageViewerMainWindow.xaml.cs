/*
 * Handles drops onto the image viewer's thumbnail list, and the edge handles that resize the main
 * image by hand. ListboxDrop turns each accepted drag source into an array of paths and counts how
 * many are photos. If any are, it opens an add-file dialog whose close handler later fills the
 * main view and checks the dropped paths in the file list; drags from inside the viewer instead
 * reorder PhotoTable rows. The edge handlers share ptEdgeMoveBefore and ptEdgeMoveAfter: press
 * captures the mouse and records the start, each captured move applies the pointer delta to size
 * and margin, and release frees the capture.
 */
namespace CalleVex.Widget
{
    #region Directives

    using CalleVex.Common;
    using CalleVex.Common.Data;
    using CalleVex.Common.Interfaces;
    using CalleVex.Common.Interfaces.FileService;
    using CalleVex.Common.Resources;
    using CalleVex.Media;
    using CalleVex.Services.FileServiceImpl;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using CalleVex.Widget.ImageViewer;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Drawing.Printing;
    using System.IO;
    using System.IO.Compression;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Windows.Xps.Packaging;

    #endregion

    /// <summary>
    /// Interaction logic for ImageViewerMainWindow.xaml
    /// </summary>
    public partial class ImageViewerMainWindow : UserControl
    {
        /// <summary>
        /// Detaches the thumbnail list from its data and from the three handlers wired to it, so
        /// the list stops reacting to selection, focus and drops.
        /// </summary>
        private void deInitThumbnail()
        {
            // Clearing DataContext first drops the list's reference to the bound data before the
            // forced collection on the next line runs.
            ui_lsvImageThumbnail.DataContext = null;
            GC.Collect();
            // Each -= must name the same handler method that was attached, or the subscription
            // stays in place.
            ui_lsvImageThumbnail.SelectionChanged -= ui_lsvImageThumbnail_SelectionChanged;
            ui_lsvImageThumbnail.GotFocus -= ui_lsvImageThumbnail_GotFocus;
            ui_lsvImageThumbnail.Drop -= ListboxDrop;
        }

        #region [Drag & Drop]

        /// <summary>
        /// Drop handler for the thumbnail list. It checks four data formats in a fixed order and
        /// handles at most one of them. The first three (Explorer files, Photo Manager rows, items
        /// from another album-paging grid) share one flow: build a path array, expand it with
        /// GetAllFileInDirectory, count the photos, then open the add dialog or show a warning. The
        /// fourth reorders the list's own rows.
        /// </summary>
        private void ListboxDrop(object sender, DragEventArgs e)
        {
            // Files dragged from the Windows shell arrive as a string array under the standard
            // FileDrop format.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {

                #region [ Drag & Drop from Explorer ]

                // The true argument lets the data object convert other compatible formats to
                // FileDrop. The result can still be null, which the next check covers.
                string[] strDrop = (string[])e.Data.GetData(DataFormats.FileDrop, true);

                // When the array is null nothing is set on the event, but the method still returns
                // at the end of this branch.
                if (strDrop != null)
                {
                    // check file type

                #region Check File Type for Image Viewer

                    strDrop = GetAllFileInDirectory(strDrop);

                    // compCount counts non-photo paths, and strLastAddFile keeps the first photo
                    // path in list order, not the last. For example, [a.txt, b.jpg, c.png] gives
                    // compCount 1 and strLastAddFile "b.jpg".
                    int compCount = 0;
                    string strLastAddFile = string.Empty;
                    foreach (string file in strDrop)
                    {
                        EMediaType emt = FileFormat.Instance.RetrieveFileMediaType(file);
                        if (!FileFormat.Instance.IsSubMediaType(emt, EMediaType.PHOTO))
                        {
                            compCount++;
                        }
                        else if (strLastAddFile == string.Empty)
                            strLastAddFile = file;
                    }

                    #endregion

                    // The dialog opens only if at least one path is a photo. For example, 3 paths
                    // with compCount 3 go to the warning instead.
                    if (strDrop.Length > compCount)
                    {
                        // The dialog gets every expanded path, including non-photo ones, together
                        // with the PHOTO media type.
                        AddFileWindow addFileWindow = new AddFileWindow(strDrop, false, EMediaType.PHOTO);
                        // The dialog adds files through this control's AddMediaFileToAlbum method.
                        addFileWindow.AddMediaFileToAlbumMethod = new AddFileWindow.AddMediaFileToAlbum(AddMediaFileToAlbum);
                        SubFrame addFileFrame = new MessageBoxFrame(addFileWindow, Res.CMN_Add_File);
                        // The dialog keeps a reference to the frame that hosts it.
                        addFileWindow.SubFrameInstance = addFileFrame;
                        // _addWnd marks the dialog as open. The close handler below reads it and
                        // clears it.
                        _addWnd = addFileWindow;
                        // OnClosedAddDialog is subscribed to Closed before the local handler
                        // below.
                        addFileFrame.Closed += OnClosedAddDialog;

                        // The local handler captures strLastAddFile and strDrop from this drop, so
                        // every dialog acts on its own file set.
                        SubFrameCloseEventHandler addFileFrameCloseEvent = null;
                        addFileFrameCloseEvent = delegate
                        {
                            // The follow-up work is skipped when _addWnd has already been cleared
                            // by the time this handler runs.
                            if (_addWnd != null)
                            {
                                // ContextIdle defers the view update until the dispatcher has
                                // finished higher-priority work such as layout and rendering after
                                // the dialog closes.
                                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                    new Action(
                                        () =>
                                        {
                                            // With no recorded photo path the main view is
                                            // blanked; otherwise the first photo found is shown.
                                            if (strLastAddFile == string.Empty) BlankMainView();
                                            else LoadImageToMainView(strLastAddFile);

                                            SetCheckToFileList(strDrop);
                                        }));
                            }
                            // Cleared on every close, so a later drop starts with no open dialog
                            // recorded.
                            _addWnd = null;
                        };

                        addFileFrame.Closed += addFileFrameCloseEvent;
                        // The third argument is passed as true to PopupSubFrame for each of the
                        // three add flows.
                        WidgetEventAgent.PopupSubFrame(this, addFileFrame, true);
                    }
                    else
                    {
                        // Reached when every dropped path failed the photo check, including the
                        // case of an empty array after expansion (0 > 0 is false).
                        WidgetEventAgent.MessageBoxPopup(this,
                            TypedMessagePanel.MessageType.Warning,
                            Res.IVW_Message_NotSupportFormat,
                            Res.CMN_Error,
                            MessageBoxOption.Ok);
                    }

                    // The drop is reported as a copy and marked handled even when only the warning
                    // was shown.
                    e.Effects = DragDropEffects.Copy;
                    e.Handled = true;
                }

                #endregion

                return;
            }

            // Photo Manager drags carry a DraggedData whose Data is a list of DataRow objects.
            if (e.Data.GetDataPresent("PhotoManager"))
            {
                #region [ Drag & Drop from Photo Manager ]

                // The as IList gives null when Data is not a list; the drop is then marked handled
                // with no other effect.
                var data = ((DraggedData)e.Data.GetData("PhotoManager")).Data as IList;
                if (data == null)
                {
                    e.Handled = true;
                    return;
                }

                // Each row's FilePath column becomes one path, in the list's order. Each item must
                // be a DataRow with that column, or the cast or the lookup throws.
                String[] dataStrPath = new String[data.Count];
                int index = 0;
                foreach (object r in data)
                {
                    dataStrPath[index] = ((DataRow)r)["FilePath"].ToString();

                    index++;
                }

                int compCount = 0;
                string strLastAddFile = string.Empty;
                // From here on the flow matches the Explorer branch, using dataStrPath for the
                // dialog and for SetCheckToFileList.
                dataStrPath = GetAllFileInDirectory(dataStrPath);
                foreach (string file in dataStrPath)
                {
                    EMediaType emt = FileFormat.Instance.RetrieveFileMediaType(file);
                    if (!FileFormat.Instance.IsSubMediaType(emt, EMediaType.PHOTO))
                    {
                        compCount++;
                    }
                    else if (strLastAddFile == string.Empty)
                        strLastAddFile = file;
                }

                // Same photo-count test: the dialog opens only if at least one path is a photo.
                if (dataStrPath.Length > compCount)
                {
                    AddFileWindow addFileWindow = new AddFileWindow(dataStrPath, false, EMediaType.PHOTO);
                    addFileWindow.AddMediaFileToAlbumMethod = new AddFileWindow.AddMediaFileToAlbum(AddMediaFileToAlbum);
                    SubFrame addFileFrame = new MessageBoxFrame(addFileWindow, Res.CMN_Add_File);
                    addFileWindow.SubFrameInstance = addFileFrame;
                    _addWnd = addFileWindow;
                    addFileFrame.Closed += OnClosedAddDialog;

                    // Captures this branch's strLastAddFile and dataStrPath for the deferred view
                    // update.
                    SubFrameCloseEventHandler addFileFrameCloseEvent = null;
                    addFileFrameCloseEvent = delegate
                    {
                        if (_addWnd != null)
                        {
                            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                new Action(
                                    () =>
                                    {
                                        if (strLastAddFile == string.Empty) BlankMainView();
                                        else LoadImageToMainView(strLastAddFile);

                                        // Checks the Photo Manager paths in the file list once the
                                        // dialog has closed.
                                        SetCheckToFileList(dataStrPath);
                                    }));
                        }
                        _addWnd = null;
                    };

                    addFileFrame.Closed += addFileFrameCloseEvent;
                    WidgetEventAgent.PopupSubFrame(this, addFileFrame, true);
                }
                else
                {
                    // Every path from the Photo Manager failed the photo check.
                    WidgetEventAgent.MessageBoxPopup(this,
                        TypedMessagePanel.MessageType.Warning,
                        Res.IVW_Message_NotSupportFormat,
                        Res.CMN_Error,
                        MessageBoxOption.Ok);
                }

                #endregion

                e.Effects = DragDropEffects.Copy;
                e.Handled = true;

                return;
            }

            // ListFormat drags come from album-paging grids. A drag whose SenderElement is this
            // viewer's own ui_grdImageView is ignored here and falls through to the ImageViewer
            // check below.
            if (e.Data.GetDataPresent("ListFormat"))
            {
                DraggedData dragData = (DraggedData)e.Data.GetData("ListFormat");

                // Check if not same Album paging
                if (dragData.SenderElement as Grid != ui_grdImageView)
                {
                    #region [ Drag & Drop from Album Paging ]

                    // Data can be a collection of objects or one IFileSystemObject_. A single
                    // object is wrapped into a new one-item collection, so the code below always
                    // works on a collection.
                    var data = (e.Data.GetData("ListFormat").ToData<DraggedData>().Data as ObservableCollection<object>);
                    if ((e.Data.GetData("ListFormat").ToData<DraggedData>().Data as IFileSystemObject_) != null)
                    {
                        data = new ObservableCollection<object>();
                        data.Add(e.Data.GetData("ListFormat").ToData<DraggedData>().Data as IFileSystemObject_);
                    }

                    #region exist check

                    // CheckDeviceFiles receives the collection and its first item as a DeviceFile_
                    // (null when it is not one). It returns the paths to add, or null to cancel
                    // the drop.
                    var dataStrPath = CheckDeviceFiles(data, data[0] as Services.FileServiceImpl.DeviceFile_);
                    // A null result marks the drop handled and stops, with no dialog or warning.
                    if (dataStrPath == null)
                    {
                        e.Handled = true;
                        return;
                    }

                    #endregion

                    int compCount = 0;
                    string strLastAddFile = string.Empty;

                    // From here on the flow matches the other two add branches.
                    dataStrPath = GetAllFileInDirectory(dataStrPath);
                    foreach (string file in dataStrPath)
                    {
                        EMediaType emt = FileFormat.Instance.RetrieveFileMediaType(file);
                        if (!FileFormat.Instance.IsSubMediaType(emt, EMediaType.PHOTO))
                        {
                            compCount++;
                        }
                        else if (strLastAddFile == string.Empty)
                            strLastAddFile = file;
                    }

                    // The dialog opens only if at least one expanded path is a photo.
                    if (dataStrPath.Length > compCount)
                    {
                        AddFileWindow addFileWindow = new AddFileWindow(dataStrPath, false, EMediaType.PHOTO);
                        addFileWindow.AddMediaFileToAlbumMethod = new AddFileWindow.AddMediaFileToAlbum(AddMediaFileToAlbum);
                        SubFrame addFileFrame = new MessageBoxFrame(addFileWindow, Res.CMN_Add_File);
                        addFileWindow.SubFrameInstance = addFileFrame;
                        _addWnd = addFileWindow;
                        addFileFrame.Closed += OnClosedAddDialog;

                        // Captures this drop's paths for the deferred main-view update and
                        // file-list check.
                        SubFrameCloseEventHandler addFileFrameCloseEvent = null;
                        addFileFrameCloseEvent = delegate
                        {
                            if (_addWnd != null)
                            {
                                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                    new Action(
                                        () =>
                                        {
                                            if (strLastAddFile == string.Empty) BlankMainView();
                                            else LoadImageToMainView(strLastAddFile);

                                            SetCheckToFileList(dataStrPath);
                                        }));
                            }
                            _addWnd = null;
                        };

                        addFileFrame.Closed += addFileFrameCloseEvent;
                        WidgetEventAgent.PopupSubFrame(this, addFileFrame, true);
                    }
                    else
                    {
                        // Every album-paging path failed the photo check.
                        WidgetEventAgent.MessageBoxPopup(this,
                            TypedMessagePanel.MessageType.Warning,
                            Res.IVW_Message_NotSupportFormat,
                            Res.CMN_Error,
                            MessageBoxOption.Ok);
                    }

                    #endregion

                    e.Effects = DragDropEffects.Copy;
                    e.Handled = true;

                    return;
                }
            }

            // Drag & Drop from Image Viewer
            if (e.Data.GetDataPresent("ImageViewer"))
            {
                #region [ Drag & Drop from Image Viewer ]

                // A drag that started in the viewer's own list carries neither a collection nor a
                // single IFileSystemObject_. This separates a reorder from a file drag that uses
                // the same format.
                var data = (e.Data.GetData("ImageViewer").ToData<DraggedData>().Data as ObservableCollection<object>);

                // All four conditions must hold: no collection, no single file object, a
                // ListBoxItem as the drag origin, and the drop landing directly on the handling
                // list (sender equals e.Source).
                if (data == null &&
                    !(e.Data.GetData("ImageViewer").ToData<DraggedData>().Data is IFileSystemObject_)
                    && (e.Data.GetData("ImageViewer") as DraggedData).SenderElement is ListBoxItem
                    && sender == e.Source)
                {
                    // tmpItem is the bound item under the drop point, used as the reorder target.
                    // It is null when no item lies under the point.
                    var tmpItem = GetBoundItemFromPoint((ListBox)sender, e.GetPosition((ListBox)sender));

                    // Dropping onto an item that is itself selected does nothing, because the
                    // moved rows would land relative to one of themselves.
                    if (tmpItem != null && !((ListBox)sender).SelectedItems.Contains(tmpItem))
                    {
                        // Dispatcher.Invoke runs the reorder synchronously, so the table has
                        // changed before the event is marked handled below.
                        Dispatcher.Invoke(DispatcherPriority.Normal,
                            new Action(
                                () =>
                                {
                                    // isNeedToUpdate is passed to ReorderPlaylistItems. It becomes
                                    // false when the target or any moved row sits at index 0.
                                    bool isNeedToUpdate = true;
                                    bool isEnd = false;
                                    // Only the thumbnail list is reordered; for any other sender
                                    // the action does nothing.
                                    if (sender == ui_lsvImageThumbnail)
                                    {
                                        #region listbox reordering

                                        // When the target is the last item, the drop point is
                                        // tested against the last container's bounds. A point
                                        // outside them, for example below the final thumbnail,
                                        // sets isEnd so the rows are appended instead of placed
                                        // before that item.
                                        if (ui_lsvImageThumbnail.Items.IndexOf(tmpItem) == ui_lsvImageThumbnail.Items.Count - 1)
                                        {
                                            // ContainerFromIndex can return null when the
                                            // container has not been generated, and then isEnd
                                            // stays false.
                                            var v = ui_lsvImageThumbnail.ItemContainerGenerator.ContainerFromIndex(ui_lsvImageThumbnail.Items.Count - 1);

                                            if (v != null && v is ListBoxItem)
                                            {
                                                var p = e.GetPosition(v as ListBoxItem);

                                                if (p.X < 0 ||
                                                    ((ListBoxItem)v).ActualWidth < p.X ||
                                                    p.Y < 0 ||
                                                    ((ListBoxItem)v).ActualHeight < p.Y)
                                                    isEnd = true;
                                            }
                                        }

                                        // Rows are edited through tmpTable. The code relies on
                                        // Items order matching the order of tmpTable.Rows, since
                                        // list indexes are used as row indexes.
                                        var tmpTable = PhotoTable;

                                        if (ui_lsvImageThumbnail.Items.IndexOf(tmpItem) == 0)
                                            isNeedToUpdate = false;

                                        // The selection is copied to an array first, so changes
                                        // made while the table is edited do not affect the loop.
                                        var sList = new CustomDataRow[ui_lsvImageThumbnail.SelectedItems.Count];
                                        ui_lsvImageThumbnail.SelectedItems.CopyTo(sList, 0);

                                        // Each selected row in turn is copied out, removed, and
                                        // inserted at the target position, and the indexes are
                                        // looked up again on each pass. For example, moving the
                                        // row at index 1 onto the target at index 3 removes row 1
                                        // and then inserts at the target's index at that moment.
                                        foreach (var sObject in sList)
                                        {
                                            var s = sObject as CustomDataRow;

                                            if (s != null)
                                            {
                                                if (ui_lsvImageThumbnail.Items.IndexOf(s) == 0)
                                                    isNeedToUpdate = false;

                                                // The values are copied column by column into a new
                                                // row before the original is removed, so they
                                                // survive the removal.
                                                var row = tmpTable.NewRow();
                                                for (int i = 0; i < row.ItemArray.Length; i++)
                                                    row[i] = tmpTable.Rows[ui_lsvImageThumbnail.Items.IndexOf(s)][i];
                                                tmpTable.Rows.RemoveAt(ui_lsvImageThumbnail.Items.IndexOf(s));

                                                // With isEnd the row goes in at Items.Count, the end
                                                // of the list. Otherwise it goes in at the target's
                                                // current index, just ahead of the target.
                                                if (isEnd)
                                                    tmpTable.Rows.InsertAt(row, ui_lsvImageThumbnail.Items.Count);
                                                else
                                                    tmpTable.Rows.InsertAt(row, ui_lsvImageThumbnail.Items.IndexOf(tmpItem));
                                            }
                                        }

                                        // The new row order is persisted through _dbManager,
                                        // together with the index-0 flag.
                                        _dbManager.ReorderPlaylistItems(tmpTable, isNeedToUpdate);

                                        // After the reorder the list is refreshed and the main
                                        // view is cleared.
                                        UpdateTempList(true);
                                        BlankMainView();
                                        #endregion
                                    }
                                }));
                    }

                    // Marked handled whether or not a reorder ran, as long as the four-condition
                    // check above passed.
                    e.Handled = true;
                }

                #endregion
            }
        }

        #endregion

        #region ui_tbMainImgEdgeN

        #region [Mouse Event]

        // N
        private void Ui_tbMainImgEdgeN_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing capture ends the drag, because MouseMove only acts while this handle holds
            // the capture.
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Starts a drag on the north (top) handle: it sets an undo point for the image, fades out
        /// the edit tool panel, records the start point relative to ui_grdMainView and captures the
        /// mouse.
        /// </summary>
        private void Ui_tbMainImgEdgeN_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            undoImage.SetUndoPoint(ui_imgMainView);
            DoFadeOutAnimation(ui_spnEditTool, 0.3, 1.0);

            // The start point is measured in ui_grdMainView coordinates, the same space MouseMove
            // uses, so the deltas are consistent.
            ptEdgeMoveBefore = e.MouseDevice.GetPosition(ui_grdMainView);
            // Capture keeps MouseMove events coming to this handle even when the pointer leaves
            // it.
            e.MouseDevice.Capture(ui_tbMainImgEdgeN);
        }

        /// <summary>
        /// Moves the top edge. The delta (before.Y − after.Y) is positive when the pointer moves
        /// up. For example, 100 to 90 adds 10 to Height and takes 10 from the top margin, so the
        /// top edge follows the pointer while the bottom stays put.
        /// </summary>
        private void Ui_tbMainImgEdgeN_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == sender)
            {
                ptEdgeMoveAfter = e.GetPosition(ui_grdMainView);
                // If the new height would fall below 2 or above 20000, before.Y is set equal to
                // after.Y. That makes the delta 0, so neither size nor margin changes on this
                // move.
                if (2 > ui_imgMainView.Height + (ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y) ||
                    20000 < ui_imgMainView.Height + (ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y))
                {
                    ptEdgeMoveBefore.Y = ptEdgeMoveAfter.Y;
                }
                ui_imgMainView.Height += ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y;
                Thickness tmpNewMargin = ui_imgMainView.Margin;
                ui_imgMainView.Margin = new Thickness(tmpNewMargin.Left, tmpNewMargin.Top + (ptEdgeMoveAfter.Y - ptEdgeMoveBefore.Y), tmpNewMargin.Right, tmpNewMargin.Bottom);
                // _imageMovingPoint.Y is minus half the gap between top and bottom margins. For
                // example, Top 40 and Bottom 0 give −20.
                _imageMovingPoint.Y = (ui_imgMainView.Margin.Top - ui_imgMainView.Margin.Bottom) / 2 * -1;
                // Moving the reference point forward makes each move apply only the change since
                // the last event.
                ptEdgeMoveBefore = ptEdgeMoveAfter;
            }
        }

        // S
        private void Ui_tbMainImgEdgeS_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Starts a south (bottom) handle drag, with the same undo point, fade, start point and
        /// capture as the north handle.
        /// </summary>
        private void Ui_tbMainImgEdgeS_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            undoImage.SetUndoPoint(ui_imgMainView);
            DoFadeOutAnimation(ui_spnEditTool, 0.3, 1.0);

            ptEdgeMoveBefore = e.MouseDevice.GetPosition(ui_grdMainView);
            e.MouseDevice.Capture(ui_tbMainImgEdgeS);
        }

        /// <summary>
        /// Moves the bottom edge. Height grows when the pointer moves down. For example, 100 to 110
        /// adds 10 to Height and takes 10 from the bottom margin; the top margin is unchanged.
        /// </summary>
        private void Ui_tbMainImgEdgeS_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == sender)
            {
                ptEdgeMoveAfter = e.GetPosition(ui_grdMainView);
                // Same 2 to 20000 limit as the north handle. Out of range, the delta is set to 0
                // for this move.
                if (2 > ui_imgMainView.Height - (ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y) ||
                    20000 < ui_imgMainView.Height - (ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y))
                {
                    ptEdgeMoveBefore.Y = ptEdgeMoveAfter.Y;
                }
                ui_imgMainView.Height -= ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y;
                Thickness tmpNewMargin = ui_imgMainView.Margin;
                ui_imgMainView.Margin = new Thickness(tmpNewMargin.Left, tmpNewMargin.Top, tmpNewMargin.Right, tmpNewMargin.Bottom - (ptEdgeMoveAfter.Y - ptEdgeMoveBefore.Y));
                // Updated the same way as in the north handler, from the new bottom margin.
                _imageMovingPoint.Y = (ui_imgMainView.Margin.Top - ui_imgMainView.Margin.Bottom) / 2 * -1;
                ptEdgeMoveBefore = ptEdgeMoveAfter;
            }
        }

        // W
        private void Ui_tbMainImgEdgeW_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Starts a west (left) handle drag: undo point, tool fade, start point and mouse capture.
        /// </summary>
        private void Ui_tbMainImgEdgeW_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            undoImage.SetUndoPoint(ui_imgMainView);
            DoFadeOutAnimation(ui_spnEditTool, 0.3, 1.0);

            ptEdgeMoveBefore = e.MouseDevice.GetPosition(ui_grdMainView);
            e.MouseDevice.Capture(ui_tbMainImgEdgeW);
        }

        /// <summary>
        /// Moves the left edge. The delta (before.X − after.X) is positive when the pointer moves
        /// left. It is added to Width and taken from the left margin, so the right edge stays put.
        /// </summary>
        private void Ui_tbMainImgEdgeW_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == sender)
            {
                ptEdgeMoveAfter = e.GetPosition(ui_grdMainView);
                // Width is held between 2 and 20000 by setting the delta to 0 when a move would
                // leave that range.
                if (2 > ui_imgMainView.Width + (ptEdgeMoveBefore.X - ptEdgeMoveAfter.X) ||
                    20000 < ui_imgMainView.Width + (ptEdgeMoveBefore.X - ptEdgeMoveAfter.X))
                {
                    ptEdgeMoveBefore.X = ptEdgeMoveAfter.X;
                }
                ui_imgMainView.Width += ptEdgeMoveBefore.X - ptEdgeMoveAfter.X;
                Thickness tmpNewMargin = ui_imgMainView.Margin;
                ui_imgMainView.Margin = new Thickness(tmpNewMargin.Left + (ptEdgeMoveAfter.X - ptEdgeMoveBefore.X), tmpNewMargin.Top, tmpNewMargin.Right, tmpNewMargin.Bottom);
                // _imageMovingPoint.X is minus half of (left margin − right margin). For example,
                // Left 30 and Right 10 give −10.
                _imageMovingPoint.X = (ui_imgMainView.Margin.Left - ui_imgMainView.Margin.Right) / 2 * -1;
                ptEdgeMoveBefore = ptEdgeMoveAfter;
            }
        }

        // E
        private void Ui_tbMainImgEdgeE_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Starts an east (right) handle drag, set up the same way as the other edge handles.
        /// </summary>
        private void Ui_tbMainImgEdgeE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            undoImage.SetUndoPoint(ui_imgMainView);
            DoFadeOutAnimation(ui_spnEditTool, 0.3, 1.0);

            ptEdgeMoveBefore = e.MouseDevice.GetPosition(ui_grdMainView);
            e.MouseDevice.Capture(ui_tbMainImgEdgeE);
        }

        /// <summary>
        /// Moves the right edge. Width grows as the pointer moves right, and the right margin
        /// shrinks by the same amount; the left margin is unchanged.
        /// </summary>
        private void Ui_tbMainImgEdgeE_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == sender)
            {
                ptEdgeMoveAfter = e.GetPosition(ui_grdMainView);
                // Same 2 to 20000 limit on the new width, with a zero delta when out of range.
                if (2 > ui_imgMainView.Width - (ptEdgeMoveBefore.X - ptEdgeMoveAfter.X) ||
                    20000 < ui_imgMainView.Width - (ptEdgeMoveBefore.X - ptEdgeMoveAfter.X))
                {
                    ptEdgeMoveBefore.X = ptEdgeMoveAfter.X;
                }
                ui_imgMainView.Width -= ptEdgeMoveBefore.X - ptEdgeMoveAfter.X;
                Thickness tmpNewMargin = ui_imgMainView.Margin;
                ui_imgMainView.Margin = new Thickness(tmpNewMargin.Left, tmpNewMargin.Top, tmpNewMargin.Right - (ptEdgeMoveAfter.X - ptEdgeMoveBefore.X), tmpNewMargin.Bottom);
                // Recomputed from the new right margin so the horizontal offset matches the
                // resized image.
                _imageMovingPoint.X = (ui_imgMainView.Margin.Left - ui_imgMainView.Margin.Right) / 2 * -1;
                ptEdgeMoveBefore = ptEdgeMoveAfter;
            }
        }

        // SW
        private void Ui_tbMainImgEdgeSW_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Starts a south-west corner drag. Besides the shared setup, it stores the image's
        /// starting size and margin in sizeOrigImage and marginOrigImage.
        /// </summary>
        private void Ui_tbMainImgEdgeSW_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            undoImage.SetUndoPoint(ui_imgMainView);
            DoFadeOutAnimation(ui_spnEditTool, 0.3, 1.0);

            ptEdgeMoveBefore = e.MouseDevice.GetPosition(ui_grdMainView);
            // Width and Height are read straight from the image element's properties at the moment
            // of the press.
            sizeOrigImage = new Size(ui_imgMainView.Width, ui_imgMainView.Height);
            marginOrigImage = ui_imgMainView.Margin;
            e.MouseDevice.Capture(ui_tbMainImgEdgeSW);
        }

        // SE
        private void Ui_tbMainImgEdgeSE_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Starts a south-east corner drag, also storing the starting size and margin.
        /// </summary>
        private void Ui_tbMainImgEdgeSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            undoImage.SetUndoPoint(ui_imgMainView);
            DoFadeOutAnimation(ui_spnEditTool, 0.3, 1.0);

            ptEdgeMoveBefore = e.MouseDevice.GetPosition(ui_grdMainView);
            sizeOrigImage = new Size(ui_imgMainView.Width, ui_imgMainView.Height);
            marginOrigImage = ui_imgMainView.Margin;
            e.MouseDevice.Capture(ui_tbMainImgEdgeSE);
        }

        // NW
        private void Ui_tbMainImgEdgeNW_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Starts a north-west corner drag, also storing the starting size and margin.
        /// </summary>
        private void Ui_tbMainImgEdgeNW_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            undoImage.SetUndoPoint(ui_imgMainView);
            DoFadeOutAnimation(ui_spnEditTool, 0.3, 1.0);

            ptEdgeMoveBefore = e.MouseDevice.GetPosition(ui_grdMainView);
            sizeOrigImage = new Size(ui_imgMainView.Width, ui_imgMainView.Height);
            marginOrigImage = ui_imgMainView.Margin;
            e.MouseDevice.Capture(ui_tbMainImgEdgeNW);
        }

        // NE
        private void Ui_tbMainImgEdgeNE_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Starts a north-east corner drag, also storing the starting size and margin.
        /// </summary>
        private void Ui_tbMainImgEdgeNE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            undoImage.SetUndoPoint(ui_imgMainView);
            DoFadeOutAnimation(ui_spnEditTool, 0.3, 1.0);

            ptEdgeMoveBefore = e.MouseDevice.GetPosition(ui_grdMainView);
            sizeOrigImage = new Size(ui_imgMainView.Width, ui_imgMainView.Height);
            marginOrigImage = ui_imgMainView.Margin;
            e.MouseDevice.Capture(ui_tbMainImgEdgeNE);
        }

        #endregion

        /// <summary>
        /// Each handle fades out when the pointer leaves it and fades in when the pointer enters,
        /// using 0.2 and 1.0 as the animation arguments.
        /// </summary>
        private void Ui_tbMainImgEdgeNW_MouseLeave(object sender, MouseEventArgs e)
        {
            DoFadeOutAnimation(sender, 0.2, 1.0);
        }

        /// <summary>
        /// The fade-in targets sender, so the same pair of calls serves whichever handle raised the
        /// event.
        /// </summary>
        private void Ui_tbMainImgEdgeNW_MouseEnter(object sender, MouseEventArgs e)
        {
            DoFadeInAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeSW_MouseLeave(object sender, MouseEventArgs e)
        {
            DoFadeOutAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeSW_MouseEnter(object sender, MouseEventArgs e)
        {
            DoFadeInAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeNE_MouseLeave(object sender, MouseEventArgs e)
        {
            DoFadeOutAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeNE_MouseEnter(object sender, MouseEventArgs e)
        {
            DoFadeInAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeSE_MouseLeave(object sender, MouseEventArgs e)
        {
            DoFadeOutAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeSE_MouseEnter(object sender, MouseEventArgs e)
        {
            DoFadeInAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeW_MouseLeave(object sender, MouseEventArgs e)
        {
            DoFadeOutAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeW_MouseEnter(object sender, MouseEventArgs e)
        {
            DoFadeInAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeE_MouseLeave(object sender, MouseEventArgs e)
        {
            DoFadeOutAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeE_MouseEnter(object sender, MouseEventArgs e)
        {
            DoFadeInAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeN_MouseLeave(object sender, MouseEventArgs e)
        {
            DoFadeOutAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeN_MouseEnter(object sender, MouseEventArgs e)
        {
            DoFadeInAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeS_MouseLeave(object sender, MouseEventArgs e)
        {
            DoFadeOutAnimation(sender, 0.2, 1.0);
        }

        private void Ui_tbMainImgEdgeS_MouseEnter(object sender, MouseEventArgs e)
        {
            DoFadeInAnimation(sender, 0.2, 1.0);
        }

        #endregion
    }
}
