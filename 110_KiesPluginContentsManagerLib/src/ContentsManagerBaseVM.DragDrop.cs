/*
 * Implements the list-side behaviour of the contents manager view model: filtering the items table
 * from the search text, summarising count, size and play length for the status text, renaming
 * files on disk, and acting as drop target and drag source for files and playlists. Incoming drags
 * go through DragOver, which may hand podcast or phonebook data to other plugins by message,
 * refuse smart-playlist or non-scannable drops, and otherwise defer to the host's drag-drop
 * helper. Drop then either adds the files as media items or appends them to the selected user
 * playlist. Outgoing drags first refresh link-error flags for the rows, then give the host helper
 * converters for paths and thumbnails plus a callback that tags the DataObject with this view
 * model. BAT helpers build ActionResponse objects stamped with the plugin's BatActionID and send
 * them to the host.
 */
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Database;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Collections.Generic;

namespace Kies.Plugin.ContentsManagerLib
{
    public abstract partial class ContentsManagerBaseVM : ViewModelBase, IDropTarget, IDragSource, IListBoxController, IDragInfoObject, IShowLoadingAnimation, IViewProperties, IViewInWindowsExplorer
    {
        /// <summary>
        /// Read-only alias that returns the same command instance as ViewPropertiesCommand.
        /// </summary>
        public ICommand GetViewPropertiesCommand
        {
            get { return ViewPropertiesCommand; }
        }

        /// <summary>
        /// Read-only alias that returns the same command instance as ViewInWindowsExplorerCommand.
        /// </summary>
        public ICommand GetViewInWindowsExplorerCommand
        {
            get { return ViewInWindowsExplorerCommand; }
        }

        /// <summary>
        /// Rebuilds the RowFilter of the items table's default view from SearchText, with columns
        /// chosen by MyContentsType; an empty or whitespace-only search restores DefaultRowFilter.
        /// Contents types other than Video, Photo, Music and Playlist leave the filter as it is.
        /// </summary>
        public virtual void OnSearchTextChanged()
        {
            if (MyContentsType == EContentsType.Video || MyContentsType == EContentsType.Photo)
            {
                try
                {
                    // Trim makes a search of only spaces count as empty, so it clears the search
                    // instead of matching on spaces.
                    if (string.IsNullOrEmpty(SearchText.Trim()))
                    {
                        ItemsTable.DefaultView.RowFilter = DefaultRowFilter;
                    }
                    else
                    {
                        String searchStatement = String.Empty;

                        // The AND joiner is added only when a default filter exists, so a search
                        // with no default filter is a single bracketed clause.
                        if (!string.IsNullOrEmpty(DefaultRowFilter))
                            searchStatement += " AND ";

                        // Example: DefaultRowFilter "A=1" and search " cat " give "A=1 AND
                        // (FileName LIKE '%cat%' OR Tag LIKE '%cat%')".
                        searchStatement += String.Format("({0} LIKE '%{2}%' OR {1} LIKE '%{2}%')", "FileName", "Tag", SearchText.Trim());

                        ItemsTable.DefaultView.RowFilter = DefaultRowFilter + searchStatement;
                    }
                }
                catch (Exception ex) // possible case: user entered incorrect '[' character
                {
                    // An exception from building or applying the filter is logged and not
                    // rethrown, so a bad keystroke does not break the search box.
                    KiesLogger.Log(ex.Message + ex.InnerException);
                }
            }
            else if (MyContentsType == EContentsType.Music)
            {
                // Returns without filtering when no table or view has been loaded yet.
                if (ItemsTable == null || ItemsTable.DefaultView == null)
                    return;

                if (string.IsNullOrEmpty(SearchText.Trim()))
                {
                    ItemsTable.DefaultView.RowFilter = DefaultRowFilter;
                    return;
                }

                // The flag is raised only for a non-empty search while the all-items list is
                // selected; clearing the search returns above without touching it.
                if (IsAllItemsListSelected)
                {
                    PluginSearchTextChanged = true;
                }

                String searchStatement = String.Empty;

                if (!string.IsNullOrEmpty(DefaultRowFilter))
                    searchStatement += " AND ";

                // The trimmed text goes through the core DB manager's
                // MakeArgumentForLikeStatement, and that one result fills all four LIKE patterns
                // (Title, Album, Artist, Genre) through the shared {0} slot.
                searchStatement += String.Format("(Title LIKE '%{0}%' OR Album LIKE '%{0}%' OR Artist LIKE '%{0}%' OR Genre LIKE '%{0}%')", Plugin.PluginHost.CoreDBManager.MakeArgumentForLikeStatement(SearchText.Trim()));

                ItemsTable.DefaultView.RowFilter = DefaultRowFilter + searchStatement;
            }
            else if (MyContentsType == EContentsType.Playlist)
            {
                try
                {
                    if (string.IsNullOrEmpty(SearchText.Trim()))
                    {
                        ItemsTable.DefaultView.RowFilter = DefaultRowFilter;
                    }
                    else
                    {
                        String searchStatement = String.Empty;

                        if (!string.IsNullOrEmpty(DefaultRowFilter))
                            searchStatement += " AND ";

                        // Playlists match on Title only, for example "(Title LIKE '%rock%')".
                        searchStatement += String.Format("({0} LIKE '%{1}%')", "Title", SearchText.Trim());

                        ItemsTable.DefaultView.RowFilter = DefaultRowFilter + searchStatement;
                    }
                }
                catch (Exception ex) // possible case: user entered incorrect '[' character
                {
                    // As in the video and photo branch, a filter exception is logged and not
                    // rethrown.
                    KiesLogger.Log(ex.Message + ex.InnerException);
                }
            }
        }

