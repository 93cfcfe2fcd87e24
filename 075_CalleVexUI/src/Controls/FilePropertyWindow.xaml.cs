/*
 * Fills a properties panel for a local or device drive, folder or file: its name, location, size,
 * timestamps and the read-only and hidden flags. For local files and folders, the size is summed
 * on a background thread that posts progress to the UI dispatcher. For device folders, the size is
 * summed through chained listing jobs, and each job adds its files when it ends. Both paths
 * accumulate into the shared _totalSize field. SubFrameInstance must be assigned before the
 * control loads, because the Loaded handler subscribes to its Closed event to abort the size
 * thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Services.FileServiceImpl;
using System.IO;
using System.Threading;

namespace CalleVex.UI.Controls
{
    public partial class FilePropertyWindow : UserControl
    {
        /// <summary>
        /// Running byte total shared by the recursive local walk and the device listing jobs. Each
        /// partial sum is shown as it grows.
        /// </summary>
        ulong _totalSize;

        public SubFrame SubFrameInstance;

        Thread _sizeThread;
        IFileSystemObject_ _file;

        /// <summary>
        /// Runs on the size thread. A folder adds all of its files first, then recurses into its
        /// subfolders. A file adds its length. Every call, including every single file, queues a
        /// dispatcher update, so the shown size climbs as the walk proceeds.
        /// </summary>
        public void GetFileSize(string filePath, bool isFolder)
        {
            if (isFolder)
            {
                try
                {
                    DirectoryInfo folder = new DirectoryInfo(filePath);

                    FileInfo[] files = folder.GetFiles();

                    foreach (FileInfo file in files)
                    {
                        GetFileSize(file.FullName, false);
                    }

                    DirectoryInfo[] directories = folder.GetDirectories();
                    foreach (DirectoryInfo directory in directories)
                    {
                        GetFileSize(directory.FullName, true);
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                FileInfo file = new FileInfo(filePath);
                _totalSize += (ulong)file.Length;
            }

            // The text box belongs to the UI thread, so the update is marshalled through the
            // dispatcher instead of being set from this thread.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                ui_txtSize.Text = GetCommaString(_totalSize);
            }));

        }

        public FilePropertyWindow(IFileSystemObject_ file)
        {
            InitializeComponent();
            _file = file;
            if (file is IDrive_)
            {
                FileNameLabel.Text = Res.SBR_DriveName;

                if (file is LocalDrive_)
                {
                    // Used space is total minus free. For example, 500,000,000,000 -
                    // 120,000,000,000 shows "380,000,000,000 Bytes".
                    DriveInfo drive = new DriveInfo(file.FullPath);
                    if (drive.IsReady)
                        ui_txtSize.Text = GetCommaString((ulong)(drive.TotalSize - drive.TotalFreeSpace));
                    else
                    {
                        ui_txtSize.Text = "0";
                        ui_txtFileName.Text = file.Name;
                        // This early return skips location, timestamps, attribute flags and the
                        // Loaded subscription, so a drive that is not ready never hooks Closed.
                        return;
                    }
                }
                else
                {
                    // Device drive totals come from the file service. Each is divided by 1048576
                    // to get MB before subtracting, and the result is shown as "N MB" rather than
                    // comma-grouped bytes.
                    ui_txtSize.Text = ((FileService_.GetDriveTotalSpace((file as DeviceDrive_).Connection, (uint)(file as DeviceDrive_).Connection.HarewareIndex) / (1048576)) - (FileService_.GetDriveFreeSpace((file as DeviceDrive_).Connection, (uint)(file as DeviceDrive_).Connection.HarewareIndex) / (1048576))).ToString() + " MB";
                }
            }
            else
            {
                if (file is IFolder_)
                {
                    FileNameLabel.Text = Res.SBR_FolderrName;
                }

                if (file is LocalFile_ || file is LocalFolder_)
                {
                    _sizeThread = new Thread(GetSizeThread);
                    _sizeThread.Start(file);
                }
                else if (file is DeviceFile_)
                {
                    ui_txtSize.Text = GetCommaString(file.FileInfo.Size);
                }
                else if (file is DeviceFolder_)
                {
                    // Reset first, because the listing jobs only ever add to the total.
                    _totalSize = 0;
                    GetFolderSize(file as DeviceFolder_);
                }
            }



            ui_txtFileName.Text = file.Name;
            ui_txtLocation.Text = file.ParentPath;

            if (file is LocalFile_ || file is LocalFolder_ || file is LocalDrive_)
            {
                FileInfo localFileInfo = new FileInfo(file.FullPath);

                ui_txtCreationTime.Text = localFileInfo.CreationTime.ToString();
                ui_txtModifiedTime.Text = localFileInfo.LastWriteTime.ToString();
                ui_txtAccessTime.Text = localFileInfo.LastAccessTime.ToString();

                ui_chkReadOnly.IsChecked = file.FileInfo.IsReadOnly;
                ui_chkHidden.IsChecked = file.FileInfo.IsHidden;
            }
            else if (file is DeviceFile_ || file is DeviceFolder_ || file is DeviceDrive_)
            {
                // Years of 1970 or earlier count as no timestamp, and only the caption is hidden
                // then. The same rule applies to the two checks below.
                if (file.TimeCreation.Year > 1970)
                {
                    ui_txtCreationTime.Text = file.TimeCreation.ToString();
                }
                else
                {
                    ui_titleCreationTime.Visibility = Visibility.Hidden;
                }

                if (file.TimeLastWrite.Year > 1970)
                {
                    ui_txtModifiedTime.Text = file.TimeLastWrite.ToString();
                }
                else
                {
                    ui_titleModifiedTime.Visibility = Visibility.Hidden;
                }

                if (file.TimeLastAccess.Year > 1970)
                {
                    ui_txtAccessTime.Text = file.TimeLastAccess.ToString();
                }
                else
                {
                    ui_titleAccessTime.Visibility = Visibility.Hidden;
                }

                // The attribute handlers call File.SetAttributes on a local path, so the
                // checkboxes are disabled for device objects.
                ui_attrPanel.IsEnabled = false;
            }
            this.Loaded += new RoutedEventHandler(FilePropertyWindow_Loaded);

        }

        /// <summary>
        /// Starts an asynchronous child listing. The folder is stored as ParameterList[0] so the
        /// end handler can recover which folder this job listed. The handler and parameter are
        /// attached before Begin.
        /// </summary>
        private void GetFolderSize(DeviceFolder_ folder)
        {
            IFileJob_ job = new FileJob_();
            folder.ListChild(ref job);
            job.JobEnd += new EventHandler<CalleVex.Common.Interfaces.FileService.JobEndEventArgs>(ListChild_JobEnd);
            (job as FileJob_).ParameterList.Add(folder);
            job.Begin();
        }

        private void ListChild_JobEnd(object sender, CalleVex.Common.Interfaces.FileService.JobEndEventArgs e)
        {
            // The folder is read back from the job's first parameter, because the event args do
            // not carry it.
            IFolder_ folder = (sender as FileJob_).ParameterList[0] as IFolder_;
            foreach (IFileSystemObject_ file in folder.ChildList)
            {
                if (file is IFolder_)
                {
                    // Each subfolder starts its own job, so the total grows across many job ends.
                    // The text shows a partial sum until the last one finishes.
                    GetFolderSize(file as DeviceFolder_);
                }
                else
                {
                    _totalSize += file.FileInfo.Size;
                }
            }
            ui_txtSize.Text = GetCommaString(_totalSize);
        }

        private void FilePropertyWindow_Loaded(object sender, RoutedEventArgs e)
        {


            SubFrameInstance.Closed += new SubFrameCloseEventHandler(SubFrameInstance_Closed);
        }

        void SubFrameInstance_Closed(object obj, SubFrameCloseEventArgs args)
        {
            if (_sizeThread != null)
            {
                // Stops the local size walk when the frame closes. The field is null for drives
                // and device objects.
                _sizeThread.Abort();
            }
        }

        /// <summary>
        /// Thread entry point. The object comes in through Thread.Start as an untyped argument, and
        /// the folder check picks recursive or single-file sizing.
        /// </summary>
        private void GetSizeThread(object obj)
        {
            IFileSystemObject_ fileObj = obj as IFileSystemObject_;
            if (fileObj is IFolder_)
            {
                GetFileSize(fileObj.FullPath, true);
            }
            else
            {
                GetFileSize(fileObj.FullPath, false);
            }
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            SubFrameInstance.Close();
        }

        /// <summary>
        /// Groups digits in threes from the right. For 1234567, it builds ",567", then ",234,567",
        /// and the remaining 1 gives "1,234,567 Bytes". D3 keeps inner zeros, so 1005 becomes
        /// "1,005 Bytes", and 0 becomes "0 Bytes".
        /// </summary>
        private string GetCommaString(ulong size = 0)
        {
            string result = "";
            ulong ns = size;

            while ((ns / 1000) > 0)
            {
                result = "," + (ns % 1000).ToString("D3") + result;
                ns /= 1000;
            }

            result = (ns % 1000).ToString() + result + " Bytes";
            return result;
        }

        private void ui_chkReadOnly_Checked(object sender, RoutedEventArgs e)
        {
            // The in-memory flag and the attribute on disk are both updated. The disk write reads
            // the current attributes and ORs in ReadOnly, so other bits such as Hidden are kept.
            _file.FileInfo.IsReadOnly = true;
            FileInfo fi = new FileInfo(_file.FullPath);
            File.SetAttributes(_file.FullPath, fi.Attributes | FileAttributes.ReadOnly);
        }

        private void ui_chkReadOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            _file.FileInfo.IsReadOnly = false;
            FileInfo fi = new FileInfo(_file.FullPath);
            // AND with the complement clears only ReadOnly and leaves the remaining attribute bits
            // as they were.
            File.SetAttributes(_file.FullPath, fi.Attributes & ~FileAttributes.ReadOnly);
        }

        private void ui_chkHidden_Checked(object sender, RoutedEventArgs e)
        {
            _file.FileInfo.IsHidden = true;
            FileInfo fi = new FileInfo(_file.FullPath);
            // Same pattern as ReadOnly: the flag is set on the model, then Hidden is ORed into the
            // existing attributes.
            File.SetAttributes(_file.FullPath, fi.Attributes | FileAttributes.Hidden);
        }

        private void ui_chkHidden_Unchecked(object sender, RoutedEventArgs e)
        {
            _file.FileInfo.IsHidden = false;
            FileInfo fi = new FileInfo(_file.FullPath);
            // Clears only the Hidden bit and keeps the rest.
            File.SetAttributes(_file.FullPath, fi.Attributes & ~FileAttributes.Hidden);
        }
    }
}
