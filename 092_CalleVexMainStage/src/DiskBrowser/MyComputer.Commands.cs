/*
 * Handles the disk browser's file commands: refresh, select and unselect all, properties, copy,
 * cut, paste, delete, rename and new folder. One Executed handler branches on which FSCommands
 * instance e.Command is, and most branches then act on the tree view's selected folder or the list
 * view's selected items, depending on the sender. Copy and cut store full paths in a
 * ClipboardDataFS under a custom clipboard format. Paste reads them back, resolves each path to a
 * file-system object, queues copy or move jobs on a transfer window and then starts it. Refresh
 * and delete end in JobEnd handlers that update the list view's ObservableCollection and the
 * status text, and the CanExecute handlers enable commands based on the current selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.MainStage.DeviceBrowser;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using FSCommands = CalleVex.UI.Common.FSCommands;
using Resources = CalleVex.Common.Resources;

namespace CalleVex.MainStage.DiskBrowser
{

    /// <summary>
    /// MyComputer.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MyComputer : UserControl, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Runs when a refresh job finishes. It refills the list from the selected folder's
        /// ChildList, scrolls the list back to the top, reapplies filter and sort, and updates the
        /// item count. When the tree selection is empty or is not a folder, the list is left as it
        /// was.
        /// </summary>
        private void RefreshChildList_JobEnd(object sender, JobEndEventArgs e)
        {
            IFolder_ folder = ui_trvFolderList.SelectedItem as IFolder_;
            if (folder == null)
            {
                return;
            }
            // The collection is cleared and refilled in place rather than replaced, so anything
            // bound to the same ObservableCollection sees the change; ItemsSource is expected to
            // already hold an ObservableCollection of file-system objects.
            var items = ui_lsvFileList.ItemsSource as System.Collections.ObjectModel.ObservableCollection<IFileSystemObject_>;
            items.Clear();
            foreach (IFileSystemObject_ child in folder.ChildList)
            {
                items.Add(child);
            }
            ui_lsvFileList.ItemsSource = items;

            try
            {
                // Walks the list view's template. The first visual child is expected to be a
                // Decorator whose Child is a Grid, and every ScrollViewer among the Grid's direct
                // children is scrolled to the top, so a newly shown folder starts at its first
                // item.
                var decoratorChild = VisualTreeHelper.GetChild(ui_lsvFileList, 0) as Decorator;
                var gridChild = decoratorChild.Child as Grid;
                if (gridChild == null)
                {
                    // A missing Grid means the template no longer has the layout this walk
                    // expects. The throw goes to the dedicated catch below, which tells the user
                    // and rethrows.
                    throw new System.NotImplementedException();
                }

                for (int vChild = 0; vChild < VisualTreeHelper.GetChildrenCount(gridChild); vChild++)
                {
                    DependencyObject grandChild = VisualTreeHelper.GetChild(gridChild, vChild);
                    var scroll = grandChild as ScrollViewer;
                    if (scroll != null)
                    {
                        scroll.ScrollToTop();
                    }
                }
            }
            catch (NotImplementedException ex)
            {
                // Only the template-mismatch case is reported and rethrown. Any other exception
                // from the walk, such as a NullReferenceException when the first child is not a
                // Decorator, is swallowed by the empty catch that follows, so filtering and
                // counting still run.
                MessageBox.Show("Error : MultiDragListView 변경되었음 -> MyComputer, DeviceBrowser 코드 수정!!");
                throw ex;
            }
            catch (Exception) { }

            // The count returned by ApplyFileFilter is subtracted from the child count. Example: a
            // folder with 12 children and a returned count of 2 shows 10 in the status text.
            int TrashCount = ApplyFileFilter();
            ApplySort();

            ui_tbkSelectedItemsInfo.Text = String.Format(CalleVex.Common.Resources.Res.SBR_ItemsInfo, folder.ChildList.Count - TrashCount);
            // The field is set to the same visible count as the status text, so the two always
            // agree after a refresh.
            _curFolderItemsCount = folder.ChildList.Count - TrashCount;
        }

        #region INPUT BINDING DEFINEs

        /// <summary>
        /// The single Executed handler for the file commands bound on the tree and list views.
        /// Within most branches, a TreeView sender acts on the selected folder and a ListView
        /// sender acts on the selected list items; a command that matches no branch does nothing.
        /// </summary>
        void Cmd_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            if (e.Command == FSCommands.Refresh)
            {
                IFolder_ folder = ui_trvFolderList.SelectedItem as IFolder_;
                if (folder != null)
                {
                    // The list is not refilled here but in RefreshChildList_JobEnd, which is
                    // attached before RefreshChildList is called. The cast requires the selected
                    // folder to be a LocalFolder_.
                    IFileJob_ job = new FileJob_();
                    job.JobEnd += RefreshChildList_JobEnd;
                    ((LocalFolder_)folder).RefreshChildList(ref job);
                }
            }
            else if (e.Command == FSCommands.SelectAll)
            {
                ui_lsvFileList.SelectAll();
            }
            else if (e.Command == FSCommands.UnSelectAll)
            {
                ui_lsvFileList.UnselectAll();
            }
            else if (e.Command == FSCommands.Property)
            {
                // From the tree, properties are shown for the selected folder. From the list, they
                // are shown only when exactly one item is selected, and a multi-selection returns
                // without showing anything.
                if (sender is TreeView)
                {
                    IFolder_ folder = ui_trvFolderList.SelectedItem as IFolder_;

                    if (folder != null)
                    {
                        // The property window is wrapped in a MessageBoxFrame titled with the
                        // property resource, and the window keeps a reference to that frame
                        // through SubFrameInstance.
                        CalleVex.UI.Controls.FilePropertyWindow fileInfo = new CalleVex.UI.Controls.FilePropertyWindow(folder);

                        CalleVex.UI.Controls.SubFrame sf = new CalleVex.UI.Controls.MessageBoxFrame(fileInfo, CalleVex.Common.Resources.Res.SBR_Property);
                        fileInfo.SubFrameInstance = sf;

                        double x, y;        // message box initial point
                        // Finds the SubFrame that encloses this control by walking up the visual
                        // tree, and centres the popup on it. Example: a frame at Left 100 with
                        // Width 800 and a window Width of 400 gives x = 100 + (800 − 400) / 2 =
                        // 300.
                        SubFrame browserFrame = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(this, typeof(CalleVex.UI.Controls.SubFrame)) as CalleVex.UI.Controls.SubFrame;

                        x = browserFrame.Left + (browserFrame.Width - fileInfo.Width) / 2;
                        y = browserFrame.Top + (browserFrame.Height - fileInfo.Height) / 2;

                        // The fixed 370 by 320 size is applied after the position is computed, and
                        // this size is what the startup rectangle carries.
                        fileInfo.Width = 370;
                        fileInfo.Height = 320;

                        sf.WidgetStartupRect = new Rect(x, y, fileInfo.Width, fileInfo.Height);

                        WidgetEventAgent.PopupSubFrame(this, sf);


                    }
                }
                else if (ui_lsvFileList.SelectedItems.Count == 1)
                {
                    // Builds the same centred popup as the tree branch, for the single selected
                    // list item, which may be a file or a folder.
                    IFileSystemObject_ file = ui_lsvFileList.SelectedItems[0] as IFileSystemObject_;

                    if (file != null)
                    {

                        CalleVex.UI.Controls.FilePropertyWindow fileInfo = new CalleVex.UI.Controls.FilePropertyWindow(file);

                        CalleVex.UI.Controls.SubFrame sf = new CalleVex.UI.Controls.MessageBoxFrame(fileInfo, CalleVex.Common.Resources.Res.SBR_Property);
                        fileInfo.SubFrameInstance = sf;

                        double x, y;        // message box initial point
                        SubFrame browserFrame = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(this, typeof(CalleVex.UI.Controls.SubFrame)) as CalleVex.UI.Controls.SubFrame;

                        x = browserFrame.Left + (browserFrame.Width - fileInfo.Width) / 2;
                        y = browserFrame.Top + (browserFrame.Height - fileInfo.Height) / 2;

                        fileInfo.Width = 370;
                        fileInfo.Height = 320;

                        sf.WidgetStartupRect = new Rect(x, y, fileInfo.Width, fileInfo.Height);

                        WidgetEventAgent.PopupSubFrame(this, sf);
                    }
                }
                else if (ui_lsvFileList.SelectedItems.Count > 1)
                {
                    return;
                }
            }
            else if (e.Command == FSCommands.Copy || e.Command == FSCommands.Cut)
            {
                // Copy and cut build the same payload and differ only in IsCopy, which paste later
                // uses to choose between CopyTo and MoveTo.
                ClipboardDataFS cb = new ClipboardDataFS();

                if (e.Command == FSCommands.Copy)
                    cb.IsCopy = true;
                else
                    cb.IsCopy = false;

                if (sender is TreeView)
                {
                    // From the tree, only the selected folder is added, and only after
                    // FileService_ confirms it may be copied. A selection that is not an IFolder_
                    // adds nothing.
                    if (FileService_.IsCanCopyObject((IFileSystemObject_)ui_trvFolderList.SelectedItem))
                    {
                        IFolder_ selectedFolder = null;
                        if (ui_trvFolderList.SelectedItem is IFolder_)
                        {
                            selectedFolder = (IFolder_)ui_trvFolderList.SelectedItem;
                            if (selectedFolder != null)
                            {
                                ClipboardItemFS cbItem = new ClipboardItemFS();
                                cbItem.ConDicIndex = -1;    // MyComputer
                                cbItem.FullPath = selectedFolder.FullPath;
                                cb.AddItem(cbItem);
                            }

                        }
                    }
                }
                else if (sender is ListView)
                {
                    if (ui_lsvFileList.SelectedItems.Count > 0)
                    {
                        // Desktop, My Computer and drive entries are skipped, so a mixed selection
                        // puts only the other selected objects on the clipboard.
                        foreach (var item in ui_lsvFileList.SelectedItems)
                        {
                            if ((item is IDesktop_) == false
                                && (item is IMyComputer_) == false
                                && (item is IDrive_) == false)
                            {
                                ClipboardItemFS cbItem = new ClipboardItemFS();
                                cbItem.ConDicIndex = -1;    // MyComputer
                                // Only the full path is stored. Paste resolves the path again, so
                                // an object that is gone by then is skipped at paste time.
                                cbItem.FullPath = ((IFileSystemObject_)item).FullPath;
                                cb.AddItem(cbItem);
                            }
                        }
                    }
                }

                // The clipboard is written only when at least one item qualified, so a selection
                // with no eligible items leaves the earlier clipboard content in place.
                if (cb.Count > 0)
                {
                    System.Windows.Clipboard.SetData("FileSystemObject_CB", cb);
                }
            }
            else if (e.Command == FSCommands.Paste)
            {

                // Paste reads back the ClipboardDataFS stored under the same format name that copy
                // and cut use. Other clipboard content is ignored.
                if (System.Windows.Clipboard.ContainsData("FileSystemObject_CB"))
                {
                    ClipboardDataFS cb = (ClipboardDataFS)System.Windows.Clipboard.GetData("FileSystemObject_CB");
                    if (sender is TreeView || sender is ListView)
                    {
                        // Nothing can be pasted onto the My Computer node. The destination is
                        // always the folder selected in the tree, even when the command comes from
                        // the list view.
                        if (ui_trvFolderList.SelectedItem is IMyComputer_)
                        {
                            return;
                        }
                        IFolder_ dstFolder = (IFolder_)ui_trvFolderList.SelectedItem;

                        //Begin initialize FileXferWindow

                        CalleVex.UI.Controls.FileXferWindow fileXfer = new CalleVex.UI.Controls.FileXferWindow(cb.Count);

                        // The transfer window is created with the item count up front. Each item
                        // later either adds a job through InsertFileJob or is counted off through
                        // FileXferPass, and Start runs after the loop.
                        SubFrame sf = new CalleVex.UI.Controls.MessageBoxFrame(fileXfer, CalleVex.Common.Resources.Res.SBR_FileTransfering);
                        fileXfer.SubFrameInstance = sf;

                        fileXfer.Owner = this;
                        fileXfer.Width = 415;
                        fileXfer.Height = 240;

                        // The destination connection set next is null for a LocalFolder_ and the
                        // folder's device connection otherwise, so any non-local destination must
                        // be a DeviceFolder_.
                        fileXfer.SetSrcConnection(null);    // src is <My Computer>

                        //Is destination <my Computer>?
                        if (dstFolder is LocalFolder_)
                            fileXfer.SetDstConnection(null);
                        else
                            fileXfer.SetDstConnection(((DeviceFolder_)dstFolder).Connection);

                        double x, y;
                        SubFrame browserFrame = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

                        x = browserFrame.Left + (browserFrame.Width - fileXfer.Width) / 2;
                        y = browserFrame.Top + (browserFrame.Height - fileXfer.Height) / 2;

                        sf.WidgetStartupRect = new Rect(x, y, fileXfer.Width, fileXfer.Height);



                        // The window is popped up before any job is queued; the transfers begin
                        // with Start once every clipboard item has been examined.
                        WidgetEventAgent.PopupSubFrame(this, sf);

                        // fileXferPassed and sameFileExist are reset for each item. sameOpAllApply
                        // and sameOpNoOverWrite persist across items, so an apply-to-all answer to
                        // the name-clash prompt covers the rest of this paste.
                        bool fileXferPassed = false;
                        bool sameFileExist = false;
                        bool? sameOpAllApply = false;
                        bool sameOpNoOverWrite = false;

                        for (int i = 0; i < cb.Count; i++)
                        {
                            ClipboardItemFS cbitem = cb.GetItem(i);
                            if (cbitem != null)
                            {
                                // Each stored path is resolved through the connection registered
                                // under the item's ConDicIndex.
                                IDeviceConnection connection = DeviceConnectionDic.GetConnection(cbitem.ConDicIndex);
                                IFileSystemObject_ srcFSObject = FileService_.GetFileSystemObject(connection, cbitem.FullPath);
                                if (srcFSObject == null)
                                {
                                    // A source that can no longer be resolved is skipped, and the
                                    // remaining items are still pasted.
                                    fileXfer.FileXferPass();
                                    continue;
                                }

                                fileXfer.SetFolder(srcFSObject.ParentPath, dstFolder.FullPath);
                                fileXferPassed = false;
                                sameFileExist = false;
                                // Scans the destination's children for a clash. An equal full path
                                // means the paste goes into the source's own folder. An equal name
                                // with a different path prompts the user, unless an earlier answer
                                // was applied to all.
                                foreach (IFileSystemObject_ child in dstFolder.ChildList)
                                {
                                    if (srcFSObject == null)
                                    {
                                        fileXfer.FileXferPass();
                                        fileXferPassed = true;
                                    }
                                    else if (child.FullPath == srcFSObject.FullPath)    // already exist in destination folder. file will be copied as newname?
                                    {
                                        // An equal full path leads to a copy under a name from
                                        // GetNewName, or, for a cut, to skipping the item.
                                        sameFileExist = true;
                                        break;
                                    }
                                    else if (child.Name == srcFSObject.Name && sameOpAllApply == false)     // if source is Folder... name is not equal with children
                                    {
                                        string def = String.Format(CalleVex.Common.Resources.Res.SBR_SameFileExist, child.Name);
                                        // The prompt returns Yes or No and sets sameOpAllApply
                                        // from its apply-to-all option. Yes breaks out with
                                        // fileXferPassed still false, so the item goes on to the
                                        // job step. No skips the item; with apply-to-all ticked,
                                        // it also sets sameOpNoOverWrite so later clashes are
                                        // skipped without asking.
                                        MessageBoxResult res = WidgetEventAgent.MessageBoxPopupEx(this, TypedMessagePanel.MessageType.Information, CalleVex.Common.Resources.Res.CMN_Ok, def, null, MessageBoxOption.YESNO, null, out sameOpAllApply, false, CalleVex.Common.Resources.Res.CTM_AllApply, 0);

                                        if (res != MessageBoxResult.Yes)
                                        {
                                            if (sameOpAllApply == true)
                                                sameOpNoOverWrite = true;

                                            fileXfer.FileXferPass();
                                            fileXferPassed = true;
                                            break;

                                        }
                                        break;
                                    }
                                    else if (child.Name == srcFSObject.Name && sameOpAllApply == true)
                                    {
                                        // After an apply-to-all No, later name clashes are skipped
                                        // silently and the transfer frame is selected again. After
                                        // an apply-to-all Yes, the scan simply goes on without
                                        // prompting.
                                        if (sameOpNoOverWrite == true)
                                        {
                                            fileXfer.FileXferPass();
                                            fileXferPassed = true;
                                            sf.Select();
                                            break;
                                        }
                                    }

                                }

                                // A cut whose source path equals the destination folder's path,
                                // that is a folder moved into itself, is refused with the
                                // authorization message and counted as passed.
                                if (cb.IsCopy == false && (srcFSObject == null || (srcFSObject.FullPath) == (dstFolder.FullPath)))
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.CMN_FileAuthorizeFail, MessageBoxOption.OK);
                                    fileXfer.FileXferPass();
                                    fileXferPassed = true;
                                }

                                if (fileXferPassed == false)
                                {
                                    IFileJob_ job = new FileJob_();

                                    // Example: copying a.txt into the folder that already holds it
                                    // finds the same full path, so GetNewName builds a name from
                                    // the base name plus the copy suffix resource and adds
                                    // numbered variants until no object exists at that path.
                                    if (cb.IsCopy == true)      // copy
                                    {
                                        if (sameFileExist == true)  // using newname -> file will be copied as newname
                                        {
                                            string newName = GetNewName(srcFSObject.ParentPath, srcFSObject.Name, true);
                                            ((FileJob_)job).NewName = newName;
                                        }
                                        srcFSObject.CopyTo(dstFolder, ref job);
                                    }
                                    else        // cut = move
                                    {
                                        // A cut into the folder that already holds the item skips
                                        // it, and this continue also skips InsertFileJob.
                                        if (sameFileExist == true)
                                        {
                                            fileXfer.FileXferPass();
                                            continue;
                                        }
                                        srcFSObject.MoveTo(dstFolder, ref job);
                                    }
                                    // Only items that reach this point get a job in the transfer
                                    // window; skipped items have called FileXferPass instead.
                                    fileXfer.InsertFileJob(job, srcFSObject.Name);
                                }
                            }
                        }
                        fileXfer.Start();
                    }

                    // After a cut, the clipboard is cleared so the moved paths cannot be pasted
                    // again; after a copy, the items stay available for further pastes.
                    if (cb.IsCopy == false)
                    {
                        System.Windows.Clipboard.Clear();

                    }
                }

            }
            else if (e.Command == FSCommands.Delete)
            {
                // From the tree, the selected folder is deleted after a yes/no confirmation.
                // Delete_JobEnd is attached before Begin is called, and an exception from setting
                // up or starting the job is shown as a message instead of propagating.
                if (sender is TreeView)
                {
                    if (FileService_.IsDeletableObject((IFileSystemObject_)ui_trvFolderList.SelectedItem))
                    {
                        IFolder_ folder = ui_trvFolderList.SelectedItem as IFolder_;
                        if (folder != null)
                        {
                            String msg = String.Format(CalleVex.Common.Resources.Res.SBR_DeleteFolder, folder.Name);
                            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, msg, CalleVex.Common.Resources.Res.SBR_DelMsgBoxTitle, MessageBoxOption.YESNO);
                            if (result == MessageBoxResult.Yes)
                            {
                                try
                                {
                                    IFileJob_ job = new FileJob_();
                                    folder.Delete(ref job);
                                    job.JobEnd += Delete_JobEnd;
                                    job.Begin();
                                }
                                catch (Exception ex)
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, ex.Message, MessageBoxOption.OK);
                                }
                            }
                        }
                    }
                }
                else if (sender is ListView)
                {
                    // The confirmation names the single item as a file or a folder, or gives the
                    // count for several. A single undeletable item returns without asking; in a
                    // multi-selection, undeletable items are skipped silently in the loop below.
                    if (ui_lsvFileList.SelectedItems.Count > 0)
                    {
                        string msg = "";
                        if (ui_lsvFileList.SelectedItems.Count == 1)
                        {
                            if (FileService_.IsDeletableObject((IFileSystemObject_)ui_lsvFileList.SelectedItems[0]) == false)
                            {
                                return;
                            }

                            if (ui_lsvFileList.SelectedItems[0] is IFolder_)
                            {
                                msg = String.Format(CalleVex.Common.Resources.Res.SBR_DeleteFolder, ((IFileSystemObject_)ui_lsvFileList.SelectedItems[0]).Name);
                            }
                            else
                            {
                                msg = String.Format(CalleVex.Common.Resources.Res.SBR_DeleteFile, ((IFileSystemObject_)ui_lsvFileList.SelectedItems[0]).Name);
                            }
                        }
                        else
                            msg = String.Format(CalleVex.Common.Resources.Res.SBR_DeleteFiles, ui_lsvFileList.SelectedItems.Count);

                        MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, msg, CalleVex.Common.Resources.Res.SBR_DelMsgBoxTitle, MessageBoxOption.YESNO);
                        if (result == MessageBoxResult.Yes)
                        {
                            int itemCount = ui_lsvFileList.SelectedItems.Count;
                            // Walks from the last selected item to the first, so lower indices
                            // stay valid if removals shrink SelectedItems while the loop runs.
                            // Each deletable item gets its own job and JobEnd handler, and a
                            // failure on one item is reported without stopping the rest.
                            for (int idx = itemCount - 1; idx >= 0; idx--)
                            {
                                IFileSystemObject_ item = ui_lsvFileList.SelectedItems[idx] as IFileSystemObject_;
                                IFileJob_ job = new FileJob_();
                                if (FileService_.IsDeletableObject(item))
                                {
                                    try
                                    {
                                        item.Delete(ref job);
                                        job.JobEnd += Delete_JobEnd;
                                        job.Begin();
                                    }
                                    catch (Exception ex)
                                    {
                                        WidgetEventAgent.MessageBoxPopup(this, ex.Message, MessageBoxOption.OK);
                                    }

                                    System.Diagnostics.Trace.WriteLine("*********" + item.Name);
                                }
                            }
                        }
                    }
                }
            }
            else if (e.Command == FSCommands.Rename)
            {
                // Rename does not change the name here. It puts the EditableTextBlock named
                // ui_EditableTxtBlock inside the selected item's container into edit mode.
                if (sender is TreeView)
                {
                    // Is file selected?
                    if (ui_trvFolderList.SelectedItem != null)
                    {
                        TreeViewItem selectItem = null;
                        // The tree container is found through the folder's TreePath, so the
                        // selection must be an IFolder_.
                        selectItem = ui_trvFolderList.GetSelectedItem(((IFolder_)ui_trvFolderList.SelectedItem).TreePath);

                        if (selectItem != null)
                        {
                            EditableTextBlock editorTBlk = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByName(selectItem, "ui_EditableTxtBlock") as EditableTextBlock;
                            if (editorTBlk != null)
                            {
                                editorTBlk.IsInEditMode = true;
                            }
                        }
                    }
                }
                else if (sender is ListView)
                {
                    IFileSystemObject_ fso = ui_lsvFileList.SelectedItem as IFileSystemObject_;
                    if (fso != null)
                    {
                        ListViewItem listItem = null;
                        // ContainerFromItem returns null when the item has no generated container,
                        // for example when it is virtualised out of view, and then nothing enters
                        // edit mode.
                        listItem = (ListViewItem)ui_lsvFileList.ItemContainerGenerator.ContainerFromItem(ui_lsvFileList.SelectedItem);

                        if (listItem != null)
                        {
                            EditableTextBlock editorTBlk = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByName(listItem, "ui_EditableTxtBlock") as EditableTextBlock;
                            if (editorTBlk != null)
                            {
                                editorTBlk.IsInEditMode = true;
                            }
                        }

                    }
                }
            }
            else if (e.Command == FSCommands.NewFolder)
            {
                if (ui_trvFolderList.SelectedItem != null)
                {
                    if (ui_trvFolderList.SelectedItem is IMyComputer_)  // mycomputor -> nonavailable to create new folder
                    {
                        return;
                    }

                    // The full path returned by CreateNewFolder is kept in _lastcreatedfolder.
                    if (ui_trvFolderList.SelectedItem is IFolder_)
                    {
                        IFolder_ folder = ui_trvFolderList.SelectedItem as IFolder_;
                        _lastcreatedfolder = CreateNewFolder(folder);
                    }
                }
            }

        }

        #endregion
        #region METHOD

        /// <summary>
        /// Finds a name not yet used in the folder by asking FileService_ about each candidate full
        /// path until one does not resolve. With isAddCopyText, the first candidate is base name +
        /// SBR_NewName suffix + extension; without it, only the base name, without extension, is
        /// tried first. After a clash the candidates are base + suffix + (n) + extension. Example:
        /// doc.txt with suffix S tries docS.txt, then docS(1).txt, then docS(2).txt.
        /// </summary>
        string GetNewName(string folder, string name, bool isAddCopyText)
        {
            int index = 1;
            string result = String.Empty;

            // Joining the folder first does not change the split, because both Path helpers look
            // only at the last path segment.
            string noExt = System.IO.Path.GetFileNameWithoutExtension(folder + "\\" + name);
            string ext = System.IO.Path.GetExtension(folder + "\\" + name);

            if (isAddCopyText == true)
                result = noExt + CalleVex.Common.Resources.Res.SBR_NewName + ext;
            else
                result = noExt;

            string fullPath = "";
            while (true)
            {
                fullPath = folder + "\\" + result;
                // The probe uses a null connection, the same value the transfer window's source is
                // given for My Computer.
                IFileSystemObject_ srcFSObject = FileService_.GetFileSystemObject(null, fullPath);

                if (srcFSObject == null)
                {
                    // none-same file or folder exist
                    break;

                }
                // index is post-incremented, so the numbered candidates start at (1) and rise by
                // one on each further clash.
                result = noExt + CalleVex.Common.Resources.Res.SBR_NewName + "(" + index++ + ")" + ext;
            }

            return result;
        }

        /// <summary>
        /// On an error, the job's error message is shown. On success, the first list entry whose
        /// Name equals the job's FileName is removed, so matching is by name only, and the status
        /// text is set with a count of 0.
        /// </summary>
        void Delete_JobEnd(object sender, JobEndEventArgs e)
        {
            if (e.JobInfo.Error != JobError.None)
            {
                WidgetEventAgent.MessageBoxPopup(this, e.JobInfo.ErrorMessage, "Error", MessageBoxOption.OK);
            }
            else
            {
                var items = ui_lsvFileList.ItemsSource as System.Collections.ObjectModel.ObservableCollection<IFileSystemObject_>;

                // The loop breaks right after Remove, because changing an ObservableCollection
                // during foreach makes its enumerator throw on the next step.
                foreach (IFileSystemObject_ item in items)
                {
                    if (item.Name == e.JobInfo.FileName)
                    {
                        items.Remove(item);
                        break;
                    }
                }

                ui_tbkSelectedItemsInfo.Text = String.Format(CalleVex.Common.Resources.Res.SBR_ItemsInfo, 0);
            }
        }

        /// <summary>
        /// Picks a free name from the new-folder resource through GetNewName without the copy
        /// suffix, asks the parent folder to create it with a new job, and returns parent path +
        /// backslash + name. Example: if the plain name is taken, the next try is name + suffix +
        /// (1).
        /// </summary>
        string CreateNewFolder(IFolder_ folder)
        {
            string name = CalleVex.Common.Resources.Res.SBR_NewFolder;
            string newName = name;

            newName = GetNewName(folder.FullPath, name, false);

            IFileJob_ job = new FileJob_();
            folder.CreateChildFolder(ref job, newName);
            return folder.FullPath + "\\" + newName;
        }

        #endregion

        #region CMDEnableHander

        /// <summary>
        /// In the tree, Rename is enabled when the selection may be deleted, and the other commands
        /// when it may be copied. In the list, Rename checks only the first selected item, while
        /// the other commands need at least one selected item and every selected item deletable.
        /// Any other sender leaves CanExecute at its default of false.
        /// </summary>
        private void CmdCopyCutDeleteRename_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            if (sender is TreeView)
            {
                if (e.Command == FSCommands.Rename)
                {
                    e.CanExecute = FileService_.IsDeletableObject((IFileSystemObject_)ui_trvFolderList.SelectedItem);
                }
                else  if ((ui_trvFolderList.SelectedItem != null) && (FileService_.IsCanCopyObject((IFileSystemObject_)ui_trvFolderList.SelectedItem)))
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else if (sender is ListView)
            {
                if (e.Command == FSCommands.Rename)
                {
                    e.CanExecute = ui_lsvFileList.SelectedItems.Count >= 1 ? FileService_.IsDeletableObject((IFileSystemObject_)ui_lsvFileList.SelectedItems[0]) :
                    false;
                }
                else if (ui_lsvFileList.SelectedItems.Count > 0)
                {
                    // A single undeletable item disables the command for the whole selection.
                    // Example: with three items selected, if the second fails the check, the loop
                    // stops there and the command stays disabled.
                    for (int i = 0; i < ui_lsvFileList.SelectedItems.Count; i++)
                    {
                        if (FileService_.IsDeletableObject((IFileSystemObject_)ui_lsvFileList.SelectedItems[i]) == false)
                        {
                            e.CanExecute = false;
                            return;
                        }
                    }
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
        }

        /// <summary>
        /// Select All is disabled once every item is selected, which includes an empty list, where
        /// both counts are 0.
        /// </summary>
        private void CmdSelectAll_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            if (ui_lsvFileList.SelectedItems.Count == ui_lsvFileList.Items.Count)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }
        /// <summary>
        /// Unselect All is enabled only when every item is selected, so it does nothing for a
        /// partial selection. An empty list counts as fully selected, so the command is enabled
        /// there.
        /// </summary>
        private void CmdUnSelectAll_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            if (ui_lsvFileList.SelectedItems.Count == ui_lsvFileList.Items.Count)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }


        #endregion

    }
}
