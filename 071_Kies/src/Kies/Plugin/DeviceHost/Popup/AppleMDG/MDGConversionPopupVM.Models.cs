/*
 * Holds the models behind a phone-data conversion and restore popup, plus helpers on the popup
 * view model that turn content kinds into localized labels and build phonebook progress text.
 * DriveInfo asks DeviceHelper for a device's memory as soon as it is built. It keeps total and
 * free space in megabytes and used space as a percentage, and raises change notifications so bound
 * size text refreshes. SBUFileInfo owns a list of SBUFileContent entries, and its Cancel, Stop,
 * reset and bulk-state methods walk that list setting State. The State setter on each entry picks
 * the status text and colour the view shows. SBUFileContent constructors sort content into
 * multimedia entries, which carry FileItems, and PIMS entries, which carry raw Data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using System.Windows.Media;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Sync;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.MDGLib.CommonForMDG;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    public partial class MDGConversionPopupVM : ViewModelBase
    {
        #region Variables
        /// <summary>
        /// Created in the signaled state, so the first WaitOne on it returns at once and later
        /// waits block until Set is called.
        /// </summary>
        private static AutoResetEvent _autoResetEvent = new AutoResetEvent(true);
        /// <summary>
        /// Size unit labels, ordered from the smallest unit to the largest.
        /// </summary>
        private static readonly string[] EXT = { "Byte", "KB", "MB", "GB", "T" };

        /// <summary>
        /// Builds the phonebook progress label, stores it in PhoneBooktrans and returns the same
        /// string. When bShow is false the label is cleared. When async OBEX is supported the
        /// counts are ignored and the overall ProgressValue is shown as a percentage. Otherwise
        /// both counts are formatted with the unit resource, for example 3 of 10 items becomes the
        /// unit text for 3, a slash, then the unit text for 10.
        /// </summary>
        private string SetTransPhoneBookItem(int TransItems, int Total, bool bShow)
        {
            if (!bShow)
            {
                PhoneBooktrans = string.Empty;
                return PhoneBooktrans;
            }

            if (IsAsyncobexSupport)
            {
                PhoneBooktrans = ProgressValue + "%";
            }
            else
            {
                PhoneBooktrans = string.Format(Res.MSG_Unit_Multi, TransItems) + "/" + string.Format(Res.MSG_Unit_Multi, Total);
            }
            return PhoneBooktrans;
        }

        /// <summary>
        /// Pairs a device connection with a string-keyed map of PostItemInfo lists, so both travel
        /// together as one item.
        /// </summary>
        public class XmlItemToSend
        {
            public IDeviceConnectionInfo conInfo;
            public Dictionary<string, List<PostItemInfo>> channelInfo;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps a restore content kind to its localized menu label. Phonebook and PhoneBook both
        /// give the same phonebook text, and NONE or any kind not listed gives an empty string.
        /// </summary>
        private string RestoreTypeToString(BackupRestoreContent type)
        {
            string types = string.Empty;
            switch (type)
            {
                case BackupRestoreContent.BookMark:
                    types = Res.MNU_ItemBookmark;
                    break;
                case BackupRestoreContent.NONE:
                    types = String.Empty;
                    break;
                case BackupRestoreContent.Phonebook:
                    types = Res.MSG_Phonebook;
                    break;
                case BackupRestoreContent.PhoneBook:
                    types = Res.MSG_Phonebook;
                    break;
                case BackupRestoreContent.Calendar:
                    types = Res.MNU_Calendar;
                    break;
                case BackupRestoreContent.Memo:
                    types = Res.MNU_Memo;
                    break;
                case BackupRestoreContent.Message:
                    types = Res.MSG_Message;
                    break;
                case BackupRestoreContent.Music:
                    types = Res.MNU_Music;
                    break;
                case BackupRestoreContent.Photo:
                    types = Res.MNU_Photo;
                    break;
                case BackupRestoreContent.Video:
                    types = Res.MNU_Video;
                    break;
                case BackupRestoreContent.OtherContents:
                    types =Res.MSG_OtherContentFiles;
                    break;
                case BackupRestoreContent.Podcast:
                    types = Res.MNU_PodcastMainTitle;
                    break;
                default:
                    types = String.Empty;
                    break;
            }
            return types;
        }

        /// <summary>
        /// Maps a device content type to its localized label, with CONTACTS shown as the phonebook
        /// text. Unlisted types give an empty string, and any exception raised during the lookup is
        /// swallowed, so the result is also empty then.
        /// </summary>
        private string ContentTypeToString(CONTENTTYPE type)
        {
            string types = string.Empty;

            try
            {
                switch (type)
                {
                    case CONTENTTYPE.CONTACTS:
                        types = Res.MSG_Phonebook;
                        break;
                    case CONTENTTYPE.CALENDAR:
                        types = Res.MNU_Calendar;
                        break;
                    case CONTENTTYPE.MEMO:
                        types = Res.MNU_Memo;
                        break;
                    case CONTENTTYPE.MESSAGE:
                        types = Res.MSG_Message;
                        break;
                    case CONTENTTYPE.MUSIC:
                        types = Res.MNU_Music;
                        break;

                    case CONTENTTYPE.PICTURE:
                        types = Res.MNU_Photo;
                        break;
                    case CONTENTTYPE.VIDEO:
                        types = Res.MNU_Video;
                        break;

                    case CONTENTTYPE.ETC:
                        types = Res.MSG_OtherContentFiles;
                        break;
                    case CONTENTTYPE.CALLLOG:
                        types = Res.MNU_CallLog;
                        break;
                    default:
                        types = String.Empty;
                        break;
                }
            }
            catch (Exception)
            {
            }

            return types;
        }

        #endregion Methods

        /// <summary>
        /// Drops the popup's _staticVM and _View references before base disposal, so neither stays
        /// reachable through these fields once the popup is gone.
        /// </summary>
        protected override void OnDispose()
        {
            _staticVM = null;
            _View = null;
            base.OnDispose();
        }

        #region ::: E N U M S :::
        private enum SYSGEOTYPE
        {
            GEO_NATION = 0x0001,         // Nation
            GEO_LATITUDE = 0x0002,         // Latitude
            GEO_LONGITUDE = 0x0003,         // Longitude
            GEO_ISO2 = 0x0004,         // Alpha ISO 2 (2-letter) code
            GEO_ISO3 = 0x0005,         // Alpha ISO 3 (3-letter) code (same as ISO SN)
            GEO_RFC1766 = 0x0006,         // RFC 1766
            GEO_LCID = 0x0007,         // Locale identifier
            GEO_FRIENDLYNAME = 0x0008,         // Friendly name
            GEO_OFFICIALNAME = 0x0009,         // Full display name
            GEO_TIMEZONES = 0x000A,         // Time zone ids (REG_MULTI_SZ format)
            GEO_OFFICIALLANGUAGES = 0x000B,         // Official language list (REG_MULTI_SZ format)
        }

        private enum GEOCLASS
        {
            NATION = 16,
            REGION = 14,
        }
        #endregion ::: E N U M S :::
    }

    /// <summary>
    /// Plain holder for one folder's name, creation date and path, all kept as strings with no
    /// formatting or validation.
    /// </summary>
    public class AppleFolderModel
    {
        public string FolderName { get; set; }
        public string FolderMakeDate { get; set; }
        public string FolderPath { get; set; }

        public AppleFolderModel()
        {

        }
    }
    /// <summary>
    /// Immutable-by-convention pair of a display name and an integer type code, both set only
    /// through the constructor.
    /// </summary>
    public class ScheduleSupportType
    {
        public string Name { get; set; }
        public int Type { get; set; }
        public ScheduleSupportType(string name, int type)
        {
            this.Name = name;
            this.Type = type;
        }
    }



    /// <summary>
    /// Tracks one file through a transfer: its backup source entry, the path it came from, the
    /// local path used for the transfer and the transfer result. Podcast entries built by
    /// SBUFileContent get the same value in both paths.
    /// </summary>
    public class FileItem
    {
        public SBUFile sbuFile;
        public string originalPath;
        public string localPath;
        public TransferResult Result;
    }

    /// <summary>
    /// Bindable view of one device drive's capacity and checked state. Its sizes come only from
    /// Refresh, which the constructor calls immediately.
    /// </summary>
    public class DriveInfo : ViewModelBase
    {
        #region Properties
        private bool _isChecked;

        /// <summary>
        /// After Refresh, _totalSize and _freeSize hold whole megabytes, while _usedSize holds a
        /// percentage from 0 to 100, not a size.
        /// </summary>
        private long _totalSize = 0;
        private long _usedSize = 0;
        private long _freeSize = 0;
        public ICommand DriveCheckedCommand { get; set; }
        private bool _enableExternal = false;
        private ulong _freeByteSize;
        
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Type only ever returns INTERNAL_MEM or EXTERNAL_MEM, so in practice this always yields
        /// one of the two localized drive labels.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string ret = string.Empty;
                if (this.Type == VolumeInfo.INTERNAL_MEM)
                {
                    ret = Res.MNU_Internal;
                }
                else if (this.Type == VolumeInfo.EXTERNAL_MEM)
                {
                    ret = Res.MNU_External;
                }
                return ret;
            }
        }

        /// <summary>
        /// Decides which memory the connection points at. A browsable device counts as internal
        /// when its volume is INTERNAL_MEM, or when the volume is NONE and the connection is in
        /// mass-storage mode. Any other browsable volume counts as external. A device that cannot
        /// be browsed is always treated as internal.
        /// </summary>
        public VolumeInfo Type
        {
            get
            {
                if (DeviceConnectionInfo.CanBeBrowsed)
                {
                    if (DeviceConnectionInfo.VolumeInfo == VolumeInfo.INTERNAL_MEM || (DeviceConnectionInfo.VolumeInfo == VolumeInfo.NONE && DeviceConnectionInfo.ConnectionMode == ConnectionMode.MASS_STORAGE))
                    {
                        return VolumeInfo.INTERNAL_MEM;
                    }
                    else
                    {
                        return VolumeInfo.EXTERNAL_MEM;
                    }
                }
                return VolumeInfo.INTERNAL_MEM;
            }
        }

        /// <summary>
        /// The setter also raises TotalDiscSpace, so a binding to the formatted text refreshes
        /// whenever the raw value changes. UsedSize and FreeSize follow the same pattern for their
        /// own text.
        /// </summary>
        public long TotalSize
        {
            get { return _totalSize; }
            set
            {
                _totalSize = value;
                OnPropertyChanged("TotalSize");
                OnPropertyChanged("TotalDiscSpace");
            }
        }

        public long UsedSize
        {
            get { return _usedSize; }
            set
            {
                _usedSize = value;
                OnPropertyChanged("UsedSize");
                OnPropertyChanged("UsedDiscSpace");
            }
        }
        public long FreeSize
        {
            get { return _freeSize; }
            set
            {
                _freeSize = value;
                OnPropertyChanged("FreeSize");
                OnPropertyChanged("FreeDiscSpace");
            }
        }

        public bool EnableExternal
        {
            get { return _enableExternal; }
            set
            {
                _enableExternal = value;
                OnPropertyChanged("EnableExternal");
            }
        }

        /// <summary>
        /// Returns the used percentage as an int. The setter writes the backing field directly
        /// without raising any notification, so UsedSize and UsedDiscSpace bindings do not refresh
        /// when it is set.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return (int)this.UsedSize;
            }
            set
            {
                _usedSize = value;
            }
        }

        /// <summary>
        /// All three text properties format the stored megabyte values through FormatDiscSize.
        /// </summary>
        public string TotalDiscSpace
        {
            get { return FormatDiscSize(this._totalSize); }
        }

        public string FreeDiscSpace
        {
            get { return FormatDiscSize(this._freeSize); }
        }

        public string UsedDiscSpace
        {
            get { return FormatDiscSize(this._usedSize); }
        }

        public ulong FreeByteSize
        {
            get { return this._freeByteSize; }
        }

        public IDeviceHelper DeviceHelper { get; set; }
        public IDeviceConnectionInfo DeviceConnectionInfo { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// The constructor queries the device through Refresh straight away, so
        /// deviceConnectionInfo and deviceHelper must already be usable when it runs. The drive
        /// starts checked.
        /// </summary>
        public DriveInfo(IDeviceConnectionInfo deviceConnectionInfo, IDeviceHelper deviceHelper, ICommand driveCheckedCommand)
        {
            this.DeviceConnectionInfo = deviceConnectionInfo;
            this.DeviceHelper = deviceHelper;
            this.DriveCheckedCommand = driveCheckedCommand;
            this.IsChecked = true;
            this.Refresh();
        }

        #endregion

        #region Method

        /// <summary>
        /// Takes megabytes and switches to gigabytes only above 1024. For example, 2048 gives
        /// "2.0GB", exactly 1024 gives "1024MB" and 500 gives "500MB". The decimal separator
        /// follows the current culture.
        /// </summary>
        private string FormatDiscSize(long size)
        {
            if (size > 1 * 1024)
            {
                return string.Format("{0:0.0}GB", (double)size / 1024);
            }
            return string.Format("{0:d}MB", (int)size); ;
        }

        /// <summary>
        /// Reads the free and total byte counts and converts them to whole megabytes by integer
        /// division, treating zero or negative counts as 0. Used space becomes a truncated
        /// percentage: a total of 32000 MB with 8000 MB free gives (24000*100)/32000 = 75. When the
        /// total is 0 the percentage is not recomputed and keeps its old value, which avoids a
        /// division by zero.
        /// </summary>
        public void Refresh()
        {
            long avaliableFreeSpace = 0, totalNumberOfBytes = 0;
            this.DeviceHelper.GetMemorySize(this.DeviceConnectionInfo, ref avaliableFreeSpace, ref totalNumberOfBytes);

            this.TotalSize = totalNumberOfBytes > 0 ? totalNumberOfBytes / (1024 * 1024) : 0;
            this.FreeSize = avaliableFreeSpace > 0 ? avaliableFreeSpace / (1024 * 1024) : 0;

            if (this.TotalSize > 0)
            {
                this.UsedSize = (TotalSize - FreeSize) * 100 / TotalSize;
            }

        }

        #endregion
    }

    /// <summary>
    /// Describes one backup file: where it lives, when it was made, its size and its list of
    /// restorable contents. Its methods move every content entry's State together.
    /// </summary>
    public class SBUFileInfo
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public DateTime CreateDateTime { get; set; } //Sbu file Create Time
        public long FileSize { get; set; }
        /// <summary>
        /// Picks the largest unit whose value is at least 1 and drops the decimal when the tenths
        /// digit is zero. For example, 1572864 bytes is 1.5 MB, giving "1.5MB", and 2.04 GB gives
        /// "2GB". Below 1 KB the value always keeps one decimal in KB, so 512 bytes gives "0.5KB"
        /// and 0 gives "0.0KB". The GB divisor is computed in int arithmetic, and 1073741824 still
        /// fits in an int.
        /// </summary>
        public string FileSizeString
        {
            get
            {
                string strFileSize = string.Empty;

                double KB = (double)1024;
                double MB = (double)(1024 * 1024);
                double GB = (double)(1024 * 1024 * 1024);


                double kbData = (double)FileSize / KB;
                double mbData = (double)FileSize / MB;
                double gbData = (double)FileSize / GB;

                if (gbData >= 1.0)
                {
                    if ((int)(gbData * 10) % 10 == 0)
                        strFileSize = string.Format("{0:d}{1}", (int)gbData, "GB");
                    else
                        strFileSize = string.Format("{0:0.0}{1}", gbData, "GB");
                }
                else if (mbData >= 1.0)
                {
                    if ((int)(mbData * 10) % 10 == 0)
                        strFileSize = string.Format("{0:d}{1}", (int)mbData, "MB");
                    else
                        strFileSize = string.Format("{0:0.0}{1}", mbData, "MB");
                }
                else if (kbData >= 1.0)
                {
                    if ((int)(kbData * 10) % 10 == 0)
                        strFileSize = string.Format("{0:d}{1}", (int)kbData, "KB");
                    else
                        strFileSize = string.Format("{0:0.0}{1}", kbData, "KB");
                }
                else
                {
                    strFileSize = string.Format("{0:0.0}{1}", kbData, "KB");
                }

                return strFileSize;
            }
        }
        /// <summary>
        /// Fixed, culture-independent layouts on a 24-hour clock, so 2:05 PM shows as 14:05:00.
        /// </summary>
        public string DateTime { get { return CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss"); } }
        public string Date { get { return CreateDateTime.ToString("yyyy-MM-dd"); } }
        public string Time { get { return CreateDateTime.ToString("HH:mm:ss"); } }

        public string FileType { get; set; }

        public string TargetPath { get; set; }
        public List<SBUFileContent> Contents { get; set; }

        /// <summary>
        /// Contents starts empty and is filled by the caller; TargetPath is the destination handed
        /// in by the creator.
        /// </summary>
        public SBUFileInfo(string targetPath)
        {
            Contents = new List<SBUFileContent>();
            TargetPath = targetPath;
        }

        /// <summary>
        /// Only entries that are Restoring or Ready change. For a Restoring PIMS entry whose
        /// workspace is executing or already asked to cancel, the workspace's own Cancel is called
        /// first. Both Restoring and Ready entries then become Cancel, and entries in Success,
        /// Failed or any other state are left alone.
        /// </summary>
        public void Cancel()
        {
            foreach (SBUFileContent content in Contents)
            {
                if (content.State == RestoreState.Restoring)
                {
                    if (content.Type == RestoreItemType.Pims)
                    {
                        if (content.WorkSpaceVM != null)
                        {
                            if (content.WorkSpaceVM.State == ServiceState.EXECUTING
                                || content.WorkSpaceVM.State == ServiceState.REQUEST_CANCEL)
                                content.WorkSpaceVM.Cancel();
                        }
                    }

                    content.State = RestoreState.Cancel;
                }
                else if (content.State == RestoreState.Ready)
                {
                    content.State = RestoreState.Cancel;
                }
            }
        }

        /// <summary>
        /// Ends in-flight work with the given outcome state. Only entries that have data, are
        /// checked, are not flagged IsCanceled, and are still Restoring or Ready receive the
        /// reason; all others keep their state.
        /// </summary>
        private void Stop(RestoreState reason)
        {
            for (int idx = 0; idx < Contents.Count; idx++)
            {
                SBUFileContent content = this.Contents[idx];
                if (content.IsDataExist && content.IsChecked)
                {
                    if (!content.IsCanceled)
                    {
                        if (content.State == RestoreState.Restoring || content.State == RestoreState.Ready)
                        {
                            content.State = reason;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets every entry that has data to checked, enabled, not cancelled and state None
        /// before a new run. Entries without data keep whatever flags they had.
        /// </summary>
        public void InitConentes()
        {
            foreach (SBUFileContent content in Contents)
            {
                if (content.IsDataExist)
                {
                    content.IsChecked = true;
                    content.IsEnabled = true;
                    content.IsCanceled = false;
                    content.State = RestoreState.None;
                }
            }
        }

        /// <summary>
        /// Assigns the same state to every entry, whether or not it has data. Each assignment goes
        /// through the State setter, so each entry's text and colour update too.
        /// </summary>
        public void SetContentState(RestoreState state)
        {
            foreach (SBUFileContent content in Contents)
                content.State = state;
        }
    }

    /// <summary>
    /// One restorable content kind inside a backup file, bindable for checkbox, enabled flag and
    /// status text. Multimedia kinds work through FileItems, while PIMS kinds work through Data and
    /// an optional workspace view model.
    /// </summary>
    public class SBUFileContent : ViewModelBase
    {
        private bool isChecked;
        private bool isDataExist;
        private RestoreState state;
        private bool isEnabled = true;

        public int MaxItemCount { get; set; }

        public bool IsCanceled { get; set; }
        public RestoreItemType Type { get; set; }

        public IDeviceHost DeviceHost { get; set; }
        /// <summary>
        /// For PIMS, an IPimsDataModel handler's ItemsCount is used when Data implements it.
        /// Otherwise Message data must be a List of MessageSMSInfo and MMS data a List of
        /// MessageMMSInfo, since these are direct casts and any other object type throws. Other
        /// PIMS kinds count 0. Multimedia kinds count FileItems, so that list must have been set.
        /// </summary>
        public int ItemCount
        {
            get
            {
                if (Type == RestoreItemType.Pims)
                {
                    int itemCount = 0;

                    IPimsDataModel handler = this.Data as IPimsDataModel;
                    if (handler != null)
                    {
                        return handler.ItemsCount;
                    }
                    else
                    {
                        if (this.ContentType == BackupRestoreContent.Message)
                        {
                            itemCount += (List<MessageSMSInfo>)Data != null ? ((List<MessageSMSInfo>)Data).Count : 0;
                        }
                        else if (this.ContentType == BackupRestoreContent.MMS)
                        {
                            itemCount += (List<MessageMMSInfo>)Data != null ? ((List<MessageMMSInfo>)Data).Count : 0;
                        }
                    }
                    return itemCount;
                }
                return FileItems.Count;
            }
        }
        public DeviceServiceEnum ServiceEnum { get; set; }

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
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public BackupRestoreContent ContentType { get; set; }
        public EMediaType MediaType { get; set; }

        public object Data { get; set; }

        /// <summary>
        /// Each outcome sets its localized text and a freshly built brush. Restoring clears the
        /// text but keeps the previous brush. States not listed here, such as None, leave both the
        /// text and the colour unchanged. The change is also written to the console with the state
        /// name and text.
        /// </summary>
        public RestoreState State
        {
            get { return state; }
            set
            {
                state = value;
                SolidColorBrush brushforeColor = new SolidColorBrush();
                Color conforcolor;
                switch (state)
                {
                    case RestoreState.Ready:
                        TextContent = Res.MNU_ReadyTransmit;
                        conforcolor = (Color)ColorConverter.ConvertFromString("#5d5d5d");
                        brushforeColor.Color = conforcolor;
                        TextforColor = brushforeColor;
                        break;
                    case RestoreState.Restoring:
                        TextContent = string.Empty;
                        break;
                    case RestoreState.Failed:
                        TextContent = Res.MNU_FailedTransmit;
                        conforcolor = (Color)ColorConverter.ConvertFromString("#e31018");
                        brushforeColor.Color = conforcolor;
                        TextforColor = brushforeColor;
                        break;
                    case RestoreState.ItemOverFlow:
                        TextContent = Res.MNU_PartialTransmit;
                        conforcolor = (Color)ColorConverter.ConvertFromString("#e31018");
                        brushforeColor.Color = conforcolor;
                        TextforColor = brushforeColor;
                        break;
                    case RestoreState.DiscFull:
                        TextContent = Res.MNU_StopTransmitByCapacity;
                        conforcolor = (Color)ColorConverter.ConvertFromString("#407089");
                        brushforeColor.Color = conforcolor;
                        TextforColor = brushforeColor;
                        break;
                    case RestoreState.Success:
                        TextContent = Res.MNU_Success;
                        conforcolor = (Color)ColorConverter.ConvertFromString("#FF0000");
                        brushforeColor.Color = conforcolor;
                        TextforColor = brushforeColor;
                        break;
                    case RestoreState.Cancel:
                        TextContent = Res.MNU_CancelTransmit;
                        conforcolor = (Color)ColorConverter.ConvertFromString("#FF0000");
                        brushforeColor.Color = conforcolor;
                        TextforColor = brushforeColor;
                        break;
                }
                OnPropertyChanged("State");
                Console.WriteLine(string.Format("State:{0}\r\nTextContent:{1}", state.ToString(), TextContent));
            }
        }

        private string _TextContent;
        public string TextContent
        {
            get
            {
                return this._TextContent;
            }
            set
            {
                this._TextContent = value;
                OnPropertyChanged("TextContent");
            }
        }
        private SolidColorBrush _TextforColor;
        public SolidColorBrush TextforColor
        {
            get
            {
                return this._TextforColor;
            }
            set
            {
                this._TextforColor = value;
                OnPropertyChanged("TextforColor");
            }
        }
        /// <summary>
        /// For Music, Photo and Video this is the data list passed in, or null if the data is
        /// another type. For Podcast it is built from PostObject file paths. PIMS entries never set
        /// it.
        /// </summary>
        public List<FileItem> FileItems { get; set; }

        /// <summary>
        /// Cancel on the owning SBUFileInfo stops this workspace while a PIMS restore is running.
        /// </summary>
        public IPimsWorkSpaceVMForMDG WorkSpaceVM { get; set; }

        #region Constructors
       
        /// <summary>
        /// Sorts the content into multimedia or PIMS. GetMediaType reads ContentType, so
        /// ContentType has to be assigned before it is called. Podcast data must be a List of
        /// PostObject here, because the loop runs over the result of an as-cast and a null result
        /// throws. The backing field isChecked is set directly, so no change notification is
        /// raised, and MaxItemCount stays 0 with this overload.
        /// </summary>
        public SBUFileContent(object data, BackupRestoreContent contenttype, bool isDataExist)
        {
            this.ContentType = contenttype;
            if (contenttype == BackupRestoreContent.Music || contenttype == BackupRestoreContent.Photo || contenttype == BackupRestoreContent.Video)
            {
                this.Type = RestoreItemType.Multimedia;
                this.MediaType = GetMediaType();
                this.FileItems = data as List<FileItem>;
            }
            else if (contenttype == BackupRestoreContent.Podcast)
            {
                this.Type = RestoreItemType.Multimedia;
                this.MediaType = GetMediaType();
                this.Data = data;
                this.FileItems = new List<FileItem>();
                foreach (var item in this.Data as List<Kies.Interface.Sync.PostObject>)
                {
                    FileItem fileitem = new FileItem();
                    fileitem.localPath = item.FilePath;
                    fileitem.originalPath = item.FilePath;
                    FileItems.Add(fileitem);
                }
            }
            else
            {
                this.Data = data;
                this.Type = RestoreItemType.Pims;
            }
            this.ServiceEnum = GetServiceEnum(contenttype);

            this.IsDataExist = isDataExist;

            if (isDataExist)
                this.isChecked = true;
        }

        /// <summary>
        /// A disabled entry is forced unchecked even when it has data. An enabled entry with data
        /// stays checked, as the chained constructor already set it.
        /// </summary>
        public SBUFileContent(object data, BackupRestoreContent contenttype, bool isDataExist, bool Enable)
            : this(data, contenttype, isDataExist)
        {
            this.IsEnabled = Enable;
            if (IsEnabled)
            {
                if (isDataExist)
                    this.IsChecked = true;
            }
            else
            {
                this.IsChecked = false;
            }
        }

        /// <summary>
        /// This overload records MaxItemCount for PIMS content only. Podcast data is stored here
        /// and each PostObject entry becomes a FileItem with the same local and original path.
        /// </summary>
        public SBUFileContent(object data, BackupRestoreContent contenttype, bool isDataExist, int maxItemCount)
        {
            this.ContentType = contenttype;
            if (contenttype == BackupRestoreContent.Music || contenttype == BackupRestoreContent.Photo || contenttype == BackupRestoreContent.Video)
            {
                this.Type = RestoreItemType.Multimedia;
                this.MediaType = GetMediaType();
                this.FileItems = data as List<FileItem>;
            }
            else if (contenttype == BackupRestoreContent.Podcast)
            {
                this.Type = RestoreItemType.Multimedia;
                this.MediaType = GetMediaType();
                this.Data = data;
                this.FileItems = new List<FileItem>();
                List<Kies.Interface.Sync.PostObject> posts = data as List<Kies.Interface.Sync.PostObject>;
                // In this overload, Podcast data that is not a PostObject list leaves FileItems
                // empty rather than stopping construction.
                if (posts != null)
                {
                    foreach (var item in posts)
                    {
                        FileItem fileitem = new FileItem();
                        fileitem.localPath = item.FilePath;
                        fileitem.originalPath = item.FilePath;
                        FileItems.Add(fileitem);
                    }
                }
            }
            else
            {
                this.Data = data;
                this.Type = RestoreItemType.Pims;
                this.MaxItemCount = maxItemCount;
            }
            this.IsDataExist = isDataExist;
            this.ServiceEnum = GetServiceEnum(contenttype);

            if (isDataExist)
                this.isChecked = true;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Only Phonebook, Calendar, Memo, Music, Photo, Video and Podcast have a service. Message,
        /// BookMark, PhoneBook and every other kind map to Unknown.
        /// </summary>
        private DeviceServiceEnum GetServiceEnum(BackupRestoreContent contentType)
        {
            switch (contentType)
            {
                case BackupRestoreContent.Phonebook:
                    return DeviceServiceEnum.PhoneBookService;
                case BackupRestoreContent.Calendar:
                    return DeviceServiceEnum.CalendarService;
                case BackupRestoreContent.Memo:
                    return DeviceServiceEnum.MemoService;
                case BackupRestoreContent.Music:
                    return DeviceServiceEnum.MusicService;
                case BackupRestoreContent.Photo:
                    return DeviceServiceEnum.PhotoService;
                case BackupRestoreContent.Video:
                    return DeviceServiceEnum.VideoService;
                case BackupRestoreContent.Podcast:
                    return DeviceServiceEnum.PodCastService;
                default:
                    return DeviceServiceEnum.Unknown;
            }
        }

        /// <summary>
        /// Derives the media type from the already-assigned ContentType, with Podcast treated as
        /// iPod audio. Non-multimedia kinds give None.
        /// </summary>
        private EMediaType GetMediaType()
        {
            EMediaType type = EMediaType.None;

            if (ContentType == BackupRestoreContent.Photo)
            {
                type = EMediaType.Image;
            }
            else if (ContentType == BackupRestoreContent.Video)
            {
                type = EMediaType.Video;
            }
            else if (ContentType == BackupRestoreContent.Music)
            {
                type = EMediaType.Audio;
            }
            else if (ContentType == BackupRestoreContent.Podcast)
            {
                type = EMediaType.iPodAudio;
            }
            return type;
        }
        #endregion
    }
}
