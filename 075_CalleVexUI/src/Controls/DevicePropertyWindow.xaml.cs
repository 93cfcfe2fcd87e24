/*
 * Shows the details of one connected device: icon, name, storage use, firmware version and
 * connection type, plus a firmware-update button. The constructor takes an IDeviceConnection and
 * keeps its Parent as the device. OnInitialized fills every field once, reading storage figures
 * from FileService_ across the parent's connections. Load and Unload attach and detach the
 * connection's open-state and working-state events. A DEVICE_REMOVED open-state event closes the
 * enclosing SubFrame.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Printing;
using System.IO;
using System.Web;

using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common;
using CalleVex.UI.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// 장치정보화면을 표시하기 위한 위젯윈도위
    /// </summary>
    public partial class DevicePropertyWindow : UserControl
    {
        /// <summary>
        /// The device that owns _deviceConnection; its DeviceConnectionList holds the connections
        /// this window sums over.
        /// </summary>
        private readonly IDevice _device;
        private readonly IDeviceConnection _deviceConnection;
        private IDeviceManagement _deviceManagement = null;

        /// <summary>
        /// Latest working-state message and flag pushed by DeviceConnection_WorkingState.
        /// </summary>
        private string DeviceWorkingMsg;
        private bool IsDeviceWorking = false;

        public IDeviceConnection DeviceConnection
        {
            get { return _deviceConnection; }
        }

        public DevicePropertyWindow(IDeviceConnection deviceConnection)
        {
            _deviceConnection = deviceConnection;
            // Both fields are set before InitializeComponent because OnInitialized reads them.
            _device = _deviceConnection.Parent;

            InitializeComponent();

            if (_deviceManagement == null)
                _deviceManagement = ServiceManager.Resolve<IDeviceManagement>();

            _deviceConnection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(_deviceConnection_OpenStateEvent);

            Loaded += new RoutedEventHandler(DevicePropertyWindow_Loaded);
            Unloaded += new RoutedEventHandler(DevicePropertyWindow_Unloaded);
        }

        /// <summary>
        /// Detaching first means a handler already attached by the constructor or OnInitialized is
        /// not added a second time on each load.
        /// </summary>
        private void DevicePropertyWindow_Loaded(object sender, RoutedEventArgs e)
        {
            DevicePropertyWindow_Unloaded(sender, e);
            _deviceConnection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(_deviceConnection_OpenStateEvent);
            _deviceConnection.WorkingState += new EventHandler<DeviceWorkingEventArgs>(DeviceConnection_WorkingState);
        }

        private void DevicePropertyWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            _deviceConnection.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(_deviceConnection_OpenStateEvent);
            _deviceConnection.WorkingState -= new EventHandler<DeviceWorkingEventArgs>(DeviceConnection_WorkingState);
        }


        /// <summary>
        /// Device Propertry Detail Information
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            var deviceIcon = DeviceIconManager.GetDeviceIcon(DeviceConnection.TypeOfDevice, _device.ModelName);
            if (deviceIcon != null)
                ui_imgDeviceIcon.Source = new BitmapImage(deviceIcon);
            ui_tbkDeviceTitle.Text = _device.DisplayName;
            

            // Storage is summed in MB. Each byte count is divided by 1048576, so 2147483648 free
            // bytes adds 2048 MB.
            if (DeviceConnection.ConnectionMode == ConnectionMode.UMS && DeviceConnection.TypeOfDevice == ConnectedDeviceType.PMP)
            {
                DeviceConnection.GetDeviceDBProperty("DRIVE");
            }
            else
                DeviceConnection.GetDeviceDBProperty("ENTIREDRIVE");

            double nFreeSpace = 0;
            double nUsedSpace = 0;
            double nTotalSpace = 0;
            if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                // Symbian devices are read as drive indices 0, 1 and 2 on this single connection.
                for (uint iDrive = 0; iDrive < 3; iDrive++)
                {
                    nFreeSpace += CalleVex.Services.FileServiceImpl.FileService_.GetDriveFreeSpaceSymbian(DeviceConnection, iDrive) / 1048576.0;
                    nTotalSpace += (CalleVex.Services.FileServiceImpl.FileService_.GetDriveTotalSpaceSymbian(DeviceConnection, iDrive) / 1048576);
                }
            }
            else
            {
                // for multiple storage
                int nCnt;
                uint i, iIndex;
                // On other modes, every browsable connection of the parent adds each of its
                // drives. When a connection reports a positive HarewareIndex, every iteration for
                // that connection queries that index instead of i.
                foreach (IDeviceConnection connection in DeviceConnection.Parent.DeviceConnectionList)
                {
                    if (connection.CanBeBrowsed)
                    {
                        nCnt = CalleVex.Services.FileServiceImpl.FileService_.GetDriveCount(connection);
                        for (i = 0; i < nCnt; i++)
                        {
                            iIndex = 0;
                            if (connection.HarewareIndex > 0)
                                iIndex = (uint)connection.HarewareIndex;
                            else
                                iIndex = i;

                            nFreeSpace += CalleVex.Services.FileServiceImpl.FileService_.GetDriveFreeSpace(connection, iIndex) / 1048576.0;
                            nTotalSpace += CalleVex.Services.FileServiceImpl.FileService_.GetDriveTotalSpace(connection, iIndex) / 1048576.0;
                        }
                    }
                   
                }
            }


            

            nUsedSpace = nTotalSpace - nFreeSpace;


            // The switch to GB depends only on used space. For example, 1536 MB used of 4096 MB
            // shows "1.5GB / 4.0GB", but 900 MB used of 8000 MB stays "900.0MB / 8000.0MB". "F01"
            // gives one decimal place.
            if (nUsedSpace > 1024)
            {
                nUsedSpace = nUsedSpace / 1024.0;
                nTotalSpace = nTotalSpace / 1024.0;
                ui_tbkDeviceUsage.Text = nUsedSpace.ToString("F01") + "GB / " + nTotalSpace.ToString("F01") + "GB";
            }
            else
                ui_tbkDeviceUsage.Text = nUsedSpace.ToString("F01") + "MB / " + nTotalSpace.ToString("F01") + "MB";

            ui_pgbDeviceUsage.Minimum = 0;
            // With no capacity found, the maximum is set to 1 so the bar's range is not zero; with
            // used space 0 it shows empty.
            if (nTotalSpace == 0)
                ui_pgbDeviceUsage.Maximum = 1;
            else
                ui_pgbDeviceUsage.Maximum = nTotalSpace;
            ui_pgbDeviceUsage.Value = nUsedSpace;


            ui_tbkModelName.Text = _device.DisplayName;
            // The serial number is always shown masked.
            ui_tbkSerialNumber.Text = "*****";

            // For the "MP3" platform, the version is 4 bytes read from offset 4 of
            // System\System.ver on the device's drive letter, with each byte taken as one
            // character. If opening or reading fails, the message is traced and the field stays
            // empty.
            if (DeviceConnection.GetDeviceDBProperty("DevicePlatform").ToUpper() == "MP3")
            {
                string szDrive = "";
                string szSoftVersion = "";
                szDrive = DeviceConnection.GetDeviceDBProperty("DRIVE");
                byte[] fword = new byte[4];

                try
                {
                    FileStream fs = File.Open(szDrive + ":\\System\\System.ver", FileMode.Open);
                    fs.Seek(4, SeekOrigin.Begin);
                    fs.Read(fword, 0, 4);
                    for (int iver = 0; iver < 4; iver++)
                    {
                        szSoftVersion += (char)fword[iver];
                    }
                    fs.Close();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
                ui_tbkFirmware.Text = szSoftVersion;
            }
            else
            {
                // Otherwise the first non-empty SoftwareRevision among the parent's connections is
                // used. If all are empty, the field ends up empty.
                foreach (IDeviceConnection SubDeviceConnection in DeviceConnection.Parent.DeviceConnectionList)
                {
                    ui_tbkFirmware.Text = SubDeviceConnection.GetDeviceDBProperty("SoftwareRevision");
                    if (ui_tbkFirmware.Text != "")
                        break;
                }
            }
            ui_tbkFirmware.ToolTip = ui_tbkFirmware.Text;

            ui_tbkConnected.Text = GetConnectedType();

            DeviceConnection.WorkingState += new EventHandler<DeviceWorkingEventArgs>(DeviceConnection_WorkingState);

            Install_Tooltip();
        }

        /// <summary>
        /// Device의 상태 메세지를 받아서 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceConnection_WorkingState(object sender, DeviceWorkingEventArgs e)
        {
            // Only stores the state for later use; nothing in this window redraws on it.
            DeviceWorkingMsg = e.DeviceStateMsg;
            IsDeviceWorking = e.IsWorking;
        }

        /// <summary>
        /// 연결 방법(장치의 모드 Modem , Actvie sync ...)
        /// <remarks>
        /// Kies(Modem)
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        private string GetConnectedType()
        {
            // For a composite device the result lists every connection's mode, comma-separated, so
            // Modem plus MTP gives "Kies(MODEM,MTP)". A connection in any other mode adds only its
            // comma. For a single connection, any mode not listed returns an empty string.
            string message = "";

            // for Composite Device
            if (DeviceConnection.Parent.IsCompositeDevice == true)
            {
                bool bFirst = true;
                message = "Kies(";
                foreach (IDeviceConnection connection in DeviceConnection.Parent.DeviceConnectionList)
                {
                    if (bFirst == false)
                        message += ",";
                    if (connection.ConnectionMode == ConnectionMode.Modem)
                        message += "MODEM";
                    else if (connection.ConnectionMode == ConnectionMode.MTP)
                        message += "MTP";
                    else if (connection.ConnectionMode == ConnectionMode.UMS)
                        message += "UMS";
                    
                    bFirst = false;
                }
                message += ")";
            }
            else
            {
                if (DeviceConnection.ConnectionMode == ConnectionMode.MTP)
                    message = "Media Player";
                else if (DeviceConnection.ConnectionMode == ConnectionMode.UMS)
                    message = "Mass Storage";
                else if (DeviceConnection.ConnectionMode == ConnectionMode.Modem)
                    message = "Kies(MODEM)";
                else if (DeviceConnection.ConnectionMode == ConnectionMode.MMDA)
                    message = "Kies(MMDA)";
                else if (DeviceConnection.ConnectionMode == ConnectionMode.ActiveSync)
                    message = "ActiveSync";
                else if (DeviceConnection.ConnectionMode == ConnectionMode.SYMBIAN_S60)
                    message = "Symbian Connectivity";
            }

            return message;
        }

        /// <summary>
        /// 펌웨어 업그레드 가능여부 체크
        /// <remarks>
        /// YPT9L, YPT9M, YPP2S만 가능하다.
        /// Kies(Modem)
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        private bool CheckFirmwareUpdate()
        {

            // Update is offered for model names "YP-T9" or "YP-P2", or whenever
            // DeviceBinaryFullVersion is not the empty string, whatever the model.
            bool bReturn = false;

            if (_device.ModelName == "YP-T9" || _device.ModelName == "YP-P2")
                bReturn = true;

            if (_device.DeviceBinaryFullVersion != "")
                return true;
            else
                return bReturn;
        }

        /// <summary>
        /// Firmware Update 호출
        /// </summary>
        private void RunFirmwareUdate()
        {
            // The request goes through WidgetEventAgent to the firmware update widget, with this
            // device attached on the FirmwareUpgradeEventArgs.
            PopupWidgetEventArgs args = new FirmwareUpgradeEventArgs();
            args.Destination = WidgetEventDestination.Widget_FirmwareUpdate;
            args.EventName = WidgetEventName.FirmwareUpdate;
            args.WidgetNamespace = "CalleVex.Widget.FirmwareUpdate";
            args.WidgetArgument = "";
            ((FirmwareUpgradeEventArgs)args).Device = _device;
            

            WidgetEventAgent.CallEvent(this, args);
        }

        /// <summary>
        /// 장치 팁 설정
        /// </summary>
        private void Install_Tooltip()
        {

        }

        /// <summary>
        /// 마우스 over 이벤트 인수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void ToolTip_MousePrePopup(object sender, EventArgs args)
        {
            // Fills the tip just before it opens: a blank subject and the parent device's current
            // state message.
            TipGuide _tipGuide = sender as TipGuide;
            if (_tipGuide != null)
            {
                _tipGuide.Subject = "";
                _tipGuide.Description = DeviceConnection.Parent.DeviceStateMsg;
            }
        }

        private void ui_btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If any connection's parent reports that it is working, a message box is shown
                // and no update is started.
                foreach (IDeviceConnection connection in DeviceConnection.Parent.DeviceConnectionList)
                {
                    if (connection.Parent.IsWorking == true)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.DMI_MSG_WORKING_DEVICE, MessageBoxOption.OK);
                        return;
                    }
                }


                RunFirmwareUdate();
            }
            catch (Exception)
            {

            }
        }

        private void _deviceConnection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            // Only the device-removed error closes the window; other open-state events are
            // ignored.
            if (e.ErrorCode == DeviceConnectionErrorCode.DEVICE_REMOVED)
            {
                CloseWindow();
            }
        }

        private void CloseWindow()
        {
            // Closes the nearest SubFrame ancestor, which is the frame hosting this control.
            SubFrame rootSubFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

            rootSubFrame.Close();
        }
    }
}
