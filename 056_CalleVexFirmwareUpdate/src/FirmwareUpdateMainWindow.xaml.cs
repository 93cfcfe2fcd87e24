/*
 * Shows the firmware state of one connected device and runs its upgrade. On load, it builds the
 * device list, finds the device at the given index and asks DeviceDownloader whether an update
 * exists, enabling Upgrade only when one does. Upgrade picks a device downloader for the platform,
 * may offer a backup first, and then starts the server download. The server download's callbacks,
 * queued onto the UI thread, report progress and, on Finish, hand the binary to the device
 * downloader. The device callbacks end in success or failure. Each outcome is sent to the log, and
 * the recovery registry info is written or cleared before the downloaded files are deleted and the
 * downloader finished.
 */
using System;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.FirmwareUpdate.Downloader;
using CalleVex.Services.DeviceManagementImpl;

namespace CalleVex.FirmwareUpdate
{
    /// <summary>
    /// The firmware update of the device at the index the program is started with: its current
    /// and latest version, the backup offered before the upgrade (FirmwareUpgrade, FrameBox), the
    /// download from the update server and the transfer to the device, with the result logged
    /// and a failed update kept for recovery.
    /// </summary>
    public partial class FirmwareUpdateMainWindow : Window
    {
        /// <summary>
        /// This is an index into DeviceList after InitDeviceList; OnLoaded checks that it is in
        /// range.
        /// </summary>
        private readonly int _deviceIndex;
        private readonly DeviceManageMent _deviceManagement = new DeviceManageMent();
        private readonly Log _log = new Log();
        /// <summary>
        /// CheckUpdateDevice fills this through out, whether or not an update exists. OnUpgrade and
        /// both callbacks then read it.
        /// </summary>
        private UpdateDeviceInfo _updateInfo;
        private DeviceDownloader _deviceDownloader;
        private FileDownloaderFromServer _fileDownloader;

        public FirmwareUpdateMainWindow(int deviceIndex)
        {
            InitializeComponent();
            _deviceIndex = deviceIndex;
            Title = Res.FWU_Title;
            ui_btnUpgrade.Content = Res.FWU_Upgrade;
            ui_btnClose.Content = Res.CMN_Close;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // For an index outside the list, only the no-device message is shown and the other
            // labels and the button stay as they are.
            _deviceManagement.InitDeviceList();
            if (_deviceIndex < 0 || _deviceIndex >= _deviceManagement.DeviceList.Count)
            {
                ui_tbkStatus.Text = Res.FWU_NoConnectedDevice;
                return;
            }

            FirmwareUpdateInfo.FirmwareException error = new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.NoError, "");
            // The error is passed by ref so that the check can replace it. When no update is
            // available, its message becomes the status.
            bool available = DeviceDownloader.CheckUpdateDevice(_deviceManagement.DeviceList[_deviceIndex], _deviceManagement, out _updateInfo, ref error);

            ui_tbkModel.Text = _updateInfo.DisplayModelName;
            ui_tbkCurrentVersion.Text = Res.FWU_Current_Version + " " + _updateInfo.DisplayFirmwareVersion;
            ui_tbkLatestVersion.Text = available ? Res.FWU_Latest_Version + " " + _updateInfo.DisplayNewVersion : "";
            ui_tbkStatus.Text = available ? _updateInfo.Description : error.ErrorMessage;
            ui_btnUpgrade.IsEnabled = available;
        }

        private void OnUpgrade(object sender, RoutedEventArgs e)
        {
            // When this platform has no downloader, the call gives null and the upgrade stops with
            // a message before anything starts.
            _deviceDownloader = DeviceDownloader.GetDeviceDownloader(_updateInfo.DevicePlatform, _updateInfo, _deviceManagement);
            if (_deviceDownloader == null)
            {
                ui_tbkStatus.Text = Res.FWU_Popup12;
                return;
            }

            // The backup is offered only when the downloader asks for it. Declining leaves the
            // button enabled for another try.
            if (_deviceDownloader.NeedToBackUp && !AskBackup())
                return;

            // The button stays disabled from here on; nothing in this window enables it again
            // after a failure.
            ui_btnUpgrade.IsEnabled = false;
            ui_tbkStatus.Text = Res.FWU_BinaryDownloading;
            // The log is prepared before the download, so every later success or failure report
            // has an upgrade to refer to.
            _log.Prepare(_updateInfo, false);
            _fileDownloader = FileDownloaderFromServer.GetFileDownloaderFromServer(_updateInfo.DevicePlatform);
            _fileDownloader.StartDownload(OnServerDownload, _updateInfo);
        }

