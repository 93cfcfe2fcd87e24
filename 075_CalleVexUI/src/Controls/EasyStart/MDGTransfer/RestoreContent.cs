/*
 * Restores one category of backed-up content to a connected device through a WPF control, and
 * exposes its progress and final state for data binding. Start picks one of two paths. Photo,
 * video and music items are copied as file jobs whose JobEnd events are counted on the UI
 * dispatcher. Any other category goes through a BackupRestoreService, whose progress callback and
 * completion event drive ProgressValue and State. Each finishing branch sets a final RestoreState,
 * notifies "DisplayState" and raises a widget event through FinisiEvent. Cancel stops whichever
 * path is running, and IsCanceled makes a later Start fail at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;

using CalleVex.UI.Events;
using CalleVex.UI.Controls.EasyStart;
using CalleVex.Media;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Media.DRM;

namespace CalleVex.UI.Controls.EasyStart.MDGTransfer
{
    
    /// <summary>
    /// Each instance covers one content category. The setters below raise PropertyChanged so that
    /// bound views follow progress, text, colour and state as they change.
    /// </summary>
    public class RestoreContent : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Set by the constructor from the category. It decides which transfer path Start, Cancel
        /// and DisposePimsService take.
        /// </summary>
        public RestoreItemType Type { get; set; }
        public string Title { get; set; }
        private bool isChecked;
        public bool IsChecked 
        {
            get { return isChecked; }
            set 
            { 
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        private bool isDataExist;
        /// <summary>
        /// Set by the constructor. When true, the constructor also pre-checks the item.
        /// </summary>
        public bool IsDataExist
        {
            get { return isDataExist; }
            set
            {
                isDataExist = value;
                OnPropertyChanged("IsDataExist");
            }
        }

        private bool isEnabled = true;
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Assigned by SetTitle during construction. Every category-dependent lookup below reads
        /// it, so it must be set before Start.
        /// </summary>
        public CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent ContentType { get; set; }
        /// <summary>
        /// Used only on the Pims path, where it is handed unchanged to RestorePims.
        /// </summary>
        public object Data { get; set; }
        /// <summary>
        /// Filled only on the file path. The constructor casts with "as", so data of another type
        /// leaves it null.
        /// </summary>
        public List<RestoreFileItem> FileItems { get; set; }
        /// <summary>
        /// Holds items whose copy job has been prepared and has not yet reported its end.
        /// fileJob_JobEnd2 removes entries, Cancel empties it, and GetRestoreFile prefers items
        /// still in it.
        /// </summary>
        private List<RestoreFileItem> jobList = new List<RestoreFileItem>();
        private int progressValue;
        /// <summary>
        /// Ranges from 0 to 100. The setter also notifies Percent, because Percent is computed from
        /// this value.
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
        private string percent = "0%";
        public string Percent
        {
            // Built on each read from progressValue. For example, 37 gives "37%".
            get { return String.Format("{0:d}%", progressValue); }
        }
        
        RestoreState state;
        /// <summary>
        /// Counts one-second timer ticks. OnTimer declares success on the tick that takes
        /// timerValue past this value, which is the eleventh tick.
        /// </summary>
        private const int PimsTimeOut = 10;

        /// <summary>
        /// Each finishing state, and Ready, gets its own text resource and a newly created brush.
        /// Restoring matches no branch, so text and colour keep their previous values. State is
        /// notified last, so listeners reacting to it already see the new text and colour.
        /// </summary>
        public RestoreState State
        {
            get { return state; }
            set
            {
                state = value;
                SolidColorBrush brush = new SolidColorBrush();
                if(state == RestoreState.Ready)
                {
                    TextContent = Res.VCW_ConvertWaiting;
                    brush.Color = (Color)ColorConverter.ConvertFromString("#5d5d5d");
                    TextforColor = brush;
                }
                else if(state == RestoreState.Failed)
                {
                    TextContent = Res.MDG_FAIL;
                    brush.Color = (Color)ColorConverter.ConvertFromString("#e31018");
                    TextforColor = brush;
                }
                else if (state == RestoreState.ItemOverFlow)
                {
                    TextContent = Res.MDG_FAIL_ITEMNUM;
                    brush.Color = (Color)ColorConverter.ConvertFromString("#e31018");
                    TextforColor = brush;
                }
                else if (state == RestoreState.DiscFull)
                {
                    TextContent = Res.MDG_FFAIL_FILESIZE;
                    brush.Color = (Color)ColorConverter.ConvertFromString("#407089");
                    TextforColor = brush;
                }
                else if (state == RestoreState.Success)
                {
                    TextContent = Res.PCW_Success;
                    brush.Color = (Color)ColorConverter.ConvertFromString("#0000FF");
                    TextforColor = brush;
                }
                else if (state == RestoreState.Cancel)
                {
                    TextContent = Res.DTR_TRANSFER_CANCEL;
                    brush.Color = (Color)ColorConverter.ConvertFromString("#FF0000");
                    TextforColor = brush;
                }
                OnPropertyChanged("State");
            }
        }
        public String _TextContent;
        public string TextContent
        {
            get { return _TextContent; }
            set
            {
                _TextContent = value;
                OnPropertyChanged("TextContent");
            }
        }
        public SolidColorBrush _TextforColor;
        public SolidColorBrush TextforColor
        {
            get { return _TextforColor; }
            set
            {
                _TextforColor = value;
                OnPropertyChanged("TextforColor");
            }
        }

        private int currentIdx;

        /// <summary>
        /// On the file path this is the number of FileItems, set in Start's deferred callback. On
        /// the Pims path it is the number of loaded records, taken in the delete phase or the error
        /// handler.
        /// </summary>
        private int totalCount;
        /// <summary>
        /// Counts ended jobs. Together with successCount and failCount, it decides when the file
        /// restore is complete.
        /// </summary>
        private int currentCount;

        private int successCount;
        private int failCount;
        Thread fileThread;
        BackupRestoreService pimsService;
        public IDeviceConnection CurrentConnection { get; set; }
        public DeviceInfo CurrentDeviceInfo { get; set; }
        public DriveInfo CurrentDriveInfo { get; set; }
        DeviceProfileInfo deviceProfileInfo;

        /// <summary>
        /// Gives a fallback finish for the Pims path when no service event follows the last
        /// progress report.
        /// </summary>
        DispatcherTimer _timer;
        int timerValue = 0;
        /// <summary>
        /// Read from the device profile for calendar and phonebook. The delete-phase check skips
        /// the limit when this is 0.
        /// </summary>
        public int MaxItemCount {get;set;}
        /// <summary>
        /// Set only by OnTimer. It makes service_BackupRestoreEvent return early, so success is not
        /// reported twice.
        /// </summary>
        bool isFinished = false;

        /// <summary>
        /// Set by Cancel. Start checks it only before it begins a transfer.
        /// </summary>
        public bool IsCanceled { get; set; }

        /// <summary>
        /// Video, photo and music become file restores whose data is a list of RestoreFileItem.
        /// Every other category is a Pims restore that keeps the data object as is.
        /// </summary>
        public RestoreContent( object data, CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent contenttype, bool isDataExist)
        {
            if (contenttype == BackupRestoreContent.CATEGORY_VIDEO
                || contenttype == BackupRestoreContent.CATEGORY_PHOTO
                || contenttype == BackupRestoreContent.CATEGORY_MUSIC)
            {
                Type = RestoreItemType.File;
                FileItems = data as List<RestoreFileItem>;
            }
            else
            {
                this.Data = data;
                Type = RestoreItemType.Pims;
            }
            this.IsDataExist = isDataExist;
            // The field is assigned directly, so no PropertyChanged is raised for IsChecked here.
            if(isDataExist )
                isChecked=true ;
            // SetTitle also assigns ContentType. It must run before anything reads the category.
            SetTitle(contenttype);
        }

        /// <summary>
        /// Resets counters and starts the path chosen by Type. deviceInfo supplies the connection
        /// for Pims, or the drive list for files.
        /// </summary>
        public void Start(DeviceInfo deviceInfo)
        {
            // A restore canceled before it starts reports Failed and the finish event, without
            // touching counters or the device.
            if (IsCanceled)
            {
                State = RestoreState.Failed;
                OnPropertyChanged("DisplayState");
                FinisiEvent();
                return;
            }                
            totalCount = 0;
            ProgressValue = 0;
            successCount = 0;
            currentCount = 0;
            CurrentDeviceInfo = deviceInfo;
            // Restoring has no branch in the State setter, so the displayed text and colour stay
            // as they were.
            State = RestoreState.Restoring;
            

            if (Type == RestoreItemType.Pims)
            {
                CurrentConnection = deviceInfo.Connection;
                // The limit is read before the service starts, because OnNotifyHandler compares
                // against MaxItemCount once the service reports its delete phase.
                GetPimsMaxItemCount();
                StartPimsTransfer();
            }
            else
            {
                jobList.Clear();
                // This drive is only the starting target. StartFileTrasnfer may move to another
                // drive when free space runs out.
                CurrentDriveInfo = deviceInfo.GetavailableDrive();
                CurrentConnection = CurrentDriveInfo.Connection;
                // Read once here. The folder lookups in StartFileTrasnfer rely on this profile, so
                // it must be set before the deferred callback runs.
                deviceProfileInfo = CurrentConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                
                // ContextIdle defers the work until the dispatcher has finished higher-priority
                // items. Start therefore returns first, and the Restoring state can be shown
                // before the copy loop runs.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                    new Action(() =>
                    {
                        totalCount = FileItems.Count;
                        StartFileTrasnfer();
                    })
                );
                
            }
        }

        /// <summary>
        /// Marks the restore as canceled, then stops the running service or every job that has not
        /// ended.
        /// </summary>
        public void Cancel()
        {
            IsCanceled = true;
            if (Type == RestoreItemType.Pims)
            {
                if (pimsService != null)
                {
                    pimsService.Cancel();
                }
            }
            else       // file service cancel
            {
                if (jobList.Count > 0)
                {
                    int jobcount = jobList.Count;
                    // Jobs are canceled from last to first, so RemoveAt(i) never shifts an index
                    // not yet visited. Afterwards jobList is empty.
                    for (int i = jobcount - 1; i >= 0; i--)
                    {
                        jobList[i].fileJob.CancelTransfer();
                        jobList.RemoveAt(i);
                    }
                }
            }
        }
        /// <summary>
        /// Only acts on the Pims path. Delegates compare equal by target and method, so the new
        /// delegate instance removes the handler added in StartPimsTransfer. The field is set to
        /// null, so Cancel and StartPimsTransfer then see no service.
        /// </summary>
        public void DisposePimsService()
        {
            if (Type == RestoreItemType.Pims)
            {
                if (pimsService != null)
                {
                    pimsService.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(service_BackupRestoreEvent);
                    pimsService.KillService();
                    pimsService = null;
                }
            }
        }

        /// <summary>
        /// Replaces any earlier service, so events from an old instance no longer reach this
        /// control.
        /// </summary>
        private void StartPimsTransfer()
        {
            if (pimsService != null)
            {
                DisposePimsService();
            }
            
            pimsService = new BackupRestoreService(this.CurrentConnection);
            pimsService.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(service_BackupRestoreEvent);
            // Progress arrives through OnNotifyHandler as the callback. The final result arrives
            // through BackupRestoreEvent in service_BackupRestoreEvent.
            pimsService.RestorePims(this.Data, ContentType, OnNotifyHandler);
        }

        /// <summary>
        /// Works in two phases. First it prepares a copy job for every item that has one, picking a
        /// drive and a target folder. Then it begins all prepared jobs together.
        /// </summary>
        private void StartFileTrasnfer()
        {
            try
            {
                foreach (RestoreFileItem restorefileItem in FileItems)
                {
                    // except if file is not exist on received directory
                    if (restorefileItem.fileJob != null)
                    {
                        // Resets Result to None. fileJob_JobEnd2 counts only items still at None,
                        // so each item is counted once.
                        restorefileItem.Result = TransferResult.None;

                        // check available drive for backup/restore for each file
                        foreach (DriveInfo device in CurrentDeviceInfo.DriveList)
                        {
                            // The check uses the current drive. A switch made for one item stays
                            // in effect for all later items.
                            if (!CheckDriveFreespace(CurrentDriveInfo, restorefileItem.localPath))
                            {
                                if (CurrentDeviceInfo.DriveList.Count > 1)
                                {
                                    // Asks for a drive other than the current one. The connection
                                    // follows the new drive, so the folders built below use it.
                                    CurrentDriveInfo = CurrentDeviceInfo.GetavailableDrive(CurrentDriveInfo);
                                    // The drive lookup can return null. Then no other drive is
                                    // available and the restore ends as a full disk below.
                                    if (CurrentDriveInfo != null)
                                        CurrentConnection = CurrentDriveInfo.Connection;
                                    if (CurrentDriveInfo == null || !CheckDriveFreespace(CurrentDriveInfo, restorefileItem.localPath))
                                    {
                                        // terminate restore
                                        State = RestoreState.DiscFull;
                                        // This path sets DiscFull and then queues the final state:
                                        // DiscFull with no failures, Failed otherwise, and raises
                                        // the finish event.
                                        Application.Current.Dispatcher.BeginInvoke(
                                            System.Windows.Threading.DispatcherPriority.Normal,
                                            new Action(() =>
                                            {
                                                ProgressValue = 100;
                                                Thread.Sleep(500);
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
                                            })
                                        );
                                        // Returning here also skips the Begin loop below, so no
                                        // job prepared in this call is started.
                                        return;
                                    }
                                }
                                else
                                {
                                    // With a single drive that is out of space, the result is
                                    // always DiscFull, whatever failCount holds.
                                    Application.Current.Dispatcher.BeginInvoke(
                                        System.Windows.Threading.DispatcherPriority.Normal,
                                        new Action(() =>
                                        {
                                            ProgressValue = 100;
                                            // This callback runs on the dispatcher thread. The
                                            // sleep therefore holds the UI at 100% for half a
                                            // second before the state changes.
                                            Thread.Sleep(500);
                                            // terminate restore
                                            State = RestoreState.DiscFull;
                                            OnPropertyChanged("DisplayState");
                                            FinisiEvent();
                                        })
                                    );
                                    return;
                                }
                            }
                        }
                        // isUpload is true, so no file is opened, no DRM check runs and validity
                        // stays true. Only the media type is used below.
                        TransferInfoItem itemSpec = GetItemSpecFromPath(restorefileItem.localPath, true);
                        string uploadFolderPath = GetUploadPath(GetMediaType());
                        DeviceFolder_ deviceFolder = null;

                        // melody files on Korean phones go through the Bluetooth connection
                        if ((itemSpec.mediaType == EMediaType.MT_AUDIO_MA2) && (itemSpec.mediaType == EMediaType.MT_AUDIO_MA3) && (itemSpec.mediaType == EMediaType.MT_AUDIO_MA5) &&
                            (itemSpec.mediaType == EMediaType.MT_AUDIO_MMF) && (itemSpec.mediaType == EMediaType.MT_AUDIO_RINGTONE))
                        {
                            // Korean market
                            if ((this.CurrentConnection.TargetMarket != null) && (this.CurrentConnection.TargetMarket.ToLower().Contains("korea")) && (this.CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE))
                            {
                                var flag = false;

                                // Takes the first Bluetooth connection of the same parent device.
                                // Without one, the current connection is used.
                                foreach (IDeviceConnection dev in CurrentConnection.Parent.DeviceConnectionList)
                                {
                                    if (dev.ConnectionMode == ConnectionMode.BLUETOOTH)
                                    {
                                        deviceFolder = new DeviceFolder_(dev);
                                        flag = true;
                                        break;    
                                    }
                                }
                                if (!flag) { deviceFolder = new DeviceFolder_(this.CurrentConnection); }                                
                            }
                            else 
                            {
                                deviceFolder = new DeviceFolder_(this.CurrentConnection);
                            }
                        } 
                        else
                        {
                            deviceFolder = new DeviceFolder_(this.CurrentConnection);
                        }

                        // For mass storage, the folder is derived from the profile's "music"
                        // default folder. When that starts with "root", the media-type folder is
                        // used with its first four characters cut off. Otherwise the part from the
                        // first backslash is kept.
                        if (CurrentConnection.ConnectionMode == ConnectionMode.USBMassStorage)
                        {
                            string df = GetDefaultFolderInProfile("music");
                            if (df != null && df.Length > 4 && df.Substring(0,4) == "root")
                            {
                                df = GetDefaultFolderFromMediaType(itemSpec.mediaType, deviceProfileInfo).Substring(4);
                                deviceFolder.Name = df;
                            } else
                            {
                                // For example, "Phone\Music" gives "\Music", and a name without a
                                // backslash gives "\".
                                int folderEndIndex = df.IndexOf('\\');
                                if(folderEndIndex < 0)
                                {
                                    deviceFolder.Name = "\\";
                                } else
                                {
                                    deviceFolder.Name = df.Substring(folderEndIndex);
                                }
                            }                           
                        }
                        else
                        {
                            // For example, "Pictures" becomes "\Pictures". A null folder gives
                            // "\".
                            string targetDefaultFolder = GetDefaultFolderFromMediaType(itemSpec.mediaType, deviceProfileInfo);
                            deviceFolder.Name = @"\" + targetDefaultFolder;
                        }
                        restorefileItem.targetFolder = deviceFolder;
                        // The source node is built from the local file's directory and file name.
                        restorefileItem.sourceFile = FileService_.CreateLocalFileNode(Path.GetDirectoryName(restorefileItem.localPath), Path.GetFileName(restorefileItem.localPath));
                        // The handler is subscribed before the job is begun below.
                        restorefileItem.fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_JobEnd2);
                        // CopyTo takes the job by ref and binds it to the source file and the
                        // target folder.
                        restorefileItem.sourceFile.CopyTo(restorefileItem.targetFolder, ref restorefileItem.fileJob);
                        jobList.Add(restorefileItem);
                    }
                }
                // Jobs begin only after every item is prepared. jobList is then complete before
                // any JobEnd can arrive.
                foreach (RestoreFileItem fileItem in jobList)
                {
                    fileItem.fileJob.Begin();
                }

            }
            catch (Exception e)
            {
                // WriteError logs the exception and then throws it again, so it leaves this
                // dispatcher callback. Items after the failing one get no job.
                WriteError(e);
            }
        }
        
        /// <summary>
        /// JobEnd can be raised off the UI thread. BeginInvoke moves the counting onto the
        /// dispatcher, so updates to the counters and jobList happen one at a time.
        /// </summary>
        private void fileJob_JobEnd2(object sender, JobEndEventArgs e)
        {
            Trace.WriteLine(string.Format("{0} - {1}",e.JobInfo.Error.ToString(),e.JobInfo.FileName));
                        
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() =>
                {
                    try
                    {
                        // Jobs are matched by file name without extension and without case. Among
                        // items with the same name, one whose job is still running is preferred.
                        RestoreFileItem fileItem = GetRestoreFile(e.JobInfo.FileName);
                        if (fileItem == null)
                        {                           
                            return;
                        }

                        // An item whose Result is already set was counted before. A repeated end
                        // event is ignored.
                        if (fileItem.Result != TransferResult.None)
                        {
                            return;
                        }

                        jobList.Remove(fileItem);

                        // The error value is compared as lowercase text with "fail". Any other
                        // value counts as success.
                        if (e.JobInfo.Error.ToString().ToLower().Equals("fail"))
                        {
                            fileItem.Result = TransferResult.Failed;
                            failCount++;
                        }
                        else
                        {
                            fileItem.Result = TransferResult.Success;
                            successCount++;
                        }

                        currentCount++;

                        if (currentCount < totalCount)
                        {
                            // Integer division rounds down. For example, 3 of 8 ended jobs gives
                            // 300 / 8 = 37.
                            ProgressValue = (currentCount * 100) / totalCount;
                            // Percent is a string, so its format specifier has no effect. A line
                            // reads like "37%3/8 - FileName:a.jpg".
                            WriteLog(string.Format("{0:d}{1:d}/{2:d} - FileName:{3}", Percent, currentCount, totalCount, e.JobInfo.FileName));
                        }
                        else if (currentCount == totalCount)
                        {
                            ProgressValue = 100;
                            WriteLog(string.Format("{0:d}{1:d}/{2:d} - FileName:{3}", Percent, currentCount, totalCount, e.JobInfo.FileName));
                            // The sleep runs on the dispatcher, so the UI holds at 100% for one
                            // second before the final state shows.
                            Thread.Sleep(1000);
                            // One failure or more gives Failed, whether some or all items failed.
                            // Only a run with no failure gives Success.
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
                            // The notification and the finish event are queued as a separate
                            // dispatcher item. They run after this callback returns.
                            Application.Current.Dispatcher.BeginInvoke(
                                System.Windows.Threading.DispatcherPriority.Normal,
                                new Action(() =>
                                {
                                    OnPropertyChanged("DisplayState");
                                    FinisiEvent();
                                })
                            );
                        }
                    }
                    catch (Exception ee)
                    {
                        WriteError(ee);
                    }
                })
            );
        }

        /// <summary>
        /// Reads one field from the calendar or phonebook profile only. Other categories, and
        /// profiles without the field, leave MaxItemCount unchanged.
        /// </summary>
        private void GetPimsMaxItemCount()
        {
            DataFieldInfo data = null;
            int value =0;
            ProfileAccessor accessor = new ProfileAccessor(CurrentConnection);
            if(ContentType == BackupRestoreContent.CATEGORY_CALENDAR)
            {   
                IDeviceProfile calendar = accessor.GetDeviceProfile("Calendar");
                    data = calendar.GetFieldInfo(0x00090000);
                if(data !=null)
                {
                   // A value that does not parse sets MaxItemCount to 0, which the check made
                   // while deleting treats as no limit.
                   MaxItemCount = Int32.TryParse(data.value, out value)?value:0;
                    return;
                }
            }
            else if (ContentType == BackupRestoreContent.CATEGORY_PHONEBOOK)
            {
                IDeviceProfile calendar = accessor.GetDeviceProfile("Phonebook");
                data = calendar.GetFieldInfo(0x00050009);
                if (data != null)
                {
                    MaxItemCount = Int32.TryParse(data.value, out value) ? value : 0;
                    return;
                }
            }
        }

        /// <summary>
        /// Scans every target-path entry and compares Contents without regard to case. A later
        /// match overwrites an earlier one. The result is an empty string when nothing matches.
        /// </summary>
        private string GetTargetFolderFrmDeviceProfile()
        {
            string targetFolder = string.Empty;

            foreach (BnRTargetFolders info in deviceProfileInfo._BackupRestoreTargetPath )
            {
                if (ContentType == BackupRestoreContent.CATEGORY_MUSIC && info.Contents.ToUpper().Equals("MUSIC"))                
                {
                    targetFolder = info.FolderName;
                }
                else if (ContentType == BackupRestoreContent.CATEGORY_VIDEO && info.Contents.ToUpper().Equals("VIDEO"))
                {
                    targetFolder = info.FolderName;
                }
                else if (ContentType == BackupRestoreContent.CATEGORY_PHOTO && info.Contents.ToUpper().Equals("PHOTO"))
                {
                    targetFolder = info.FolderName;
                }
            }

            return targetFolder;
        }

        /// <summary>
        /// Example: path "Phone\Music\Pop\a.mp3" is cut at the first backslash to
        /// "\Music\Pop\a.mp3". The directory "\Music\Pop" then gives ParentPath "\Music" and Name
        /// "Pop".
        /// </summary>
        private DeviceFolder_ GetTargetFolder(string path, string local)
        {
            DeviceFolder_ targetFolder = new DeviceFolder_(this.CurrentConnection);
            string tmp = path;
            tmp = Path.GetDirectoryName(tmp.Substring(tmp.IndexOf('\\')));
           
            targetFolder.ParentPath = Path.GetDirectoryName(tmp);
            targetFolder.Name = Path.GetFileName(tmp);
            return targetFolder;
        }

        /// <summary>
        /// Returns the folder of the first entry whose Contents equals target exactly, including
        /// case. One leading backslash is removed. The result is null when no entry matches.
        /// </summary>
        private string GetDefaultFolderInProfile (string target)
        {
            foreach (DefalutFolders info in deviceProfileInfo._DefaultFolder)
            {
                if (info.Contents == target)
                {
                    string folderName = info.FolderName;
                    // The empty check comes first, because Substring(0, 1) on an empty string
                    // throws. An empty folder name is returned as it is.
                    if (folderName != "" && folderName.Substring(0, 1) == "\\")
                    {
                        folderName = folderName.Substring(1);
                    }

                    return folderName;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the three file categories to their base media type. Every other category gives
        /// MT_UNKNOWN.
        /// </summary>
        private EMediaType GetMediaType()
        {
            EMediaType eType = EMediaType.MT_UNKNOWN;
            if (ContentType == BackupRestoreContent.CATEGORY_MUSIC)
            {
                eType = EMediaType.MT_AUDIO;
            }
            else if (ContentType == BackupRestoreContent.CATEGORY_VIDEO)
            {
                eType = EMediaType.MT_VIDEO;
            }
            else if (ContentType == BackupRestoreContent.CATEGORY_PHOTO)
            {
                eType = EMediaType.MT_PHOTO;
            }
            return eType;
        }
        /// <summary>
        /// Looks up the profile folder for music, video or photo. Other categories give an empty
        /// string, and a missing profile entry gives null.
        /// </summary>
        private string GetTargetDefaultFolder()
        {
            string folder = string.Empty;

            if (ContentType == BackupRestoreContent.CATEGORY_MUSIC )
            {
                folder = GetDefaultFolderInProfile("music");
            }
            else if (ContentType == BackupRestoreContent.CATEGORY_VIDEO )
            {
                folder = GetDefaultFolderInProfile("video");
            }
            else if (ContentType == BackupRestoreContent.CATEGORY_PHOTO )
            {
                folder = GetDefaultFolderInProfile("photo");
            }
            return folder; 
        }

        /// <summary>
        /// Called on each finishing branch. It raises a widget event to the backup/restore widget,
        /// with this control as sender and a name that depends on the category.
        /// </summary>
        private void FinisiEvent()
        {
            WidgetEventArgs eventName = new WidgetEventArgs();
            eventName.Destination = WidgetEventDestination.Widget_BackupRestore;
            eventName.EventName = getEventName();
            WidgetEventAgent.CallEvent(this, eventName);
        }

        /// <summary>
        /// Assigns ContentType as well as Title. A category without a case keeps Title null.
        /// </summary>
        private void SetTitle(BackupRestoreContent contenttype)
        {
            ContentType = contenttype;
            switch (contenttype)
            {
                case BackupRestoreContent.CATEGORY_PHONEBOOK:
                    this.Title = Res.MDG_TRANSFERING_PHONEBOOK;
                    break;
                case BackupRestoreContent.CATEGORY_CALENDAR:
                    this.Title = Res.MDG_TRANSFERING_CALENDAR;
                    break;
                case BackupRestoreContent.CATEGORY_MEMO:
                    this.Title = Res.MDG_TRANSFERING_MEMO;
                    break;
                case BackupRestoreContent.CATEGORY_SMS:
                    this.Title = Res.MDG_TRANSFERING_SMS;
                    break;
                case BackupRestoreContent.CATEGORY_MMS:
                    this.Title = Res.MDG_TRANSFERING_MMS;
                    break;
                case BackupRestoreContent.CATEGORY_PHOTO:
                    this.Title = Res.MDG_TRANSFERING_PHOTO;
                    break;
                case BackupRestoreContent.CATEGORY_VIDEO:
                    this.Title = Res.MDG_TRANSFERING_VIDEO;
                    break;
                case BackupRestoreContent.CATEGORY_MUSIC:
                    this.Title = Res.MDG_TRANSFERING_MUSIC;
                    break;
            }
        }

        /// <summary>
        /// Copying is allowed only when free space is strictly greater than the file length, so
        /// equal sizes are refused. FileInfo.Length throws FileNotFoundException when the local
        /// file does not exist.
        /// </summary>
        private bool CheckDriveFreespace(DriveInfo di, string filePath)
        {
            bool enableCopy = false;
            di.Refresh();
            FileInfo info = new FileInfo(filePath);
            if (di.FreeByteSize > (ulong)info.Length)
            {
                enableCopy = true;
            }

            return enableCopy;
        }

        /// <summary>
        /// Categories not listed below get PhonebookSent, the starting value.
        /// </summary>
        private WidgetEventName getEventName()
        {
            WidgetEventName eventName = WidgetEventName.PhonebookSent;
            switch (this.ContentType)
            {
                case BackupRestoreContent.CATEGORY_PHONEBOOK:
                    eventName = WidgetEventName.PhonebookSent;
                    break;
                case BackupRestoreContent.CATEGORY_CALENDAR:
                    eventName = WidgetEventName.CalendarSent;
                    break;
                case BackupRestoreContent.CATEGORY_MEMO:
                    eventName = WidgetEventName.MemoSent;
                    break;
                case BackupRestoreContent.CATEGORY_SMS:
                    eventName = WidgetEventName.SMSSent;
                    break;
                case BackupRestoreContent.CATEGORY_MMS:
                    eventName = WidgetEventName.MMSSent;
                    break;
                case BackupRestoreContent.CATEGORY_VIDEO:
                    eventName = WidgetEventName.VideoSent;
                    break;
                case BackupRestoreContent.CATEGORY_PHOTO:
                    eventName = WidgetEventName.PhotoSent;
                    break;
                case BackupRestoreContent.CATEGORY_MUSIC:
                    eventName = WidgetEventName.MusicSent;
                    break;
            }
            return eventName;
        }

        /// <summary>
        /// Collects path parts and the media type of a local file. When isUpload is false, it also
        /// checks device support and DRM subscription.
        /// </summary>
        private TransferInfoItem GetItemSpecFromPath(string filePath, bool isUpload)
        {
            TransferInfoItem transferInfo = new TransferInfoItem();
            CalleVex.Media.FileFormat format = new FileFormat();
            transferInfo.fullPath = filePath;
            transferInfo.filename = Path.GetFileName(filePath);
            transferInfo.parentPath = Path.GetDirectoryName(filePath);
            transferInfo.mediaType = format.RetrieveFileMediaType(filePath);
            // When the type is unknown, it falls back to the detector for formats the media
            // library does not support.
            if (transferInfo.mediaType == EMediaType.MT_UNKNOWN)
            {
                transferInfo.mediaType = format.RetrieveNotSupportMediaType(filePath);
            }
            transferInfo.isValidity = true;

            if (!isUpload)
            {
                transferInfo.isValidity = GetSupportContents(filePath, transferInfo.mediaType, ref transferInfo.fileSize);
            }
            transferInfo.isSubscription = false;
            if (!isUpload)
            {
                if (transferInfo.mediaType == EMediaType.DrmForward)
                {
                    DRMManager drmManager = new DRMManager();
                    long start = 0;
                    long end = 0;

                    if (drmManager.IsSubScription(filePath, ref start, ref end))
                    {
                        transferInfo.isSubscription = true;
                    }
                }
            }

            transferInfo.thumbnail = null;
            return transferInfo;
        }

        /// <summary>
        /// Decides whether the connected device accepts the file. fileSize receives the file
        /// length. The checks run in a fixed order, and the first one that decides returns.
        /// </summary>
        private bool GetSupportContents(string filePath, EMediaType mediaType, ref long fileSize)
        {
            // The file is opened only to read its length. When opening fails, the message is
            // written to the console and the method returns false.
            FileStream fs = null;
            try
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            }
            catch (Exception e)
            {
                Console.WriteLine(string.Format("Invalid Error - {0}", e.Message));
            }
            if (fs == null)
                return false;
            fileSize = fs.Length;
            fs.Close();

            string fileExt = Path.GetExtension(filePath).ToUpper();
            string modelFilePath = null;

            // Reads the model property from the first MTP or Bluetooth connection. It stays null
            // when there is none.
            foreach (IDeviceConnection conn in CurrentConnection.Parent.DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.MTP || conn.ConnectionMode == ConnectionMode.BLUETOOTH)
                {
                    modelFilePath = conn.GetModelDBProperty("DCAProgID");
                    break;
                }
            }

            DeviceProfileInfo deviceProfile = CurrentConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            // A profile with no default folders accepts every file.
            if (deviceProfile._DefaultFolder.Count == 0)
            {
                return true;
            }

            // The extension is matched by substring after lowering. For example, ".MA3" matches
            // "ma3".
            if (fileExt.ToLower().Contains("ma5") || fileExt.ToLower().Contains("ma3") || fileExt.ToLower().Contains("ma2") || fileExt.ToLower().Contains("mmf"))
            {
                if (CurrentConnection.TargetMarket != null && CurrentConnection.TargetMarket.ToLower().Contains("korea") && CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                {
                    if (modelFilePath == null || (!modelFilePath.ToUpper().Contains("MITSOBEX")))
                    {
                        return true;
                    }
                }
            }

            // Media types are tested as bit flags. A type belongs to a family when it shares a bit
            // with that family's value.
            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
#region AUDIO
                if (deviceProfile._supportMediaType.isDisableMusic)
                {
                    return false;
                }
                if (deviceProfile._supportMediaType._MusicInfo.Count == 0)
                {
                    if (CurrentConnection.TypeOfDevice != ConnectedDeviceType.PHONE) return false;
                }
                // An operator-specific rule for Korean phones that are not in mass-storage mode.
                // Audio is refused unless the model property contains the tested marker.
                if (CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE &&
                    CurrentConnection.ModelName != null &&
                    ModeManager.GetOperatorFromModelName(CurrentConnection.ModelName) == "SKT" &&
                    CurrentConnection.TargetMarket != null && CurrentConnection.TargetMarket.ToLower().Contains("korea") &&
                    CurrentConnection.ConnectionMode !=  ConnectionMode.USBMassStorage )
                {
                    if (modelFilePath == null || (!modelFilePath.ToUpper().Contains("MITSOBEX")))
                        return false;
                }

                if (mediaType == EMediaType.DrmForward)
                {
                    return true;
                }
                // For example, extension ".MP3" matches a music format "mp3". The first format
                // that matches accepts the file.
                foreach (SupportMediaDetailInfo item in deviceProfile._supportMediaType._MusicInfo)
                {
                    if (fileExt.ToLower().Contains(item.mediaFormat.ToLower()))
                    {
                        return true;
                    }
                }
#endregion
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
#region IMAGE
                if (deviceProfile._supportMediaType.isDisablePhoto)
                {
                    return false;
                }
                // A photo is accepted whenever the profile lists any image format. The extension
                // is not compared.
                if (deviceProfile._supportMediaType._ImageInfo.Count > 0)
                {
                    return true;
                }
#endregion
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {                
#region VIDEO
                if (deviceProfile._supportMediaType.isDisableVideo)
                {
                    return false;
                }
                if (deviceProfile._supportMediaType._VideoInfo.Count > 0)
                {
                    return true;
                }
                foreach (SupportMediaDetailInfo item in deviceProfile._supportMediaType._VideoInfo)
                {
                    if (fileExt.ToLower().Contains(item.mediaFormat.ToLower()))
                    {
                        return true;
                    }
                }
#endregion
            }
            else if ((mediaType & EMediaType.MT_UNKNOWN) > 0)
            {               
#region ETC
                foreach (SupportMediaDetailInfo item in deviceProfile._supportMediaType._EtcInfo)
                {
                    if (fileExt.ToLower().Contains(item.mediaFormat.ToLower()))
                    {
                        return true;
                    }
                }
#endregion
            }
            else if (mediaType == EMediaType.MT_OFFICE_PPT)
            {                
#region POWERPOINT
                if (CurrentConnection.TypeOfDevice == ConnectedDeviceType.Tablet)
                {
                    return true;
                }
#endregion
            }            
            else if ((mediaType & EMediaType.MT_OFFICE) > 0)
            {
                return true;
            }
            else if ((mediaType & EMediaType.MT_FLASH) > 0)
            {
                return true;
            }
            else if (mediaType == EMediaType.UserDefined)
            {
                return true;
            }
            return false;
        }       
        /// <summary>
        /// Picks a download folder for the media family from RegistryManager. Types outside audio,
        /// video and photo get the general download folder.
        /// </summary>
        private string GetUploadPath(EMediaType mediaType)
        {
            string uploadPath = null;
            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                uploadPath = RegistryManager.GetDownloadAudioFolderPath();
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                uploadPath = RegistryManager.GetDownloadVideoFolderPath();
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                uploadPath = RegistryManager.GetDownloadPhotoFolderPath();
            }           
            else
            {
                uploadPath = RegistryManager.GetDownloadFolderPath();
            }

            return uploadPath;
        }

        /// <summary>
        /// Maps a media type to a device default folder from the profile. Melody formats and MGI
        /// images on Korean phones use their own folders. Types not matched give null.
        /// </summary>
        private string GetDefaultFolderFromMediaType(EMediaType mediaType, DeviceProfileInfo dpInfo)
        {
            string targetDefaultFolder = null;
            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                // melody formats on Korean phones use the melody folder
                if ((mediaType == EMediaType.MT_AUDIO_MA5) || (mediaType == EMediaType.MT_AUDIO_MA3) || (mediaType == EMediaType.MT_AUDIO_MMF) ||
                    (mediaType == EMediaType.MT_AUDIO_MA2) || (mediaType == EMediaType.MT_AUDIO_RINGTONE))
                {
                    // Korean market
                    if ((this.CurrentConnection.TargetMarket != null) && (this.CurrentConnection.TargetMarket.ToLower().Contains("korea")) && (this.CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE))
                    {
                        // On DRIVEMemory volumes no folder is given. The non-mass-storage caller
                        // then builds the name "\" from the null.
                        if (this.CurrentConnection.VolumeInfo == VolumeInfo.DRIVEMemory) return null;
                        targetDefaultFolder = GetDefaultFolderInProfile("melody");
                        return targetDefaultFolder;              
                    }
                }
                targetDefaultFolder = GetDefaultFolderInProfile("music");
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                targetDefaultFolder = GetDefaultFolderInProfile("video");
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                if (mediaType == EMediaType.MT_PHOTO_MGI)
                {
                    // Korean market
                    if ((this.CurrentConnection.TargetMarket != null) && (this.CurrentConnection.TargetMarket.ToLower().Contains("korea")) && (this.CurrentConnection.TypeOfDevice == ConnectedDeviceType.PHONE))
                    {

                        targetDefaultFolder = GetDefaultFolderInProfile("myImage");
                        return targetDefaultFolder;
                    }
                }
                targetDefaultFolder = GetDefaultFolderInProfile("photo");
            }
            else if ((mediaType & EMediaType.MT_OFFICE_PPT) > 0)
            {
                targetDefaultFolder = GetDefaultFolderInProfile("text");
            }
            else if ((mediaType & EMediaType.MT_FLASH) > 0)
            {
                targetDefaultFolder = GetDefaultFolderInProfile("flash");
            }
            else if( mediaType == EMediaType.MT_UCC_DNSE)
            {
                targetDefaultFolder = GetDefaultFolderInProfile("dnse");
            }
            else if (mediaType == EMediaType.MT_UCC_UCI)
            {
                targetDefaultFolder = GetDefaultFolderInProfile("uci");
            }
            else
            {
                targetDefaultFolder = null;
            }
            return targetDefaultFolder;
        }

        /// <summary>
        /// Finds the restore item for a finished job by comparing base file names without regard to
        /// case.
        /// </summary>
        private RestoreFileItem GetRestoreFile(string fileName)
        {
            // The name must contain a dot. LastIndexOf returns -1 otherwise, and Substring then
            // throws.
            int extSeparatorIndex = fileName.LastIndexOf(".");
            string filenameWithoutExt = fileName.Substring(0, extSeparatorIndex).ToLower();

            RestoreFileItem fileItem = null;

            foreach (RestoreFileItem item in FileItems)
            {
                FileInfo info = new FileInfo(item.localPath);
                // Replace removes every occurrence of the extension text. For example,
                // "C:\b\Song.MP3" gives "song", which matches a job named "song.mp3".
                string localfile = info.Name.Replace(info.Extension, "").ToLower();

                if (localfile.Equals(filenameWithoutExt))
                {
                    // The first match is kept as a fallback. A match still in jobList replaces it
                    // and ends the search.
                    if (fileItem == null)
                        fileItem = item;
                    if (jobList.Contains(item))
                    {
                        fileItem = item;
                        break;
                    }
                }
            }

            return fileItem;
        }
        /// PIMS Transfer EventHandler
        public void OnNotifyHandler(IService service, ServiceEventArgs e)
        {
            // While the service reports Failed, progress is ignored and no finish event is raised
            // here.
            if (service.State == ServiceState.Failed)
            {
                return;
            }
            else if (service.State == ServiceState.Delete)
            {
                // In the delete phase, the number of records to restore is taken from the data the
                // service loaded.
                if (ContentType == BackupRestoreContent.CATEGORY_PHONEBOOK)
                {
                    var loadedContent = pimsService.LoadedData as PhoneBookData;
                    totalCount = loadedContent.dataList.Count;
                }
                if (ContentType == BackupRestoreContent.CATEGORY_CALENDAR)
                {
                    var loadedContent = pimsService.LoadedData as CalendarItems;
                    totalCount = loadedContent.Items.Count;
                }
                // The count must exceed MaxItemCount, so a backup holding exactly the limit is
                // accepted. If GetPimsMaxItemCount found no field, MaxItemCount stays 0 and no check
                // is made.
                if (MaxItemCount > 0 && totalCount > MaxItemCount)
                {
                    State = RestoreState.ItemOverFlow;
                    service.CancelClose();
                    OnPropertyChanged("DisplayState");
                    FinisiEvent();
                    return;
                }                
            }            

            string log = string.Format("{0} TotalCount:{1:d},RemainedCount{2:d}", service.DeviceProfileForApp.Category.ToString(),e.totalActionCount, e.remainedActionCount);
            Trace.WriteLine(log);
            // remainedActionCount includes the current action. For example, total 10 and remaining
            // 4 give (10 - 3) * 100 / 10 = 70. Remaining 1 gives 100 and starts the fallback
            // timer.
            if (e.totalActionCount > 0 && e.remainedActionCount - 1 >=0)
            {
                if (e.totalActionCount != 0)
                    ProgressValue = ((e.totalActionCount - (e.remainedActionCount - 1)) * 100) / e.totalActionCount;
                if (e.remainedActionCount - 1 == 0)
                {
                    ProgressValue = 100;
                    // If no BackupRestoreEvent arrives within about eleven seconds, OnTimer
                    // reports success.
                    StartTimer();
                }
            }            
        }

        /// <summary>
        /// Creates a new timer on each call. Setting IsEnabled to true starts it.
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
        /// Stops and unhooks the current timer. It does nothing when none has been created.
        /// </summary>
        private void StopTimer()
        {
            if(_timer != null)
            {
                _timer.IsEnabled = false;
                _timer.Tick -= new EventHandler(OnTimer);
            }
        }

        private void OnTimer(object sender, System.EventArgs arg)
        {
            timerValue++;
            // The check runs on the tick that takes the counter past PimsTimeOut.
            if (timerValue > PimsTimeOut)
            {
                StopTimer();
                State = RestoreState.Success;
                OnPropertyChanged("DisplayState");
                // The flag is set before the finish event. A service event arriving later then
                // returns early.
                isFinished = true;
                FinisiEvent();
            }
        }

        /// <summary>
        /// Handles the final result of the Pims service. The timer is stopped first, so the
        /// fallback cannot report success after a real result.
        /// </summary>
        void service_BackupRestoreEvent(object sender, BackupRestoreEventArgs e)
        {
            StopTimer();
            if (isFinished) return;
            if (e.BnRState == BackupRestoreState.Finish)
            {
                ProgressValue = 100;
                // The sleep runs on the thread that raised the event. It keeps 100% showing for
                // one second before Success.
                Thread.Sleep(1000);
                State = RestoreState.Success;
            }
            else if (e.BnRState == BackupRestoreState.Error)
            {
                Thread.Sleep(500);
                // content count over case
                if (ContentType == BackupRestoreContent.CATEGORY_PHONEBOOK)
                {
                    var loadedContent = pimsService.LoadedData as PhoneBookData;
                    if (loadedContent != null)
                        totalCount = loadedContent.dataList.Count;
                }
                if (ContentType == BackupRestoreContent.CATEGORY_CALENDAR)
                {
                    var loadedContent = pimsService.LoadedData as CalendarItems;
                    if (loadedContent != null)
                        totalCount = loadedContent.Items.Count;
                }

                // The Error branch uses ">=" while the branch for any other state uses ">". A
                // count exactly at the limit is therefore overflow after Error but Failed
                // otherwise. With no limit read (MaxItemCount 0) an error is Failed.
                if (MaxItemCount > 0 && totalCount >= MaxItemCount)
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
                 // With MaxItemCount 500, a count of 500 gives Failed here and 501 gives
                 // ItemOverFlow. With MaxItemCount 0, any positive count gives ItemOverFlow.
                 if(totalCount > MaxItemCount)
                 {
                    State = RestoreState.ItemOverFlow;
                 }
                 else
                 {
                    State = RestoreState.Failed;
                 }
            }
            OnPropertyChanged("DisplayState");
            // The service is disposed before the finish event, so handlers of that event see no
            // live service and no further service events arrive.
            DisposePimsService();
            FinisiEvent();
        }
        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Raises PropertyChanged for one name. Nothing happens when no handler is attached.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                System.ComponentModel.PropertyChangedEventArgs args = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Raises one notification per name, in the given order.
        /// </summary>
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// The timestamp uses "hh", a 12-hour clock without an AM or PM marker. Each line goes both
        /// to Trace and to DebugLog.
        /// </summary>
        private void WriteLog(string msg)
        {
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
            string logMsg = string.Format("{0} : [{1}]-{2}", timestamp, this.GetType().Name,msg);
            Trace.WriteLine(logMsg);
            DebugLog(logMsg);
        }

        /// <summary>
        /// Logs the message and stack trace, then throws the same exception again, so callers still
        /// see the failure.
        /// </summary>
        private void WriteError(Exception e)
        {
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
            string logMsg = string.Format("{0} : [{1}]-Message:{2}\r\n{0} : [{1}]-StacTrace:{3}", timestamp, this.GetType().Name, e.Message, e.StackTrace);
            WriteLog(logMsg);
            throw e;
        }

        private void DebugLog(string msg)
        {
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
            // Each entry also records the category and the current state, so log lines from
            // different restores can be told apart.
            OBRARENLogger.Log(string.Format("{0} : [{1}][{2}][{3}]-{4}", timestamp, this.GetType().Name, ContentType.ToString(), State.ToString(), msg), 3);
        }
    }
}
