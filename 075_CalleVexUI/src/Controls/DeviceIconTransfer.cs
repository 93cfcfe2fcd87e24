/*
 * Moves files between the PC and a connected device for a device icon widget. Drops arrive in
 * OnDropBegin, which routes them as one of three things: local paths, device-to-PC uploads, or
 * online-shop download requests. PreTransferFilebyIFile and PreTransferFileForPodCast check each
 * file (format, DRM, name length, free space, overwrite), build one copy job per file and queue it
 * in the shared DataTransferWindow, whose Start runs the work. Progress and results come back
 * through the parent control, which is a DeviceIconCtrl or a DeviceIconSubCtrl, and through
 * WndProc messages during video conversion. Subscription files are only sent once LoginPopup or
 * RegisterDevice has moved _ActivateDevice to Activate_device.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Xml;
using System.IO;
using System.Data;
using System.Web;

using System.Collections;

using WD = CalleVex.Services.DeviceDataServiceImpl;
using RM = CalleVex.Common.Util.RegistryManager;
using MessageType = CalleVex.UI.Dialogs.TypedMessagePanel.MessageType;

using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.VideoConverter;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using static CalleVex.Common.Data.PhotoInfo;

using CalleVex.Media;
using CalleVex.Media.DRM;

using CalleVex.Services.FileServiceImpl;


using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Common;

using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls
{
    public class DeviceIconTransfer : UserControl
    {


        #region Member Valirable

        /// <summary>
        /// 0x0400 is the Win32 WM_USER base, so these two private message ids sit just above it.
        /// WndProc compares incoming messages with them to pick up video conversion progress and
        /// error reports.
        /// </summary>
        const int WM_MCL_PROGRESS = 0x0400 + 0x00D0;
        const int WM_MCL_ERROR_VALUE = 0x0400 + 0x00D1;

        /// <summary>
        /// Transfer queue shared by every entry point in this class. It is created in the
        /// constructor with this control as its owner. Its dataSource count, its NotSupportCnt and
        /// RemoveCnt counters and its _CurrentConvertingItem are read and reset by the methods
        /// below.
        /// </summary>
        public DataTransferWindow _DataTransferWindow = null;

        /// <summary>
        /// Subscription activation state. It starts at Before_login and is changed only by
        /// LoginPopup and RegisterDevice. PreTransferFilebyIFile and LoginProcess read it to decide
        /// whether subscription files may be sent.
        /// </summary>
        public ActivateState _ActivateDevice = ActivateState.Before_login;
        /// <summary>
        /// Filled once in the constructor by GetDeviceUID. LoginPopup compares it with the
        /// account's registered device entries, and RegisterDevice URL-encodes it for the
        /// registration call.
        /// </summary>
        public string _deviceUID = null;

        private CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection _deviceConnection;
        /// <summary>
        /// Assigned in the constructor before GetDeviceUID runs, because GetDeviceUID reads it. The
        /// rest of the class dereferences it without null checks.
        /// </summary>
        public CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection DeviceConnection
        {
            get
            {
                return _deviceConnection;
            }
            set
            {
                _deviceConnection = value;
            }
        }

        private bool _isDisconnectedDevice;
        /// <summary>
        /// Starts false. PreTransferFilebyIFile checks it after the user answers Yes to an
        /// overwrite prompt, and abandons the rest of the batch if it has become true while the
        /// dialog was open.
        /// </summary>
        public bool IsDisconnectedDevice
        {
            get { return _isDisconnectedDevice; }
            set { _isDisconnectedDevice = value; }
        }

        /// <summary>
        /// Owning widget, expected to be a DeviceIconCtrl or a DeviceIconSubCtrl. The progress
        /// helpers try a cast to the first and then use the second without a null check, so the
        /// parent must be one of these two types.
        /// </summary>
        public object ParentCtrl;
        private ProgressBar ui_progressBar;
        /// <summary>
        /// Set by WndProc once a conversion reports a progress value above zero. A later wParam of
        /// 10000 is acted on only while this is true, and it is cleared after that handling.
        /// </summary>
        private bool IsStart;
        /// <summary>
        /// Used by GetItemSpecFromPath to read the DRM type of audio and video files. Other DRM
        /// checks in this class create their own DRMManager.
        /// </summary>
        private DRMManager _drmManager = new DRMManager();

        #endregion

        #region Constructor
        /// <summary>
        /// Order matters here: DeviceConnection must be assigned before GetDeviceUID, which builds
        /// its registry subkey from the connection id. The DataTransferWindow is given this control
        /// so that it can report back to it.
        /// </summary>
        public DeviceIconTransfer(object parentCtrl, ProgressBar progressBar, CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection deviceConnection)
        {
            this.ParentCtrl = parentCtrl;
            this.DeviceConnection = deviceConnection;
            this._DataTransferWindow = new DataTransferWindow(this);

            this.ui_progressBar = progressBar;
            IsDisconnectedDevice = false;
            this._deviceUID = this.GetDeviceUID();
        }

        #endregion
        
        #region Common Method

        /// <summary>
        /// Tells whether a file named like SourcePath already exists under FolderName on the
        /// device. For Bluetooth, UMS and MMP it builds drive + folder + file name and looks the
        /// node up directly. Otherwise the full path is built into FolderName and passed to the
        /// file service's own existence check. Example: a drive name of (E:), folder \Music\ and
        /// source C:\a.mp3 give E:\Music\a.mp3.
        /// </summary>
        public bool IsExistFileInDevice(string FolderName, string SourcePath, bool isSameDevice, bool isNeedConvert)
        {
            if (DeviceConnection.ConnectionMode == ConnectionMode.BLUETOOTH || DeviceConnection.ConnectionMode == ConnectionMode.UMS || DeviceConnection.ConnectionMode == ConnectionMode.MMP)
            {
                string driveName = (string)FileService_.GetDriveName(DeviceConnection, 0);
                // Each trim strips any run of parentheses from its end of the string, so a drive
                // name written as (X:) becomes X:.
                driveName = driveName.TrimStart(new char[] { '(', ')' });
                driveName = driveName.TrimEnd(new char[] { '(', ')' });

                char[] org = { '\\' };
                // Trailing backslashes are removed so that the single separator added below does
                // not double up.
                FolderName = FolderName.TrimEnd(org);
                string targetPath = driveName + FolderName + "\\" + Path.GetFileName(SourcePath);

                IFileSystemObject_ node = FileService_.GetFileSystemObject(DeviceConnection, targetPath);
                if (node != null)
                    return true;

                return false;
            }
            else if (!isSameDevice && isNeedConvert)
            {
            }
            else
            {
                string driveName = (string)FileService_.GetDriveName(DeviceConnection, 0);
                driveName = driveName.TrimStart(new char[] { '(', ')' });
                driveName = driveName.TrimEnd(new char[] { '(', ')' });

                char[] org = { '\\' };
                FolderName = FolderName.TrimEnd(org);
                FolderName = driveName + FolderName + "\\" + Path.GetFileName(SourcePath);
            }

            // The service returns an int, and only 1 counts as present; any other value, including
            // error codes, reads as absent.
            if (FileService_.IsExistFileInDevice(DeviceConnection, FolderName, SourcePath) == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Shortest overload: no MyImage set type, no fixed target folder and no forced overwrite.
        /// </summary>
        public void PreTransferFilebyIFile(object sender, string[] filePathes, bool isSameDevice, int SenderDeviceID, string playListName, string targetPath)
        {
            this.PreTransferFilebyIFile(sender, filePathes, isSameDevice, SenderDeviceID, playListName, targetPath, MyImage.NoImage);
        }

        /// <summary>
        /// Adds a MyImage set type, still with no target folder and no forced overwrite.
        /// </summary>
        public void PreTransferFilebyIFile(object sender,string[] filePathes, bool isSameDevice, int SenderDeviceID, string playListName, string targetPath, MyImage setType)
        {
            PreTransferFilebyIFile(sender, filePathes, isSameDevice, SenderDeviceID, playListName, targetPath, setType, null, false);
        }

        /// <summary>
        /// Main transfer path for local or device files. The work is deferred to the dispatcher at
        /// ContextIdle so the wait spinner shown here can render first. The deferred work first
        /// refuses the batch on firmware backup, a disabled device, an unlisted parent or an
        /// unreadable first file. It then builds a TransferInfoItem per path and checks name
        /// length, subscription status and free space. Finally it asks about overwrites, creates
        /// and queues a copy job per item, and starts the queue.
        /// </summary>
        public void PreTransferFilebyIFile(object sender, string[] filePathes, bool isSameDevice, int SenderDeviceID, string playListName, string targetPath, MyImage setType, IFolder_ targetFolder, bool isForceOverwrite)
        {
            // The spinner is shown only when the queue is empty. If transfers are already running,
            // their progress display is left as it is.
            if (_DataTransferWindow.dataSource.Count <= 0)
                this.SetVisibleWaitProgress(true);

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
            {
                // Every early exit in the deferred work clears both the progress and the wait
                // indicators, since the spinner may have been shown above.
                if (this.DeviceConnection.GetOperationCount(DeviceConnectionOperation.FIRMWARE_BACKUP) > 0)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.DTR_Firmware_error, Res.CMN_Ok, MessageBoxOption.OK);
                    this.SetVisibleProgress(false);
                    this.SetVisibleWaitProgress(false);
                    return;
                }

                // A connection flagged with IsDisableAllFiles refuses every transfer, before any
                // file is looked at.
                if (this.DeviceConnection.IsDisableAllFiles == true)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.CMN_NotSupportDevice, Res.CMN_Ok, MessageBoxOption.OK);
                    this.SetVisibleProgress(false);
                    this.SetVisibleWaitProgress(false);
                    return;
                }

                // A DeviceIconCtrl parent that is not listed yet refuses the batch. A
                // DeviceIconSubCtrl parent gives null from this cast, so the check is skipped.
                DeviceIconCtrl dic = ParentCtrl as DeviceIconCtrl;
                if (dic != null && dic.IsListed == false)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.CDB_MSG_VERIFY_PREFARE, Res.CMN_Ok, MessageBoxOption.OK);
                    this.SetVisibleProgress(false);
                    this.SetVisibleWaitProgress(false);
                    return;
                }

                List<TransferInfoItem> transferItems = new List<TransferInfoItem>();

                // check supported format
                IFile_ node = null;
                // Only the first path is probed. If no local node can be made from it, the whole
                // batch is refused. Exceptions are swallowed so that they end in the same refusal,
                // and an empty path array lands here too because the index error is caught.
                try
                {
                    node = FileService_.CreateLocalFileNode(Path.GetDirectoryName(filePathes[0]), Path.GetFileName(filePathes[0]));
                }
                catch (Exception)
                {
                }

                if (node == null)
                {
                    // One particular model name gets the not-supported-device message instead of
                    // the not-supported-files one. Both end the batch.
                    if (this.DeviceConnection.ModelName.Contains("S3550"))
                        WidgetEventAgent.MessageBoxPopup(this, Res.CMN_NotSupportDevice, Res.CMN_Ok, MessageBoxOption.OK);
                    else
                        WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NOT_SUPPORT_FILES, Res.CMN_Ok, MessageBoxOption.OK);
                    this.SetVisibleProgress(false);
                    this.SetVisibleWaitProgress(false);
                    return;
                }

                // The profile is read once and drives the operator, name-length, subscription and
                // default-folder decisions below. It is dereferenced without a null check.
                DeviceProfileInfo dpInfo = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                // isAskedActive and mmdaSize track the audio and MT_PHOTO_ALL items that go
                // through the separate MMDA space check further down. fileSize sums only the items
                // still valid after the name check and is compared with the device's free space.
                bool isAskedActive = false;
                bool isSubScription = false;

                ulong fileSize = 0;
                ulong mmdaSize = 0;

                // autoRename holds the rename answer for the batch. At 0 the question has not been
                // asked yet. At 1 the user agreed, and later long names are shortened without
                // asking. At 2 the user declined, which does not stop the question from being
                // asked again for the next long name. errorCount counts the items dropped by a
                // declined rename.
                int errorCount = 0;
                int autoRename = 0;
                foreach (string filePath in filePathes)
                {
                    // isUpload is false, so the spec opens the file to read its size, checks it
                    // against the profile's supported formats and reads its DRM type.
                    TransferInfoItem tfItem = this.GetItemSpecFromPath(filePath, false);

                    // Unless the caller already marked the batch as same-device, each sibling
                    // connection of the parent is asked for a node at this path. A hit on this
                    // connection, or on one sharing its parent, sets isSameDevice. Because the
                    // parameter itself is overwritten, it stays true for every later path in the
                    // batch.
                    if (!isSameDevice)
                    {
                        DeviceFile_ df = null;
                        foreach (IDeviceConnection conn in this.DeviceConnection.Parent.DeviceConnectionList)
                        {
                            df = FileService_.GetFileSystemObject(conn, filePath) as DeviceFile_;
                            if (df != null)
                                break;
                        }

                        if (df != null)
                        {
                            if (df.Connection == this.DeviceConnection ||
                                df.Connection.Parent == this.DeviceConnection.Parent)
                            {
                                isSameDevice = true;
                            }
                        }
                    }

                    tfItem.isSameDevice = isSameDevice;

                    // Audio that is not plain audio, MP3, M4A or WMA ends the whole batch when the
                    // profile's Operator equals one particular value (compared lower-cased) and
                    // the parent has phone info entries.
                    if ((tfItem.mediaType & EMediaType.MT_AUDIO) > 0 &&
                        tfItem.mediaType != EMediaType.MT_AUDIO_MP3 &&
                        tfItem.mediaType != EMediaType.MT_AUDIO &&
                        tfItem.mediaType != EMediaType.MT_AUDIO_M4A &&
                        tfItem.mediaType != EMediaType.MT_AUDIO_M4A &&
                        tfItem.mediaType != EMediaType.MT_AUDIO_WMA)
                    {
                        if (dpInfo.Operator != null && dpInfo.Operator != "" &&
                            dpInfo.Operator.ToLower() == "skt" && this.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                        {
                            WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NotSupport_MP3, Res.CMN_Ok, MessageBoxOption.OK);
                            this.SetVisibleProgress(false);
                            this.SetVisibleWaitProgress(false);
                            return;
                        }
                    }
                    else if (tfItem.mediaType == EMediaType.MT_PHOTO_ALL && setType == MyImage.NoImage)
                    {
                        // An MT_PHOTO_ALL file counts as valid only when the caller asked for a
                        // MyImage set type; with NoImage it is marked invalid.
                        tfItem.isValidity = false;
                    }
                    //V500은 Lockscreen금지
                    else if (tfItem.mediaType == (EMediaType.MT_PHOTO_JPG | EMediaType.LOCKSCREEN) && this.DeviceConnection.Parent.ModelName == "SHC-Z140S")
                    {
                        // Only that exact parent ModelName string triggers this branch. Every
                        // other model keeps the item's current validity.
                        tfItem.isValidity = false;
                    }
                    else if ((tfItem.mediaType & EMediaType.MT_AUDIO) > 0 || tfItem.mediaType == EMediaType.MT_PHOTO_ALL)
                    {
                        // Audio and MT_PHOTO_ALL items that got past the branches above are added
                        // to mmdaSize and mark the batch for the MMDA space check. The plain audio
                        // types also end up here, because the first branch excludes them.
                        isAskedActive = true;
                        mmdaSize += (ulong)tfItem.fileSize;
                    }

                    // An explicit target folder overrides every invalid mark set so far, including
                    // an unreadable or unsupported file, so all files dropped onto a chosen folder
                    // go on.
                    if (tfItem.isValidity == false && targetFolder != null)
                        tfItem.isValidity = true;

                    transferItems.Add(tfItem);

                    // The batch becomes a subscription batch at the first valid subscription item.
                    // On camera-type devices this happens only when the profile's netSync_bMonthly
                    // equals YesNo.F. Once it is true, later items no longer change it.
                    if (isSubScription == false && tfItem.isSubscription && tfItem.isValidity)
                    {
                        if (this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.DEVICE_TYPE_CAM)
                        {
                            if (dpInfo.devInfo.netSync_bMonthly == (int)CalleVex.Common.Util.YesNo.F)
                                isSubScription = true;
                            else
                                isSubScription = false;
                        }
                        else
                        {
                            isSubScription = true;
                        }
                    }

                    // DRM items flagged isSyteBexContents are made invalid unless the target is a
                    // camera-type device or the parent has phone info entries.
                    if (tfItem.isSyteBexContents && tfItem.isValidity)
                    {
                        if (this.DeviceConnection.TypeOfDevice != ConnectedDeviceType.DEVICE_TYPE_CAM &&
                            this.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count <= 0)
                            tfItem.isValidity = false;
                    }

                    /* 전송하려는 파일의 이름이 디바이스에서 지원하는 이름의 길이를 벗어나는지 확인 */
                    if (tfItem.isValidity == true)
                    {
                        // The file service supplies the name limit for this profile and name. On
                        // the MMP platform the extension's byte count is taken off the limit
                        // first, so the base name must fit in what remains. Both sides are
                        // measured in Encoding.Default bytes, so a multibyte character counts as
                        // more than one.
                        int maxCharCount = FileService_.GetMaxNameLen(dpInfo, this.DeviceConnection, tfItem.filename);

                        if (this.DeviceConnection.Platform.ToUpper() == "MMP")
                            maxCharCount -= Encoding.Default.GetByteCount(Path.GetExtension(tfItem.filename));

                        int realilty = Encoding.Default.GetByteCount(Path.GetFileNameWithoutExtension(tfItem.filename));
                        if (maxCharCount < realilty)
                        {
                            string strMgs = string.Format(Res.DTR_IsTransferConvertName, maxCharCount);
                            // Once the user has agreed (autoRename 1), the prompt is skipped and
                            // the shortening is applied directly for the rest of the batch.
                            if (autoRename == 1 || WidgetEventAgent.MessageBoxPopup(this
                                    , MessageType.WARNING
                                    , strMgs
                                    , this.DeviceConnection.DeviceDisplayName
                                    , MessageBoxOption.YESNO) == System.Windows.MessageBoxResult.Yes)
                            {
                                autoRename = 1;
                                string newFileName = null;
                                string orgFileName = Path.GetFileNameWithoutExtension(tfItem.fullPath);
                                string newFileName2 = null;
                                int j = 0;

                                // Removes one character at a time from the end of the original
                                // base name until its byte count fits. Example: a limit of 8 and a
                                // 10-character single-byte base name stop at j = 2, keeping the
                                // first 8 characters. The base name comes from fullPath, not
                                // filename, so both must name the same file.
                                while (maxCharCount < realilty)
                                {
                                    j++;
                                    newFileName2 = orgFileName.Substring(0, orgFileName.Length - j);
                                    realilty = Encoding.Default.GetByteCount(newFileName2);
                                }

                                // The shortened copy goes into a tempConvert folder under the
                                // system temp path, overwriting any earlier copy with that name.
                                // The item's paths are redirected to the copy, so the transfer
                                // sends it under its new name and the original file stays as it
                                // is.
                                string tempFolder = System.IO.Path.GetTempPath() + "tempConvert";

                                System.IO.Directory.CreateDirectory(tempFolder);

                                newFileName = tempFolder + "\\" + newFileName2 + System.IO.Path.GetExtension(tfItem.fullPath);
                                System.IO.File.Copy(tfItem.fullPath, newFileName, true);

                                tfItem.fullPath = newFileName;
                                tfItem.filename = Path.GetFileName(newFileName);
                                tfItem.parentPath = Path.GetDirectoryName(newFileName);
                            }
                            else
                            {
                                // Declining drops only this item: it is counted in errorCount, its
                                // size is not added, and the loop carries on with the next path.
                                autoRename = 2;
                                transferItems.Remove(tfItem);
                                errorCount++; 
                                continue;
                            }
                        }
                    }

                    // Only valid items add to fileSize, so invalid ones cannot make the free-space
                    // check fail.
                    if (tfItem.isValidity == true)
                        fileSize += (ulong)tfItem.fileSize;
                }

                // With nothing left to send, both indicators are cleared and the batch ends. The
                // extra warning appears only when no item was counted in errorCount.
                if (transferItems.Count == 0)
                {
                    if (errorCount == 0)
                        WidgetEventAgent.MessageBoxPopup(this, MessageType.WARNING, Res.CMN_PrivacyLock_ReConnect, Res.CMN_Ok, MessageBoxOption.OK);
                    this.SetVisibleProgress(false);
                    this.SetVisibleWaitProgress(false);
                    return;
                }

                // A subscription batch needs an activated device. If _ActivateDevice is not
                // Activate_device, or it is but the main window holds no DRM user data,
                // LoginProcess runs its dialogs. Its result decides whether subscription items are
                // kept in the second pass.
                if (isSubScription)
                {
                    if (_ActivateDevice != ActivateState.Activate_device)
                        isSubScription = LoginProcess();
                    else
                    {
                        RENLENIXUserData sjUserData = (RENLENIXUserData)System.Windows.Application.Current.MainWindow.GetValue(CalleVex.UI.Common.DependencyProperties.KTFDRMUserDataProperty);
                        if (sjUserData == null)
                            isSubScription = LoginProcess();
                        else
                            isSubScription = true;
                    }

                }

                // Space already claimed by queued transfers is subtracted from the device's free
                // space, floored at zero because the values are unsigned. Example: 500 MB free
                // with 200 MB queued gives 300 MB; 100 MB free with 200 MB queued gives 0.
                ulong addFileSize = _DataTransferWindow.GetTransferFileSize();

                ulong deviceFreeSpace = GetFreeSpace();
                ulong freeSize = deviceFreeSpace > addFileSize ? deviceFreeSpace - addFileSize : 0;
                // Single-volume devices whose TargetMarket contains korea and that have phone info
                // check audio and MT_PHOTO_ALL items against a separate size. That size is the
                // parent's MMDAFreeSize or, when that is zero, the available space of the first
                // UMS connection's drive.
                if (isAskedActive && this.DeviceConnection.VolumeInfo == VolumeInfo.SINGLE &&
                    this.DeviceConnection.TargetMarket != null && this.DeviceConnection.TargetMarket.ToLower().Contains("korea") &&
                    this.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                {
                    ulong sdcardFreeSpace = (ulong)this.DeviceConnection.Parent.MMDAFreeSize;
                    if (sdcardFreeSpace <= 0)
                    {
                        foreach (IDeviceConnection conn in this.DeviceConnection.Parent.DeviceConnectionList)
                        {
                            if (conn.ConnectionMode == ConnectionMode.UMS)
                            {
                                string ums_drive = conn.Drive;
                                // The UMS drive string has its parentheses and trailing
                                // backslashes removed before DriveInfo is built from it.
                                ums_drive = ums_drive.TrimStart(new char[] { '(', ')' });
                                ums_drive = ums_drive.TrimEnd(new char[] { '(', ')' });
                                ums_drive = ums_drive.TrimEnd(new char[] { '\\' });

                                DriveInfo driveInfo = new DriveInfo(ums_drive);
                                sdcardFreeSpace = (ulong)driveInfo.AvailableFreeSpace;
                                break;
                            }
                        }
                    }

                    // The new MMDA bytes plus those already queued for MMDA must fit. The
                    // full-disk popup is suppressed only while a connection change is running and
                    // nothing is queued, but the batch ends either way. This exit clears only the
                    // wait indicator.
                    if (sdcardFreeSpace < mmdaSize + _DataTransferWindow.GetTransferMMDASize())
                    {
                        if (this.DeviceConnection.GetOperationCount(DeviceConnectionOperation.CHANGE_CONNECTION) == 0 || addFileSize != 0)
                            WidgetEventAgent.MessageBoxPopup(this, MessageType.ERROR, Res.CMN_Toast_Transfer_Failed_FullDisk, Res.CMN_Error, MessageBoxOption.OK);
                        this.SetVisibleWaitProgress(false);
                        return;
                    }
                }
                else if (this.DeviceConnection.ConnectionMode == ConnectionMode.MTP &&
                         freeSize == 0)
                {
                    // On MTP with no usable free space, a drive that is not ready gets its own
                    // message instead of the full-disk one. An exception from the readiness check
                    // is swallowed, and the flow continues to the size checks.
                    try
                    {
                        if (!DeviceDownloadHelper.IsDriveReady(this.DeviceConnection))
                        {
                            WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NotReady_External);
                            this.SetVisibleWaitProgress(false);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        //observed disconnection
                    }
                }

                // The size checks are skipped when the first file's extension is ma2, ma3, ma5,
                // mmf or mgi. Only the first path decides this for the whole batch.
                string fileExtension = System.IO.Path.GetExtension(filePathes[0]);
                if (fileExtension.ToLower() != ".ma2" &&
                    fileExtension.ToLower() != ".ma3" &&
                    fileExtension.ToLower() != ".ma5" &&
                    fileExtension.ToLower() != ".mmf" &&
                    fileExtension.ToLower() != ".mgi")
                {
                    if (fileSize > freeSize)
                    {
                        if (this.DeviceConnection.GetOperationCount(DeviceConnectionOperation.CHANGE_CONNECTION) == 0 || addFileSize != 0)
                            WidgetEventAgent.MessageBoxPopup(this, MessageType.ERROR, Res.CMN_Toast_Transfer_Failed_FullDisk, Res.CMN_Error, MessageBoxOption.OK);
                        this.SetVisibleProgress(false);
                        this.SetVisibleWaitProgress(false);
                        return;
                    }
                    else if (freeSize.CompareTo(ulong.MaxValue) == 0)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, MessageType.ERROR, Res.CMN_Toast_Transfer_Failed_DeviceDisconnect, Res.CMN_Error, MessageBoxOption.OK);
                        this.SetVisibleProgress(false);
                        this.SetVisibleWaitProgress(false);
                        return;
                    }
                }


                /* Overwrite 판단 여부 */
                bool? isOverWrite = isForceOverwrite;
                // isOverWrite starts from isForceOverwrite and is rewritten by the all-apply
                // checkbox of the overwrite dialog. onceNo records a No answer given with
                // all-apply ticked. After that, every later item that reaches the overwrite block
                // is skipped, whether or not it already exists.
                bool onceNo = false;

                // The play-list check is only called here; its return value is not kept.
                if (playListName != null)
                    FileService_.IsExistPlayListInDevice(this.DeviceConnection, playListName);

                // Second pass over the kept items. For each one it builds a local source node, a
                // FileJob_ tagged with the sender id, the device-side source path and a target
                // folder. The source then copies into the target, which fills the job, and the job
                // is queued unless the same full path is already queued.
                foreach (TransferInfoItem tf_item in transferItems)
                {
                    DeviceFolder_ targetNode = null;
                    /* Widget에서 넘어온 파일들이므로 생성해서 args로 보낸다 */
                    LocalFile_ f = FileService_.CreateLocalFileNode(tf_item.parentPath, tf_item.filename) as LocalFile_;
                    f.PlayListName = playListName;


                    IFileJob_ job = new FileJob_();
                    job.DeviceID = SenderDeviceID;

                    bool isTransferDirect = false;
                    // Returns the source path after any conversion renaming and sets
                    // isTransferDirect when it rewrote the name or extension. The flag goes to the
                    // existence check as isNeedConvert and to the queue.
                    string path = GetTransferedPath(tf_item, ref isTransferDirect);

                    if (targetFolder == null)
                    {
                        // Known audio types and MT_PHOTO_ALL bound for a phone with phone info go
                        // to the parent's UMS connection when there is one, otherwise to this
                        // connection. Everything else goes to this connection.
                        if ((tf_item.mediaType == EMediaType.MT_AUDIO_M4A ||
                            tf_item.mediaType == EMediaType.MT_AUDIO_MP3 ||
                            tf_item.mediaType == EMediaType.MT_AUDIO ||
                            tf_item.mediaType == EMediaType.MT_AUDIO_M4A ||
                            tf_item.mediaType == EMediaType.MT_AUDIO_WMA ||
                            tf_item.mediaType == EMediaType.MT_PHOTO_ALL) &&
                            this.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0 &&
                            this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                        {
                            bool isConnected = false;
                            foreach (IDeviceConnection conn in this.DeviceConnection.Parent.DeviceConnectionList)
                            {
                                if (conn.ConnectionMode == ConnectionMode.UMS)
                                {
                                    targetNode = new DeviceFolder_(conn);
                                    isConnected = true;
                                    break;
                                }
                            }

                            if (!isConnected)
                                targetNode = new DeviceFolder_(this.DeviceConnection);
                        }
                        else
                        {
                            targetNode = new DeviceFolder_(this.DeviceConnection);
                        }

                        // The target node starts as the device root. Name is filled with a folder
                        // path below, and ParentPath stays empty.
                        targetNode.ParentPath = "";
                        targetNode.Name = "";
                        // Invalid items, and subscription items when the subscription check
                        // failed, are counted in NotSupportCnt and RemoveCnt instead of being
                        // queued. These counters decide the not-supported summary after the loop.
                        if (tf_item.isValidity == false)
                        {
                            System.Console.WriteLine(string.Format("Invalid file path = {0}", tf_item.fullPath));
                            _DataTransferWindow.NotSupportCnt++;
                            _DataTransferWindow.RemoveCnt++;
                            continue;
                        }

                        if (tf_item.isSubscription && isSubScription == false)
                        {
                            _DataTransferWindow.NotSupportCnt++;
                            _DataTransferWindow.RemoveCnt++;
                            continue;
                        }

                        // An explicit targetPath keeps only the part from its first backslash, so
                        // E:\Music becomes \Music. A path with no backslash maps to the root.
                        if (targetPath != null)
                        {
                            string tpath = null;
                            if (targetPath.IndexOf('\\') < 0)
                                tpath = "\\";
                            else
                                tpath = targetPath.Substring(targetPath.IndexOf('\\'));
                            targetNode.Name = tpath;
                        }
                        else if (this.DeviceConnection.ConnectionMode == ConnectionMode.MMP)
                        {
                            // On MMP the profile's music folder decides the shape. If it starts
                            // with root, the media type's default folder minus its first four
                            // characters is used, so root\Video becomes \Video. Otherwise the
                            // target is the part from its first backslash, or the root when there
                            // is none or the profile has no music entry.
                            string defaultPath = GetDefaultFolderInProfile("music", dpInfo);
                            if (defaultPath != null && defaultPath.Length > 4 && defaultPath.Substring(0, 4) == "root")
                            {
                                defaultPath = GetDefaultFolderFromMediaType(tf_item.mediaType, dpInfo).Substring(4);
                                targetNode.Name = defaultPath;
                            }
                            else
                            {
                                int drivePos = defaultPath == null ? -1 : defaultPath.IndexOf('\\');
                                if (drivePos < 0)
                                    targetNode.Name = "\\";
                                else
                                    targetNode.Name = defaultPath.Substring(drivePos);
                            }
                        }
                        else
                        {
                            // Other modes put a backslash in front of the media type's default
                            // folder; a null folder leaves just the backslash, which is the root.
                            string newPath = GetDefaultFolderFromMediaType(tf_item.mediaType, dpInfo);
                            targetNode.Name = @"\" + newPath;
                        }

                        // In Bluetooth mode a root or empty target is redirected to \Etcs.
                        if (this.DeviceConnection.Parent.IsBluetoothMode)
                        {
                            if (targetNode.Name == "\\" || targetNode.Name == "")
                                targetNode.Name = "\\Etcs";
                        }

                        /* only SingleDrive */
                        bool isNeedOverWrite = true;
                        // On single-volume devices whose TargetMarket is exactly korea (compared
                        // lower-cased), known audio types and MT_PHOTO_ALL skip the existence and
                        // overwrite handling entirely.
                        if (this.DeviceConnection.TargetMarket != null && this.DeviceConnection.TargetMarket.ToLower() == "korea" && this.DeviceConnection.VolumeInfo == VolumeInfo.SINGLE)
                        {
                            if (tf_item.mediaType == EMediaType.MT_AUDIO_MP3 ||
                                tf_item.mediaType == EMediaType.MT_AUDIO ||
                                tf_item.mediaType == EMediaType.MT_AUDIO_M4A ||
                                tf_item.mediaType == EMediaType.MT_AUDIO_M4A ||
                                tf_item.mediaType == EMediaType.MT_AUDIO_WMA ||
                                tf_item.mediaType == EMediaType.MT_PHOTO_ALL)
                            {
                                isNeedOverWrite = false;
                            }
                        }

                        if (isNeedOverWrite)
                        {
                            // An existing file is handled two ways. When the source folder after
                            // the drive colon equals the target folder, the job gets a fresh name
                            // from GetNewName. Unless overwriting is already on, the user is
                            // asked, except when both the drive and the folder match, which leaves
                            // the rename to stand.
                            if (IsExistFileInDevice(targetNode.Name, path, isSameDevice, isTransferDirect))
                            {
                                // iWheel is the position of the drive colon. sPath keeps the two
                                // characters ending at it and Path keeps the rest. Example:
                                // E:\Music gives sPath E: and Path \Music; a parent path without a
                                // colon is used whole as Path, and sPath stays empty.
                                int iWheel = tf_item.parentPath.IndexOf(':');
                                string Path = "";
                                string sPath = "";
                                // The drive name at this connection's hardware index loses its
                                // parentheses and trailing backslash so that it can be compared
                                // with sPath, for example (E:\) becoming E:.
                                string deviceName = FileService_.GetDriveName(this.DeviceConnection, this.DeviceConnection.HarewareIndex);

                                char[] org = { '(', ')' };
                                deviceName = deviceName.TrimStart(org);
                                deviceName = deviceName.TrimEnd(org);
                                org[0] = '\\';
                                deviceName = deviceName.TrimEnd(org);

                                if (iWheel != -1)
                                {
                                    Path = tf_item.parentPath.Substring(iWheel + 1);
                                    sPath = tf_item.parentPath.Substring(iWheel - 1, 2);
                                }
                                else
                                {
                                    Path = tf_item.parentPath;
                                }

                                if (Path == targetNode.Name)
                                {
                                    string rs = GetNewName(tf_item.parentPath, tf_item.filename, true, targetNode.Connection);
                                    ((FileJob_)job).NewName = rs;
                                }

                                if (isOverWrite == false)
                                {
                                    if (!(deviceName == sPath && Path == targetNode.Name))
                                    {
                                        string szMsg = string.Format(Res.SBR_SameFileExist, tf_item.filename);
                                        // The dialog's all-apply checkbox writes back into
                                        // isOverWrite. A Yes with the box ticked overwrites later
                                        // existing files without asking.
                                        MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, MessageType.QUESTION, Res.CMN_Ok, szMsg, null, MessageBoxOption.YESNO, null, out isOverWrite, false, Res.CTM_AllApply);

                                        if (result != MessageBoxResult.Yes)
                                        {
                                            if (isOverWrite == true)
                                                onceNo = true;
                                            continue;
                                        }
                                        else
                                        {
                                            // A device that disconnected while the dialog was open
                                            // ends the batch here. Jobs queued in earlier
                                            // iterations stay in the queue without being started.
                                            if (this.IsDisconnectedDevice)
                                            {
                                                this.SetVisibleProgress(false);
                                                this.SetVisibleWaitProgress(false);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }

                            if (isOverWrite == true && onceNo == true)
                                continue;
                        }
                    }
                    else
                    {
                        // With a caller-supplied folder, no default-folder, validity, subscription
                        // or overwrite handling is done. The folder is used as it is, and the copy
                        // expects it to be a DeviceFolder_.
                        targetNode = targetFolder as DeviceFolder_;
                    }

                    job.MyImageSetType = setType;
                    // Video is sent in upload mode in two cases: the source is on the same device
                    // and the profile names an operator, or this is an MTP connection without
                    // phone info.
                    if ((tf_item.mediaType & EMediaType.MT_VIDEO) > 0)
                    {
                        if ((tf_item.isSameDevice == true && dpInfo.Operator != null) ||
                            (this.DeviceConnection.ConnectionMode == ConnectionMode.MTP && this.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count <= 0))
                        {
                            f.IsUploadMode = true;
                        }
                    }

                    // CopyTo fills the job by reference. The queue then refuses a second entry for
                    // a path it already lists, so dropping the same file twice queues it only
                    // once.
                    f.CopyTo(targetNode, ref job);
                    if (!_DataTransferWindow.IsExistItem(tf_item.fullPath))
                    {
                        _DataTransferWindow.AddDataTransferItem(tf_item, job, false, null, 0, isTransferDirect);
                    }
                }

                this.SetVisibleWaitProgress(false);
                // If every kept item turned out unsupported, a summary popup is shown, both
                // counters are reset and nothing is started. If the queue ended up empty, the
                // progress display and the window are closed.
                if (_DataTransferWindow.NotSupportCnt > 0 &&
                    _DataTransferWindow.NotSupportCnt == transferItems.Count)
                {
                    this.ErrorPopup(transferItems.Count, _DataTransferWindow.NotSupportCnt, false);
                    _DataTransferWindow.NotSupportCnt = 0;
                    _DataTransferWindow.RemoveCnt = 0;
                    return;
                }
                else if (_DataTransferWindow.dataSource.Count == 0)
                {
                    SetVisibleProgress(false);
                    _DataTransferWindow.CloseWindow();
                    return;
                }
                else
                {
                    SetVisibleProgress(true);
                    /* 모든 변환 리스트가 추가되면 타이머 가동 !!*/
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.ContextIdle,
                        new Action(delegate()
                    {
                        // Only items that are still valid are started. The parent's progress bar
                        // maximum is copied from the window's total after the starts, so it covers
                        // the whole queue.
                        foreach (TransferInfoItem trItem in transferItems)
                        {
                            if (trItem.isValidity == true)
                                _DataTransferWindow.Start(trItem);
                        }

                        this.ui_progressBar.Maximum = _DataTransferWindow.ui_prgTotal.Maximum;
                    }));
                }
            }));
        }


        /// <summary>
        /// Looks up the profile's default folder whose Contents equals the lower-cased folder type
        /// name, then appends subFolder. Example: a type whose name lower-cases to music, a profile
        /// entry \Music and subFolder Show1 give \Music\Show1. With no matching entry, strPath
        /// stays null and the result is \Show1, or null when there is no subFolder either.
        /// </summary>
        private string GetTargetPath(IDeviceConnection connection, CalleVex.UI.Common.PodCastFolderType folderType, string subFolder)
        {
            string strPath = null;
            /* Profile에 있는 기기마다의 저장 경로를 담은 변수입이다. */
            DeviceProfileInfo dpInfo = connection.GetDeviceProfileInfo() as DeviceProfileInfo;

            foreach (DefalutFolders defaultFolder in dpInfo._DefaultFolder)
            {
                if (defaultFolder.Contents == folderType.ToString().ToLower())
                {
                    strPath = defaultFolder.FolderName;
                    break;
                }
            }

            if (subFolder != null)
            {
                strPath = strPath + "\\" + subFolder;
            }

            return strPath;
        }

        /// <summary>
        /// Podcast version of the transfer path. It runs the same firmware and listing checks, then
        /// one free-space check over all items, then one copy job per item into the folder from
        /// GetTargetPath, and finally starts every queued item. Items are not checked here for
        /// validity, name length, subscription or overwrite, and the sender device id is -1.
        /// </summary>
        public void PreTransferFileForPodCast(CalleVex.UI.Common.PodCastTransferItem[] items)
        {
            // The try only covers the scheduling of the deferred work. Exceptions thrown later
            // inside the dispatcher callback are outside it.
            try
            {
                if (_DataTransferWindow.dataSource.Count <= 0)
                    this.SetVisibleWaitProgress(true);

                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
                {
                    if (this.DeviceConnection.GetOperationCount(DeviceConnectionOperation.FIRMWARE_BACKUP) > 0)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.DTR_Firmware_error, Res.CMN_Ok, MessageBoxOption.OK);
                        this.SetVisibleProgress(false);
                        this.SetVisibleWaitProgress(false);
                        return;
                    }

                    DeviceIconCtrl dic = ParentCtrl as DeviceIconCtrl;
                    if (dic != null && dic.IsListed == false)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.CDB_MSG_VERIFY_PREFARE, Res.CMN_Ok, MessageBoxOption.OK);
                        this.SetVisibleProgress(false);
                        this.SetVisibleWaitProgress(false);
                        return;
                    }

                    // Free space is computed as in PreTransferFilebyIFile, but the total counts
                    // every podcast file whether valid or not. A shortage clears only the wait
                    // indicator before returning.
                    ulong addFileSize = _DataTransferWindow.GetTransferFileSize();
                    ulong deviceFreeSpace = GetFreeSpace();
                    ulong freeSize = deviceFreeSpace > addFileSize ? deviceFreeSpace - addFileSize : 0;
                    ulong fileSize = 0;

                    List<TransferInfoItem> transferItems = new List<TransferInfoItem>();
                    foreach (CalleVex.UI.Common.PodCastTransferItem item in items)
                    {
                        TransferInfoItem tfItem = this.GetItemSpecFromPath(item.sourcePath, false);

                        transferItems.Add(tfItem);
                        fileSize += (ulong)tfItem.fileSize;
                    }

                    if (fileSize > freeSize)
                    {
                        if (this.DeviceConnection.GetOperationCount(DeviceConnectionOperation.CHANGE_CONNECTION) == 0 || addFileSize != 0)
                            WidgetEventAgent.MessageBoxPopup(this, MessageType.ERROR, Res.CMN_Toast_Transfer_Failed_FullDisk, Res.CMN_Error, MessageBoxOption.OK);
                        this.SetVisibleWaitProgress(false);
                        return;
                    }

                    // items and transferItems were filled in the same order, so the counter i
                    // pairs each podcast item with its spec.
                    int i = 0;
                    foreach (CalleVex.UI.Common.PodCastTransferItem item in items)
                    {
                        /* 삽입할 Folder를 확보하고 생성한다. */
                        DeviceFolder_ targetNode = new DeviceFolder_(this.DeviceConnection);

                        string path = GetTargetPath(this.DeviceConnection, item.folderType, item.subFolder);
                        // The target path is split for the DeviceFolder_: \Podcasts\Show1 gives
                        // Name Show1 and ParentPath \Podcasts.
                        targetNode.Name = System.IO.Path.GetFileName(path);
                        targetNode.ParentPath = System.IO.Path.GetDirectoryName(path);

                        /* 복사하게될 파일을 생성한다. */
                        string sourcePath = System.IO.Path.GetDirectoryName(item.sourcePath);
                        string sourceFile = System.IO.Path.GetFileName(item.sourcePath);
                        IFile_ f = FileService_.CreateLocalFileNode(sourcePath, sourceFile);

                        /* 이 Job을 통해 복사에 관렦된 것들이 수행된다. */
                        IFileJob_ job = new FileJob_();
                        job.DeviceID = -1;

                        bool isTransferDirect = false;
                        // The returned path is not used here. The call is made for its
                        // isTransferDirect flag and for the validity mark it sets on DRM video for
                        // non-camera devices.
                        this.GetTransferedPath(transferItems[i], ref isTransferDirect);

                        /* Job을 실행한다. */
                        f.CopyTo(targetNode, ref job);
                        if (!_DataTransferWindow.IsExistItem(item.sourcePath))
                        {
                            _DataTransferWindow.AddDataTransferItem(transferItems[i], job, false, null, 0, isTransferDirect);
                        }
                        i++;
                    }

                    this.SetVisibleWaitProgress(false);
                    this.SetVisibleProgress(true);

                    // Starting is deferred to DataBind priority, while the progress maximum below
                    // is set right away, before any start has run.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, new Action(delegate()
                    {
                        foreach (TransferInfoItem trItem in transferItems)
                        {
                            this._DataTransferWindow.Start(trItem);
                        }
                    }));

                    this.ui_progressBar.Maximum = _DataTransferWindow.ui_prgTotal.Maximum;
                }));
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.ToString());
                this.SetVisibleWaitProgress(false);
            }
        }

        /// <summary>
        /// Builds the TransferInfoItem for a path: names and media type, falling back to the
        /// not-supported lookup when the first lookup gives 0. For transfers to the device it also
        /// reads the size, checks profile support and reads the DRM flag. A size of 0 always makes
        /// the item invalid. Protected ASF audio is also checked for a subscription licence.
        /// </summary>
        private TransferInfoItem GetItemSpecFromPath(string filePath, bool isUpload)
        {
            TransferInfoItem item = new TransferInfoItem();
            FileFormat fileFormat = new FileFormat();

            item.fullPath = filePath;
            item.filename = Path.GetFileName(filePath);
            item.parentPath = Path.GetDirectoryName(filePath);
            item.mediaType = fileFormat.RetrieveFileMediaType(filePath);
            if (item.mediaType == 0)
                item.mediaType = fileFormat.RetrieveNotSupportMediaType(filePath);

            item.isValidity = true;
            if (!isUpload)
            {
                item.isValidity = GetSupportContents(filePath, item.mediaType, ref item.fileSize);
                if ((item.mediaType & EMediaType.MT_VIDEO) > 0 || (item.mediaType & EMediaType.MT_AUDIO) > 0)
                {
                    // DRM type 1 marks the item as isSyteBexContents, which PreTransferFilebyIFile
                    // lets through only for camera devices or for parents with phone info.
                    if (_drmManager.GetDRMType(filePath) == 1)
                        item.isSyteBexContents = true;
                }
            }

            if (item.fileSize == 0)
                item.isValidity = false;

            item.isSubscription = false;
            if (!isUpload && item.mediaType == EMediaType.MT_AUDIO_ASF_PROTECTED)
            {
                DRMManager drmManager = new DRMManager();
                // The licence period written to startTime and endTime is discarded; only the true
                // or false answer of IsSubScription is kept.
                long startTime = 0;
                long endTime = 0;
                if (drmManager.IsSubScription(filePath, ref startTime, ref endTime))
                    item.isSubscription = true;
            }

            item.thumbnail = null;
            return item;
        }

        /// <summary>
        /// Opens the file only to read its length into fileSize; a file that cannot be opened
        /// returns false and leaves fileSize unchanged. Support is then decided in order. A profile
        /// without default folders accepts everything. Melody formats on korea-market phones are
        /// accepted unless DCAProgID holds a particular marker. Audio, photo, video, unknown, text
        /// and other types are matched against the profile's lists, and anything unmatched returns
        /// false.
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
                System.Console.WriteLine(string.Format("Invalid Error - {0}", ex.Message));
            }

            if (fs == null)
                return false;

            fileSize = fs.Length;
            fs.Close();

            string extension = Path.GetExtension(filePath).ToUpper();
            string dcaProgID = null;
            // DCAProgID comes from the first sibling connection in DCA or UMS mode. With no such
            // connection it stays null, which the checks below treat like a value without the
            // marker.
            foreach (IDeviceConnection conn in this.DeviceConnection.Parent.DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.DCA || conn.ConnectionMode == ConnectionMode.UMS)
                {
                    dcaProgID = conn.GetModelDBProperty("DCAProgID");
                    break;
                }
            }

            DeviceProfileInfo dpInfo = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            if (dpInfo._DefaultFolder.Count == 0)
                return true;

            // Extensions are compared with Contains on the lower-cased form, so .ma5 matches, and
            // so would any longer extension containing those letters.
            if (extension.ToLower().Contains("ma5") || extension.ToLower().Contains("ma3") ||
                extension.ToLower().Contains("ma2") || extension.ToLower().Contains("mmf"))
            {
                if (this.DeviceConnection.TargetMarket != null && this.DeviceConnection.TargetMarket.ToLower().Contains("korea") &&
                    this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                {
                    if (dcaProgID == null || !dcaProgID.ToUpper().Contains("MITSOBEX"))
                        return true;
                }
            }

            // Audio is refused in three cases: music is disabled, a non-phone lists no music
            // formats, or a korea-market phone whose model maps to one operator, outside MMP, has
            // a DCAProgID without the marker. Protected ASF audio is then accepted outright. Other
            // audio needs its extension to contain one of the profile's music formats; for example
            // .mp3 matches a format mp3.
            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                if (dpInfo._supportMediaType.isDisableMusic)
                    return false;

                if (dpInfo._supportMediaType._MusicInfo.Count == 0 && this.DeviceConnection.TypeOfDevice != ConnectedDeviceType.PHONE)
                    return false;

                if (this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE &&
                    this.DeviceConnection.Parent.ModelName != null &&
                    ModeManager.GetOperatorFromModelName(this.DeviceConnection.Parent.ModelName) == "SKT" &&
                    this.DeviceConnection.TargetMarket != null && this.DeviceConnection.TargetMarket.ToLower().Contains("korea") &&
                    this.DeviceConnection.ConnectionMode != ConnectionMode.MMP)
                {
                    if (dcaProgID == null || !dcaProgID.ToUpper().Contains("MITSOBEX"))
                        return false;
                }

                if (mediaType == EMediaType.MT_AUDIO_ASF_PROTECTED)
                    return true;

                foreach (SupportMediaDetailInfo info in dpInfo._supportMediaType._MusicInfo)
                {
                    if (extension.ToLower().Contains(info.mediaFormat.ToLower()))
                        return true;
                }
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                // Photos only need the profile to list at least one image format; the extension
                // itself is not compared.
                if (dpInfo._supportMediaType.isDisablePhoto)
                    return false;

                if (dpInfo._supportMediaType._ImageInfo.Count > 0)
                    return true;
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                // Video is accepted as soon as the profile lists any video format, unless video is
                // disabled.
                if (dpInfo._supportMediaType.isDisableVideo)
                    return false;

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
                // Files of unknown type pass only if their extension contains one of the profile's
                // Etc formats.
                foreach (SupportMediaDetailInfo info in dpInfo._supportMediaType._EtcInfo)
                {
                    if (extension.ToLower().Contains(info.mediaFormat.ToLower()))
                        return true;
                }
            }
            else if (mediaType == EMediaType.MT_TEXT)
            {
                // Text goes only to camera-type devices. Of the remaining types, only flash and
                // the exact UCC_UCI value are accepted.
                if (this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.DEVICE_TYPE_CAM)
                    return true;
            }
            else
            {
                if ((mediaType & EMediaType.MT_FLASH) > 0)
                    return true;

                if ((mediaType & EMediaType.MT_FLASH) > 0)
                    return true;

                if (mediaType == EMediaType.MT_UCC_UCI)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the exact media-type value to one of four packaged placeholder images. Only the
        /// plain MT_AUDIO, MT_VIDEO and MT_PHOTO values hit their cases; every other value,
        /// combined flags included, gets the generic image. Each call creates a new BitmapImage
        /// from the pack URI.
        /// </summary>
        public BitmapImage GetDefaultImage(EMediaType mediaType)
        {
            BitmapImage image = null;

            switch (mediaType)
            {
                case EMediaType.MT_AUDIO:
                    image = new BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/transfer/Transfer_IMG_Music.png"));
                    break;
                case EMediaType.MT_VIDEO:
                    image = new BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/transfer/Transfer_IMG_Movie.png"));
                    break;
                case EMediaType.MT_PHOTO:
                    image = new BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/transfer/Transfer_IMG_Image.png"));
                    break;
                default:
                    image = new BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/transfer/Transfer_IMG_ETC.png"));
                    break;
            }

            return image;
        }

        /// <summary>
        /// Picks a thumbnail by flag. Any audio or video flag gets that kind's placeholder. Photos
        /// that are not being uploaded are read whole into memory and decoded. Anything else gets
        /// the generic image.
        /// </summary>
        public BitmapImage GetDefaultImage(EMediaType mediaType, string filePath, bool isUpload)
        {
            BitmapImage image = null;

            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                image = GetDefaultImage(EMediaType.MT_AUDIO);
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                image = GetDefaultImage(EMediaType.MT_VIDEO);
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0 && !isUpload)
            {
                try
                {
                    FileStream fs = new FileStream(filePath, FileMode.Open);
                    byte[] buffer = new byte[fs.Length];
                    // An empty file leaves image null, and any read or decode exception is
                    // swallowed, so both cases fall back to the photo placeholder below.
                    if (fs.Length > 0)
                    {
                        fs.Read(buffer, 0, (int)fs.Length);
                        fs.Close();
                        image = GetImageFromByteArray(buffer);
                    }
                }
                catch (Exception)
                {
                }

                if (image == null)
                    image = GetDefaultImage(EMediaType.MT_PHOTO);
            }
            else
            {
                image = GetDefaultImage(0);
            }

            return image;
        }

        /// <summary>
        /// Pushes the secure time to the device through the file service. A result of 0 shows
        /// nothing, and neither does any other code except -2000 and -1997, which show a fixed
        /// Korean message box.
        /// </summary>
        public void SetSecureTime()
        {
            int result = FileService_.SetSecureTime(this.DeviceConnection);
            if (result != 0)
            {
                if (result == -2000 || result == -1997)
                {
                    WidgetEventAgent.MessageBoxPopup(this, "기기의 인증서를 업데이트 하였습니다.\r\n원활한 사용을 위해 장치 연결 해제하여 리부팅 후 다시 시도하시기 바랍니다.", MessageBoxOption.OK);
                }
            }
        }

        /*
         * D&D중 로그인을 할경우 문제가 있슴으로 로그인을 그룹핑함
         */
        bool LoginProcess()
        {
            // Runs the login or registration step that fits the current state and returns true
            // only when _ActivateDevice ends as Activate_device. Before_login and
            // Not_Support_subscription show the login flow. Not_Register_device goes straight to
            // registration. Any other state also shows the login flow.
            bool isSubScription2 = true;

            if (_ActivateDevice == ActivateState.Not_Support_subscription || _ActivateDevice == ActivateState.Before_login)
            {
                LoginPopup();
                if (_ActivateDevice == ActivateState.Activate_device
                && _ActivateDevice != ActivateState.Not_Support_subscription)
                {
                    isSubScription2 = true;
                }
                else
                {
                    isSubScription2 = false;
                }
            }
            else
            {
                if (_ActivateDevice == ActivateState.Not_Register_device)
                {
                    RegisterDevice();
                }
                else
                {
                    LoginPopup();
                }

                if (_ActivateDevice == ActivateState.Activate_device
                && _ActivateDevice != ActivateState.Not_Support_subscription)
                {
                    isSubScription2 = true;
                }
                else
                {
                    isSubScription2 = false;
                }
            }

            return isSubScription2;
        }

        /// <summary>
        /// Makes sure DRM user data is stored on the main window, showing the DRMLogin sub-frame
        /// when it is missing, and then sets _ActivateDevice from that data. Without data after the
        /// dialog, the state goes back to Before_login.
        /// </summary>
        private void LoginPopup()
        {
            RENLENIXUserData sjUserData = (RENLENIXUserData)System.Windows.Application.Current.MainWindow.GetValue(CalleVex.UI.Common.DependencyProperties.KTFDRMUserDataProperty);

            if (sjUserData == null)
            {
                Controls.DRMLogin dg = new Controls.DRMLogin();
                SubFrame frame = new Controls.MessageBoxFrame(dg, Res.CMN_Login);
                ((Controls.DRMLogin)dg).subFrame = frame;


                /*Login Window Open */
                WidgetEventAgent.PopupSubFrame(this, frame, true);

                // The user data is read again after the sub-frame call so that data stored by the
                // login is picked up.
                try
                {
                    sjUserData = (RENLENIXUserData)System.Windows.Application.Current.MainWindow.GetValue(CalleVex.UI.Common.DependencyProperties.KTFDRMUserDataProperty);
                }
                catch (Exception)
                {
                    // If this second read throws, the method returns early and _ActivateDevice
                    // keeps whatever value it had.
                    return;
                }
            }

            if (sjUserData != null)
            {
                // A missing or empty expiry date gives Not_Support_subscription and a message
                // before the device list is examined.
                if (sjUserData._periodExpireDate == null || sjUserData._periodExpireDate == "")
                {
                    _ActivateDevice = ActivateState.Not_Support_subscription;

                    WidgetEventAgent.MessageBoxPopup(this, Res.DTR_ERR_UNLIMITED_PACKAGE
                        , MessageBoxOption.OK);

                    return;
                }

                // Stored device entries carry four leading characters before the UID, so
                // Substring(4) is compared. Example: an entry XXXXabc123 matches a _deviceUID of
                // abc123, after which the secure time is set and the device counts as activated.
                foreach (string attchedDevice in sjUserData._deviceList)
                {
                    if (attchedDevice.Substring(4) == this._deviceUID)
                    {
                        this.SetSecureTime();
                        _ActivateDevice = ActivateState.Activate_device;
                        return;
                    }
                }

                // Registration is offered when there are fewer than two entries, or when either of
                // the first two is four characters or shorter and so holds no UID after its
                // prefix. The secure time is set only if registration sets Activate_device.
                if (sjUserData._deviceList.Length < 2)
                {
                    this.RegisterDevice();
                    if (_ActivateDevice == ActivateState.Activate_device)
                        this.SetSecureTime();

                    return;
                }

                if (sjUserData._deviceList[0].Length <= 4 || sjUserData._deviceList[1].Length <= 4)
                {
                    this.RegisterDevice();
                    if (_ActivateDevice == ActivateState.Activate_device)
                        this.SetSecureTime();

                    return;
                }

                // Two full entries that do not match this device mean no slot is free. The user is
                // told, and the state becomes Full_Register_device.
                WidgetEventAgent.MessageBoxPopup(this, Res.DTR_DEVICE_REG_FULL, MessageBoxOption.OK);
                _ActivateDevice = ActivateState.Full_Register_device;
            }
            else
            {
                _ActivateDevice = ActivateState.Before_login;
            }
        }
        /// <summary>
        /// Files whose DRM type is not 1 pass outright. For the others the result is whether a
        /// licence for the file exists. Any exception is logged and counts as false.
        /// </summary>
        bool CheckDRM(string fullPath)
        {
            try
            {
                DRMManager drmManager = new DRMManager();
                if (drmManager.GetDRMType(fullPath) != 1)
                    return true;

                return drmManager.IsLicenseExist(fullPath);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Free space for this connection's hardware index comes from the static FileService_, cast
        /// to ulong. With nothing queued, a value of ulong.MaxValue is reported by
        /// PreTransferFilebyIFile as a disconnected device.
        /// </summary>
        ulong GetFreeSpace()
        {
            CalleVex.Common.Interfaces.FileService.IFileService_ fileService = CalleVex.Common.ServiceManager.Resolve<CalleVex.Common.Interfaces.FileService.IFileService_>();
            return (ulong)FileService_.GetDriveFreeSpace(DeviceConnection, (uint)DeviceConnection.HarewareIndex);
        }

        /// <summary>
        /// Returns the FolderName of the first profile entry whose Contents equals target exactly
        /// (case-sensitive), with one leading backslash removed, or null when nothing matches.
        /// Example: an entry music → \Music returns Music; an empty FolderName is returned as it
        /// is.
        /// </summary>
        public string GetDefaultFolderInProfile(string target, DeviceProfileInfo dpInfo)
        {
            foreach (DefalutFolders defaultFolder in dpInfo._DefaultFolder)
            {
                if (defaultFolder.Contents == target)
                {
                    string path = defaultFolder.FolderName;
                    if (path != "" && path.Substring(0, 1) == @"\")
                        path = path.Substring(1);
                    return path;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a media type to a profile Contents key. Audio maps to music, but plain audio types
        /// on a korea-market phone use melody instead, or give null on a double-volume device.
        /// Video maps to video. MT_PHOTO_ALL on a korea-market phone maps to myImage and other
        /// photos to photo. After that come text, flash, and the exact UNKNOWN|UCC_DNSE and
        /// UNKNOWN|UCC_UCI values, mapped to dnse and uci. The flags are tested in this order, so a
        /// value with several flags takes the first match.
        /// </summary>
        public string GetDefaultFolderFromMediaType(EMediaType mediaType, DeviceProfileInfo dpInfo)
        {
            string path = null;

            if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                if ((mediaType == EMediaType.MT_AUDIO) ||
                    (mediaType == EMediaType.MT_AUDIO_MP3) ||
                    (mediaType == EMediaType.MT_AUDIO_M4A) ||
                    (mediaType == EMediaType.MT_AUDIO_M4A) ||
                    (mediaType == EMediaType.MT_AUDIO_WMA))
                {
                    if (this.DeviceConnection.TargetMarket != null && this.DeviceConnection.TargetMarket.ToLower().Contains("korea") &&
                        this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                    {
                        if (DeviceConnection.VolumeInfo == VolumeInfo.DOUBLE)
                            return null;

                        path = GetDefaultFolderInProfile("melody", dpInfo);
                        return path;
                    }
                }

                path = GetDefaultFolderInProfile("music", dpInfo);
            }
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
            {
                path = GetDefaultFolderInProfile("video", dpInfo);
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                if (mediaType == EMediaType.MT_PHOTO_ALL &&
                        this.DeviceConnection.TargetMarket != null && this.DeviceConnection.TargetMarket.ToLower().Contains("korea") &&
                        this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                {
                    path = GetDefaultFolderInProfile("myImage", dpInfo);
                    return path;

                }

                path = GetDefaultFolderInProfile("photo", dpInfo);
            }
            else if ((mediaType & EMediaType.MT_TEXT) > 0)
            {
                path = GetDefaultFolderInProfile("text", dpInfo);
            }
            else if ((mediaType & EMediaType.MT_FLASH) > 0)
            {
                path = GetDefaultFolderInProfile("flash", dpInfo);
            }
            else if (mediaType == (EMediaType.MT_UNKNOWN | EMediaType.MT_UCC_DNSE))
            {
                path = GetDefaultFolderInProfile("dnse", dpInfo);
            }
            else if (mediaType == (EMediaType.MT_UNKNOWN | EMediaType.MT_UCC_UCI))
            {
                path = GetDefaultFolderInProfile("uci", dpInfo);
            }
            else
            {
                path = null;
            }
            return path;
        }

        /// <summary>
        /// Builds the source path as it will look after any conversion, and sets isNeedConvert for
        /// video that the window cannot send directly. Video gets a convertor extension chosen from
        /// the operator or, without phone info, from the ConvExt registry value. Photos for camera,
        /// netcam or korea-market devices get a jpg extension. Audio on two operator profiles with
        /// phone info gets sap, smp or dcf. Any other path is the folder joined with the file name.
        /// </summary>
        private string GetTransferedPath(TransferInfoItem item, ref bool isNeedConvert)
        {
            bool isTransferDirect = false;
            EMediaType mediaType = item.mediaType;
            string parent = item.parentPath;
            string filename = item.filename;

            if ((item.mediaType & EMediaType.MT_VIDEO) > 0)
            {
                if (!_DataTransferWindow.IsTransferDirect(item))
                {
                    // Example: connection id 7 reads ConvExt from \DeviceDB\7\Default.
                    string subkey = String.Format(@"\DeviceDB\{0}\Default", this.DeviceConnection.DeviceConnectionID);
                    string convertor = null;

                    DeviceProfileInfo dpInfo = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

                    if ((dpInfo.Operator != null && dpInfo.Operator != "") &&
                        this.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                    {
                        if (dpInfo.Operator.ToLower().Contains("skt"))
                        {
                            convertor = "skm";
                        }
                        else if (dpInfo.Operator.ToLower().Contains("renlenix"))
                        {
                            convertor = "mp4";
                        }
                        else if (dpInfo.Operator.ToLower().Contains("lgt"))
                        {
                            convertor = "k3g";
                        }
                    }
                    else
                    {
                        convertor = RegistryManager.GetData(subkey, "ConvExt");
                    }

                    // Without a convertor the source extension is kept. Example: clip.avi stays
                    // clip.avi with no convertor and becomes clip.mp4 with mp4.
                    if (convertor == null)
                        convertor = filename.Substring(filename.LastIndexOf('.') + 1);

                    DRMManager pDRM = new DRMManager();
                    if (pDRM.GetDRMType(item.fullPath) == 1)
                    {
                        // DRM video keeps its original file name, and it is marked invalid unless
                        // the device is camera-type. isTransferDirect and isNeedConvert are still
                        // set below.
                        parent = string.Format(@"{0}\{1}", parent, filename);
                        if (this.DeviceConnection.TypeOfDevice != ConnectedDeviceType.DEVICE_TYPE_CAM)
                        {
                            item.isValidity = false;
                        }
                    }
                    else
                    {
                        filename = filename.Substring(0, filename.LastIndexOf('.'));
                        parent = string.Format(@"{0}\{1}.{2}", parent, filename, convertor);
                    }

                    isTransferDirect = true;
                    isNeedConvert = true;
                }
            }
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
            {
                if (this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.DEVICE_TYPE_CAM || 
                    this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.NETCAM || 
                    (this.DeviceConnection.TargetMarket != null && this.DeviceConnection.TargetMarket.ToLower().Contains("korea")))
                {
                    DeviceProfileInfo dpInfo = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

                    filename = filename.Substring(0, filename.LastIndexOf('.'));
                    // In this branch photos get a jpg extension whatever their source format, so
                    // pic.png becomes pic.jpg.
                    parent = string.Format(@"{0}\{1}.{2}", parent, filename, "jpg");

                    isTransferDirect = true;
                }
            }
            else if ((mediaType & EMediaType.MT_AUDIO) > 0)
            {
                DeviceProfileInfo dpInfo = this.DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

                if (dpInfo.Operator != null && dpInfo.Operator != "")
                {
                    // Operator values are matched with Contains on the lower-cased string, and
                    // this branch is tested first, so a value matching both branches lands here.
                    // Subscription files get sap and others get smp. In the next branch a profile
                    // with supportDCF gets dcf before the subscription test.
                    if (dpInfo.Operator.ToLower().Contains("lgt") &&
                        this.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                    {
                        filename = filename.Substring(0, filename.LastIndexOf('.'));
                        if (item.isSubscription)
                        {
                            parent = string.Format(@"{0}\{1}.{2}", parent, filename, "sap");
                        }
                        else
                        {
                            parent = string.Format(@"{0}\{1}.{2}", parent, filename, "smp");
                        }

                        isTransferDirect = true;
                    }
                    else if (dpInfo.Operator.ToLower().Contains("kt") &&
                             this.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                    {
                        filename = filename.Substring(0, filename.LastIndexOf('.'));
                        if (dpInfo.devInfo.supportDCF)
                        {
                            parent = string.Format(@"{0}\{1}.{2}", parent, filename, "dcf");
                        }
                        else if (item.isSubscription)
                        {
                            parent = string.Format(@"{0}\{1}.{2}", parent, filename, "sap");
                        }
                        else
                        {
                            parent = string.Format(@"{0}\{1}.{2}", parent, filename, "smp");
                        }

                        isTransferDirect = true;
                    }

                }
            }

            // Paths not rewritten above are just the folder and the file name joined: C:\Music
            // with a.mp3 gives C:\Music\a.mp3.
            if (!isTransferDirect)
                parent = string.Format(@"{0}\{1}", parent, filename);

            return parent;
        }

        /// <summary>
        /// Chooses where uploaded files land on the PC. A positive sender id gives the system temp
        /// path. Otherwise the configured download folder for audio, video or photo is used, or the
        /// general one for anything else. Audio wins when several flags are set.
        /// </summary>
        public string GetUploadPath(EMediaType mediaType, int sendDeviceID)
        {
            if (sendDeviceID > 0) // sendDeviceID 가 음수 일 경우는 IE등을 통해 호출된 경우이지만 이 값을 0으로 셋팅한후 호출한다.
            {
                return System.IO.Path.GetTempPath();
            }
            else // 로컬디스크에서의 다운로드 경로
            {
                string path = null;

                if ((mediaType & EMediaType.MT_AUDIO) > 0)
                {
                    path = CalleVex.Common.Util.RegistryManager.GetDownloadAudioFolderPath();
                }
                else if ((mediaType & EMediaType.MT_VIDEO) > 0)
                {
                    path = CalleVex.Common.Util.RegistryManager.GetDownloadVideoFolderPath();
                }
                else if ((mediaType & EMediaType.MT_PHOTO) > 0)
                {
                    path = CalleVex.Common.Util.RegistryManager.GetDownloadPhotoFolderPath();
                }
                else
                {
                    path = CalleVex.Common.Util.RegistryManager.GetDownloadFolderPath();
                }
                return path;
            }
        }

        /// <summary>
        /// Copies device files to the PC. Each source gets a spec built with isUpload true and a
        /// local target folder from GetUploadPath. A copy job is queued in upload mode with the
        /// target path and sender id. If a target folder cannot be created, the loop stops with a
        /// message and earlier items stay queued without being started. After the loop every item
        /// is started and the progress display is shown.
        /// </summary>
        public void UploadFiles(IFileSystemObject_[] sourceFiles, int SenderDeviceID)
        {
            if (this.DeviceConnection.GetOperationCount(DeviceConnectionOperation.FIRMWARE_BACKUP) > 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.DTR_Firmware_error, Res.CMN_Ok, MessageBoxOption.OK);
                return;
            }

            List<TransferInfoItem> transferItems = new List<TransferInfoItem>();

            foreach (IFileSystemObject_ sourceFile in sourceFiles)
            {
                TransferInfoItem tfItem = this.GetItemSpecFromPath(sourceFile.FullPath, true);
                string downloadPath = this.GetUploadPath(tfItem.mediaType, SenderDeviceID);

                transferItems.Add(tfItem);

                EMediaType media = tfItem.mediaType;

                // Example: D:\Downloads\Music\ is trimmed to D:\Downloads\Music and split into the
                // parent D:\Downloads and the name Music.
                downloadPath = downloadPath.TrimEnd(new char[] { '\\' });
                int pos = downloadPath.LastIndexOf('\\');
                string parentPath = downloadPath.Substring(0, pos);
                string newName = downloadPath.Substring(pos + 1);

                IFolder_ targetNode = FileService_.CreateLocalFolderNode(parentPath, newName);
                if (targetNode == null)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.DBR_ERR_DOWNLOAD_PATH, MessageBoxOption.OK);

                    return;
                }

                IFileJob_ job = new FileJob_();
                sourceFile.CopyTo(targetNode, ref job);
                _DataTransferWindow.AddDataTransferItem(tfItem, job, true, targetNode.FullPath, SenderDeviceID);
            }

            foreach (TransferInfoItem trItem in transferItems)
            {
                this._DataTransferWindow.Start(trItem);
            }

            this.ui_progressBar.Maximum = _DataTransferWindow.ui_prgTotal.Maximum;
            SetVisibleProgress(true);
        }

        /// <summary>
        /// Decodes an image held in memory. The MemoryStream stays referenced as StreamSource and
        /// is not disposed here. Colour profiles are ignored while decoding. Any exception during
        /// setup or decoding returns null, which GetDefaultImage turns into the photo placeholder.
        /// </summary>
        public BitmapImage GetImageFromByteArray(byte[] pImgBuffer)
        {
            BitmapImage image = null;

            try
            {
                image = new BitmapImage();
                MemoryStream ms = new MemoryStream(pImgBuffer);

                image.BeginInit();
                image.StreamSource = ms;
                image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                image.EndInit();
            }
            catch (Exception)
            {
                return null;
            }
            return image;
        }

        /// <summary>
        /// Registers this device to the logged-in account. The device type picks a code pair:
        /// camera S/M, phone S/H, netcam M/C; any other type becomes Not_Support_subscription.
        /// After a Yes, the URL-encoded UID is sent through the store plugin and its XML reply is
        /// read. A first attribute of 1 on the root's first grandchild sets Activate_device. Any
        /// other value shows the reply's message text and sets Not_Register_device.
        /// </summary>
        public void RegisterDevice()
        {
            string devCode = null;
            string devType = null;


            if (this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.DEVICE_TYPE_CAM)
            {
                devCode = "S";
                devType = "M";
            }
            else if (this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
            {
                devCode = "S";
                devType = "H";
            }
            else if (this.DeviceConnection.TypeOfDevice == ConnectedDeviceType.NETCAM)
            {
                devCode = "M";
                devType = "C";
            }
            else
            {
                _ActivateDevice = ActivateState.Not_Support_subscription;
                return;
            }

            string strConfirm = string.Format(Res.GARTENIX_Device_Reg_Comment, this.DeviceConnection.DeviceDisplayName);
            // Declining the confirmation sets Not_Register_device, so a later LoginProcess offers
            // registration again directly.
            if (WidgetEventAgent.MessageBoxPopup(this, MessageType.QUESTION, strConfirm, Res.GARTENIX_Device_Reg_Title, MessageBoxOption.YESNO) != System.Windows.MessageBoxResult.Yes)
            {
                _ActivateDevice = ActivateState.Not_Register_device;
                return;
            }

            RENLENIXUserData sjUserData = (RENLENIXUserData)System.Windows.Application.Current.MainWindow.GetValue(CalleVex.UI.Common.DependencyProperties.KTFDRMUserDataProperty);
            StorePluginLib.ContainerPlugin pPlugin = new StorePluginLib.ContainerPluginClass();
            string RetVal = null;
            string UID_Encoding = HttpUtility.UrlEncode(this._deviceUID);

            pPlugin.DeviceRegistry(devCode, devType, this.DeviceConnection.DeviceDisplayName, UID_Encoding, out RetVal);

            XmlDocument mXmlDoc = new XmlDocument();
            mXmlDoc.LoadXml(RetVal);

            XmlElement rootElement = mXmlDoc.DocumentElement;
            if (rootElement != null)
            {

                String error = rootElement.FirstChild.FirstChild.Attributes[0].Value;

                if (error == "1")
                {
                    String[] newDeviceList = new String[sjUserData._deviceList.Length + 1];
                    for (int i = 0; i < sjUserData._deviceList.Length; i++)
                        newDeviceList[i] = sjUserData._deviceList[i];
                    newDeviceList[sjUserData._deviceList.Length] = this._deviceUID;

                    System.Windows.Application.Current.MainWindow.SetValue(CalleVex.UI.Common.DependencyProperties.KTFDRMUserDataProperty, sjUserData);

                    _ActivateDevice = ActivateState.Activate_device;
                    return;
                }
                else
                {
                    string strMessage = rootElement.FirstChild.LastChild.InnerText;
                    WidgetEventAgent.MessageBoxPopup(this, MessageType.ERROR, strMessage, Res.CMN_Error, MessageBoxOption.OK);
                    _ActivateDevice = ActivateState.Not_Register_device;
                }
            }
        }
        #endregion

        /*
         * MyFree Codec 설치 여부 Check
        */
        public static bool CheckMyfreeCodec(string filePath)
        {
            // Formats the prompt with the file path and leaves the decision to MyFreeCheck.
            // Callers in OnDropBegin cancel the drop when this returns false.
            string strMsg = String.Format(Res.DTR_MYFREE_INSTALL, filePath);
            return MyFreeCheck.CheckMyfreeCodec(null, strMsg);
        }

        /// <summary>
        /// Entry point for drops on the device icon. Plain file drops (FileDrop or string[]) go
        /// straight to PreTransferFilebyIFile as other-device files. Drags from the application's
        /// own views carry a DraggedData, looked up by format name. Its items are sorted into shop
        /// content (XmlElement), file nodes, data rows with a FilePath column, or player paths, and
        /// each kind takes its own route. Any exception ends in the generic not-supported popup.
        /// </summary>
        public void OnDropBegin(System.Windows.IDataObject dragData)
        {
            try
            {
                if (dragData.GetDataPresent(System.Windows.DataFormats.FileDrop) ||
                        dragData.GetDataPresent("string[]"))
                {
                    string[] SourceData = null;

                    if (dragData.GetDataPresent(System.Windows.DataFormats.FileDrop))
                        SourceData = dragData.GetData(System.Windows.DataFormats.FileDrop, true) as string[];
                    else if (dragData.GetDataPresent("string[]"))
                        SourceData = dragData.GetData("string[]") as string[];

                    if (SourceData != null)
                    {
                        /* The MyFree Codec Installation test routine */
                        FileFormat fileFormat = new FileFormat();

                        // Only the first video path is checked for the codec. Success stops the
                        // scan, failure cancels the whole drop, and files after it are not
                        // checked.
                        foreach (string sabun in SourceData)
                        {
                            EMediaType eMediaType;
                            eMediaType = fileFormat.RetrieveFileMediaType(sabun);

                            if ((eMediaType & EMediaType.MT_VIDEO) > 0)
                            {
                                if (CheckMyfreeCodec(sabun) == true)
                                    break;
                                else
                                    return;
                            }
                        }

                        // Paths from a plain file drop are passed as other-device files with
                        // sender id -1 and no play list or target path. The same-device test
                        // inside PreTransferFilebyIFile can still change that.
                        PreTransferFilebyIFile(this, SourceData, false, -1, null, null);
                    }
                }
                else if (dragData.GetDataPresent("ListFormat") ||
                         dragData.GetDataPresent("MusicManager") ||
                         dragData.GetDataPresent("PhotoManager") ||
                         dragData.GetDataPresent("VideoManager") ||
                         dragData.GetDataPresent("MusicPlayer") ||
                         dragData.GetDataPresent("VideoPlayer") ||
                         dragData.GetDataPresent("VideoViewArea") ||
                         dragData.GetDataPresent("ImageViewer"))
                {
                    // The formats are tried in this fixed order, and the first one that yields a
                    // DraggedData is used.
                    CalleVex.UI.Common.DraggedData ddata = dragData.GetData("ListFormat", true) as CalleVex.UI.Common.DraggedData;
                    if (ddata == null)
                    {
                        ddata = dragData.GetData("MusicManager") as CalleVex.UI.Common.DraggedData;

                        if (ddata == null)
                        {
                            ddata = dragData.GetData("PhotoManager") as CalleVex.UI.Common.DraggedData;

                            if (ddata == null)
                            {
                                ddata = dragData.GetData("VideoManager") as CalleVex.UI.Common.DraggedData;

                                if (ddata == null)
                                {
                                    ddata = dragData.GetData("MusicPlayer") as CalleVex.UI.Common.DraggedData;

                                    if (ddata == null)
                                    {
                                        ddata = dragData.GetData("VideoPlayer") as CalleVex.UI.Common.DraggedData;

                                        if (ddata == null)
                                        {
                                            ddata = dragData.GetData("VideoViewArea") as CalleVex.UI.Common.DraggedData;

                                            if (ddata == null)
                                            {
                                                ddata = dragData.GetData("ImageViewer") as CalleVex.UI.Common.DraggedData;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }

                    if (ddata != null)
                    {
                        bool isSingle = false;
                        // ddata.Data must be an IList; any other value refuses the drop with the
                        // error popup further down.
                        IList item = ddata.Data as IList;

                        string playListName = null;
                        if (item != null)
                        {
                            int i = 0;
                            int count = item.Count;

                            // filePathes and sourceFiles are sized to the item count and filled by
                            // index, so slots for item kinds that do not set them stay null.
                            string[] filePathes = new string[item.Count];
                            bool isHaveDeviceFile = false;
                            string dragItemType = string.Empty;
                            string contentType = string.Empty;
                            string pageInfo = string.Empty;
                            string saveboxType = string.Empty;
                            int albumSongCount = 0;
                            List<string> downloadBulkCollection = new List<string>();

                            IFileSystemObject_[] sourceFiles;
                            sourceFiles = new IFileSystemObject_[item.Count];

                            for (int j = 0; j < item.Count; j++)
                            {
                                // Shop content arrives as XmlElement and file nodes as
                                // IFileSystemObject_. Both are stored in sourceFiles, where an
                                // XmlElement becomes null through the as cast.
                                if (item[j] is IFileSystemObject_ || item[j] is XmlElement)
                                {
                                    sourceFiles[j] = item[j] as IFileSystemObject_;
                                    XmlElement xmlElem = item[j] as XmlElement;
                                    if (xmlElem != null)
                                    {
                                        isHaveDeviceFile = true;

                                        // Page and content information are read only from the
                                        // first element, from the XML two levels above it. Later
                                        // elements only add their ids.
                                        if (j == 0)
                                        {
                                            string xml = xmlElem.ParentNode.ParentNode.OuterXml;
                                            XmlDocument doc = new XmlDocument();
                                            doc.LoadXml(xml);

                                            XmlElement root = doc.DocumentElement;
                                            if (root != null)
                                            {
                                                // pageInfo is Normal when there is no PageInfo node.
                                                // A PageInfo node's first attribute selects Normal,
                                                // CartDownload or Savebox, and an unknown value
                                                // leaves the preset Normal. For Savebox, the first
                                                // child's text sets the savebox type, and U switches
                                                // pageInfo back to Normal.
                                                bool checker = false;
                                                foreach (System.Xml.XmlNode node in root.ChildNodes)
                                                {
                                                    if (node.Name == "PageInfo")
                                                    {
                                                        pageInfo = "Normal";
                                                        checker = true;
                                                    }

                                                    if (node.Name == "PageInfo")
                                                    {
                                                        if (node.Attributes[0].Value == "NormalPage")
                                                        {
                                                            pageInfo = "Normal";
                                                        }
                                                        else if (node.Attributes[0].Value == "CartPage")
                                                        {
                                                            pageInfo = "CartDownload";
                                                        }
                                                        else if (node.Attributes[0].Value == "SaveboxPage")
                                                        {
                                                            pageInfo = "Savebox";
                                                            string str = node.FirstChild.InnerText;
                                                            if (str == "D")
                                                            {
                                                                saveboxType = "DrmPermanent";
                                                            }
                                                            else if (str == "N")
                                                            {
                                                                saveboxType = "NonDrm";
                                                            }
                                                            else if (str == "U")
                                                            {
                                                                pageInfo = "Normal";
                                                            }
                                                            else if (str == "M")
                                                            {
                                                                saveboxType = "MultiMedia";
                                                            }
                                                            else if (str == "V")
                                                            {
                                                                saveboxType = "MultiMedia";
                                                            }
                                                        }

                                                    }
                                                    else if (node.Name == "Content")
                                                    {
                                                        // The Content node's first attribute is parsed as an
                                                        // EContentsType number. ALBUM, SONG and
                                                        // RECOMMENDALBUM map to Music, with Album or
                                                        // RecommendAlbum as the drag type. The other values
                                                        // map to their own content type names. A non-numeric
                                                        // value throws into the outer catch.
                                                        int value = int.Parse(node.Attributes[0].Value);
                                                        dragItemType = "Normal";
                                                        if (value == (int)EContentsType.ALBUM || value == (int)EContentsType.SONG ||
                                                            value == (int)EContentsType.RECOMMENDALBUM)
                                                        {
                                                            contentType = "Music";
                                                            if (value == (int)EContentsType.ALBUM)
                                                                dragItemType = "Album";
                                                            else if (value == (int)EContentsType.RECOMMENDALBUM)
                                                                dragItemType = "RecommendAlbum";
                                                        }
                                                        else if (value == (int)EContentsType.MUSICVIDEO)
                                                        {
                                                            contentType = "MusicVideo";
                                                        }
                                                        else if (value == (int)EContentsType.VIDEO)
                                                        {
                                                            contentType = "Video";
                                                        }
                                                        else if (value == (int)EContentsType.BELL || value == (int)EContentsType.LIVEBELL)
                                                        {
                                                            contentType = "Bell";
                                                        }
                                                        else if (value == (int)EContentsType.RING)
                                                        {
                                                            contentType = "Ring";
                                                        }
                                                        else if (value == (int)EContentsType.AUDIOBOOK)
                                                        {
                                                            contentType = "Audiobook";
                                                        }
                                                        else if (value == (int)EContentsType.LECTURE)
                                                        {
                                                            contentType = "Lecture";
                                                        }
                                                        else if (value == (int)EContentsType.GAME)
                                                        {
                                                            contentType = "Game";
                                                        }
                                                    }

                                                }
                                                if (checker == false)
                                                {
                                                    pageInfo = "Normal";
                                                }
                                            }

                                        }

                                        // Each element adds its id to downloadBulkCollection
                                        // according to its element name. Albums also add their
                                        // AlbumSongCount, so albums of 10 and 12 songs give 22.
                                        // Bell-type elements overwrite dragItemType with their
                                        // element name, so the last one wins.
                                        if (xmlElem.Name == "Song")
                                        {
                                            string strContentID = xmlElem.SelectSingleNode("SongUid").InnerText;
                                            downloadBulkCollection.Add(strContentID);
                                        }
                                        else if (xmlElem.Name == "Album" || xmlElem.Name == "RecommendAlbum")
                                        {
                                            string strAlbumUID = xmlElem.SelectSingleNode("AlbumUid").InnerText;
                                            downloadBulkCollection.Add(strAlbumUID);
                                            string strAlbumSongCount = xmlElem.SelectSingleNode("AlbumSongCount").InnerText;
                                            albumSongCount = albumSongCount + int.Parse(strAlbumSongCount);
                                        }
                                        else if (xmlElem.Name == "MusicVideo")
                                        {
                                            string strMusicVideoUid = xmlElem.SelectSingleNode("MusicVideoUid").InnerText;
                                            downloadBulkCollection.Add(strMusicVideoUid);
                                        }
                                        else if (xmlElem.Name == "Movie")
                                        {
                                            string strMovieUid = xmlElem.SelectSingleNode("MovieUid").InnerText;
                                            downloadBulkCollection.Add(strMovieUid);
                                        }
                                        else if (xmlElem.Name == "LiveBell" || xmlElem.Name == "Ring" || xmlElem.Name == "Bell")
                                        {
                                            string strLiveBelUid = xmlElem.SelectSingleNode("SongUid").InnerText;
                                            downloadBulkCollection.Add(strLiveBelUid);
                                            dragItemType = xmlElem.Name;
                                        }

                                    }
                                }
                                else if (item[j] is DataRowView || item[j] is DataRow)
                                {
                                    // Rows from the video player are read as DataRowView. Other
                                    // rows are read as DataRow, and the play-list name is taken
                                    // from the selected ListBox item when there is one. Both read
                                    // the FilePath column.
                                    if (dragData.GetDataPresent("VideoPlayer") == true)
                                    {
                                        DataRowView videoList = item[j] as DataRowView;
                                        string orgPath = videoList["FilePath"].ToString();
                                        filePathes[j] = orgPath;
                                    }
                                    else
                                    {
                                        PlayListProperty pl = GetPlayListPropertyFromDragData(ddata);
                                        if (pl != null)
                                        {
                                            playListName = pl.Title;
                                        }

                                        DataRow row = item[j] as DataRow;
                                        string orgPath = row["FilePath"].ToString();
                                        filePathes[j] = orgPath;
                                    }

                                    isSingle = true;
                                }
                                else if (ddata.Element.ToString() == "CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls.MediaUriElement")
                                {
                                    // For the media element source, the item itself is taken as a
                                    // path string.
                                    filePathes[j] = item[j] as string;
                                    isSingle = true;
                                }
                            }

                            // Shop content goes to SingleDeviceDropCompleted through the
                            // dispatcher. The object array fills the remaining five parameters in
                            // order, so pageInfo arrives as downloadLocation and albumSongCount as
                            // albumTotalSongCount.
                            if (isHaveDeviceFile)
                            {
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                                    System.Windows.Threading.DispatcherPriority.Normal,
                                    new SingleDeviceDropDelegate(SingleDeviceDropCompleted), downloadBulkCollection,
                                    new object[] { dragItemType, contentType, pageInfo, saveboxType, albumSongCount });
                            }
                            else if (sourceFiles[0] != null)
                            {
                                // A parent path whose second character is not a colon counts as a
                                // device path; C:\Music has a colon there, \Music does not. A
                                // dragged device folder is refused. Device files are sent, after a
                                // confirmation, as a DeviceUploadFile event to the device stack
                                // panel.
                                if (sourceFiles[0].ParentPath.Substring(1, 1) != @":")
                                {
                                    DeviceFolder_ df1 = item[0] as DeviceFolder_;
                                    if (df1 != null)
                                    {
                                        ErrorPopup(1, 1, false);
                                    }
                                    else
                                    {
                                        if (WidgetEventAgent.MessageBoxPopup(this, Res.DTR_UPLOAD_TO_PC + "\r\n" + Res.DTR_ASK_CONTINUE,
                                            MessageBoxOption.YESNO) != System.Windows.MessageBoxResult.Yes)
                                        {
                                            SetVisibleProgress(false);
                                            return;
                                        }

                                        DeviceFile_ df = item[0] as DeviceFile_;
                                        DeviceUploadEventArgs args = new DeviceUploadEventArgs();
                                        args.Destination = CalleVex.UI.Events.WidgetEventDestination.DeviceStackPannel;
                                        args.EventName = CalleVex.UI.Events.WidgetEventName.DeviceUploadFile;
                                        args.targetDeviceID = df.Connection.DeviceConnectionID;

                                        // On MMP the sender id packs the connection id and the
                                        // hardware index: id 3 with index 2 gives 30002.
                                        if (this.DeviceConnection.ConnectionMode == ConnectionMode.MMP)
                                            args.senderDeviceID = this.DeviceConnection.DeviceConnectionID*10000 + this.DeviceConnection.HarewareIndex;
                                        else
                                            args.senderDeviceID = this.DeviceConnection.DeviceConnectionID;
                                        args.sourceFiles = (CalleVex.Common.Interfaces.FileService.IFileSystemObject_[])sourceFiles;
                                        WidgetEventAgent.CallEvent(this, args);
                                    }
                                    return;
                                }
                                else
                                {
                                    // PC files are taken by their full paths and then get the same
                                    // codec check as plain drops.
                                    for (int j = 0; j < item.Count; j++)
                                    {
                                        filePathes[j] = sourceFiles[j].FullPath;
                                    }

                                    /* The MyFree Codec Installation test routine */
                                    FileFormat fileFormat = new FileFormat();

                                    foreach (string sabun in filePathes)
                                    {
                                        EMediaType eMediaType;
                                        eMediaType = fileFormat.RetrieveFileMediaType(sabun);

                                        if ((eMediaType & EMediaType.MT_VIDEO) > 0)
                                        {
                                            if (CheckMyfreeCodec(sabun) == true)
                                                break;
                                            else
                                                return;
                                        }
                                    }


                                    // The first source decides the sender id and same-device
                                    // status for the whole batch. A DeviceFile_ from this
                                    // connection or from one with the same parent marks it
                                    // same-device. PC files leave the sender id at -1.
                                    bool isSameDevice = false;
                                    DeviceFile_ sourceFile = sourceFiles[0] as DeviceFile_;
                                    int SenderDeviceID = -1;
                                    if (sourceFile != null)
                                    {
                                        SenderDeviceID = sourceFile.Connection.DeviceConnectionID;
                                        if (sourceFile.Connection == this.DeviceConnection ||
                                            sourceFile.Connection.Parent == this.DeviceConnection.Parent)
                                        {
                                            isSameDevice = true;
                                        }
                                    }

                                    PreTransferFilebyIFile(this, filePathes, isSameDevice, SenderDeviceID, playListName, null);
                                }

                            }
                            else
                            {
                                // Rows and player paths go through the codec check and are sent as
                                // other-device files with the play-list name. A drop with no
                                // usable paths is refused.
                                if (isSingle == true)
                                {
                                    /* The MyFree Codec Installation test routine */
                                    FileFormat fileFormat = new FileFormat();

                                    foreach (string sabun in filePathes)
                                    {
                                        EMediaType eMediaType;
                                        eMediaType = fileFormat.RetrieveFileMediaType(sabun);

                                        if ((eMediaType & EMediaType.MT_VIDEO) > 0)
                                        {
                                            if (CheckMyfreeCodec(sabun) == true)
                                                break;
                                            else
                                                return;
                                        }
                                    }

                                    PreTransferFilebyIFile(this, filePathes, false, -1, playListName, null);
                                }
                                else
                                {
                                    ErrorPopup(1, 1, false);
                                }
                            }
                        }
                        else
                        {
                            ErrorPopup(1, 1, false);
                        }

                        // After a DraggedData drop, the device list grid found by name above this
                        // control gets z-index 1. The early returns above skip this step.
                        Grid grd = VisualTreeSearch.FindParentControlByName(this, "ui_grdDeviceList") as Grid;
                        if (grd != null)
                            Panel.SetZIndex(grd, 1);
                    }
                }



            }
            catch (Exception)
            {
                ErrorPopup(1, 1, false);
            }
        }

        /// <summary>
        /// Returns the selected PlayListProperty when the drag source element is a ListBox whose
        /// selected item is one; otherwise null.
        /// </summary>
        public CalleVex.Common.Data.PlayListProperty GetPlayListPropertyFromDragData(CalleVex.UI.Common.DraggedData data)
        {
            CalleVex.Common.Data.PlayListProperty playListProperty = null;
            if (data.Element is ListBox)
            {
                ListBox listBox = data.Element as ListBox;

                if (listBox.SelectedItem != null && listBox.SelectedItem is CalleVex.Common.Data.PlayListProperty)
                {
                    playListProperty = listBox.SelectedItem as CalleVex.Common.Data.PlayListProperty;
                }
            }

            return playListProperty;
        }

        /// <summary>
        /// Window hook for the converter's messages. lParam carries an id; values above 500 are
        /// accepted only on double-volume devices and have 500 taken off before the comparison, so
        /// 503 matches connection 3. Messages for other connections are left unhandled. For
        /// progress, wParam values 0 to 99 update the current item, and 10000 triggers the
        /// finishing steps.
        /// </summary>
        public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_MCL_PROGRESS)
            {
                // A progress message that arrives while no item is converting is ignored.
                if (_DataTransferWindow._CurrentConvertingItem == null)
                    return IntPtr.Zero;

                int deviceID = lParam.ToInt32();
                if (deviceID > 500)
                {
                    if (this.DeviceConnection.VolumeInfo != VolumeInfo.DOUBLE)
                        return IntPtr.Zero;

                    deviceID -= 500;
                }
                else if (this.DeviceConnection.ConnectionMode == ConnectionMode.MMP && this.DeviceConnection.VolumeInfo == VolumeInfo.DOUBLE)
                {
                    return IntPtr.Zero;
                }

                if (deviceID == this.DeviceConnection.DeviceConnectionID)
                {
                    handled = true;
                    // The finishing steps run only after a positive progress value has set
                    // IsStart. They stop the converter with the raw lParam, wait one second on the
                    // calling thread and show the item at 100 percent. They then reset the
                    // window's rate and timing counters and call ChangeTask.
                    if (wParam.ToInt32() == 10000)
                    {
                        if (IsStart)
                        {
                            CalleVex.Common.VideoConverter.VideoConverter.MCL_Stop(lParam.ToInt32(), false);
                            System.Threading.Thread.Sleep(1000);
                            _DataTransferWindow._CurrentConvertingItem.SetProgress_ConvertMovie(100d, 100d);
                            IsStart = false;
                            _DataTransferWindow._oldTickCount = 0;
                            _DataTransferWindow._transcodingRate_Total = 0;
                            _DataTransferWindow._transcoidngRate_count = 0;
                            _DataTransferWindow._remainConvertTime = 0;
                            _DataTransferWindow.ChangeTask();
                        }
                    }
                    else if (wParam.ToInt32() < 100 && wParam.ToInt32() >= 0)
                    {
                        // A progress value of 0 updates the display but does not set IsStart.
                        if (wParam.ToInt32() > 0)
                            IsStart = true;

                        if (_DataTransferWindow._CurrentConvertingItem != null)
                            _DataTransferWindow._CurrentConvertingItem.SetProgress_ConvertMovie(wParam.ToInt32(), 100d);
                    }
                }
            }
            else if (msg == WM_MCL_ERROR_VALUE)
            {
                // Errors use the same id mapping but without the MMP check. The converter is
                // stopped, the current item is cancelled, and ConvertStart is called on the
                // window.
                int deviceID = lParam.ToInt32();
                if (deviceID > 500)
                {
                    if (this.DeviceConnection.VolumeInfo != VolumeInfo.DOUBLE)
                        return IntPtr.Zero;

                    deviceID -= 500;
                }

                if (deviceID == this.DeviceConnection.DeviceConnectionID)
                {
                    handled = true;
                    CalleVex.Common.VideoConverter.VideoConverter.MCL_Stop(lParam.ToInt32(), false);
                    if (_DataTransferWindow._CurrentConvertingItem != null)
                        _DataTransferWindow._CurrentConvertingItem.OnCancelTask(this, null);

                    _DataTransferWindow.ConvertStart();
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Signature used with Dispatcher.BeginInvoke in OnDropBegin; the order of its parameters
        /// must match the object array built there.
        /// </summary>
        public delegate void SingleDeviceDropDelegate(List<string> list, string dragItemType, string contentType, string downloadLocation, string saveboxType, int albumTotalSongCount);

        /// <summary>
        /// Numeric values of the Content node attribute in dragged shop XML; used only to classify
        /// drags in OnDropBegin.
        /// </summary>
        private enum EContentsType
        {
            ALBUM = 1, SONG = 2, MUSICVIDEO = 3, VIDEO = 4, RECOMMENDALBUM = 5, LIVEBELL = 6, RING = 7, BELL = 8, AUDIOBOOK = 9, LECTURE = 10, GAME = 11
        }

        /// <summary>
        /// Forwards a shop drag to the online-shop widget as a DownloadsFile event addressed to
        /// this connection. The event carries the id list, the classification, the page info as
        /// DownloadLocation and the album song total. MyComputerDirectDragDownload is fixed to
        /// NoDirectDrag.
        /// </summary>
        public void SingleDeviceDropCompleted(List<string> list, string dragItemType, string contentType, string downloadLocation, string saveboxType, int albumTotalSongCount)
        {
            DownloadMsgEventArgs args = new DownloadMsgEventArgs();
            args.Destination = CalleVex.UI.Events.WidgetEventDestination.Widget_OnlineShop;
            args.EventName = CalleVex.UI.Events.WidgetEventName.DownloadsFile;
            args.ContentID_List = list;
            args.DeviceID = this.DeviceConnection.DeviceConnectionID;
            args.DragItemType = dragItemType;
            args.ContentType = contentType;
            args.DownloadLocation = downloadLocation;
            args.AlbumTotalSongCount = albumTotalSongCount;
            args.SaveboxType = saveboxType;
            args.MyComputerDirectDragDownload = "NoDirectDrag";

            WidgetEventAgent.CallEvent(this, args);
        }

        /// <summary>
        /// Asks RM.GetData for the DEVICE_UID value under \DeviceDB\{connection id}, for example
        /// \DeviceDB\4 for id 4. With no connection an empty string is returned.
        /// </summary>
        private string GetDeviceUID()
        {
            if (this.DeviceConnection != null)
            {
                string subKey = string.Format(@"\DeviceDB\{0}", this.DeviceConnection.DeviceConnectionID);
                return RM.GetData(subKey, "DEVICE_UID");
            }

            return "";
        }

        /// <summary>
        /// Writes the value straight to the progress bar handed in at construction.
        /// </summary>
        public void SetProgressValue(int nProgressValue, string nProgressText)
        {
            ui_progressBar.Value = nProgressValue;
        }

        /// <summary>
        /// Passes the spinner state on to the parent, trying DeviceIconCtrl first and then
        /// DeviceIconSubCtrl.
        /// </summary>
        public void SetVisibleWaitProgress(bool isVisible)
        {
            string cnt = (_DataTransferWindow.dataSource.Count).ToString();
            DeviceIconCtrl dic = ParentCtrl as DeviceIconCtrl;
            if (dic != null)
            {
                dic.SetVisibleWaitProgress(isVisible);
                return;
            }

            DeviceIconSubCtrl disc = ParentCtrl as DeviceIconSubCtrl;
            disc.SetVisibleWaitProgress(isVisible);
        }

        /// <summary>
        /// Showing writes the queue count into the parent's total-count text; with three queued
        /// items it reads 3. Hiding refreshes the parent's transfer count and clears its progressed
        /// flag. Either way the parent's own SetVisibleProgress follows.
        /// </summary>
        public void SetVisibleProgress(bool isVisible)
        {
            string cnt = (_DataTransferWindow.dataSource.Count).ToString();
            DeviceIconCtrl dic = ParentCtrl as DeviceIconCtrl;
            if (dic != null)
            {
                if (isVisible == true)
                {
                    dic.ui_tbkTotalCount.Text = cnt;
                }
                else
                {
                    dic.SetTransferCount();
                    dic.IsProgressed = false;
                }
                dic.SetVisibleProgress(isVisible);
                return;
            }

            DeviceIconSubCtrl disc = ParentCtrl as DeviceIconSubCtrl;
            if (isVisible == true)
            {
                disc.ui_tbkTotalCount.Text = cnt;
            }
            else
            {
                disc.SetTransferCount();
                disc._IsProgressed = false;
            }
            disc.SetVisibleProgress(isVisible);
        }

        /// <summary>
        /// Cancels every queued item through the window, then hides the progress display.
        /// </summary>
        public void CancelAll()
        {
            _DataTransferWindow.CancelAllItems(true);
            SetVisibleProgress(false);
        }

        /// <summary>
        /// Increments the transfer counter on whichever of the two parent types is present.
        /// </summary>
        public void AddCurrentCount()
        {
            DeviceIconCtrl dic = ParentCtrl as DeviceIconCtrl;
            if (dic != null)
            {
                dic.AddTransferCount();
                return;
            }

            DeviceIconSubCtrl disc = ParentCtrl as DeviceIconSubCtrl;
            disc.AddTransferCount();
        }

        /// <summary>
        /// Finds an unused name in folder on connection dc. With isAddCopyText the first candidate
        /// is the base name, the SBR_NewName text and the extension. Each taken name then tries the
        /// base name, that text, (n) and the extension, with n counting up from 1. Example: for
        /// a.mp3, if the first candidate exists the next try is a + text + (1).mp3. Without
        /// isAddCopyText the first candidate is the bare base name with no extension.
        /// </summary>
        private string GetNewName(string folder, string name, bool isAddCopyText, IDeviceConnection dc)
        {
            int index = 1;
            string newName = string.Empty;
            string nameOnly = Path.GetFileNameWithoutExtension(folder + "\\" + name);
            string extension = Path.GetExtension(folder + "\\" + name);

            if (isAddCopyText)
                newName = nameOnly + Res.SBR_NewName + extension;
            else
                newName = nameOnly;

            string fullPath = "";
            while (true)
            {
                fullPath = folder + "\\" + newName;
                IFileSystemObject_ node = FileService_.GetFileSystemObject(dc, fullPath);
                if (node == null)
                    break;

                newName = nameOnly + Res.SBR_NewName + "(" + index++ + ")" + extension;
            }

            return newName;
        }

        private void CloseResultFrame(object sender, SubFrameCloseEventArgs e)
        {
        }

        /// <summary>
        /// Hides the progress display and shows a TransferResult built from the counts and the
        /// window's completed list, in a top-most separate sub-frame. It then clears that list
        /// through RemoveTransferCompleteList.
        /// </summary>
        public void OpenDeviceBrowser(bool isMyComputer, int nMusicCnt, int nVideoCnt, int nPhotoCnt, int nEtcCnt, int nErrCnt, int nNotsupportCnt, int nCancelCnt, int nRingToneCnt)
        {
            this.SetVisibleProgress(false);

            TransferResult ctrl = new TransferResult(this.DeviceConnection, isMyComputer, _DataTransferWindow._TransferCompleteList, nMusicCnt, nVideoCnt, nPhotoCnt, nEtcCnt, nErrCnt, nNotsupportCnt, nCancelCnt, nRingToneCnt);
            SubFrame frame = new MessageBoxFrame(ctrl, string.Format("{0} : {1}", Res.CMN_Result, this.DeviceConnection.DeviceDisplayName), Mode.Separate);

            ctrl.subFrame = frame;
            frame.TopMost = true;
            frame.Closed += new SubFrameCloseEventHandler(CloseResultFrame);
            WidgetEventAgent.PopupSubFrame(this, frame, false);

            _DataTransferWindow.RemoveTransferCompleteList();
        }

        /// <summary>
        /// Turns the last completed path into the folder to show. For the device, the drive name
        /// from the device file service is prefixed when the path does not already start with it.
        /// For the PC, the My Computer full-path prefix is replaced by its tree path, or the tree
        /// path and a backslash are prepended. Returns null when nothing has completed.
        /// </summary>
        public string GetStandardize(bool isMycomputer)
        {
            if (this._DataTransferWindow._TransferCompleteList.Count > 0)
            {
                string strStandardText = this._DataTransferWindow._TransferCompleteList[_DataTransferWindow._TransferCompleteList.Count - 1];

                if (!isMycomputer)
                {
                    DeviceProfileInfo dpi = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                    DevFileServiceLib.IDevFileService srv = CalleVex.Services.FileServiceImpl.CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)DeviceConnection.DeviceConnectionID, (uint)DeviceConnection.HarewareIndex, (uint)DeviceConnection.GetConnectionModeIndex(), DeviceConnection.StructSerialize(dpi.devInfo));
                    string drv = srv.get_DriveName(0);

                    // Example: drive E: and the path \Music\a.mp3 give E:\Music\a.mp3, and the
                    // method returns E:\Music.
                    if (drv.Equals(strStandardText.Substring(0, drv.Length)) == false)
                        strStandardText = strStandardText.Insert(0, drv);
                }
                else
                {
                    /* MyComputer의 부모노드를 구하기 위해 RootFolder를 가져온다. */
                    ObservableCollection<IFolder_> roots = FileService_.RootFolder(null);
                    
                    /* MyComputer를 구한다. */
                    LocalFolder_ myComputerFolder = FileService_.GetSpecialObject(roots, FileService_.SpecialObjectType.MyComputer) as LocalFolder_;

                    if (myComputerFolder.FullPath == strStandardText.Substring(0, myComputerFolder.FullPath.Length))
                    {
                        strStandardText = strStandardText.Replace(myComputerFolder.FullPath, myComputerFolder.TreePath);
                    }
                    else
                    {
                        strStandardText = strStandardText.Insert(0, myComputerFolder.TreePath + @"\");
                    }
                }

                return System.IO.Path.GetDirectoryName(strStandardText);
            }

            return null;
        }

        /// <summary>
        /// Builds a message and shows it later through the dispatcher. A transfer error with both
        /// counts at zero reports a disconnect interruption; otherwise it reports successes, total
        /// and failures. A non-transfer error reports not-supported files, or a summary built from
        /// the window's NotSupportCnt when not everything failed. Example: total 5 with
        /// NotSupportCnt 2 gives 3 of 5 and 2.
        /// </summary>
        public void ErrorPopup(int nTotalCnt, int nErrorCnt, bool isTransferError)
        {
            string szMessage = null;

            if (isTransferError)
            {
                if (nTotalCnt == 0 && nErrorCnt == 0)
                {
                    szMessage = string.Format(Res.DTR_ACCIDENT_DISCONNECT + "\r\n" + Res.DTR_TRANSFER_INTERRUPT, this.DeviceConnection.DeviceDisplayName);
                }
                else
                {
                    szMessage = string.Format(Res.DTR_TRANSFER_RESULT, (nTotalCnt - nErrorCnt), nTotalCnt, nErrorCnt);
                }

            }
            else
            {
                szMessage = Res.DTR_NOT_SUPPORT_FILES;
                if (nTotalCnt != nErrorCnt)
                {
                    szMessage = string.Format(Res.DTR_TRANSFER_RESULT2, (nTotalCnt - _DataTransferWindow.NotSupportCnt), nTotalCnt, _DataTransferWindow.NotSupportCnt);
                }
            }

            // The object array supplies the title argument, which is the device's display name.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new MessagePopupDelegate(InvokeMessagePopup), szMessage,
                new object[] { this.DeviceConnection.DeviceDisplayName });


            IDeviceConnection conn = this.DeviceConnection;
        }

        /// <summary>
        /// Signature for the dispatcher call in ErrorPopup: the message first, then the title.
        /// </summary>
        public delegate void MessagePopupDelegate(String message, String title);

        /// <summary>
        /// Shows the warning with no owner, then hides the parent's progress display. A
        /// DeviceIconCtrl is reset only while its IsProgressed is still set; a DeviceIconSubCtrl is
        /// always reset. The checks use exact types, so a subclass of either parent is left as it
        /// is.
        /// </summary>
        public void InvokeMessagePopup(String message, String title)
        {
            /* 사용자에게 실패 여부를 알리는 Message 생성 */
            WidgetEventAgent.MessageBoxPopup(null, MessageType.WARNING, message, title, MessageBoxOption.OK);

            /* Error Popup 이후 Progress Bar를 찍어야 하는 이벤트가 더 발생되지 않기 때문에 바로 종료 시켜줌. */
            if (ParentCtrl.GetType().Equals(typeof(DeviceIconCtrl)))
            {
                DeviceIconCtrl ParentUserWiget = ParentCtrl as DeviceIconCtrl;
                if (ParentUserWiget != null)
                {
                    /* Upload 후 Progress Bar Visibility = Collapsed. Parent에서 체크 불가능. */
                    if (ParentUserWiget.IsProgressed == true)
                    {
                        ParentUserWiget.IsProgressed = false;
                        ParentUserWiget.SetVisibleProgress(false);
                    }
                }
            }
            else if (ParentCtrl.GetType().Equals(typeof(DeviceIconSubCtrl)))
            {
                DeviceIconSubCtrl ParentUserWiget = ParentCtrl as DeviceIconSubCtrl;
                if (ParentUserWiget != null)
                {
                    ParentUserWiget.SetVisibleProgress(false);
                }
            }
        }
    }
}