        /// <summary>
        /// Offers the backup before the upgrade: Backup runs it in FrameBox and goes on, Pass goes
        /// on without it, Cancel and the close button stop the upgrade.
        /// </summary>
        private bool AskBackup()
        {
            FirmwareUpgrade dialog = new FirmwareUpgrade { Owner = this };
            dialog.message_txb_1.Text = _deviceDownloader.GetCautionGuide1();
            dialog.ui_btnBackup.Content = Res.FWU_Button_Backup;
            dialog.ui_btnPass.Content = Res.CMN_Skip;
            dialog.ui_btnCancel.Content = Res.CMN_Cancel;
            dialog.ui_btnBackup.Click += delegate
            {
                FrameBox backup = new FrameBox { Owner = dialog };
                // The backup uses the device's first connection. The outer dialog returns true
                // only when the backup dialog did, so a cancelled backup stops the upgrade.
                backup.DeviceConnection = _updateInfo.Device.DeviceConnectionList[0];
                // Setting DialogResult on a modal window closes it, and ShowDialog then returns
                // that value.
                dialog.DialogResult = backup.ShowDialog() == true;
            };
            dialog.ui_btnPass.Click += delegate { dialog.DialogResult = true; };
            dialog.ui_btnCancel.Click += delegate { dialog.DialogResult = false; };
            dialog.ui_btnX.Click += delegate { dialog.DialogResult = false; };
            return dialog.ShowDialog() == true;
        }

        private void OnServerDownload(FileDownloaderFromServer.DownInfo info, double progress, string displayStr)
        {
            // The callback can arrive off the UI thread, so each report is queued onto the
            // dispatcher before it touches the controls.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (info)
                {
                    case FileDownloaderFromServer.DownInfo.Progress:
                        ui_prgUpdate.Value = progress;
                        break;
                    case FileDownloaderFromServer.DownInfo.CryptStart:
                        ui_tbkStatus.Text = Res.FWU_BinaryDecrypting;
                        break;
                    case FileDownloaderFromServer.DownInfo.UnzipStart:
                        ui_tbkStatus.Text = Res.FWU_BinaryFileUncompressing;
                        break;
                    // On any server-side failure, the reason is shown, the failure is logged and
                    // the downloaded files are removed; the device has not been touched yet.
                    case FileDownloaderFromServer.DownInfo.NoDevice:
                    case FileDownloaderFromServer.DownInfo.DownloadError:
                    case FileDownloaderFromServer.DownInfo.CryptoError:
                        ui_tbkStatus.Text = displayStr;
                        _log.SendFail();
                        _fileDownloader.DeleteFileForEmergency(true);
                        break;
                    case FileDownloaderFromServer.DownInfo.Finish:
                        _log.SetWebDownloadingTime();
                        _log.SetStartUpgradeTime();
                        ui_tbkStatus.Text = Res.FWU_Process_Update;
                        ui_prgUpdate.Value = 0;
                        // The result callback is set before the download starts, so the first
                        // device report has a handler. Other services are stopped and the device
                        // is switched to download mode before the binary is written.
                        _deviceDownloader.ResultFunc = OnDeviceDownload;
                        _deviceDownloader.StopOtherModuleService();
                        _deviceDownloader.ChangeToDownloadMode();
                        _deviceDownloader.DownloadStart(_updateInfo.UpgradeFilePath);
                        break;
                }
            }));
        }

        private void OnDeviceDownload(DeviceDownloader.DownInfo info, double progress, string displayStr)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (info)
                {
                    case DeviceDownloader.DownInfo.PROGRESS:
                        ui_prgUpdate.Value = progress;
                        break;
                    case DeviceDownloader.DownInfo.NOT_READY:
                    case DeviceDownloader.DownInfo.BATTERY_ERROR:
                    case DeviceDownloader.DownInfo.DOWN_ERROR:
                        // An empty display string falls back to the generic failure caution.
                        ui_tbkStatus.Text = displayStr != "" ? displayStr : Res.FWU_Caution_Fail;
                        _log.SendFail();
                        // The binary's path is recorded for recovery. The binary itself is deleted
                        // only when the downloader does not keep it for emergency mode.
                        DownloaderUtil.WriteRecoveryRegInfo(_updateInfo.DevicePlatform, _updateInfo.DeviceID, _fileDownloader.BinaryFilePath, true);
                        _fileDownloader.DeleteFileForEmergency(!_deviceDownloader.KeepBinaryForEmergencyMode);
                        _deviceDownloader.FinishDownloader();
                        break;
                    case DeviceDownloader.DownInfo.FINISH:
                        ui_tbkStatus.Text = _deviceDownloader.GetCompleteGuide1();
                        ui_prgUpdate.Value = 100;
                        _log.SendSuccess();
                        // On success, the recovery entry is cleared with an empty path and false.
                        DownloaderUtil.WriteRecoveryRegInfo(_updateInfo.DevicePlatform, _updateInfo.DeviceID, "", false);
                        _fileDownloader.DeleteFileForSuccess();
                        _deviceDownloader.FinishDownloader();
                        break;
                }
            }));
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
