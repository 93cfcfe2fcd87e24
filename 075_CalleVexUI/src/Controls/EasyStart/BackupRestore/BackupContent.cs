/*
 * Tracks one backup or restore category as a bindable item: its title, check and enabled flags,
 * progress, and a status text and color that follow its state. Photo, video and music categories
 * carry a list of files. The start methods pick a device drive and connection, then post
 * StartFileTrasnfer to the dispatcher. That method checks free space, picks a device folder for
 * each file from the device profile and its media type, creates one copy job per file, and begins
 * all jobs together. Each finished job is marshalled back to the UI dispatcher, matched to its
 * file by name, counted as success or failure and turned into progress; the last one sets the
 * final state and raises a widget event named after the category. Other categories read a maximum
 * item count from the device profile, and their final state can come from a backup/restore event
 * handler or from a one-second timer that reports success after its timeout.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Services.DeviceDataServiceImpl;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    /// <summary>
    /// Values bound to the view (IsChecked, IsEnabled, ProgressValue, Percent, State, TextContent,
    /// TextforColor) raise PropertyChanged through OnPropertyChanged. The file job-end handlers
    /// post their updates to the application dispatcher before touching these values.
    /// </summary>
    public class BackupContent : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Number of one-second timer ticks OnTimer allows. StopTimer runs on the tick where the
        /// count exceeds it, so with 10 that is the 11th tick, about 11 seconds after StartTimer.
        /// </summary>
        private const int PimsTimeOut = 10;

        #region Private Members

        private int currentIdx;
        private Thread fileThread;
        /// <summary>
        /// Items whose copy job was created in StartFileTrasnfer and whose end has not been handled
        /// yet. fileJob_JobEnd2 removes each one as it finishes, and GetBackupFile uses membership
        /// here to prefer a still-running item among files with the same name.
        /// </summary>
        private List<BackupFileItem> jobList = new List<BackupFileItem>();
        /// <summary>
        /// Signalled by fileJob_JobEnd after each job end it handles; a ManualResetEvent stays
        /// signalled until it is reset.
        /// </summary>
        private ManualResetEvent resetEvent = new ManualResetEvent(false);
        private BackupState state;
        /// <summary>
        /// Profile of the current connection, set by each start method on the file path.
        /// GetDefaultFolderInProfile and GetTargetFolderFrmDeviceProfile read it, so they need a
        /// start method to have run first.
        /// </summary>
        private DeviceProfileInfo deviceProfileInfo;
        private bool isChecked;
        private bool isEnabled = true;
        private bool isDataExist;
        private int progressValue;
        private string percent = "0%";
        /// <summary>
        /// Number of files in this run. It is set from FileItems.Count inside the posted dispatcher
        /// action, so it stays 0 between a start call and that action. It is the denominator for
        /// progress and the value compared with MaxItemCount.
        /// </summary>
        private int totalCount;
        /// <summary>
        /// Job ends counted so far; progress is currentCount * 100 / totalCount.
        /// </summary>
        private int currentCount;
        /// <summary>
        /// Success and failure tallies from job ends; failCount decides between Success and Failed
        /// when the last file ends.
        /// </summary>
        private int successCount;
        private int failCount;

        /// <summary>
        /// Public backing fields for TextContent and TextforColor. Assigning them directly raises
        /// no PropertyChanged, so bound views see changes only when they are set through the
        /// properties.
        /// </summary>
        public string _TextContent;
        public SolidColorBrush _TextforColor;
        private bool isCancel = false;
        private DispatcherTimer _timer;
        /// <summary>
        /// Ticks counted by OnTimer since StartTimer reset the count.
        /// </summary>
        private int timerValue;
        /// <summary>
        /// Set once StopTimer reports success; service_BackupRestoreEvent then ignores any later
        /// events.
        /// </summary>
        private bool isFinished;

        #endregion

        #region Public Properties

        /// <summary>
        /// File for photo, video and music categories and Pims for all others, fixed by the
        /// constructor; it selects the transfer path in Start and StartBackup.
        /// </summary>
        public BackupItemType Type { get; set; }

        public string Title { get; set; }

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public bool IsDataExist
        {
            get
            {
                return isDataExist;
            }
            set
            {
                isDataExist = value;
                OnPropertyChanged("IsDataExist");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public BackupRestoreContent ContentType { get; set; }

        /// <summary>
        /// Raw data for PIMS categories; file categories keep their list in FileItems and leave
        /// this null.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// The setter also raises Percent, since Percent is computed from this value and has no
        /// setter of its own.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
                OnPropertyChanged("Percent");
            }
        }

        public string Percent
        {
            get
            {
                // Formats the integer value, e.g. 66 gives "66%".
                return string.Format("{0:d}%", ProgressValue);
            }
        }

        /// <summary>
        /// Setting a state also sets TextContent to its localized label and TextforColor to a new
        /// brush built from a fixed hex color. Transfer is not in the switch and keeps the previous
        /// text and color, and Cancel changes only the text.
        /// </summary>
        public BackupState State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;

                // A new brush is made on each assignment, so the brush object a view is already
                // bound to is left as it was.
                SolidColorBrush brush = new SolidColorBrush();
                Color color;
                switch (this.state)
                {
                    case BackupState.Ready:
                        TextContent = Res.VCW_ConvertWaiting;
                        color = (Color)ColorConverter.ConvertFromString("#5d5d5d");
                        brush.Color = color;
                        TextforColor = brush;
                        break;
                    case BackupState.Failed:
                        TextContent = Res.MDG_FAIL;
                        color = (Color)ColorConverter.ConvertFromString("#e31018");
                        brush.Color = color;
                        TextforColor = brush;
                        break;
                    case BackupState.ItemOverFlow:
                        TextContent = Res.MDG_FAIL_ITEMNUM;
                        color = (Color)ColorConverter.ConvertFromString("#e31018");
                        brush.Color = color;
                        TextforColor = brush;
                        break;
                    case BackupState.DiscFull:
                        TextContent = Res.MDG_FFAIL_FILESIZE;
                        color = (Color)ColorConverter.ConvertFromString("#407089");
                        brush.Color = color;
                        TextforColor = brush;
                        break;
                    case BackupState.Success:
                        TextContent = Res.PCW_Success;
                        color = (Color)ColorConverter.ConvertFromString("#0000FF");
                        brush.Color = color;
                        TextforColor = brush;
                        break;
                    case BackupState.Cancel:
                        TextContent = Res.CMN_Cancel;
                        break;
                }

                OnPropertyChanged("State");
            }
        }

        /// <summary>
        /// The file list for File-type items. It is null when the constructor's data is not a
        /// List&lt;BackupFileItem&gt;, and PIMS items leave it null as well.
        /// </summary>
        public List<BackupFileItem> FileItems { get; set; }

        public string TextContent
        {
            get
            {
                return _TextContent;
            }
            set
            {
                _TextContent = value;
                OnPropertyChanged("TextContent");
            }
        }

        public SolidColorBrush TextforColor
        {
            get
            {
                return _TextforColor;
            }

            set
            {
                _TextforColor = value;
                OnPropertyChanged("TextforColor");
            }
        }

        /// <summary>
        /// Connection and drive used for copying. StartFileTrasnfer replaces CurrentDriveInfo and
        /// CurrentConnection when the current drive lacks room for a file.
        /// </summary>
        public IDeviceConnection CurrentConnection { get; set; }
        public DeviceInfo CurrentDeviceInfo { get; set; }
        public DriveInfo CurrentDriveInfo { get; set; }
        /// <summary>
        /// Parsed from the device profile by GetPimsMaxItemCount, and 0 when the profile value is
        /// not an integer. service_BackupRestoreEvent compares totalCount with it.
        /// </summary>
        public int MaxItemCount { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The category decides the kind. For photo, video and music, data is cast to
        /// List&lt;BackupFileItem&gt; with as, so any other object leaves FileItems null; every
        /// other category keeps data in Data. SetTitle also stores contenttype into ContentType,
        /// which the folder and media-type helpers read later.
        /// </summary>
        public BackupContent(object data, BackupRestoreContent contenttype, bool isDataExist)
        {
            if (contenttype == BackupRestoreContent.CATEGORY_PHOTO ||
                contenttype == BackupRestoreContent.CATEGORY_VIDEO ||
                contenttype == BackupRestoreContent.CATEGORY_MUSIC)
            {
                Type = BackupItemType.File;
                FileItems = data as List<BackupFileItem>;
            }
            else
            {
                Data = data;
                Type = BackupItemType.Pims;
            }

            IsDataExist = isDataExist;
            // Writes the field rather than the property, so checking by default raises no
            // IsChecked notification.
            if (isDataExist) isChecked = true;

            SetTitle(contenttype);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Resets the run's total and progress, sets State to Transfer, then takes one of two paths
        /// by Type. PIMS items read their item limit and call StartPimsTransfer right away. File
        /// items take an available drive from the device and use that drive's connection and
        /// profile. They then post the copying to this control's dispatcher at ContextIdle, so it
        /// runs after this method returns, once the dispatcher is idle.
        /// </summary>
        public void Start(DeviceInfo deviceInfo)
        {
            isCancel = false;
            totalCount = 0;
            this.ProgressValue = 0;

            this.CurrentDeviceInfo = deviceInfo;
            // Transfer is not handled in the State setter, so the status text and color stay as
            // they were.
            this.State = BackupState.Transfer;

            if (this.Type == BackupItemType.Pims)
            {
                this.CurrentConnection = deviceInfo.Connection;
                // Reads the item limit that service_BackupRestoreEvent later compares with
                // totalCount.
                GetPimsMaxItemCount();
                StartPimsTransfer();
            }
            else
            {
                // GetavailableDrive picks the starting drive. StartFileTrasnfer may move to
                // another drive with GetavailableDrive(CurrentDriveInfo) when this one lacks room.
                this.CurrentDriveInfo = deviceInfo.GetavailableDrive();
                this.CurrentConnection = CurrentDriveInfo.Connection;
                
                // The as cast leaves deviceProfileInfo null when the profile is of another type.
                deviceProfileInfo = CurrentConnection.GetDeviceProfileInfo() as CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo;

                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
                {
                    // Counted inside the posted action, just before StartFileTrasnfer, which
                    // relies on it as the progress denominator.
                    totalCount = this.FileItems.Count;
                    StartFileTrasnfer();
                }));
            }
        }

        /// <summary>
        /// Same steps as Start, except that the PIMS path only reads the item limit and starts no
        /// transfer; the file path is identical.
        /// </summary>
        public void StartBackup(DeviceInfo deviceInfo)
        {
            isCancel = false;
            totalCount = 0;
            this.ProgressValue = 0;

            this.CurrentDeviceInfo = deviceInfo;
            this.State = BackupState.Transfer;

            if (this.Type == BackupItemType.Pims)
            {
                this.CurrentConnection = deviceInfo.Connection;
                GetPimsMaxItemCount();
            }
            else
            {
                this.CurrentDriveInfo = deviceInfo.GetavailableDrive();
                this.CurrentConnection = CurrentDriveInfo.Connection;

                deviceProfileInfo = CurrentConnection.GetDeviceProfileInfo() as CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo;

                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
                {
                    totalCount = this.FileItems.Count;
                    StartFileTrasnfer();
                }));
            }
        }

        /// <summary>
        /// Always takes the file path, whatever Type is. It needs FileItems to be set, since the
        /// posted action reads FileItems.Count.
        /// </summary>
        public void StartObexRestore(DeviceInfo deviceInfo)
        {
            isCancel = false;
            totalCount = 0;
            this.ProgressValue = 0;

            this.CurrentDeviceInfo = deviceInfo;
            this.State = BackupState.Transfer;

            this.CurrentDriveInfo = deviceInfo.GetavailableDrive();
            this.CurrentConnection = CurrentDriveInfo.Connection;

            deviceProfileInfo = CurrentConnection.GetDeviceProfileInfo() as CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo;

            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
            {
                totalCount = this.FileItems.Count;
                StartFileTrasnfer();
            }));
        }

        public void Cancel()
        {
        }

        public void Dispose()
        {
        }
       

        #endregion

        #region Private Methods

        private void StartPimsTransfer()
        {
        }

        

        /// <summary>
        /// Runs on the dispatcher, posted by the start methods. For each item that has a job it
        /// checks free space, works out a device folder, creates the source node, hooks
        /// fileJob_JobEnd2 and hands the job to CopyTo. Only after every item is prepared does it
        /// begin the jobs, so all of them are in jobList before any end is handled.
        /// </summary>
        private void StartFileTrasnfer()
        {
            WriteLog("#VN DEBUG : in StartFileTrasnfer !!!");
            try
            {
                foreach (BackupFileItem item in FileItems)
                {
                    if (item.fileJob != null)
                    {
                        foreach (DriveInfo di in CurrentDeviceInfo.DriveList)
                        {
                            // A failed check with more than one drive asks for another drive; if
                            // that one has room the loop goes on, otherwise (or when there is no
                            // other drive) the whole transfer stops as DiscFull and then the posted
                            // callback sets the state from failCount.
                            if (!CheckDriveFreespace(CurrentDriveInfo, item.localPath))
                            {
                                if (CurrentDeviceInfo.DriveList.Count > 1)
                                {
                                    CurrentDriveInfo = CurrentDeviceInfo.GetavailableDrive(CurrentDriveInfo);
                                    if (CurrentDriveInfo != null)
                                        CurrentConnection = CurrentDriveInfo.Connection;

                                    if (CurrentDriveInfo != null && CheckDriveFreespace(CurrentDriveInfo, item.localPath))
                                        continue;
                                    else
                                    {
                                        State = BackupState.DiscFull;

                                        // The posted callback fills the bar, waits half a second
                                        // on the dispatcher thread, then picks the state: DiscFull
                                        // when no job has failed so far, and Failed otherwise.
                                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                                        {
                                            ProgressValue = 100;
                                            Thread.Sleep(500);
                                            if (failCount == 0)
                                                State = BackupState.DiscFull;
                                            else if (failCount == totalCount)
                                                State = BackupState.Failed;
                                            else
                                                State = BackupState.Failed;
                                            OnPropertyChanged("DisplayState");
                                            FinisiEvent();

                                        }));

                                        // Returning here skips the Begin loop below, so no job of
                                        // this run is started, including ones already prepared and
                                        // added to jobList.
                                        return;
                                    }
                                }
                                else
                                {
                                    // With a single drive there is nowhere else to go, so the run
                                    // ends as DiscFull whatever failCount is.
                                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                                    {
                                        ProgressValue = 100;
                                        Thread.Sleep(500);
                                        State = BackupState.DiscFull;
                                        OnPropertyChanged("DisplayState");
                                        FinisiEvent();
                                    }));
                                    
                                    return;
                                }
                            }
                        }

                        // With isUpload true the item is always valid and the DRM check is
                        // skipped, so only the detected media type is used here.
                        TransferInfoItem tii = GetItemSpecFromPath(item.localPath, true);

                        string targetfodler = GetUploadPath(GetMediaType());
                        string defaultFolder = null;
                        DeviceFolder_ targetFolder = null;
                        bool isMatchConn = false;

                        // && binds tighter than ||, so AMR, M4A, MID and ringtone files always
                        // enter this branch. MP3 files enter it only for a phone whose target
                        // market contains "korea".
                        if (tii.mediaType == EMediaType.MT_AUDIO_AMR ||
                            tii.mediaType == EMediaType.MT_AUDIO_M4A ||
                            tii.mediaType == EMediaType.MT_AUDIO_MID ||
                            tii.mediaType == EMediaType.MT_AUDIO_RINGTONE ||
                            tii.mediaType == EMediaType.MT_AUDIO_MP3 &&
                            CurrentConnection.TargetMarket != null && CurrentConnection.TargetMarket.ToLower().Contains("korea") &&
                            CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                        {
                            isMatchConn = false;
                            // The first DM-mode connection of the same device is preferred as the
                            // copy target; without one the current connection is used.
                            foreach (IDeviceConnection deviceConnection in CurrentConnection.Parent.DeviceConnectionList)
                            {
                                if (deviceConnection.ConnectionMode == ConnectionMode.DM)
                                {
                                    targetFolder = new DeviceFolder_(deviceConnection);
                                    isMatchConn = true;
                                    break;
                                }
                            }
                            if (!isMatchConn)
                                targetFolder = new DeviceFolder_(CurrentConnection);
                        }
                        else
                        {
                            targetFolder = new DeviceFolder_(CurrentConnection);
                        }

                        // For OBEX, the profile's music folder decides the form of the path.
                        if (CurrentConnection.ConnectionMode == ConnectionMode.OBEX)
                        {
                            string temp = GetDefaultFolderInProfile("music");
                            // When the music folder starts with "root", the folder for the file's
                            // own media type is looked up and its first four characters are cut
                            // off, e.g. "root\Sounds" gives "\Sounds". No media-type folder gives
                            // the root "\".
                            if (temp != null && temp.Length > 4 && temp.Substring(0, 4) == "root")
                            {
                                defaultFolder = GetDefaultFolderFromMediaType(tii.mediaType, deviceProfileInfo);
                                defaultFolder = defaultFolder == null ? "\\" : defaultFolder.Substring(4);

                                targetFolder.Name = defaultFolder;
                            }
                            else
                            {
                                // temp can be null here when the profile has no "music" entry, and
                                // then the root folder is used.
                                int idx = temp == null ? -1 : temp.IndexOf('\\');
                                // Otherwise the music folder is kept from its first backslash on,
                                // e.g. "Phone\Sounds" gives "\Sounds"; a folder with no backslash
                                // gives the root.
                                if (idx < 0)
                                    targetFolder.Name = "\\";
                                else
                                    targetFolder.Name = temp.Substring(idx);
                            }
                        }
                        else
                        {
                            // GetDefaultFolderInProfile has already dropped one leading backslash,
                            // so a profile entry "\Music" becomes "\Music" again here. A null
                            // folder gives just "\", since concatenating null adds nothing.
                            defaultFolder = GetDefaultFolderFromMediaType(tii.mediaType, deviceProfileInfo);
                            targetFolder.Name = @"\" + defaultFolder;
                        }

                        item.targetFolder = targetFolder;

                        // The local file node is built from the directory and file name of
                        // localPath.
                        item.sourceFile = FileService_.CreateLocalFileNode(Path.GetDirectoryName(item.localPath), Path.GetFileName(item.localPath));
                        item.fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_JobEnd2);

                        // CopyTo takes the job by ref, so afterwards item.fileJob refers to
                        // whatever job CopyTo leaves there.
                        item.sourceFile.CopyTo(item.targetFolder, ref item.fileJob);

                        jobList.Add(item);
                    }
                }

                // Jobs begin only after the loop, so every item is already in jobList before any
                // end event can be handled.
                foreach (BackupFileItem transItem in jobList)
                {
                    transItem.fileJob.Begin();
                }
            }
            catch (Exception ex)
            {
                // WriteError logs the exception and throws it again, so this catch records the
                // error without stopping it from propagating.
                WriteError(ex);
            }
        }

        /// <summary>
        /// Counting is posted to the application dispatcher, so job ends arriving from any thread
        /// are applied one at a time on the UI thread. With 3 files, the first two ends give
        /// progress 33 and 66; the third reaches the final branch, sets 100 and a Success or Failed
        /// state.
        /// </summary>
        private void fileJob_JobEnd2(object sender, JobEndEventArgs e)
        {
            Trace.WriteLine(string.Format("{0} - {1}", e.JobInfo.Error.ToString(), e.JobInfo.FileName));

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                try
                {
                    // Files are matched by name only, case-insensitively. Among files with the
                    // same name, one whose job is still running is preferred.
                    BackupFileItem item = GetBackupFile(e.JobInfo.FileName);

                    // Unknown names are ignored, and an item that already has a result is not
                    // counted twice.
                    if (item == null) return;
                    if (item.Result != TransferResult.None) return;

                    // Removing the item lets a later end for another file with the same name match
                    // that other item.
                    jobList.Remove(item);

                    // Any error text other than "fail", ignoring case, counts as success.
                    if (e.JobInfo.Error.ToString().ToLower().Equals("fail"))
                    {
                        item.Result = TransferResult.Failed;
                        failCount++;
                    }
                    else
                    {
                        item.Result = TransferResult.Success;
                        successCount++;
                    }

                    currentCount++;
                    // The percentage uses integer division, so it rounds down; it reaches 100 only
                    // on the last end.
                    if (currentCount < totalCount)
                    {
                        ProgressValue = currentCount * 100 / totalCount;
                        // Percent is a string, so the d format is ignored for it, and the line
                        // reads like "66%2/3 - FileName:a.jpg".
                        WriteLog(string.Format("{0:d}{1:d}/{2:d} - FileName:{3}", Percent, currentCount, totalCount, e.JobInfo.FileName));
                    }
                    else if (currentCount == totalCount)
                    {
                        ProgressValue = 100;
                        WriteLog(string.Format("{0:d}{1:d}/{2:d} - FileName:{3}", Percent, currentCount, totalCount, e.JobInfo.FileName));

                        // Blocks the dispatcher thread for one second between showing 100 and
                        // setting the final state.
                        Thread.Sleep(1000);
                        // A single failure gives Failed; only a run with no failures ends as
                        // Success.
                        if (failCount == 0)
                            State = BackupState.Success;
                        else if (failCount == totalCount)
                            State = BackupState.Failed;
                        else
                            State = BackupState.Failed;
                        // DisplayState and the finish event are posted as a separate action, so
                        // they run after this one completes, when the new State is already set.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                        {
                            OnPropertyChanged("DisplayState");
                            FinisiEvent();
                        }));
                    }
                }
                catch (Exception ex)
                {
                    WriteError(ex);
                }
            }));
        }

        

        /// <summary>
        /// Reads the item limit for calendar or phonebook from the profile field each of them uses.
        /// A value that does not parse gives 0, a missing field leaves MaxItemCount unchanged, and
        /// other categories do not touch it.
        /// </summary>
        private void GetPimsMaxItemCount()
        {
            DataFieldInfo dfi = null;
            int count = 0;

            ProfileAccessor pfAccessor = new ProfileAccessor(CurrentConnection);
            if (ContentType == BackupRestoreContent.CATEGORY_CALENDAR)
            {
                IDeviceProfile deviceProfile = pfAccessor.GetDeviceProfile("Calendar");
                dfi = deviceProfile.GetFieldInfo(0x90000);
                if (dfi != null)
                    MaxItemCount = int.TryParse(dfi.value, out count) ? count : 0;
            }
            else if (ContentType == BackupRestoreContent.CATEGORY_PHONEBOOK)
            {
                IDeviceProfile deviceProfile = pfAccessor.GetDeviceProfile("Phonebook");
                dfi = deviceProfile.GetFieldInfo(0x50009);
                if (dfi != null)
                    MaxItemCount = int.TryParse(dfi.value, out count) ? count : 0;
            }
        }

        /// <summary>
        /// Scans every backup/restore target entry and keeps the folder of the last one whose
        /// contents name matches this category, ignoring case. Returns an empty string when none
        /// matches or when the category is not music, video or photo.
        /// </summary>
        private string GetTargetFolderFrmDeviceProfile()
        {
            //dp 에서 folder path 정보 얻어옴

            string dpFolder = string.Empty;
            foreach (BnRTargetFolders trgtFolder in deviceProfileInfo._BackupRestoreTargetPath)
            {
                if (this.ContentType == BackupRestoreContent.CATEGORY_MUSIC
                    && trgtFolder.Contents.ToUpper().Equals("MUSIC"))
                {
                    dpFolder = trgtFolder.FolderName;
                }
                else if (this.ContentType == BackupRestoreContent.CATEGORY_VIDEO
                    && trgtFolder.Contents.ToUpper().Equals("VIDEO"))
                {
                    dpFolder = trgtFolder.FolderName;
                }
                else if (this.ContentType == BackupRestoreContent.CATEGORY_PHOTO
                    && trgtFolder.Contents.ToUpper().Equals("PHOTO"))
                {
                    dpFolder = trgtFolder.FolderName;
                }
            }
            return dpFolder;
        }

        /// <summary>
        /// Builds a device folder by dropping everything before the path's first backslash and the
        /// file name, then splitting the rest into parent and name. For example, "C:\a\b\song.mp3"
        /// gives "\a\b", so ParentPath is "\a" and Name is "b".
        /// </summary>
        private DeviceFolder_ GetTargetFolder(string path, string local)
        {
            DeviceFolder_ df = new DeviceFolder_(this.CurrentConnection);

            string targetPath = path;
            targetPath = Path.GetDirectoryName(targetPath.Substring(targetPath.IndexOf('\\')));

            df.ParentPath = Path.GetDirectoryName(targetPath);
            df.Name = Path.GetFileName(targetPath);

            return df;
        }

        /// <summary>
        /// Returns the folder of the first default-folder entry whose contents equal target
        /// exactly, case included, with one leading backslash removed, e.g. "\Music" gives "Music".
        /// An empty folder name is returned as is, and null means no entry matched.
        /// </summary>
        private string GetDefaultFolderInProfile(string target)
        {
            //dp 에서 folder path 정보 얻어옴
            foreach (DefalutFolders defaultFolder in deviceProfileInfo._DefaultFolder)
            {
                if (defaultFolder.Contents == target)
                {
                    string path = defaultFolder.FolderName;
                    if (path != "")
                    {
                        if (path.Substring(0, 1) == @"\")
                        {
                            path = path.Substring(1);
                        }
                    }
                    return path;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the category to its broad media type; PIMS categories give MT_UNKNOWN.
        /// </summary>
        private EMediaType GetMediaType()
        {
            EMediaType mediaType = EMediaType.MT_UNKNOWN;
            if (this.ContentType == BackupRestoreContent.CATEGORY_MUSIC)
            {
                mediaType = EMediaType.MT_AUDIO;
            }
            else if (this.ContentType == BackupRestoreContent.CATEGORY_VIDEO)
            {
                mediaType = EMediaType.MT_VIDEO;
            }
            else if (this.ContentType == BackupRestoreContent.CATEGORY_PHOTO)
            {
                mediaType = EMediaType.MT_PHOTO;
            }
            return mediaType;
        }

        /// <summary>
        /// Looks up the profile folder for the category. Non-file categories give an empty string,
        /// and a missing profile entry gives null.
        /// </summary>
        private string GetTargetDefaultFolder()
        {
            string targetfodler = string.Empty;
            //default 폴더 얻어옴
            if (this.ContentType == BackupRestoreContent.CATEGORY_MUSIC)
            {
                targetfodler = GetDefaultFolderInProfile("music");
            }
            else if (this.ContentType == BackupRestoreContent.CATEGORY_VIDEO)
            {
                targetfodler = GetDefaultFolderInProfile("video");
            }
            else if (this.ContentType == BackupRestoreContent.CATEGORY_PHOTO)
            {
                targetfodler = GetDefaultFolderInProfile("photo");
            }
            return targetfodler;
        }

        /// <summary>
        /// Notifies the backup/restore widget through WidgetEventAgent, with an event name that
        /// getEventName chooses from ContentType. It is called once a run has settled its final
        /// state.
        /// </summary>
        private void FinisiEvent()
        {
            WidgetEventArgs eventArgs = new WidgetEventArgs();
            eventArgs.Destination = WidgetEventDestination.Widget_BackupRestore;
            eventArgs.EventName = getEventName();

            WidgetEventAgent.CallEvent(this, eventArgs);
        }

        /// <summary>
        /// Besides choosing the localized title, this stores the category in ContentType; a
        /// category outside the listed ones leaves Title null.
        /// </summary>
        private void SetTitle(BackupRestoreContent contenttype)
        {
            this.ContentType = contenttype;
            switch (contenttype)
            {
                case BackupRestoreContent.CATEGORY_PHONEBOOK:
                    Title = Res.MDG_TRANSFERING_PHONEBOOK;
                    break;
                case BackupRestoreContent.CATEGORY_CALENDAR:
                    Title = Res.MDG_TRANSFERING_CALENDAR;
                    break;
                case BackupRestoreContent.CATEGORY_MEMO:
                    Title = Res.MDG_TRANSFERING_MEMO;
                    break;
                case BackupRestoreContent.CATEGORY_SMS:
                    Title = Res.MDG_TRANSFERING_SMS;
                    break;
                case BackupRestoreContent.CATEGORY_MMS:
                    Title = Res.MDG_TRANSFERING_MMS;
                    break;
                case BackupRestoreContent.CATEGORY_PHOTO:
                    Title = Res.MDG_TRANSFERING_PHOTO;
                    break;
                case BackupRestoreContent.CATEGORY_VIDEO:
                    Title = Res.MDG_TRANSFERING_VIDEO;
                    break;
                case BackupRestoreContent.CATEGORY_MUSIC:
                    Title = Res.MDG_TRANSFERING_MUSIC;
                    break;
            }
        }

        /// <summary>
        /// Refreshes the drive's free space, then allows the copy only if the free bytes strictly
        /// exceed the file size, so a file that would exactly fill the drive is refused.
        /// FileInfo.Length throws for a file that does not exist.
        /// </summary>
        private bool CheckDriveFreespace(DriveInfo di, string filePath)
        {
            bool isPossible = false;
            di.Refresh();
            FileInfo fi = new FileInfo(filePath);
            if ((long)di.FreeByteSize > fi.Length)
                isPossible = true;
            return isPossible;
        }

        /// <summary>
        /// Defaults to PhonebookSent for any category not listed.
        /// </summary>
        private WidgetEventName getEventName()
        {
            WidgetEventName name = WidgetEventName.PhonebookSent;
            switch (ContentType)
            {
                case BackupRestoreContent.CATEGORY_PHONEBOOK:
                    name = WidgetEventName.PhonebookSent;
                    break;
                case BackupRestoreContent.CATEGORY_CALENDAR:
                    name = WidgetEventName.CalendarSent;
                    break;
                case BackupRestoreContent.CATEGORY_MEMO:
                    name = WidgetEventName.MemoSent;
                    break;
                case BackupRestoreContent.CATEGORY_SMS:
                    name = WidgetEventName.SMSSent;
                    break;
                case BackupRestoreContent.CATEGORY_MMS:
                    name = WidgetEventName.MMSSent;
                    break;
                case BackupRestoreContent.CATEGORY_VIDEO:
                    name = WidgetEventName.VideoSent;
                    break;
                case BackupRestoreContent.CATEGORY_PHOTO:
                    name = WidgetEventName.PhotoSent;
                    break;
                case BackupRestoreContent.CATEGORY_MUSIC:
                    name = WidgetEventName.MusicSent;
                    break;
            }

            return name;
        }

        /// <summary>
        /// When the type cannot be detected, a second lookup for unsupported types is made and
        /// logged. For uploads the item is always valid and never marked as a subscription.
        /// Otherwise GetSupportContents decides validity and fills fileSize, and MP3 files are
        /// checked with the DRM manager for a subscription.
        /// </summary>
        private TransferInfoItem GetItemSpecFromPath(string filePath, bool isUpload)
        {
            TransferInfoItem item = new TransferInfoItem();
            FileFormat fileFormat = new FileFormat();

            item.fullPath = filePath;
            item.filename = Path.GetFileName(filePath);
            item.parentPath = Path.GetDirectoryName(filePath);
            item.mediaType = fileFormat.RetrieveFileMediaType(filePath);

            if (item.mediaType == EMediaType.MT_UNKNOWN)
            {
                item.mediaType = fileFormat.RetrieveNotSupportMediaType(filePath);
                WriteLog("FilePath : " + filePath + " - MediaType : " + item.mediaType);
            }

            item.isValidity = true;
            if (!isUpload)
                item.isValidity = GetSupportContents(filePath, item.mediaType, ref item.fileSize);

            item.isSubscription = false;
            if (!isUpload && item.mediaType == EMediaType.MT_AUDIO_MP3)
            {
                DRMManager drm = new DRMManager();
                long StartTime = 0;
                long EndTime = 0;
                if (drm.IsSubScription(filePath, ref StartTime, ref EndTime))
                {
                    item.isSubscription = true;
                }
            }
            item.thumbnail = null;

            return item;
        }

        /// <summary>
        /// Decides whether the connected device can take a file. It first opens the file to read
        /// its size and returns false if that fails. It then applies device rules in order: no
        /// default folders means anything is accepted, certain ringtone extensions on Korean-market
        /// phones are accepted, and finally the media type's flags pick the profile lists the
        /// extension is checked against.
        /// </summary>
        private bool GetSupportContents(string filePath, EMediaType mediaType, ref long fileSize)
        {
            FileStream fs = null;
            try
            {
                // A failure to open is only written to the console; the null stream below turns it
                // into false.
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            }
            catch (Exception e)
            {
                Console.WriteLine(String.Format("Invalid Error - {0}", e.Message));
            }
  

            if (fs == null)
            {
                return false;
            }
            else
            {
                fileSize = fs.Length;
                fs.Close();
            }

            string fileExt = Path.GetExtension(filePath).ToUpper();
            string modelDCA = null;

            // FenriLiaOBEX 인지 체크
            foreach (IDeviceConnection dc in CurrentConnection.Parent.DeviceConnectionList)
            {
                // The first AT or DM connection of the device supplies the model's DCA program id,
                // used below for the ringtone exceptions.
                if (dc.ConnectionMode == ConnectionMode.AT ||
                    dc.ConnectionMode == ConnectionMode.DM)
                {
                    modelDCA = dc.GetModelDBProperty("DCAProgID");
                    break;
                }
            }

            // Reads the profile from the connection into a local that hides the field of the same
            // name.
            DeviceProfileInfo deviceProfileInfo = CurrentConnection.GetDeviceProfileInfo() as CalleVex.Common.Interfaces.DeviceManagement.DeviceProfileInfo;
            // A profile without default folders places no limits.
            if (deviceProfileInfo._DefaultFolder.Count == 0)
                return true;

            // The extension is upper-cased and then lowered again before the substring tests, e.g.
            // ".MMF" becomes ".mmf", which contains "mmf". These files are accepted unless the
            // model id contains MITSOBEX, in which case the general rules below apply.
            if ((fileExt.ToLower().Contains("ma5") || fileExt.ToLower().Contains("ma3") || fileExt.ToLower().Contains("ma2")
                || fileExt.ToLower().Contains("mmf")) &&
                CurrentConnection.TargetMarket != null && CurrentConnection.TargetMarket.ToLower().Contains("korea") &&
                CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
            {
                if (modelDCA == null || modelDCA.ToUpper().Contains("MITSOBEX") == false)
                    return true;
            }

            // The branches test flags in order, so a type carrying the audio flag is judged only
            // as audio.
            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                if (deviceProfileInfo._supportMediaType.isDisableMusic == true)
                    return false;

                // Phones with no music formats listed still go on to the checks below.
                if (deviceProfileInfo._supportMediaType._MusicInfo.Count == 0 && CurrentConnection.TypeOfDevice != ConnectedDeviceType.PHONE)
                    return false;

                // SKT 벨소리 넣기 안되는 현상
                if (this.CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE &&
                    (this.CurrentConnection.ModelName != null &&
                    ModeManager.GetOperatorFromModelName(this.CurrentConnection.ModelName) == "SKT") &&
                    this.CurrentConnection.TargetMarket != null && this.CurrentConnection.TargetMarket.ToLower().Contains("korea")
                    && this.CurrentConnection.ConnectionMode != ConnectionMode.OBEX)
                {
                    // On such non-OBEX Korean SKT phones, only models whose DCA id contains
                    // MITSOBEX get past this point.
                    if (modelDCA == null || modelDCA.ToUpper().Contains("MITSOBEX") == false)
                        return false;
                }

                // MP3 is accepted for any device that got this far, without looking at the format
                // list.
                if (mediaType == EMediaType.MT_AUDIO_MP3)
                    return true;

                // Other audio is accepted when its extension contains one of the listed music
                // formats, e.g. ".m4a" against "m4a".
                foreach (SupportMediaDetailInfo fmt in deviceProfileInfo._supportMediaType._MusicInfo)
                {
                    if (fileExt.ToLower().Contains(fmt.mediaFormat.ToLower()))
                        return true;
                }
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                if (deviceProfileInfo._supportMediaType.isDisablePhoto == true)
                    return false;

                // Photos need only a non-empty image format list; the extension is not compared.
                if (deviceProfileInfo._supportMediaType._ImageInfo.Count > 0)
                    return true;
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                if (deviceProfileInfo._supportMediaType.isDisableVideo == true)
                    return false;

                // Videos are accepted when any video format is listed.
                if (deviceProfileInfo._supportMediaType._VideoInfo.Count > 0)
                    return true;

                foreach (SupportMediaDetailInfo fmt in deviceProfileInfo._supportMediaType._VideoInfo)
                {
                    if (fileExt.ToLower().Contains(fmt.mediaFormat.ToLower()))
                        return true;
                }
            }
            else if ((mediaType & EMediaType.MT_UNKNOWN) > 0)
            {
                // The extension is compared with the etc format list.
                foreach (SupportMediaDetailInfo fmt in deviceProfileInfo._supportMediaType._EtcInfo)
                {
                    if (fileExt.ToLower().Contains(fmt.mediaFormat.ToLower()))
                        return true;
                }
            }
            else if (mediaType == EMediaType.MT_TEXT)
            {
                // Text is accepted only on media players.
                if (CurrentConnection.TypeOfDevice == ConnectedDeviceType.MediaPlayer)
                    return true;

            }
            else if ((mediaType & EMediaType.MT_PHONE) > 0)
            {
                // Phone and flash types, and a type equal to MT_UNKNOWN that no earlier flag test
                // caught, are accepted as they are.
                return true;
            }
            else if ((mediaType & EMediaType.MT_FLASH) > 0)
            {
                return true;
            }
            else if (mediaType == EMediaType.MT_UNKNOWN)
            {
                return true;
            }

            // Any case not accepted above, including a miss against a listed format, is refused.
            return false;
        }

        /// <summary>
        /// Returns the download folder stored for the media type's family, checked as audio, then
        /// video, then photo, and otherwise the general download folder.
        /// </summary>
        private string GetUploadPath(EMediaType mediaType)
        {
            string target = null;

            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                target = RegistryManager.GetDownloadAudioFolderPath();
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                target = RegistryManager.GetDownloadVideoFolderPath();
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                target = RegistryManager.GetDownloadPhotoFolderPath();
            }
            else
            {
                target = RegistryManager.GetDownloadFolderPath();
            }
            return target;
        }

        /// <summary>
        /// Chooses the profile folder for a media type. On Korean-market phones some audio types go
        /// to the "melody" folder, or to none at all on an OTP volume, and JPG photos go to
        /// "myImage". Elsewhere the broad family picks music, video, photo, text or flash, two UCC
        /// types pick their own entries, and anything else gives null.
        /// </summary>
        private string GetDefaultFolderFromMediaType(EMediaType mediaType, DeviceProfileInfo dpInfo)
        {
            string defaultFolder = null;

            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                if ((mediaType == EMediaType.MT_AUDIO_MP3 || mediaType == EMediaType.MT_AUDIO_MID ||
                    mediaType == EMediaType.MT_AUDIO_RINGTONE || mediaType == EMediaType.MT_AUDIO_M4A ||
                    mediaType == EMediaType.MT_AUDIO_AMR) &&
                    this.CurrentConnection.TargetMarket != null && this.CurrentConnection.TargetMarket.ToLower().Contains("korea") &&
                    this.CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                {
                    // Where StartFileTrasnfer uses this result, null leads to the root folder.
                    if (this.CurrentConnection.VolumeInfo == VolumeInfo.OTP)
                        return null;
                    defaultFolder = GetDefaultFolderInProfile("melody");
                    return defaultFolder;
                }
                defaultFolder = GetDefaultFolderInProfile("music");
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                defaultFolder = GetDefaultFolderInProfile("video");
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                if (mediaType == EMediaType.MT_PHOTO_JPG &&
                    this.CurrentConnection.TargetMarket != null && this.CurrentConnection.TargetMarket.ToLower().Contains("korea") &&
                    this.CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                {
                    defaultFolder = GetDefaultFolderInProfile("myImage");
                    return defaultFolder;
                }
                defaultFolder = GetDefaultFolderInProfile("photo");
            }
            else if ((mediaType & EMediaType.MT_TEXT) > 0)
            {
                defaultFolder = GetDefaultFolderInProfile("text");
            }
            else if ((mediaType & EMediaType.MT_FLASH) > 0)
            {
                defaultFolder = GetDefaultFolderInProfile("flash");
            }
            else if (mediaType == EMediaType.MT_UCC_DNSE)
            {
                defaultFolder = GetDefaultFolderInProfile("dnse");
            }
            else if (mediaType == EMediaType.MT_UCC_UCI)
            {
                defaultFolder = GetDefaultFolderInProfile("uci");
            }
            else
            {
                defaultFolder = null;
            }
            return defaultFolder;
        }

        /// <summary>
        /// Starts a one-second DispatcherTimer for PIMS timeouts after resetting the tick count;
        /// ticks are raised on the dispatcher of the thread that calls this.
        /// </summary>
        private void StartTimer()
        {
            timerValue = 0;
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.IsEnabled = true;
            _timer.Tick += new EventHandler(OnTimer);
        }

        /// <summary>
        /// Ends the timer, reports the run as Success, and marks it finished so
        /// service_BackupRestoreEvent ignores later events. Removing a newly created delegate works
        /// because delegates for the same target and method compare equal.
        /// </summary>
        private void StopTimer()
        {
            _timer.IsEnabled = false;
            _timer.Tick -= new EventHandler(OnTimer);
            State = BackupState.Success;
            OnPropertyChanged("DisplayState");
            isFinished = true;
            FinisiEvent();

        }

        /// <summary>
        /// Counts ticks and stops the timer once the count passes PimsTimeOut.
        /// </summary>
        private void OnTimer(object sender, EventArgs arg)
        {
            timerValue++;
            if (timerValue > PimsTimeOut)
            {
                StopTimer();
                return;
            }
        }

        #region Synergy Events

        /// <summary>
        /// Turns a backup/restore service result into a final state, unless the timer has already
        /// finished the run. Success fills the bar. Failed gives ItemOverFlow when totalCount
        /// reaches MaxItemCount, and any other result gives it only when totalCount exceeds
        /// MaxItemCount. For example, with both at 0 a Failed event gives ItemOverFlow, while
        /// another result gives Failed.
        /// </summary>
        private void service_BackupRestoreEvent(object sender, BackupRestoreEventArgs e)
        {
            if (isFinished) return;

            if (e.BnRState == BackupRestoreState.Success)
            {
                ProgressValue = 100;
                // Blocks the calling thread for one second here, and for half a second in the
                // other branches, before the state changes.
                Thread.Sleep(1000);
                State = BackupState.Success;
            }
            else if (e.BnRState == BackupRestoreState.Failed)
            {
                Thread.Sleep(500);

                if (this.ContentType == BackupRestoreContent.CATEGORY_SMS ||
                    this.ContentType == BackupRestoreContent.CATEGORY_MMS)
                {
                    if (this.totalCount >= this.MaxItemCount)
                        State = BackupState.ItemOverFlow;
                    else
                        State = BackupState.Failed;
                }
                else
                {
                    if (this.totalCount >= this.MaxItemCount)
                        State = BackupState.ItemOverFlow;
                    else
                        State = BackupState.Failed;
                }
            }
            else
            {
                Thread.Sleep(500);

                if (this.totalCount > this.MaxItemCount)
                    State = BackupState.ItemOverFlow;
                else
                    State = BackupState.Failed;
            }

            // Unlike StopTimer, this does not set isFinished.
            OnPropertyChanged("DisplayState");
            FinisiEvent();
            return;
        }
        #endregion

        /// <summary>
        /// Keeps the first file whose name matches as a fallback and stops at the first match still
        /// in jobList; returns null when no name matches. Each check builds a FileInfo from
        /// localPath to take its name part.
        /// </summary>
        private BackupFileItem GetBackupFile(string fileName)
        {
            BackupFileItem findout = null;
            foreach (BackupFileItem item in FileItems)
            {
                FileInfo fi = new FileInfo(item.localPath);
                if (fi.Name.ToLower().Equals(fileName.ToLower()))
                {
                    if (findout == null)
                        findout = item;
                    if (jobList.Contains(item))
                    {
                        findout = item;
                        break;
                    }
                }
            }
            return findout;
        }

        /// <summary>
        /// Unlike fileJob_JobEnd2, this handler leaves jobList as it is and sets no final state. It
        /// signals resetEvent after each end, including ends for items that already have a result.
        /// Progress is currentCount * 100 / totalCount, e.g. 1 of 4 gives 25.
        /// </summary>
        private void fileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            Trace.WriteLine(string.Format("{0} - {1}", e.JobInfo.Error.ToString(), e.JobInfo.FileName));

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                BackupFileItem item = GetBackupFile(e.JobInfo.FileName);

                if (item == null) return;
                if (item.Result != TransferResult.None)
                {
                    resetEvent.Set();
                    return;
                }

                if (e.JobInfo.Error.ToString().ToLower().Equals("fail"))
                {
                    item.Result = TransferResult.Failed;
                    failCount++;
                }
                else
                {
                    item.Result = TransferResult.Success;
                    successCount++;
                }

                currentCount++;
                ProgressValue = currentCount * 100 / totalCount;
                resetEvent.Set();
            }));
        }
        
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave it null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises each given name in order.
        /// </summary>
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                this.OnPropertyChanged(propertyName);
            }
        }

        #endregion

        #region LOG

        /// <summary>
        /// Prefixes a timestamp and the class tag, then writes the message both to Trace and,
        /// through DebugLog, to the logger.
        /// </summary>
        private void WriteLog(string msg)
        {
            string message = string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "BackupContent", msg);
            Trace.WriteLine(message);
            DebugLog(message);
        }

        /// <summary>
        /// Logs the message and the stack trace as two tagged lines, then throws the same exception
        /// again, so callers that catch it and pass it here still see it propagate.
        /// </summary>
        private void WriteError(Exception e)
        {
            string message = string.Format("{0} : [{1}]-Message:{2}\r\n{0} : [{1}]-StacTrace:{3}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "BackupContent", e.Message, e.StackTrace);
            WriteLog(message);
            throw e;
        }

        /// <summary>
        /// Adds another timestamp, the class tag, ContentType and the current State, then logs at
        /// INFO; messages coming from WriteLog therefore carry two timestamps.
        /// </summary>
        private void DebugLog(string msg)
        {
            OBRARENLogger.Log(String.Format("{0} : [{1}][{2}][{3}]-{4}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "BackupContent", ContentType.ToString(), State.ToString(), msg), LOG_LEVEL.INFO);
        }

        #endregion
    }
}