        /// <summary>
        /// True when the given database returns a playlist row for the name; the database is a
        /// parameter, so it need not be MyContentsDB.
        /// </summary>
        public bool UserListExist( IMediaDB mediaDB, string listName )
        {
            if (mediaDB.GetPlaylistDataRow(listName) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a user playlist of the current contents type in MyContentsDB. With uiFeedback it
        /// also switches the plugin tree to this plugin, selects the new playlist and puts its tree
        /// item into edit mode; these UI steps run whatever AddPlaylist returned, and the result
        /// reports only AddPlaylist.
        /// </summary>
        public bool AddUserList(bool uiFeedback, string playlistName)
        {
            bool bResult = false;
            PlaylistProperty playlistProperty = new PlaylistProperty(playlistName ,MyContentsType, EPlaylistType.User);
            bResult = MyContentsDB.AddPlaylist(playlistProperty);
            if (uiFeedback)
            {
                Plugin.PluginHost.PluginTree.GotoPlugin(Plugin);
                Plugin.PluginHost.PluginTree.SelectPlaylist(Plugin, playlistProperty.Title);

                // The tree may have no view model for the title; edit mode is then skipped.
                var vm = Plugin.PluginHost.PluginTree.GetPluginPlaylistVM(Plugin, playlistProperty.Title);

                if (vm != null)
                {
                    vm.IsInEditMode = true;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Builds the status summary text. A null or empty selection totals every row visible
        /// through the default view, so the current search filter applies; otherwise the current
        /// selection is totalled. Returns an empty string when no table is loaded or when count,
        /// size and play length all come out zero.
        /// </summary>
        protected string GetRefreshedContentInfo(IList selectedItems)
        {
            if (ItemsTable == null)
                return String.Empty;
            
            int count = 0;
            int playLength = 0;
            long size = 0;
            
            if (selectedItems != null)
            {
                if (selectedItems.Count <= 0)
                {
                    // The count is taken from the view as a whole, so rows skipped by the RowState
                    // check below are still counted though they add no size or length.
                    count = ItemsTable.DefaultView.Count;

                    foreach (DataRowView row in ItemsTable.DefaultView)
                    {
                        try
                        {
                            // Only Unchanged or Modified rows are read; Added, Deleted and
                            // Detached rows add nothing to the sums.
                            if (row.Row.RowState == DataRowState.Unchanged || row.Row.RowState == DataRowState.Modified) //Data Error Exception
                            {
                                // Photo and Ebook rows have no play length, so only their FileSize
                                // is added.
                                if (MyContentsType != EContentsType.Photo && MyContentsType != EContentsType.Ebook)
                                {
                                    playLength += int.Parse(row.Row["PlayLength"].ToString());
                                }

                                size += long.Parse(row.Row["FileSize"].ToString());
                            }
                        }
                        catch (Exception e)
                        {
                            // A value that does not parse, such as DBNull which prints as an empty
                            // string, throws here; it is caught for that row only, so later rows
                            // are still summed.
                            Console.WriteLine(e.ToString());
                        }
                    }
                }
                else
                {
                    count = selectedItems.Count;

                    foreach (DataRowView row in SelectedItems)
                    {
                        try
                        {
                            if (row.Row.RowState == DataRowState.Unchanged || row.Row.RowState == DataRowState.Modified) //Data Error Exception
                            {
                                // In the selection branch Playlist rows also skip PlayLength and
                                // add only FileSize.
                                if (MyContentsType != EContentsType.Photo && MyContentsType != EContentsType.Ebook && MyContentsType != EContentsType.Playlist)
                                {
                                    playLength += int.Parse(row["PlayLength"].ToString());
                                }

                                size += long.Parse(row["FileSize"].ToString());
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.ToString());
                        }
                    }
                }
            }
            else
            {
                count = ItemsTable.DefaultView.Count;

                foreach (DataRowView row in ItemsTable.DefaultView)
                {
                    try
                    {
                        if (row.Row.RowState == DataRowState.Unchanged || row.Row.RowState == DataRowState.Modified) //Data Error Exception
                        {
                            if (MyContentsType != EContentsType.Photo && MyContentsType != EContentsType.Ebook)
                            {
                                playLength += int.Parse(row.Row["PlayLength"].ToString());
                            }

                            size += long.Parse(row.Row["FileSize"].ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                    }
                }
            }

            // Example: an empty view gives count 0, size 0 and length 0, so no text is shown.
            if (count == 0 && size == 0 && playLength == 0)
            {
                return String.Empty;
            }

            return MakeContentInfoText(count, size, playLength);
        }

        /// <summary>
        /// Formats the totals into the localized template for the contents type, with length and
        /// size strings from the host's metadata manager. The count uses group separators, for
        /// example 12345 becomes "12,345" under an English culture. Types without a case here,
        /// Playlist among them, return an empty string.
        /// </summary>
        protected string MakeContentInfoText(int count, long size, int playLength)
        {
            IMetadataManager metadataManager = this.Plugin.PluginHost.MetadataManager;

            var info = String.Empty;
            var countStr = string.Format("{0:N0}", count);

            switch (this.MyContentsType)
            {
                case EContentsType.Music:
                    info = string.Format(Res.MNU_MusicContentsInfo, countStr,
                        metadataManager.GetPlayLengthString(playLength),
                        metadataManager.GetFileSizeString(size));
                    break;

                case EContentsType.Video:
                    info = string.Format(Res.MNU_VideoContentsInfo, countStr,
                        metadataManager.GetPlayLengthString(playLength),
                        metadataManager.GetFileSizeString(size));
                    break;

                case EContentsType.Photo:
                    info = string.Format(Res.MNU_PhotoContentsInfo, countStr,
                        metadataManager.GetFileSizeString(size));
                    break;

                case EContentsType.Ebook:
                    // Ebook text is the count message followed by ", " and the size string, with
                    // no play length.
                    info = string.Format(Res.MSG_Ebook_CountEbook, countStr)
                        + string.Format(", {0}", metadataManager.GetFileSizeString(size));
                    break;
            }

            return info;
        }

        /// <summary>
        /// Raises the scroll event for the first selected item only; nothing happens when the
        /// selection is null or empty.
        /// </summary>
        protected void ScrollIntoView()
        {
            if (null != SelectedItems && SelectedItems.Count > 0)
            {
                _scrollToView(this, SelectedItems[0]);
            }
        }

        /// <summary>
        /// Renames a file in place, keeping its folder and extension, then updates the matching
        /// data row. Example: "C:\m\song.mp3" with "new" gives "C:\m\new.mp3". A name holding any
        /// character from GetInvalidFileNameChars shows a message and returns false before touching
        /// the disk.
        /// </summary>
        public bool ReplaceFileName(string filePath, string changeFileName, out string changedFilePath)
        {
            changedFilePath = String.Empty;

            try
            {
                char[] invalidChars = Path.GetInvalidFileNameChars();

                foreach (char c in invalidChars)
                {
                    if (changeFileName.Contains(c))
                    {
                        KiesMessageBox.Show(Res.MSG_InvalidFileNameChars, Res.MNU_ModifyName, MessageBoxButton.OK);
                        return false;
                    }
                }

                try
                {
                    // GetExtension includes the leading dot, so the new name takes no dot of its
                    // own.
                    changedFilePath = Path.Combine(Path.GetDirectoryName(filePath), changeFileName + Path.GetExtension(filePath));
                    File.Move(filePath, changedFilePath );

                    // The row is looked up by its old FilePath value, so this runs only after the
                    // move has succeeded.
                    this.SetDataRowValue(filePath, "FilePath", changedFilePath);
                }
                catch (ArgumentException ae)
                {
                    // Argument errors from building the path or moving the file are shown with the
                    // Confirm title; every other failure, such as an IO error, uses the Error
                    // title.
                    KiesMessageBox.Show(ae.Message, Res.MNU_Confirm, MessageBoxButton.OK);
                    return false;
                }
                catch (Exception e)
                {
                    KiesMessageBox.Show(e.Message, Res.MNU_Error, MessageBoxButton.OK);
                    return false;
                }
            }
            catch (ArgumentException ae)
            {
                KiesMessageBox.Show(ae.Message, Res.MNU_Confirm, MessageBoxButton.OK);
            }

            return true;
        }

        /// <summary>
        /// Decides whether a drag over the list may drop. Podcast and phonebook drags are forwarded
        /// by plugin message and left to the receiving plugin. A smart playlist accepts only drags
        /// carrying an IDragInfoObject. File lists from sources not reported as PC are checked for
        /// scannable content, and whatever passes is handed to the host helper for the final
        /// effect.
        /// </summary>
        public virtual void DragOver(DropInfo dropInfo)
        {
            DragFromType? fromType = Plugin.PluginHost.DragDropHelper.GetDropSourceType(dropInfo);
            if(dropInfo.Data == null)
                return;

            System.Windows.DataObject dataObject = dropInfo.Data as System.Windows.DataObject;
            if (dataObject == null)
                return;

            // Marked as dragging before any rejection below, so a refused drop still shows as an
            // ongoing drag.
            dropInfo.IsDragging = true;
    
            IDragInfoObject dragObj = dataObject.GetData(typeof(IDragInfoObject)) as IDragInfoObject;
            if (dragObj != null)
            {
                // Podcast data is forwarded only when the drag object's type lives in the podcast
                // namespace; otherwise it falls through to the general checks.
                if (dataObject.GetData(PodcastDataObject.DataObjectKey) is PodcastDataObject)
                {   // Podcast from Podcast Plugin
                    if (dragObj.GetType().Namespace == "Kies.Plugin.Podcast.Common")
                    {
                        Plugin.PluginHost.SendPluginMessage(PluginCategoryEnum.PluginToPlugin, "Kies.Plugin.PodcastPodcast", dropInfo);
                        return;
                    }
                }
                else if (dragObj.GetType().Namespace == "Kies.Plugin.Phonebook")   // Phonebook
                {
                    Plugin.PluginHost.SendPluginMessage(PluginCategoryEnum.PluginToPlugin, "Kies.Plugin.Phonebook.PhonebookPlugin", dropInfo);
                    return;
                }
            }

            // True when the data has no IDragInfoObject entry, which SetDropSource adds, so
            // external drops such as plain file lists count as invalid here.
            bool bInvalidDropData = !dataObject.GetDataPresent(typeof(IDragInfoObject));

            if (IsSmartPlaylistSelected && (null == dataObject || bInvalidDropData))
            {
                dropInfo.Effects = DragDropEffects.None;
                return;
            }

            // Runs when the helper reports no source type or one other than PC.
            if (!fromType.HasValue || fromType != DragFromType.PC)
            {
                if(null != dataObject && dataObject.ContainsFileDropList())
                {
                    StringCollection fileList = dataObject.GetFileDropList();

                    var requireScan = false;
                    var isOnlyEbook = true;

                    foreach (string path in fileList)
                    {
                        // Normal is the fallback when GetAttributes fails, so an unreadable path
                        // is never treated as a directory.
                        FileAttributes attr = FileAttributes.Normal;

                        try
                        {
                            attr = File.GetAttributes(path);
                        }
                        catch (Exception e)
                        {
                            KiesLogger.Log(string.Format("error: {0}_{1}", e.ToString(),path.ToString()));
                        }

                        var fileFormatInfo = Plugin.PluginHost.FileFormatManager.GetFileFormatInfo(path);

                        // A path needs a scan when its format info asks for a PC scan or when it
                        // is a directory; one such path is enough for the whole list.
                        if ((null != fileFormatInfo && fileFormatInfo.PerformPCScan) || ((attr & FileAttributes.Directory) > 0))
                        {
                            requireScan = true;
                        }

                        var mediaType = Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(path);
                        // A single path without the MT_EBOOK bit makes the list not ebook-only.
                        if ((mediaType & EMediaType.MT_EBOOK) <= 0)
                        {
                            isOnlyEbook = false;
                        }
                    }
                    
                    // Refused when nothing needs a scan, or when all paths are ebooks while the
                    // ebook plugin is hidden. An empty list never sets requireScan, so it is
                    // refused too.
                    if (!requireScan || (isOnlyEbook && !IsEbookPluginVisible))
                    {
                        dropInfo.Effects = DragDropEffects.None;
                        return;
                    }
                }
            }
            
            // The helper sets the final drop effects from the file formats and this view model's
            // contents type.
            Plugin.PluginHost.DragDropHelper.OnFileDragOver(dropInfo, Plugin.PluginHost.FileFormatManager, this.MyContentsType);
        }

        /// <summary>
        /// With a playlist selected, the drop goes to the playlist overload, which accepts only
        /// user playlists. Otherwise the helper passes the dropped paths to the callback, which
        /// expands folders and handles text files before adding media items.
        /// </summary>
        public virtual void Drop(DropInfo dropInfo)
        {
            if (SelectedPlaylist != null)
            {
                Drop(dropInfo, SelectedPlaylist);
            }
            else
            {
                IDragDropHelper helper = Plugin.PluginHost.DragDropHelper;
                helper.OnFileDrop(dropInfo, col =>
                    {
                        var files = col.ToArray();
                        DragFromType? fromType = Plugin.PluginHost.DragDropHelper.GetDropSourceType(dropInfo);

                        // Folders are expanded and text files offered for conversion before the
                        // source check, so the conversion prompt can appear even when the drop is
                        // then discarded.
                        files = RemoveTxtFile(files);
                        
                        // Drops reported as coming from PC are not added as media items here.
                        if (fromType.HasValue && fromType == DragFromType.PC)
                        {
                            return;
                        }

                        AddMediaItems(files, false);
                    });
            }
        }


        /// <summary>
        /// Recursively lists every file under rootDirectory: the root's own files first, then each
        /// subfolder's files in the order GetDirectories returns them. Folders themselves are never
        /// in the result, and errors from Directory calls, such as denied access, reach the caller.
        /// Example: a.mp3 plus sub\b.mp3 gives [root\a.mp3, root\sub\b.mp3].
        /// </summary>
        private List<String> GetDirectorySubFile(String rootDirectory) 
        {
            List<string> files = new List<string>();
            List<string> dirs = new List<string>();
            

            files = Directory.GetFiles(rootDirectory).ToList<string>();
            dirs = Directory.GetDirectories(rootDirectory).ToList<string>();

            if (dirs.Count == 0)
            {
                return files;
            }
            

            foreach (string dir in dirs)
            {
                List<string> subFiles;
                subFiles = GetDirectorySubFile(dir);
                foreach (string subFile in subFiles)
                {
                    files.Add(subFile);
                }
            }

            return files;
            
        }

        /// <summary>
        /// Replaces each folder in the list with all files beneath it, appended at the end, then
        /// pulls out items whose media type is MT_EBOOK_TEXT and asks the user whether to convert
        /// them. On yes, each converted path from the EPub converter is appended; on no, the text
        /// files are left out. Folder expansion sits outside the try, so its errors reach the
        /// caller.
        /// </summary>
        private string[] RemoveTxtFile(string[] files)
        {
            List<String> fileList = files.ToList();
            List<String> dirs = fileList.FindAll(x => Directory.Exists(x));
            
            foreach (String dir in dirs)
            {
                fileList.Remove(dir);
                foreach (String subFile in GetDirectorySubFile(dir))
                {
                    fileList.Add(subFile);
                }
            }

            List<String> txtFiles = fileList.FindAll(x => 
                Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(x) == EMediaType.MT_EBOOK_TEXT);
            try
            {
                if (0 < txtFiles.Count)
                {
                    // Removed before the dialog opens, so a declined or failed conversion still
                    // leaves them out of the result.
                    txtFiles.ForEach(x => fileList.Remove(x));//delete txt from list
                    var dialog = new ConvertFileDialog();
                    dialog.DataContext = new ConvertFileDialogVM(Res.MSG_Ebook_ConvertPopup, true);

                    if (KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, dialog, Res.MNU_Notice))
                    {
                        txtFiles.ForEach(x => fileList.Add(Plugin.PluginHost.EPubConverter.Convert(x)));
                    }
                }

            }
            catch(Exception ex)
            {
                // Dialog or conversion errors are logged, and the list is returned as it stands at
                // that moment, which may hold only part of the converted files.
                KiesLogger.Log(ex.ToString());
            }
            return fileList.ToArray(); //now list of file without txt.
        }


        /// <summary>
        /// Only user playlists take drops, and then the list-level checks apply; any other playlist
        /// type sets the effect to None.
        /// </summary>
        public void DragOver(DropInfo dropInfo, Kies.Interface.Framework.IPluginPlaylist playlist)
        {
            bool isUserPlaylist = playlist.PlaylistType == EPlaylistType.User;

            if (isUserPlaylist)
            {
                this.DragOver(dropInfo);
            }
            else
            {
                if (null != dropInfo)
                {
                    dropInfo.Effects = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// For a user playlist, dropped paths are added to it. When the drag source stored in the
        /// DataObject equals this view model, each path is written straight into MyContentsDB by
        /// playlist name; otherwise AddToPlaylist handles the files. Other playlist types refuse
        /// the drop.
        /// </summary>
        public void Drop(DropInfo dropInfo, Kies.Interface.Framework.IPluginPlaylist playlist)
        {
            bool isUserPlaylist = playlist.PlaylistType == EPlaylistType.User;

            if (isUserPlaylist)
            {
                IDragDropHelper helper = Plugin.PluginHost.DragDropHelper;
                helper.OnFileDrop(dropInfo, col =>
                {
                    string[] files = col.ToArray();
                    if (files != null)
                    {
                        DataObject dataObject = dropInfo.Data as DataObject;
                        if (dataObject != null)
                        {
                            ContentsManagerBaseVM contentsManager = dataObject.GetData(typeof(IDragInfoObject)) as ContentsManagerBaseVM;
                            if (contentsManager != null && contentsManager.Equals(this))
                            {
                                foreach (string filePath in files)
                                {
                                    this.MyContentsDB.AddToPlaylist(playlist.Name, filePath);
                                }
                                contentsManager = null;

                                return;
                            }
                            contentsManager = null;
                        }
                        AddToPlaylist(playlist, files);
                    }
                });
            }
            else
            {
                if (null != dropInfo)
                {
                    dropInfo.Effects = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Does nothing without a BAT action ID. With a log path the message is written as one line
        /// to that file, which is created when missing; without a path it goes to the shared
        /// logger. File errors are logged, not thrown.
        /// </summary>
        public virtual void WriteBATLogMessage(string batActionID, string logMsg, string logFilePath)
        {
            if (String.IsNullOrEmpty(batActionID)) return;

            if (!String.IsNullOrEmpty(logFilePath))
            {
                try
                {
                    if (File.Exists(logFilePath))
                    {
                        StreamWriter sw = File.AppendText(logFilePath);
                        sw.WriteLine(logMsg);
                        sw.Close();
                    }
                    else
                    {
                        StreamWriter sw = File.CreateText(logFilePath);
                        sw.WriteLine(logMsg);
                        sw.Close();
                    }
                }
                catch (Exception e)
                {
                    KiesLogger.Log(e.ToString());
                }
            }
            else
            {
                KiesLogger.Log(logMsg);
            }
        }

        /// <summary>
        /// Read by GetThumbnail to choose a placeholder image or no thumbnail; until it is set it
        /// holds the enum's default value.
        /// </summary>
        protected ManagerType Type
        {
            get;
            set;
        }
        
        /// <summary>
        /// These events forward subscriptions to the backing delegates, which ScrollIntoView and
        /// the select helpers invoke directly.
        /// </summary>
        public event ScrollToViewEventHandler ScrollToView
        {
            add { _scrollToView += value; }
            remove { _scrollToView -= value; }
        }

        public event SelectAllEventHandler SelectAll
        {
            add { _selectAll += value; }
            remove { _selectAll -= value; }
        }

        public event UnSelectAllEventHandler UnSelectAll
        {
            add { _unSelectAll += value; }
            remove { _unSelectAll -= value; }
        }
        
        /// <summary>
        /// Unwraps the view row and uses the DataRow overload.
        /// </summary>
        protected virtual byte[] GetThumbnail(DataRowView row)
        {
            return this.GetThumbnail(row.Row);
        }

        /// <summary>
        /// Returns drag-image bytes for a row. Photo or Video rows with no Image bytes use the file
        /// at ThumbnailPath re-encoded as BMP, or a bundled placeholder when that file is missing.
        /// When the row has Image bytes, Photo and Video get the placeholder and Music gets null.
        /// Deleted and Detached rows return null before any column is read, since reading a deleted
        /// row's values throws.
        /// </summary>
        protected virtual byte[] GetThumbnail(DataRow row)
        {
            if (null != row)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                {
                    return null;
                }
                var thumbnail = row["Image"] as byte[];
                var imageUriPath = string.Empty;

                if (null == thumbnail && (Type == ManagerType.Photo || Type == ManagerType.Video))
                {
                    string imagePath = row["ThumbnailPath"] as string;

                    if (!string.IsNullOrEmpty(imagePath) && File.Exists(imagePath))
                    {
                        try
                        {
                            MemoryStream thumbStream = new MemoryStream();
                            // Decoding and BMP re-encoding failures are swallowed, leaving
                            // thumbnail null for this row.
                            new BmpBitmapEncoder() { Frames = { BitmapFrame.Create(new Uri(imagePath)) } }.Save(thumbStream);
                            thumbStream.Flush();
                            thumbnail = (thumbStream.ToArray().Clone() as byte[]);
                            thumbStream.Close();
                        }
                        catch { };
                    }
                    else 
                    {
                        // Only Photo or Video reach this branch, so one of the two placeholder
                        // paths is always chosen here.
                        if (Type == ManagerType.Photo)
                            imageUriPath = "pack://application:,,,/Kies.Theme;component/Images/Basic/drag_image_photo.png";
                        else if (Type == ManagerType.Video)
                            imageUriPath = "pack://application:,,,/Kies.Theme;component/Images/Basic/drag_image_video.png";
                        else if (Type == ManagerType.Music)
                            return null;

                        MemoryStream resStream = new MemoryStream();
                        new BmpBitmapEncoder() { Frames = { BitmapFrame.Create(new Uri(imageUriPath)) } }.Save(resStream);
                        resStream.Flush();
                        thumbnail = (resStream.ToArray().Clone() as byte[]);
                        resStream.Close();
                    }
                }
                else
                {
                    // Stored Image bytes are replaced by the placeholder for Photo and Video.
                    if (Type == ManagerType.Photo)
                        imageUriPath = "pack://application:,,,/Kies.Theme;component/Images/Basic/drag_image_photo.png";
                    else if (Type == ManagerType.Video)
                        imageUriPath = "pack://application:,,,/Kies.Theme;component/Images/Basic/drag_image_video.png";
                    else if (Type == ManagerType.Music)
                        return null;

                    MemoryStream resStream = new MemoryStream();
                    new BmpBitmapEncoder() { Frames = { BitmapFrame.Create(new Uri(imageUriPath)) } }.Save(resStream);
                    resStream.Flush();
                    thumbnail = resStream.ToArray();
                    resStream.Close();
                }

                return thumbnail;
            }
            return null;

        }
        
        /// <summary>
        /// Stores this view model under the IDragInfoObject type key; DragOver and the playlist
        /// Drop read that entry to recognise drags started inside the application.
        /// </summary>
        public void SetDropSource(DataObject dobj)
        {
            dobj.SetData(typeof(Kies.Interface.Util.IDragInfoObject), this);
        }

        /// <summary>
        /// Adds the playlist's property object and its title under the "Title" key, on top of the
        /// view model entry.
        /// </summary>
        public void SetDropSource(DataObject dobj, PlaylistProperty property)
        {
            SetDropSource(dobj);
            dobj.SetData(typeof(PlaylistProperty), property);
            dobj.SetData("Title", property.Title);
        }

        /// <summary>
        /// Explicit interface member: every drag started from this view model reports
        /// DragFromType.PC.
        /// </summary>
        DragFromType IDragInfoObject.DragFrom
        {
            get { return DragFromType.PC; }
        }

        public EContentsType DragContentsType
        {
            get { return MyContentsType; }
        }

        // shall be override for playlist part
        public virtual void StartDrag(DragInfo dragInfo)
        {
            checkUnlinkedPlaylist(dragInfo, SelectedItems, (DataRowView obj) =>
                   {
                       DataRowView row = obj;
                       return GetFilePath(row);
                   });

            Plugin.PluginHost.DragDropHelper.OnStarFileDrag(dragInfo, SelectedItems, (DataRowView obj) =>
            {
                DataRowView row = obj;
                return GetFilePath(row);
            }, GetThumbnail, SetDropSource);
        }

        /// <summary>
        /// Checks each item's path on disk and records in MyContentsDB whether the file is missing
        /// (true) or present (false); items whose path is null or empty are skipped. Every item is
        /// cast to T, so the collection must hold only that type.
        /// </summary>
        public virtual void checkUnlinkedPlaylist<T>(DragInfo dragInfo, ICollection selectedItems, Converter<T,String> pathConverter)
        {
            foreach (T item in selectedItems)
            {

                String filePath = pathConverter(item);
                if (String.IsNullOrEmpty(filePath)) continue;

                if (!File.Exists(filePath))
                {
                    MyContentsDB.UpdateLinkError(filePath, true);
                }
                else 
                {
                    MyContentsDB.UpdateLinkError(filePath, false);
                }
            }

        }


        /// <summary>
        /// Drags a whole user playlist, passing every row of ItemsTable rather than the selection.
        /// The DataObject also carries the view model, the playlist property, its title and the
        /// playlist object. A null or non-user playlist sets the effect to None.
        /// </summary>
        public virtual void StartDrag(DragInfo dragInfo, Kies.Interface.Framework.IPluginPlaylist playlist)
        {
            bool isUserPlaylist = playlist != null && playlist.PlaylistType == EPlaylistType.User;

            if (isUserPlaylist)
            {
                PlaylistProperty property = new PlaylistProperty(playlist.Name ,MyContentsType, playlist.PlaylistType);
                DataTable table = this.ItemsTable;
                Plugin.PluginHost.DragDropHelper.OnStarPlaylistDrag(dragInfo, property, table.Rows, (DataRow obj) =>
                {
                    DataRow row = obj;
                    return GetFilePath( row);
                }, GetThumbnail, delegate(DataObject dobj, PlaylistProperty pl)
                {
                    SetDropSource(dobj, pl);
                    dobj.SetData(typeof(Kies.Interface.Framework.IPluginPlaylist), playlist);
                });
            }
            else
            {
                dragInfo.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// PropertyChanged is raised on every set, even when the value is unchanged.
        /// </summary>
        public bool ShowLoadingAnimation
        {
            get { return _showLoadingAnimation; }
            set
            {
                _showLoadingAnimation = value;
                OnPropertyChanged("ShowLoadingAnimation");
            }
        }

        /// <summary>
        /// Handles a BAT request to create a user list without UI feedback. A null response ends
        /// the test with a TimeOut result, an empty name reports InvalidParameter, and otherwise
        /// the AddUserList result maps to Success or UnknownError.
        /// </summary>
        public void BAT_AddList(string listName, ActionResponse response)
        {
            if (response == null)
            {
                this.EndBatTest(null);
                return;
            }

            if (String.IsNullOrEmpty(listName))
            {
                response.Parameter.ErrorCode = BATErrorCode.InvalidParameter;
                this.EndBatTest(response);
                return;
            }


            bool result = this.AddUserList(false, listName);
            response.Parameter.ErrorCode = result ? BATErrorCode.Success : BATErrorCode.UnknownError;
            this.EndBatTest(response);
        }

        /// <summary>
        /// Builds a fresh response with the given code and always sends it, even when BatActionID
        /// is empty, unlike the ActionResponse overload.
        /// </summary>
        public virtual void EndBatTest(BATErrorCode errorCode)
        {
            ActionResponse response = new ActionResponse();
            response.ActionID = Plugin.BatActionID;
            response.Parameter.ErrorCode = errorCode;

            Plugin.PluginHost.SendBATResult(response);
        }

        /// <summary>
        /// Sends only when a BAT action is active. A null response becomes a new TimeOut response,
        /// and the response's ActionID is always overwritten with the current BatActionID.
        /// </summary>
        public virtual void EndBatTest(ActionResponse response)
        {
            if (!String.IsNullOrEmpty(this.Plugin.BatActionID))
            {
                ActionResponse newResponse = response;
                if (null == newResponse)
                {
                    newResponse = new ActionResponse();
                    newResponse.Parameter.ErrorCode = BATErrorCode.TimeOut;
                }
                newResponse.ActionID = this.Plugin.BatActionID;
                this.Plugin.PluginHost.SendBATResult(newResponse);
            }
        }
    }
}
