using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Xceed.Wpf.DataGrid;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using DataRow = System.Data.DataRow;

namespace CalleVex.Widget.MusicPlayer
{
    /// <summary>
    /// The play list jobs that the window's other pieces call: the grid over the play list table,
    /// adding files (from the PC through the add dialog, from a device after copying them to the
    /// download folder), removing a track whose file is gone, and the scrolling title.
    /// </summary>
    public partial class MusicPlayerMainWindow
    {
        /// <summary>
        /// Shows the play list table in the grid, makes its rows draggable and puts the columns back
        /// where the window left them when it closed.
        /// </summary>
        private bool InitializeDataGrid()
        {
            if (this._tableList == null)
            {
                return false;
            }

            this.ui_dtgList.ItemsSource = new DataGridCollectionView(this._tableList);
            // Rows dragged out of the list carry the format the main stage's drop targets take.
            this.ui_dtgList.SetValue(CalleVex.UI.Common.DragDropManager.DragSourceProperty, new CalleVex.Widget.DragSourceAdvisor { SupportedFormat = "MusicPlayer" });

            foreach (Column column in this.ui_dtgList.Columns)
            {
                int position;
                double width;
                if (int.TryParse(RegistryManager.GetDataEx(this._registryKey, "ColumnOrder" + column.FieldName, column.VisiblePosition).ToString(), out position))
                {
                    column.VisiblePosition = position;
                }
                if (double.TryParse(RegistryManager.GetDataEx(this._registryKey, "ColumnWidth" + column.FieldName, column.Width).ToString(), out width))
                {
                    column.Width = width;
                }
            }
            return true;
        }

        /// <summary>
        /// A title wider than its box scrolls to and fro; SetTitleText sets how far.
        /// </summary>
        private void InitializeTitleAnimation()
        {
            this._titleStoryBoard.RepeatBehavior = RepeatBehavior.Forever;
            this._titleStoryBoard.AutoReverse = true;

            this.ui_txtTitle.TextEffects = new TextEffectCollection();
            TextEffect effect = new TextEffect();
            effect.PositionCount = int.MaxValue;
            effect.Transform = new TranslateTransform();
            this.ui_txtTitle.TextEffects.Add(effect);

            Storyboard.SetTargetName(this._titleAnimation, "ui_txtTitle");
            Storyboard.SetTargetProperty(this._titleAnimation, new PropertyPath("TextEffects[0].Transform.X"));
            this._titleAnimation.Duration = new Duration(TimeSpan.FromSeconds(5));
            this._titleAnimation.From = 0;
            this._titleStoryBoard.Children.Add(this._titleAnimation);
        }

        /// <summary>
        /// The width of the block's whole text on one line.
        /// </summary>
        private double GetTextBlockLenght(TextBlock tbl)
        {
            Typeface typeface = new Typeface(tbl.FontFamily, tbl.FontStyle, tbl.FontWeight, tbl.FontStretch);
            return new FormattedText(tbl.Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, tbl.FontSize, tbl.Foreground).Width;
        }

        /// <summary>
        /// Reloads the play list of the album shown from the database and rebuilds the play order.
        /// </summary>
        private void RefreshList()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                this._tableList = this._dbManager.GetPlayListItemsTable(this._playInfo.nAlbumID, DBManager._tableEnum.TableMusic, "MusicList");
                this.MakePlayOrderList();
            }));
        }

        /// <summary>
        /// Adds files of the PC to the album shown.
        /// </summary>
        private void AddFilesFromPC(string[] filePaths)
        {
            if (filePaths == null || filePaths.Length == 0)
            {
                return;
            }
            this.AddFilesToAlbumThread(filePaths, this._playInfo.nAlbumID, null);
        }

        /// <summary>
        /// Adds the files to the album through the add dialog, which reads each file and calls
        /// AddMediaFileToAlbum for it; when the dialog closes the play list is saved, reloaded and
        /// completed is called.
        /// </summary>
        private void AddFilesToAlbumThread(string[] filePaths, long albumID, Action completed)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                AddFileWindow addFileWindow = new AddFileWindow(filePaths, false, EMediaType.MUSIC_FILE, (int)albumID);
                addFileWindow.AddMediaFileToAlbumMethod = this.AddMediaFileToAlbum;
                MessageBoxFrame addFileFrame = new MessageBoxFrame(addFileWindow, Res.CMN_Add_File);
                addFileWindow.SubFrameInstance = addFileFrame;
                addFileFrame.Closed += (sender, e) =>
                {
                    this._dbManager.UpdateTable(DBManager._tableEnum.TablePlayListItems);
                    this.RefreshList();
                    if (completed != null)
                    {
                        completed();
                    }
                };
                WidgetEventAgent.PopupSubFrame(this, addFileFrame, true);
            }));
        }

        /// <summary>
        /// Makes sure the file has a music record and puts it on the album's play list and in the
        /// grid. True when it was new on the play list; the caller saves the play list table.
        /// </summary>
        private bool AddMediaFileToAlbum(string filePath, bool isManaged, EMediaType contentsType, int albumID)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }

            long nid = this._dbManager.GetNID(filePath, DBManager._tableEnum.TableMusic);
            if (nid < 0)
            {
                MusicInfo info = new MusicInfo(filePath);
                if (this._mediaFileManager.GetMusicInfo(ref info) == false || this._dbManager.AddMusic(info, isManaged) == false)
                {
                    return false;
                }
                this._dbManager.UpdateTable(DBManager._tableEnum.TableMusic);
                nid = this._dbManager.GetNID(filePath, DBManager._tableEnum.TableMusic);
                if (nid < 0)
                {
                    return false;
                }
            }

            bool isNew = false;
            this._dbManager.AddPlayListItem(albumID, nid, false, ref isNew);
            if (isNew && albumID == this._playInfo.nAlbumID)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => this.AddDataTableItemByNID(nid)));
            }
            return isNew;
        }

        /// <summary>
        /// Removes a track whose file is gone from the database (its record and play list
        /// entries) and from the grid.
        /// </summary>
        private void DeleteItemFromMusicTable(long nID)
        {
            this._dbManager.DeleteMusic(nID);

            foreach (DataRow row in this._tableList.Select("ItemID=" + nID))
            {
                row.Delete();
            }
            this._tableList.AcceptChanges();
        }

        /// <summary>
        /// Copies the dragged device files to the download folder; each one is added to the play
        /// list when its copy ends (FileTransfer_JobEnd).
        /// </summary>
        private void AddFilesFromDevice(IList draggedItems, DeviceFile_ deviceFile)
        {
            string folderPath = RegistryManager.GetDownloadFolderPath().TrimEnd('\\');
            this.CheckDirectory(folderPath);
            IFolder_ target = FileService_.CreateLocalFolderNode(Path.GetDirectoryName(folderPath), Path.GetFileName(folderPath));

            foreach (object dragged in draggedItems)
            {
                DeviceFile_ file = dragged as DeviceFile_;
                if (file == null)
                {
                    continue;
                }

                UploadItem item = new UploadItem();
                item.FullPath = Path.Combine(folderPath, file.Name);
                item.albumID = this._playInfo.nAlbumID;
                item.FileJob.JobEnd += this.FileTransfer_JobEnd;
                this._uploadItems.Add(item);

                IFileJob_ job = item.FileJob;
                file.CopyTo(target, ref job);
                job.Begin();
            }
        }
    }
}
