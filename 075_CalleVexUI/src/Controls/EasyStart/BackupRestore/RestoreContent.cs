/*
 * Restores one category of backup data to a connected device and reports progress and the outcome
 * through bound properties. Phonebook, calendar, memo, SMS and MMS go through a
 * BackupRestoreService. Photo, video and music are copied file by file as device file jobs, and
 * each job is begun without waiting for the previous one. File-job end callbacks run their
 * bookkeeping on the application dispatcher. There they add to the success, failure and current
 * counters until currentCount reaches totalCount. Every path that ends a run sets a final State
 * and calls FinisiEvent, which sends a widget event named after the category.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.Generic;
using System.CodeDom;
using System.Threading;

using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows;
using Trace = System.Diagnostics.Trace;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    /// <summary>
    /// The control is also its own binding source: each bindable setter raises PropertyChanged
    /// under the name the view binds to, and ProgressValue also raises Percent.
    /// </summary>
    public class RestoreContent : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the file items whose jobs have begun and not yet been handled as ended. Cancel
        /// walks this list, and GetRestoreFile uses membership in it to prefer a job that is still
        /// running.
        /// </summary>
        List<RestoreFileItem> jobList = new List<RestoreFileItem>();
        private ManualResetEvent resetEvent = new ManualResetEvent(false);
        

        private int currentIdx;
        private Thread fileThread;
        private BackupRestoreService pimsService;
        private RestoreState state;
        private DeviceProfileInfo deviceProfileInfo;
        
        private bool isChecked = false;
        private bool isDataExist = false;
        private bool isEnabled = true;
        private bool isBnRResult = true;

        private int progressValue;
        /// <summary>
        /// For files this is the number of FileItems, set in the deferred start callback. For PIMS
        /// it is the record count of the loaded backup. It is the progress denominator and is
        /// compared with MaxItemCount.
        /// </summary>
        private int totalCount;
        /// <summary>
        /// Start does not reset currentCount, successCount or failCount, so a second Start on the
        /// same instance goes on counting from the earlier totals.
        /// </summary>
        private int currentCount;
        private int successCount = 0;
        private int failCount = 0;
        private string percent = "0%";

        /// <summary>
        /// This is a public backing field, so writing it directly skips the TextContent change
        /// notification.
        /// </summary>
        public string _TextContent;
        public SolidColorBrush _TextforColor;

        private bool isCancel = false;

        /// <summary>
        /// The video, photo and music categories make a file restore and cast data with "as", so
        /// data of any other runtime type leaves FileItems null. Every other category is a PIMS
        /// restore, and data is passed to the service as an opaque object.
        /// </summary>
        public RestoreContent(object data, BackupRestoreContent contenttype, bool isDataExist)
        {
            if ((contenttype == BackupRestoreContent.CATEGORY_VIDEO) || (contenttype == BackupRestoreContent.CATEGORY_PHOTO) || (contenttype == BackupRestoreContent.CATEGORY_MUSIC))
            {
                Type = RestoreItemType.File;
                FileItems = data as List<RestoreFileItem>;
            }
            else
            {
                Data = data;
                Type = RestoreItemType.Pims;
            }

            // Items with backup data start checked. Items without data keep the field's default of
            // false.
            this.IsDataExist = isDataExist;
            if (isDataExist == true)
                isChecked = true;
            // SetTitle also stores ContentType, which GetPimsMaxItemCount, GetMediaType and
            // getEventName depend on, so it must run in the constructor.
            SetTitle(contenttype);


        }

        public RestoreItemType Type { get; set; }
        public string Title { get; set; }

        public bool IsChecked 
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            } 
        }

        public bool IsDataExist
        {
            get { return isDataExist; }
            set
            {
                isDataExist = value;
                OnPropertyChanged("IsDataExist");
            }  
        }
        public bool IsEnabled 
        {
            get  { return isEnabled; }

            set 
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }
        public BackupRestoreContent ContentType { get; set; }
        public object Data { get; set; }

        /// <summary>
        /// Percent has no setter, so raising Percent here is the only thing that refreshes its
        /// bound text.
        /// </summary>
        public int ProgressValue
        {
            get { return progressValue; }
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
                // The d format prints the integer with no decimals, so a progressValue of 45 gives
                // "45%".
                return string.Format("{0:d}%", progressValue);
            }
        }

        /// <summary>
        /// The setter also chooses the status text and its colour. Restoring sets neither, so the
        /// previous text and brush stay. Cancel changes only the text and keeps the previous
        /// colour.
        /// </summary>
        public RestoreState State
        {
            get
            {
                return state;
            }

            set
            {
                state = value;

                // A new brush is built on every set. For states that assign no colour it is thrown
                // away unused.
                SolidColorBrush TextforColor = new SolidColorBrush();

                if (state == RestoreState.Ready)
                {
                    TextContent = Res.VCW_ConvertWaiting;
                    Color color = (Color)ColorConverter.ConvertFromString("#5d5d5d");
                    TextforColor.Color = color;
                    this.TextforColor = TextforColor;
                }
                else if (state == RestoreState.Failed)
                {
                    TextContent = Res.MDG_FAIL;
                    Color color = (Color)ColorConverter.ConvertFromString("#e31018");
                    TextforColor.Color = color;
                    this.TextforColor = TextforColor;

                }
                else if (state == RestoreState.ItemOverFlow)
                {
                    TextContent = Res.MDG_FAIL_ITEMNUM;
                    Color color = (Color)ColorConverter.ConvertFromString("#e31018");
                    TextforColor.Color = color;
                    this.TextforColor = TextforColor;
                }
                else if (state == RestoreState.DiscFull)
                {
                    TextContent = Res.MDG_FFAIL_FILESIZE;
                    Color color = (Color)ColorConverter.ConvertFromString("#407089");
                    TextforColor.Color = color;
                    this.TextforColor = TextforColor;
                }
                else if (state == RestoreState.Success)
                {
                    TextContent = Res.PCW_Success;
                    Color color = (Color)ColorConverter.ConvertFromString("#0000FF");
                    TextforColor.Color = color;
                    this.TextforColor = TextforColor;
                }
                else if (state == RestoreState.Cancel)
                {
                    TextContent = Res.CMN_Cancel;
                }
                OnPropertyChanged("State");

            }
        }

        public List<RestoreFileItem> FileItems { get; set; }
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

        public IDeviceConnection CurrentConnection { get; set; }
        public DeviceInfo CurrentDeviceInfo { get; set; }
        public DriveInfo CurrentDriveInfo { get; set; }

        /// <summary>
        /// This is the PIMS record limit read from the device profile. A value of 0 means no limit
        /// was read, and the overflow check in OnNotifyHandler is then skipped.
        /// </summary>
        public int MaxItemCount { get; set; }

        /// <summary>
        /// Resets progress and sets Restoring before any transfer starts. A PIMS restore starts
        /// right away on the calling thread. A file restore picks its drive and profile now but
        /// counts and starts the copies later through the dispatcher.
        /// </summary>
        public void Start(DeviceInfo deviceInfo)
        {
            isCancel = false;

            // For PIMS, totalCount stays 0 until OnNotifyHandler or the finish event reads the
            // loaded record count.
            totalCount = 0;
            ProgressValue = 0;

            CurrentDeviceInfo = deviceInfo;
            State = RestoreState.Restoring;

            if (Type == RestoreItemType.Pims)
            {
                CurrentConnection = deviceInfo.Connection;
                // The limit must be in place before RestorePims starts, because the service's
                // progress notifications compare against it.
                GetPimsMaxItemCount();
                StartPimsTransfer();
            }
            else
            {                  
                // With no argument GetavailableDrive gives the starting drive. Its connection
                // carries every copy unless StartFileTrasnfer later switches drives.
                CurrentDriveInfo = deviceInfo.GetavailableDrive();
                CurrentConnection = CurrentDriveInfo.Connection;
                // deviceProfileInfo is only assigned here, and GetDefaultFolderInProfile and
                // GetTargetFolderFrmDeviceProfile read it without a null check, so Start must run
                // before them.
                deviceProfileInfo = CurrentConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

                // At ContextIdle priority, work already queued at higher priorities, such as the
                // render of the Restoring state, runs before the copies are counted and started.
                this.Dispatcher.BeginInvoke
                (
                    System.Windows.Threading.DispatcherPriority.ContextIdle,
                    (Action)delegate()
                    {
                        totalCount = FileItems.Count;
                        StartFileTrasnfer();
                    }
                );
            }
        }

        /// <summary>
        /// For PIMS the request is passed to the service. For files every job still in jobList is
        /// cancelled and dropped.
        /// </summary>
        public void Cancel()
        {
            isCancel = true;

            if (Type == RestoreItemType.Pims)
            {
                // Before Start has created the service, pimsService is null and nothing is
                // cancelled.
                if (pimsService != null)
                    pimsService.Cancel();
            }
            else
            {
                if (jobList.Count > 0)
                {
                    int cnt = jobList.Count;
                    // The loop walks backwards so that RemoveAt never shifts an index it has yet
                    // to visit.
                    for (int i = cnt - 1; i >= 0; i--)
                    {
                        jobList[i].fileJob.CancelTransfer();
                        jobList.RemoveAt(i);
                    }
                }
            }
    
        }

        /// <summary>
        /// Only the PIMS service is shut down here. File jobs are not touched.
        /// </summary>
        public void Dispose()
        {
            if (Type == RestoreItemType.Pims)
            {
                if (pimsService != null)
                    pimsService.KillService();
            }
        }

        /// <summary>
        /// The finish handler is subscribed before RestorePims, so a result raised during that call
        /// still reaches service_BackupRestoreEvent. Progress arrives separately through
        /// OnNotifyHandler.
        /// </summary>
        private void StartPimsTransfer()
        {
            pimsService = new BackupRestoreService(CurrentConnection);
            pimsService.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(service_BackupRestoreEvent);
            pimsService.RestorePims(Data, ContentType, OnNotifyHandler);          
        }

        /// <summary>
        /// Runs on the UI dispatcher. For each item it checks free space, switching drives if
        /// needed, then classifies the file, picks the device target folder and starts the copy.
        /// Items whose fileJob is null are skipped entirely.
        /// </summary>
        private void StartFileTrasnfer()
        {            
            foreach (RestoreFileItem item in FileItems)
            {

                if (item.fileJob != null)
                {
                    // The loop variable di is not read. Each pass re-checks the current drive, so
                    // the check and a possible drive switch repeat at most once per drive in
                    // DriveList. When the file fits, every pass falls straight through.
                    foreach (var di in CurrentDeviceInfo.DriveList)
                    {
                        // The check compares the drive's free bytes with the local file's length,
                        // and it refreshes the drive first.
                        if (CheckDriveFreespace(CurrentDriveInfo, item.localPath) == false)
                        {
                            if (CurrentDeviceInfo.DriveList.Count > 1)
                            {
                                // Asks for a drive other than the current one. A null result means
                                // no other drive is available and ends the run as a full disk below.
                                CurrentDriveInfo = CurrentDeviceInfo.GetavailableDrive(CurrentDriveInfo);

                                if (CurrentDriveInfo != null)
                                    CurrentConnection = CurrentDriveInfo.Connection;
                                if (CurrentDriveInfo != null && CheckDriveFreespace(CurrentDriveInfo, item.localPath) == true)
                                    continue;
                                else
                                {
                                    State = RestoreState.DiscFull;
                                    // Only the first file that fits on no drive stops the run.
                                    // Jobs already started keep going, and the final state here
                                    // depends only on failCount: zero keeps DiscFull and any
                                    // failure gives Failed, then the finish event is raised.
                                    Application.Current.Dispatcher.BeginInvoke(
                                    System.Windows.Threading.DispatcherPriority.Normal,
                                    (Action)delegate()
                                    {
                                        ProgressValue = 100;
                                        Thread.Sleep(500);      //for show final progress

                                        if (failCount == 0)
                                        {
                                            State = RestoreState.DiscFull;
                                        }
                                        else if (failCount == totalCount)
                                        {
                                            State = RestoreState.Failed;
                                        }
                                        else
                                        {
                                            State = RestoreState.Failed;
                                        }
                                        OnPropertyChanged("DisplayState");
                                        FinisiEvent();
                                        
                                    });

                                    return;
                                }
                            }
                            else
                            {
                                // With only one drive there is nowhere to switch to, so the first
                                // file that does not fit ends the run with DiscFull whatever
                                // failCount is.
                                Application.Current.Dispatcher.BeginInvoke(
                                System.Windows.Threading.DispatcherPriority.Normal,
                                (Action)delegate()
                                {
                                    ProgressValue = 100;
                                    Thread.Sleep(500);      //for show final progress
                                    State = RestoreState.DiscFull;
                                    OnPropertyChanged("DisplayState");
                                    FinisiEvent();
                                });

                                return;
                            }
                        }
                    }

                    //Local to Device
                    TransferInfoItem ninter = GetItemSpecFromPath(item.localPath, true);
                    // Only the media type of the spec is used. With isUpload true,
                    // GetItemSpecFromPath skips the support and subscription checks, so no file is
                    // opened and no DRM lookup is made here.
                    EMediaType mType = ninter.mediaType;
                    GetUploadPath(GetMediaType());

                    DeviceFolder_ targetFolder = null;
                    // Audio files on a ThunderDevice whose TargetMarket contains "korea" are
                    // copied through the parent device's first MTP connection if one exists, and
                    // otherwise through the current connection. Every other file uses the current
                    // connection.
                    if ((mType == EMediaType.MT_AUDIO_MP3 || mType == EMediaType.MT_AUDIO_M4A || mType == EMediaType.MT_AUDIO_RINGTONE || mType == EMediaType.MT_AUDIO_M4A || mType == EMediaType.MT_AUDIO_WAV) &&
                        CurrentConnection.TargetMarket != null &&
                        CurrentConnection.TargetMarket.ToLower().Contains("korea") &&
                        CurrentConnection.TypeOfDevice == ConnectedDeviceType.ThunderDevice)
                    {
                        bool isFound = false;
                        foreach (var connection in CurrentConnection.Parent.DeviceConnectionList)
                        {
                            if (connection.ConnectionMode == ConnectionMode.MTP)
                            {
                                targetFolder = new DeviceFolder_(connection);
                                isFound = true;
                                break;
                            }
                        }
                        if (isFound == false)
                            targetFolder = new DeviceFolder_(CurrentConnection);
                    }
                    else
                    {
                        targetFolder = new DeviceFolder_(CurrentConnection);
                    }

                    // In SwapMode the profile's "music" entry decides the layout for every media
                    // type. If it begins with "root" and is longer than 4 characters, the media
                    // type's own folder is used without its first four characters, so "root\Music"
                    // gives "\Music". Otherwise the part from the first backslash is kept, so
                    // "Card\Music" gives "\Music".
                    if (CurrentConnection.ConnectionMode == ConnectionMode.SwapMode)
                    {
                        string folderPath = GetDefaultFolderInProfile("music");
                        if (folderPath != null && folderPath.Length > 4 && folderPath.Substring(0, 4) == "root")
                        {
                            folderPath = GetDefaultFolderFromMediaType(mType, deviceProfileInfo);
                            targetFolder.Name = (folderPath != null) ? folderPath.Substring(4) : "\\";
                        }
                        else
                        {
                            // With no "music" entry in the profile the path is treated as
                            // having no backslash.
                            int index = (folderPath == null) ? -1 : folderPath.IndexOf('\\');
                            if (index < 0)
                                targetFolder.Name = "\\";
                            else
                                targetFolder.Name = folderPath.Substring(index);
                        }
                    }
                    else
                    {
                        // Outside SwapMode the name is a backslash followed by the media type's
                        // default folder, so "Music" gives "\Music". A null folder gives just "\"
                        // because string concatenation treats null as empty.
                        string targetpath = GetDefaultFolderFromMediaType(mType, deviceProfileInfo);
                        targetFolder.Name = "\\" + targetpath;
                    }

                    item.targetFolder = targetFolder;
                    item.sourceFile = FileService_.CreateLocalFileNode(Path.GetDirectoryName(item.localPath), Path.GetFileName(item.localPath));

                    // The end handler is attached and the item is added to jobList before Begin,
                    // so the handler and Cancel can always find an item whose job has started.
                    item.fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_JobEnd2);
                    // CopyTo receives the item's job field by ref, and Begin is then called on
                    // whatever that field holds.
                    item.sourceFile.CopyTo(item.targetFolder, ref item.fileJob);
                    jobList.Add(item);
                    item.fileJob.Begin();

                }
               
            }
        }
      
        /// <summary>
        /// The trace runs on the thread that raised the event. All other bookkeeping is posted to
        /// the application dispatcher, so the counters, jobList and bound properties change on one
        /// thread.
        /// </summary>
        private void fileJob_JobEnd2(object sender, JobEndEventArgs e)
        {
            Trace.WriteLine(string.Format("{0} - {1}", e.JobInfo.Error.ToString(), e.JobInfo.FileName));

            Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    (Action)delegate()
                    {
                        // Jobs are matched back to items only by file name, case-insensitive. Among
                        // items with the same name, one whose job is still running is preferred.
                        RestoreFileItem item = GetRestoreFile(e.JobInfo.FileName);

                        if (item == null)
                            return;

                        // An item that already has a Result is ignored, so a repeated end report
                        // for the same file is not counted twice.
                        if (item.Result != TransferResult.None)
                            return;

                        // Removing the item keeps Cancel away from finished jobs and lets
                        // GetRestoreFile move on to the next item with the same name.
                        jobList.Remove(item);
                        
                        // The error is compared as text with "fail", ignoring case. Every other
                        // value counts as success.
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
                        if (currentCount < totalCount)
                        {                            
                            // Integer division truncates: 1 of 3 gives 33 and 2 of 3 gives 66. The
                            // last item always shows as 100 through the branch below.
                            ProgressValue = currentCount * 100 / totalCount;
                            Trace.WriteLine(string.Format("{0:d}{1:d}/{2:d} - FileName:{3}", Percent, currentCount, totalCount, e.JobInfo.FileName));
                        }
                        else if (currentCount == totalCount)
                        {                          
                            ProgressValue = 100;
                            Trace.WriteLine(string.Format("{0:d}{1:d}/{2:d} - FileName:{3}", Percent, currentCount, totalCount, e.JobInfo.FileName));
                            // The sleep blocks the dispatcher thread for a second before the final
                            // state is set.
                            Thread.Sleep(1000);

                            // No failures gives Success. One or more failures gives Failed,
                            // whether some or all of the items failed.
                            if (failCount == 0)
                            {
                                State = RestoreState.Success;
                            }
                            else if (failCount == totalCount)
                            {
                                State = RestoreState.Failed;
                            }
                            else
                            {
                                State = RestoreState.Failed;
                            }

                            // The DisplayState notification and the finish event are queued behind
                            // the current callback rather than raised inside it.
                            Application.Current.Dispatcher.BeginInvoke(
                                System.Windows.Threading.DispatcherPriority.Normal,
                                (Action)delegate()
                                {
                                    OnPropertyChanged("DisplayState");
                                    FinisiEvent();
                                });
                        }
                    });
        }       

        /// <summary>
        /// Reads the record limit for calendar and phonebook only, passing the profile field ids as
        /// they stand. A missing field leaves MaxItemCount as it was, an unparsable value sets it
        /// to 0, and other categories never change it.
        /// </summary>
        private void GetPimsMaxItemCount()
        {
            DataFieldInfo info = null;
            int maxcount = 0;
            ProfileAccessor client = new ProfileAccessor(CurrentConnection);
            if (ContentType == BackupRestoreContent.CATEGORY_CALENDAR)
            {
                CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile deviceProfile = client.GetDeviceProfile("Calendar");
                info = deviceProfile.GetFieldInfo(589824);
                if (info != null)
                    MaxItemCount = (int.TryParse(info.value, out maxcount)) ? maxcount : 0;
            }
            else if (ContentType == BackupRestoreContent.CATEGORY_PHONEBOOK)
            {
                CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile deviceProfile = client.GetDeviceProfile("Phonebook");
                info = deviceProfile.GetFieldInfo(327689);
                if (info != null)
                    MaxItemCount = (int.TryParse(info.value, out maxcount)) ? maxcount : 0;
            }
        }

        /// <summary>
        /// Scans every backup/restore target path without stopping early, so it returns the folder
        /// of the last entry whose Contents matches the category, ignoring case. It returns an
        /// empty string when nothing matches.
        /// </summary>
        private string GetTargetFolderFrmDeviceProfile()
        {
            string targetFolder = string.Empty;
            
            foreach (var folderitems in deviceProfileInfo._BackupRestoreTargetPath)
            {
                if ((ContentType == BackupRestoreContent.CATEGORY_MUSIC) && (folderitems.Contents.ToUpper().Equals("MUSIC")))
                {        
                    targetFolder = folderitems.FolderName;
                }
                else if ((ContentType == BackupRestoreContent.CATEGORY_VIDEO) && (folderitems.Contents.ToUpper().Equals("VIDEO")))
                {
                    targetFolder = folderitems.FolderName;
                }
                else if ((ContentType == BackupRestoreContent.CATEGORY_PHOTO) && (folderitems.Contents.ToUpper().Equals("PHOTO")))
                {
                    targetFolder = folderitems.FolderName;
                }               
            }

            return targetFolder;
        }

        /// <summary>
        /// Drops everything before the first backslash and the file name, then splits the rest into
        /// parent and name. Example: "X:\a\b\f.mp3" becomes "\a\b", giving ParentPath "\a" and Name
        /// "b".
        /// </summary>
        private DeviceFolder_ GetTargetFolder(string path, string local)
        {
            DeviceFolder_ targetFolder = new DeviceFolder_(this.CurrentConnection);
            string ss = path;
            ss = Path.GetDirectoryName(ss.Substring(ss.IndexOf('\\')));
            targetFolder.ParentPath = Path.GetDirectoryName(ss);
            targetFolder.Name = Path.GetFileName(ss);
            return targetFolder;
        }

        /// <summary>
        /// Matches Contents exactly, with case, and returns the first match's FolderName with one
        /// leading backslash removed, so "\Music" gives "Music". It returns null when no entry
        /// matches.
        /// </summary>
        private string GetDefaultFolderInProfile(string target)
        {
            foreach (var items in deviceProfileInfo._DefaultFolder)
            {
                if(items.Contents==target)
                {
                    String path = items.FolderName;
                    // The empty-string test comes first because Substring(0, 1) on an empty string
                    // throws.
                    if(path!="" && path.Substring(0,1)=="\\")
                        path = path.Substring(1);
                    
                    return path;
                }
            }

            return null;
            
        }

        /// <summary>
        /// Only the three media categories map to a media type. PIMS categories give MT_UNKNOWN.
        /// </summary>
        private EMediaType GetMediaType()
        {
            EMediaType mediaType= EMediaType.MT_UNKNOWN;
            if(ContentType == BackupRestoreContent.CATEGORY_MUSIC)			
				mediaType = EMediaType.MT_AUDIO;
			else if(ContentType == BackupRestoreContent.CATEGORY_VIDEO)
				mediaType = EMediaType.MT_VIDEO;
			else if(ContentType == BackupRestoreContent.CATEGORY_PHOTO)
				mediaType = EMediaType.MT_PHOTO;
            
            return mediaType;
        }
        /// <summary>
        /// Non-media categories return an empty string. A media category whose key is missing from
        /// the profile returns null.
        /// </summary>
        private string GetTargetDefaultFolder()
        {
            string targetFolder = string.Empty;

            if (ContentType == BackupRestoreContent.CATEGORY_MUSIC)
            {
                targetFolder = GetDefaultFolderInProfile("music");
            }
            else if (ContentType == BackupRestoreContent.CATEGORY_VIDEO)
            {
                targetFolder = GetDefaultFolderInProfile("video");
            }
            else if (ContentType == BackupRestoreContent.CATEGORY_PHOTO)
            {
                targetFolder = GetDefaultFolderInProfile("photo");
            }
            return targetFolder;
        }

        /// <summary>
        /// The category is carried only in the event name from getEventName, and the control itself
        /// is sent as the sender.
        /// </summary>
        private void FinisiEvent()
        {
            var events = new WidgetEventArgs();
            events.Destination = WidgetEventDestination.Widget_BackupRestore;
            events.EventName = getEventName();
            WidgetEventAgent.CallEvent(this, events);
        }

        /// <summary>
        /// Categories not listed leave Title unchanged, which is null on a new instance.
        /// </summary>
        private void SetTitle(BackupRestoreContent contenttype)
        {
            ContentType = contenttype;
            switch (contenttype)
            {
                case BackupRestoreContent.CATEGORY_PHONEBOOK: Title = Res.MDG_TRANSFERING_PHONEBOOK;    break;
                case BackupRestoreContent.CATEGORY_CALENDAR: Title = Res.MDG_TRANSFERING_CALENDAR;   break;
                case BackupRestoreContent.CATEGORY_MEMO: Title = Res.MDG_TRANSFERING_MEMO;   break;
                case BackupRestoreContent.CATEGORY_SMS: Title = Res.MDG_TRANSFERING_SMS;   break;
                case BackupRestoreContent.CATEGORY_MMS: Title = Res.MDG_TRANSFERING_MMS;   break;
                case BackupRestoreContent.CATEGORY_PHOTO: Title = Res.MDG_TRANSFERING_PHOTO; break;
                case BackupRestoreContent.CATEGORY_VIDEO: Title = Res.MDG_TRANSFERING_VIDEO; break;
                case BackupRestoreContent.CATEGORY_MUSIC: Title = Res.MDG_TRANSFERING_MUSIC; break;
            }
        }

        /// <summary>
        /// The test is strictly greater: with 100 free bytes, a 100-byte file does not fit.
        /// FileInfo.Length throws if the local file does not exist.
        /// </summary>
        private bool CheckDriveFreespace(DriveInfo di, string filePath)
        {
            bool checkFreespace = false;
            di.Refresh();
            FileInfo filesizeInfo = new FileInfo(filePath);

            if ((long)di.FreeByteSize > filesizeInfo.Length)
                checkFreespace = true;

            return checkFreespace;
        }

        /// <summary>
        /// An unlisted category falls back to PhonebookSent.
        /// </summary>
        private WidgetEventName getEventName()
        {
            WidgetEventName eventName = WidgetEventName.PhonebookSent;
            switch (this.ContentType)
            {
                case BackupRestoreContent.CATEGORY_PHONEBOOK: eventName = WidgetEventName.PhonebookSent; break;
                case BackupRestoreContent.CATEGORY_CALENDAR: eventName = WidgetEventName.CalendarSent; break;
                case BackupRestoreContent.CATEGORY_MEMO: eventName = WidgetEventName.MemoSent; break;
                case BackupRestoreContent.CATEGORY_SMS: eventName = WidgetEventName.SMSSent; break;
                case BackupRestoreContent.CATEGORY_MMS: eventName = WidgetEventName.MMSSent; break;
                case BackupRestoreContent.CATEGORY_VIDEO: eventName = WidgetEventName.VideoSent; break;
                case BackupRestoreContent.CATEGORY_PHOTO: eventName = WidgetEventName.PhotoSent; break;
                case BackupRestoreContent.CATEGORY_MUSIC: eventName = WidgetEventName.MusicSent; break;
            }

            return eventName;
        }

        /// <summary>
        /// The media type comes from FileFormat, with the not-supported classifier as a fallback
        /// when the first lookup gives MT_UNKNOWN. For downloads (isUpload false) the method also
        /// checks device support, fills fileSize and flags WMA subscription content. Uploads are
        /// always valid and keep the default fileSize.
        /// </summary>
        private TransferInfoItem GetItemSpecFromPath(string filePath, bool isUpload)
        {
            TransferInfoItem infoItem = new TransferInfoItem();
            FileFormat fileFormat = new FileFormat();

            infoItem.fullPath = filePath;
            infoItem.filename = Path.GetFileName(filePath);
            infoItem.parentPath = Path.GetDirectoryName(filePath);
            infoItem.mediaType = fileFormat.RetrieveFileMediaType(filePath);
            if (infoItem.mediaType == EMediaType.MT_UNKNOWN)
            {
                infoItem.mediaType = fileFormat.RetrieveNotSupportMediaType(filePath);
            }
            infoItem.isValidity = true;
            if (isUpload == false)
            {
                infoItem.isValidity = GetSupportContents(filePath, infoItem.mediaType, ref infoItem.fileSize);
            }
            //Subscription
            infoItem.isSubscription = false;
            if (!isUpload && infoItem.mediaType == EMediaType.MT_AUDIO_WMA)
            {
                DRMManager drmMgr = new DRMManager();
                long remainTime = 0, remainCount = 0;
                if (drmMgr.IsSubScription(filePath, ref remainTime, ref remainCount) == true)
                    infoItem.isSubscription = true;
            }
            infoItem.thumbnail = null;
            return infoItem;
        }

        /// <summary>
        /// Opens the file only to read its length, and a failed open returns false. DCAProgID comes
        /// from the first PcSuiteOrActiveSync or MTP connection of the parent device. After that
        /// the rules below run in order and the first that decides returns.
        /// </summary>
        private bool GetSupportContents(string filePath, EMediaType mediaType, ref long fileSize)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Invalid Error - {0}", ex.Message));
            }
            if (fs == null)
            {
                return false;
            }
            fileSize = fs.Length;
            fs.Close();

            string extension = Path.GetExtension(filePath).ToUpper();
            string DCAProgID = null;

            foreach (var item in CurrentConnection.Parent.DeviceConnectionList)
            {
                if (item.ConnectionMode == ConnectionMode.PcSuiteOrActiveSync || item.ConnectionMode == ConnectionMode.MTP)
                {
                    DCAProgID = item.GetModelDBProperty("DCAProgID");
                    break;
                }
            }

            DeviceProfileInfo dpInfo = CurrentConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

            // A profile with no default folders accepts any file that could be opened.
            if (dpInfo._DefaultFolder.Count == 0)
            {
                return true;
            }

            // On a ThunderDevice in a "korea" market, extensions containing ma5, ma3, ma2 or mmf
            // are accepted outright unless DCAProgID contains "MITSOBEX". With it, they fall
            // through to the audio rules.
            if (extension.ToLower().Contains("ma5") ||
                    extension.ToLower().Contains("ma3") ||
                    extension.ToLower().Contains("ma2") ||
                    extension.ToLower().Contains("mmf"))
            {
                if (CurrentConnection.TargetMarket != null &&
                        CurrentConnection.TargetMarket.ToLower().Contains("korea"))
                {
                    if (CurrentConnection.TypeOfDevice == ConnectedDeviceType.ThunderDevice)
                    {
                        if (DCAProgID == null || !DCAProgID.ToUpper().Contains("MITSOBEX"))
                        {
                            return true;
                        }
                    }
                }
            }
            // The media type is tested with bitwise AND, so any type sharing a bit with MT_AUDIO
            // enters this branch. Audio is tested before photo and video.
            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                if (dpInfo._supportMediaType.isDisableMusic == true)
                    return false;
                // With no music formats listed, only a ThunderDevice continues. It can then be
                // accepted only through the WMA shortcut, since the format loop has nothing to
                // match.
                if (dpInfo._supportMediaType._MusicInfo.Count == 0)
                {
                    if (CurrentConnection.TypeOfDevice != ConnectedDeviceType.ThunderDevice)
                        return false;
                }

                // A ThunderDevice in a "korea" market outside SwapMode, whose model name maps to
                // one particular operator code, rejects audio unless DCAProgID contains the
                // marker.
                if (CurrentConnection.TypeOfDevice == ConnectedDeviceType.ThunderDevice &&
                        CurrentConnection.ModelName != null &&
                        ModeManager.GetOperatorFromModelName(CurrentConnection.ModelName) == "SKT" &&
                        CurrentConnection.TargetMarket != null &&
                        CurrentConnection.TargetMarket.ToLower().Contains("korea") && CurrentConnection.ConnectionMode != ConnectionMode.SwapMode)
                {
                    if (DCAProgID == null || !DCAProgID.ToUpper().Contains("MITSOBEX"))
                    {
                        return false;
                    }
                }


                // WMA is accepted without looking at the format list.
                if (mediaType == EMediaType.MT_AUDIO_WMA)
                {
                    return true;
                }

                // A listed format matches when the extension contains it, ignoring case, so "mp3"
                // matches ".MP3".
                foreach (SupportMediaDetailInfo info in dpInfo._supportMediaType._MusicInfo)
                {
                    if (extension.ToLower().Contains(info.mediaFormat.ToLower()))
                        return true;
                }
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                if (dpInfo._supportMediaType.isDisablePhoto == true)
                    return false;

                // Photos are accepted whenever any image format is listed. The extension is not
                // compared.
                if (dpInfo._supportMediaType._ImageInfo.Count > 0)
                    return true;
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                if (dpInfo._supportMediaType.isDisableVideo == true)
                    return false;

                // Videos are likewise accepted whenever any video format is listed.
                if (dpInfo._supportMediaType._VideoInfo.Count > 0)
                    return true;

                foreach (SupportMediaDetailInfo info in dpInfo._supportMediaType._VideoInfo)
                {
                    if (extension.ToLower().Contains(info.mediaFormat.ToLower()))
                        return true;
                }
            }
            else if ((mediaType & EMediaType.MT_UNKNOWN) > 0)
            {
                // Unknown types are matched against the extra format list by extension substring.
                foreach (SupportMediaDetailInfo info in dpInfo._supportMediaType._EtcInfo)
                {
                    if (extension.ToLower().Contains(info.mediaFormat.ToLower()))
                        return true;
                }
            }
            else if (mediaType == EMediaType.PluginSync)
            {
                // Plugin-sync content is accepted only on a PluginDevice.
                if (CurrentConnection.TypeOfDevice == ConnectedDeviceType.PluginDevice)
                {
                    return true;
                }
            }
            else if ((mediaType & EMediaType.MT_FLASH) > 0)
            {
                return true;
            }
            else if ((mediaType & EMediaType.MT_FLASH) > 0)
            {
                return true;
            }
            else if (mediaType == EMediaType.Directory)
            {
                return true;
            }

            // Anything not accepted above is rejected, including an audio extension that no listed
            // format matches.
            return false;
        }
        /// <summary>
        /// Picks the registry download folder for the broad media group and falls back to the
        /// general download folder for any other type.
        /// </summary>
        private string GetUploadPath(EMediaType mediaType)
        {
            string targetPath = null;
            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                targetPath = RegistryManager.GetDownloadAudioFolderPath();
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                targetPath = RegistryManager.GetDownloadVideoFolderPath();
            }

            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                targetPath = RegistryManager.GetDownloadPhotoFolderPath();
            }
            else
            {
                targetPath = RegistryManager.GetDownloadFolderPath();
            }
            return targetPath;
        }

        /// <summary>
        /// Maps a media type to a profile default-folder key by bit group, with special keys for
        /// the market-specific cases. It returns null when the type has no key or the profile lacks
        /// the key.
        /// </summary>
        private string GetDefaultFolderFromMediaType(EMediaType mediaType, DeviceProfileInfo dpInfo)
        {
            string targetPath = null;
            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                // These audio formats on a ThunderDevice in a "korea" market go to the "melody"
                // folder. On NormalMemory volumes no folder is returned at all, and the SwapMode
                // branch then uses "\".
                if ((EMediaType.MT_AUDIO_RINGTONE == mediaType || EMediaType.MT_AUDIO_M4A == mediaType || EMediaType.MT_AUDIO_M4A == mediaType || EMediaType.MT_AUDIO_MP3 == mediaType || EMediaType.MT_AUDIO_WAV == mediaType))
                {
                    if (CurrentConnection.TargetMarket != null &&
                        CurrentConnection.TargetMarket.ToLower().Contains("korea") &&
                        CurrentConnection.TypeOfDevice == ConnectedDeviceType.ThunderDevice)
                    {
                        if (CurrentConnection.VolumeInfo == VolumeInfo.NormalMemory)
                            return null;
                        targetPath = GetDefaultFolderInProfile("melody");
                        return targetPath;
                    }
                }
                targetPath = GetDefaultFolderInProfile("music");
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                targetPath = GetDefaultFolderInProfile("video");
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                // MGI photos on a ThunderDevice in a "korea" market go to "myImage" instead of
                // "photo".
                if (EMediaType.MT_PHOTO_MGI == mediaType && CurrentConnection.TargetMarket != null &&
                    CurrentConnection.TargetMarket.ToLower().Contains("korea") &&
                    CurrentConnection.TypeOfDevice == ConnectedDeviceType.ThunderDevice)
                {
                    targetPath = GetDefaultFolderInProfile("myImage");
                    return targetPath;
                }
                targetPath = GetDefaultFolderInProfile("photo");
            }
            else if ((mediaType & EMediaType.MT_TEXT) > 0)
            {
                targetPath = GetDefaultFolderInProfile("text");
            }
            else if ((mediaType & EMediaType.MT_FLASH) > 0)
            {
                targetPath = GetDefaultFolderInProfile("flash");
            }
            else if (EMediaType.MT_UCC_DNSE == mediaType)
            {
                targetPath = GetDefaultFolderInProfile("dnse");
            }
            else if (EMediaType.MT_UCC_UCI == mediaType)
            {
                targetPath = GetDefaultFolderInProfile("uci"); 
            }
            else
            {
                targetPath = null;
            }
            return targetPath;
        }

        /// <summary>
        /// Called by the PIMS service for each progress step. Cancelled notifications are dropped,
        /// so progress does not move after a cancel. Only phonebook and calendar fill totalCount
        /// from the loaded data, and other categories keep the 0 set by Start.
        /// </summary>
        public void OnNotifyHandler(CalleVex.Common.Interfaces.DeviceDataService.IService service, ServiceEventArgs e)
        {
            if (service.State == ServiceState.Cancelled)
            {
                return;
            }

            if (service.State == ServiceState.Restoring)
            {
                if (ContentType == BackupRestoreContent.CATEGORY_PHONEBOOK)
                {
                    PhoneBookData phonedata = pimsService.LoadedData as PhoneBookData;
                    totalCount = phonedata.dataList.Count;
                }

                if (ContentType == BackupRestoreContent.CATEGORY_CALENDAR)
                {
                    CalendarItems calendatrdata = pimsService.LoadedData as CalendarItems;
                    totalCount = calendatrdata.Items.Count;
                }

                // The limit check runs only while the service reports Restoring. The count must
                // exceed MaxItemCount, so a backup holding exactly the limit is accepted. If the
                // limit was never read from the profile, MaxItemCount stays 0 and no check is made.
                if (this.MaxItemCount > 0 && totalCount > this.MaxItemCount)
                {
                    State = RestoreState.ItemOverFlow;
                    // CancelClose stops the service, and the return skips the progress update for
                    // this step.
                    service.CancelClose();
                    OnPropertyChanged("DisplayState");
                    FinisiEvent();
                    return;
                }

            }

            string info = string.Format("{0} TotalCount:{1:d},RemainedCount{2:d}", service.DeviceProfileForApp.Category.ToString(), e.totalActionCount, e.remainedActionCount);
            Trace.WriteLine(info); 

            // Progress is (total - (remained - 1)) * 100 / total. With total 10 and remained 4
            // that is 7 * 100 / 10 = 70. When remained is 0 the step changes nothing, and 100 is
            // set by the success event instead.
            if (e.totalActionCount > 0)
            {
                if (e.remainedActionCount - 1 >= 0)
                {
                    if (e.totalActionCount != 0)
                    {
                        ProgressValue = ((e.totalActionCount - (e.remainedActionCount - 1)) * 100) / e.totalActionCount;
                    }
                    else if (e.totalActionCount == e.remainedActionCount - 1)
                    {
                        ProgressValue = 100;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the final PIMS result, and each branch sets State before DisplayState and
        /// FinisiEvent. The sleeps run on the thread that raised the event.
        /// </summary>
        private void service_BackupRestoreEvent(object sender, BackupRestoreEventArgs e)
        {
            if (e.BnRState == BackupRestoreState.Success)
            {
                ProgressValue = 100;
                Thread.Sleep(1000);
                State = RestoreState.Success;

            }
            else if (e.BnRState == BackupRestoreState.Failed)
            {
                Thread.Sleep(500);
                if (ContentType == BackupRestoreContent.CATEGORY_PHONEBOOK)
                {
                    PhoneBookData phonedata = pimsService.LoadedData as PhoneBookData;
                    totalCount = phonedata.dataList.Count;
                }

                if (ContentType == BackupRestoreContent.CATEGORY_CALENDAR)
                {
                    CalendarItems calendatrdata = pimsService.LoadedData as CalendarItems;
                    totalCount = calendatrdata.Items.Count;
                }

                // Here the test is >=, while OnNotifyHandler uses >. A backup with exactly
                // MaxItemCount records passes the early check, but if the restore then fails it is
                // shown as ItemOverFlow.
                if (this.MaxItemCount > 0 && totalCount >= this.MaxItemCount)
                {
                    State = RestoreState.ItemOverFlow;
                }
                else
                {
                    State = RestoreState.Failed;
                }

            }
            else
            {
                Thread.Sleep(500);

                // This branch has no MaxItemCount > 0 test, so with the limit at 0 any positive
                // totalCount gives ItemOverFlow, for example a totalCount of 5.
                if (totalCount > this.MaxItemCount)
                {
                    State = RestoreState.ItemOverFlow;
                }
                else
                {
                    State = RestoreState.Failed;
                }
            }

            OnPropertyChanged("DisplayState");
            FinisiEvent();
        }

        /// <summary>
        /// Returns null when no item's file name matches. Example: with two items both named a.mp3
        /// where only the second is in jobList, the second is returned. If neither is in jobList,
        /// the first is returned.
        /// </summary>
        private RestoreFileItem GetRestoreFile(string fileName)
        {
            RestoreFileItem item = null;
          
            foreach (RestoreFileItem restoreitem in FileItems)
            {
                FileInfo info = new FileInfo(restoreitem.localPath);
                if(info.Name.ToLower().Equals(fileName.ToLower()))
                {
                    if (item == null)
                        item = restoreitem;
                    if (jobList.Contains(restoreitem))
                    {
                        item = restoreitem;
                        break;
                    }
                }                
              
            }

            return item;
        }
       
        /// <summary>
        /// Ends a file job in much the same way as fileJob_JobEnd2, but it signals resetEvent both
        /// for a handled end and for an item that already has a Result. It does not remove the item
        /// from jobList and never sets a final State.
        /// </summary>
        private void fileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            Trace.WriteLine(string.Format("{0} - {1}", e.JobInfo.Error.ToString(), e.JobInfo.FileName));

            Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    (Action)delegate()
                    {
                        RestoreFileItem item = GetRestoreFile(e.JobInfo.FileName);
                        
                        if (item == null)
                            return;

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
                        // Integer division, so 2 of 3 gives 66.
                        ProgressValue = currentCount * 100 / totalCount;
                        resetEvent.Set();
                        
                    });
        }

         #region INotifyPropertyChanged

        /// <summary>
        /// This event is raised when a property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise PropertyChanged Event.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means an unsubscribe on another thread cannot null
            // it between the check and the call.
            PropertyChangedEventHandler temp = PropertyChanged;

            if (temp != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                temp(this, e);
            }
        }

        /// <summary>
        /// Call the OnPropertyChanged function for passed parameters.
        /// </summary>
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            // Raises one notification per name, in the order given.
            foreach (string propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }

        #endregion
    }
}
