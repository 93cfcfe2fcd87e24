/*
 * Models what a restore screen shows about the device's storage and about one backup file.
 * DriveInfo asks the device helper for free and total bytes and keeps the sizes in whole
 * megabytes, plus a used percentage. It raises change notifications for both the raw numbers and
 * their formatted text. SBUFileInfo reads name, creation time and length from a backup file on
 * disk and holds a list of SBUFileContent entries. Cancel, Stop, InitConentes and SetContentState
 * each walk Contents and rewrite RestoreState under different filters. Cancel also asks a busy
 * PIMS workspace view model to stop.
 */
using System;
using System.Collections.Generic;

using Kies.Interface.Device;
using Kies.MVVM;
using System.ComponentModel;
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.Windows.Input;
using Kies.Locale.Resources;
using System.Windows;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using DeviceHost.Pims;
    
namespace Kies.Plugin.DeviceHost.Popup
{
    public class DriveInfo : ViewModelBase
    {
        private bool _isChecked;
        private long _totalSize;
        private long _usedSize;
        private long _freeSize;
        private bool _enableExternal;
        private ulong _freeByteSize;

        public ICommand DriveCheckedCommand { get; set; }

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
        /// Type only yields Internal or External, so the name is always one of those two resource
        /// strings.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string driveName = string.Empty;
                if (Type == Kies.Interface.Device.VolumeInfo.Internal)
                {
                    driveName = Res.MNU_Internal;
                }
                else if (Type == Kies.Interface.Device.VolumeInfo.External)
                {
                    driveName = Res.MNU_External;
                }
                
