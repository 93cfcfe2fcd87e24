/*
 * Renames managed media files listed in a data view to a "Title-Artist" name on a background
 * thread, and shows the progress in a popup. On load, the popup sizes its progress bar to the
 * view's row count and starts one worker thread. The worker sends each progress and file-name
 * update to the UI dispatcher, moves the file, writes the new path back to the row and updates the
 * database table. The confirm button also works as cancel until the worker sets its label to the
 * confirm text. Closing goes through the sub frame stored in the attached MainSubFrameProperty.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Data;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Media;
using CalleVex.Common.Data;
using System.Threading;
using System.IO;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    public partial class RenameFileProgressPopup : UserControl
    {
        /// <summary>
        /// Created once in the Loaded handler and used by the confirm button to wait for or abort
        /// the worker.
        /// </summary>
        private Thread renameThread = null;

        public static MediaFileManager _fileManager = ContentsManagerData.FileInfoManager;

        public DataView ChangeDataView { get; set; }
        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// Set by the confirm button on the UI thread and checked by the worker for each managed
        /// row. Once it is true the loop breaks, and the completion message still reports the files
        /// renamed so far.
        /// </summary>
        public bool _isThreadCancel;

        public RenameFileProgressPopup()
        {
            this.InitializeComponent();

            this.Loaded += new RoutedEventHandler(RenameFileProgressPopup_Loaded);
        }

        private void RenameFileProgressPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing, together with the null check on renameThread, keeps a second load
            // from starting another worker.
            this.Loaded -= new RoutedEventHandler(RenameFileProgressPopup_Loaded);

            // With no view there is nothing to rename, so the popup closes at once.
            if (ChangeDataView == null)
            {
                this.Close();
                return;
            }

            this.ui_pgbStatus.Minimum = 0.0;
            this.ui_pgbStatus.Maximum = ChangeDataView.Count;

            if (renameThread == null)
            {
                renameThread = new Thread(RenameFilesFunc);
                renameThread.IsBackground = true;
                renameThread.Start();
            }
        }

        public void Close()
        {
            // The hosting sub frame comes from the attached property, and if none is set Close
            // does nothing.
            SubFrame _subframe = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

            if (_subframe != null)
            {
                // Invoking on the frame's dispatcher at ContextIdle lets Close be called from any
                // thread and run after pending UI work.
                _subframe.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new System.Action(delegate()
                {
                    _subframe.Close();
                }));
            }
        }

        private void RenameFilesFunc()
        {
            String filePath = "";
            String fileName = "";
            String extension = "";
            String directory = "";
            String newPath = "";
            String newFileName = "";
            int totalRenamedCount = 0;
            MusicInfo musicInfo = null;

            foreach (DataRowView drv in ChangeDataView)
            {
                try
                {
                    // Unmanaged rows are skipped before the cancel check and before the progress
                    // bar advances.
                    if (!(Boolean)drv["IsManaged"])
                    {
                        continue;
                    }

                    if (_isThreadCancel == true)
                    {
                        break;
                    }

                    filePath = drv["FilePath"].ToString();
                    fileName = System.IO.Path.GetFileName(filePath);
                    extension = System.IO.Path.GetExtension(filePath);
                    directory = System.IO.Path.GetDirectoryName(filePath);

                    ui_pgbStatus.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(delegate()
                    {
                        ui_pgbStatus.Value = ui_pgbStatus.Value + 1.0;
                    }));
                    ui_tbkFileName.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(delegate()
                    {
                        ui_tbkFileName.Text = fileName;
                    }));

                    musicInfo = new MusicInfo(filePath);
                    _fileManager.GetMusicInfo(ref musicInfo);

                    if (musicInfo == null)
                    {
                        continue;
                    }

                    // For example, title "Song" and artist "Band" with path C:\Music\track.mp3
                    // give C:\Music\Song-Band.mp3. An empty artist leaves just the title.
                    newFileName = musicInfo.Title;

                    if (musicInfo.Artist != null && musicInfo.Artist.Length > 0)
                    {
                        newFileName = newFileName + "-" + musicInfo.Artist;
                    }

                    // A missing or empty title with no artist gives an empty name, and the row is
                    // left unchanged.
                    if (newFileName == null || newFileName.Length <= 0)
                    {
                        continue;
                    }

                    if (newFileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                    {
                        continue;
                    }

                    newPath = String.Format("{0}\\{1}{2}", directory, newFileName, extension);
                    // An existing target file is never overwritten, and this also covers a file
                    // that already has its new name.
                    if (File.Exists(newPath) == true)
                    {
                        continue;
                    }

                    if (filePath == newPath)
                    {
                        continue;
                    }

                    File.Move(filePath, newPath);

                    // The row and the database change only after the moved file is found on disk.
                    if (File.Exists(newPath) == false)
                    {
                        continue;
                    }

                    drv["FilePath"] = newPath;
                    totalRenamedCount++;

                    // DB Update
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.MediaFile, drv.Row);
                }
                catch (Exception)
                { }
            }

            // The confirm label set here tells the click handler that the work has finished.
            ui_tbkFileName.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(delegate()
            {
                ui_tbkFileName.Text = String.Format(Res.CTM_FileRenameCompleted, totalRenamedCount);
                ui_btnConfirm.Content = Res.CMN_Confirm;
            }));
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Any label other than the confirm text means the worker may still be running. After
            // the flag is set, it gets 500 ms to stop before it is aborted.
            if (ui_btnConfirm.Content.ToString() != Res.CMN_Confirm)
            {
                _isThreadCancel = true;

                if (renameThread.Join(500) == false)
                {
                    renameThread.Abort();
                }
            }

            this.Close();
        }
    }
}