                return driveName;
            }
        }

        public VolumeInfo Type
        {
            get
            {
                // A volume that can't be browsed counts as Internal. A browsable one is Internal
                // when marked so, or when it is Unknown over an MTP connection, and External
                // otherwise, including Unknown over other modes.
                if (DeviceConnectionInfo.CanBeBrowsed)
                {
                    if (DeviceConnectionInfo.VolumeInfo == VolumeInfo.Internal || (DeviceConnectionInfo.VolumeInfo == VolumeInfo.Unknown && DeviceConnectionInfo.ConnectionMode == ConnectionMode.MTP))
                    {
                        return VolumeInfo.Internal;
                    }

                    return VolumeInfo.External;
                }
                return VolumeInfo.Internal;
            }
        }

        /// <summary>
        /// Holds megabytes after Refresh; each size setter also notifies its matching
        /// formatted-string property so bound text updates.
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
        /// Reads the used percentage that Refresh stores in UsedSize; the setter writes the field
        /// directly and raises no notification.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return (int)this.UsedSize;
            }
            set
            {
                _usedSize= value;                
            }
        }

        public string TotalDiscSpace
        {
            get
            {
                return FormatDiscSize(_totalSize);
            }
        }
        public string FreeDiscSpace
        {
            get
            {
                return FormatDiscSize(_freeSize);
            }
        }
        public string UsedDiscSpace
        {
            get
            {
                return FormatDiscSize(_usedSize);
            }
        }

        public ulong FreeByteSize
        {
            get { return _freeByteSize; }
        }
        public IDeviceHelper DeviceHelper { get; set; }
        public IDeviceConnectionInfo DeviceConnectionInfo { get; set; }

        /// <summary>
        /// DeviceHelper and DeviceConnectionInfo are assigned before Refresh, which needs both.
        /// </summary>
        public DriveInfo(IDeviceConnectionInfo deviceConnectionInfo, IDeviceHelper deviceHelper, ICommand driveCheckedCommand)
        {
            DeviceConnectionInfo = deviceConnectionInfo;
            DeviceHelper = deviceHelper;
            DriveCheckedCommand = driveCheckedCommand;
            IsChecked = true;
            Refresh();
        }

        

        /// <summary>
        /// Input is in megabytes. Values above 1024 show in GB with one decimal, so 15258 gives
        /// 14.9GB; 1024 or less stays in whole MB, so 1024 gives 1024MB.
        /// </summary>
        private string FormatDiscSize(long size)
        {
            if (size > 1024)
                return string.Format("{0:0.0}GB", ((double)size / 1024));
            return string.Format("{0:d}MB", (int)size);
        }

        /// <summary>
        /// 드라이브 사이즈 정보 갱신 
        /// </summary>
        public void Refresh()
        {
            long free = 0;
            long total = 0;
            // Byte counts arrive through the ref arguments; zero or negative values become 0
            // below.
            DeviceHelper.GetMemorySize(DeviceConnectionInfo, ref free, ref total);
            // Integer division truncates to whole MB: 16,000,000,000 bytes gives 15258, and
            // 4,000,000,000 gives 3814.
            TotalSize = total > 0 ? total / (1024 * 1024) : 0;
            FreeSize = free > 0 ? free / (1024 * 1024) : 0;
            if (TotalSize > 0)
            {
                // Stores a truncated percentage, not megabytes: (15258 - 3814) * 100 / 15258 = 75.
                // When TotalSize is 0, this step is skipped, so there is no division by zero and
                // UsedSize keeps its earlier value.
                UsedSize = (((TotalSize - FreeSize) * 100) / TotalSize);
            }
        }


    }

    public class SBUFileInfo
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public DateTime CreateDateTime { get; set; }
        public long FileSize { get; set; }
        /// <summary>
        /// Picks the largest unit that reaches 1. It shows one decimal unless the first decimal
        /// digit, truncated, is 0. So 1,600,000 bytes is 1.526 MB, (int)15.26 % 10 = 5, giving
        /// 1.5MB; 2,100,000 bytes is 2.003 MB, giving 2MB. Below 1 KB the size is shown as a KB
        /// fraction, so 512 bytes is 0.5KB.
        /// </summary>
        public string FileSizeString 
        {
            get
            {
                string sizeString = string.Empty;
                double byte2Kilo = (double)(FileSize / 1024.0);
                double kilo2Mega = (double)(FileSize / (1024.0 * 1024));
                double mega2Giga = (double)(FileSize / (1024.0 * 1024 * 1024));
                
                if (mega2Giga >= 1)
                {
                    if (((int)(mega2Giga * 10.0) % 10) == 0)
                    {
                        sizeString = string.Format("{0:d}{1}", (int)mega2Giga, "GB");
                    }
                    else
                    {
                        sizeString = string.Format("{0:0.0}{1}", mega2Giga, "GB");
                    }
                }
                else if (kilo2Mega >= 1)
                {
                    if (((int)(kilo2Mega * 10.0) % 10) == 0)
                    {
                        sizeString = string.Format("{0:d}{1}", (int)kilo2Mega, "MB");
                    }
                    else
                    {
                        sizeString = string.Format("{0:0.0}{1}", kilo2Mega, "MB");
                    }
                }
                else if (byte2Kilo >= 1)
                {
                    if (((int)(byte2Kilo * 10.0) % 10) == 0)
                    {
                        sizeString = string.Format("{0:d}{1}", (int)byte2Kilo, "KB");
                    }
                    else
                    {
                        sizeString = string.Format("{0:0.0}{1}", byte2Kilo, "KB");
                    }                    
                }
                else
                {
                    sizeString = string.Format("{0:0.0}{1}", (double)byte2Kilo, "KB");
                }
                return sizeString;
            }
        }

        public string DateTime
        {
            get
            {
                return CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        public string Date
        {
            get
            {
                return CreateDateTime.ToString("yyyy-MM-dd");
            }
        }

        public string Time
        {
            get
            {
                return CreateDateTime.ToString("HH:mm:ss");
            }
        }

        public string FileType { get; set; }
        public string TargetPath { get; set; }


        public List<SBUFileContent> Contents { get; set; }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when no such file exists, so filePath must
        /// name an existing file; CreationTime is local time.
        /// </summary>
        public SBUFileInfo(string filePath, string targetPath)
        {            
            // Contents starts empty on every new instance.
            Contents = new List<SBUFileContent>();

            FileInfo fileInfo = new FileInfo(filePath);
            FileName = fileInfo.Name;
            CreateDateTime = fileInfo.CreationTime;
            FileSize = fileInfo.Length;
            FilePath = filePath;
            TargetPath = targetPath;
        }

        /// <summary>
        /// 진행중인 것이 있는 경우 취소
        /// Data모듈에게 Cancel 지시
        /// </summary>
        public void Cancel()
        {
            foreach (SBUFileContent content in Contents)
            {
                // Only Restoring and Ready contents become Cancel; contents in any other state
                // keep it.
                if (content.State == RestoreState.Restoring)
                {
                    // A restoring PIMS content is told to cancel only while its view model is
                    // Loading or Saving; the content is marked Cancel either way.
                    if (content.Type == ErrorManagementHelper.FLAG_SERVICE_PIMS)
                    {
                        if (content.WorkSpaceVM != null)
                        {
                            if (content.WorkSpaceVM.State == ServiceState.Loading || content.WorkSpaceVM.State == ServiceState.Saving)
                            {
                                content.WorkSpaceVM.Cancel();
                            }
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
        /// 중단사유에 따라
        /// 중지 / 미지원 으로 구분
        /// </summary>
        /// <param name="reason"></param>
        private void Stop(RestoreState reason)
        {
            for (int i = 0; i < this.Contents.Count; i++)
            {
                SBUFileContent content = Contents[i];
                // Contents with no data, unchecked, or already canceled keep their state; the rest
                // change only if Restoring or Ready.
                if (content.IsDataExist == false || content.IsChecked == false)
                    continue;
                if (content.IsCanceled == true)
                    continue;

                if (content.State == RestoreState.Restoring || content.State == RestoreState.Ready)
                {
                    content.State = reason;
                }
            }
        }
        /// <summary>
        /// SelectCompletePage를 거치기전 반복복원을 하거나, Cancel상태를 강제초기화해줌
        /// Main Viewmodel에서 RestoreFilesCommand와 Cancel으로부터 눌렸을경우
        /// 체크를 걸어준다
        /// </summary>
        public void InitConentes()
        {
            foreach (SBUFileContent conent in Contents)
            {
                // Contents without data are left as they are, keeping their checked, enabled,
                // canceled and state values.
                if (conent.IsDataExist)
                {
                    conent.IsChecked = true;
                    conent.IsEnabled = true;
                    conent.IsCanceled = false;
                    conent.State = RestoreState.None;
                }
            }
        }
        /// <summary>
        /// SelectDataPage, BackupComplete를 거치기전 
        /// 처음 SbuFile이 로드되었을때 뿐 아니라
        /// 반복 복원을 하면 이전복원 상태를 그대로 유지하기때문에 
        /// SetState  하지않으면 뷰에 반영이 목됨
        /// Main Viewmodel로 부터 LoadSbuFile, Cancel, RestoreFilesCommand으로부터 눌렸을 경우 호출되는 함수
        /// </summary>
        /// <param name="state"></param>
        public void SetContentState(RestoreState state)
        {
            // Applies to every content, including those without data, unlike InitConentes.
            foreach (SBUFileContent conent in Contents)
            {
                conent.State = state;
            }
        }
    }
}
