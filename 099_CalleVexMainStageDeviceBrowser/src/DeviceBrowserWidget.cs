/*
 * Hosts a device browser window as a widget frame. The constructors set the title and a default
 * icon, and one constructor also stores a device list. InitializeSubFrame must run after
 * StartupMessage has been set to a DeviceBrowserEventArgs. It builds a DeviceBrowserMainWindow for
 * that connection, then picks the normal and dimmed icons by device type. It adds a phone number
 * to the title when a sibling connection has one and wraps everything in a BigSubFrame with a
 * minimum size and minimize disabled. The ActivateState enum is declared alongside.
 */
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CalleVex.MainStage.DeviceBrowser
{
    #region Enum & EventArgs
    /// <summary>
    /// Before_login is -1 and Full_Register_device is 0, so the later members continue as 1, 2 and
    /// 3.
    /// </summary>
    public enum ActivateState
    {
        Before_login = -1,          // 로그인되기 전
        Full_Register_device = 0,   // 사용할 수 있는 Device 수가 0일 때는 운영판에서 활성화 되어있는 Device 수보다 적을 때 경우에만 오는 상태.(실제로 쓰이진 않음)
        Not_Register_device,        // Device를 추가 등록해야 함
        Not_Support_subscription,   // thunder 2.0 지원하지 않는 subscription 사용자
        Activate_device,             // Device가 Activate되어 있는 상태
    }
    #endregion

    public class DeviceBrowserWidget : WidgetBase
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and is handed unchanged to
        /// DeviceBrowserMainWindow.
        /// </summary>
        DeviceListStackPanel _DeviceList;
        public DeviceBrowserWidget()
            : base()
        {
            Title = Res.DBR_Title;
            WidgetIconUri = "pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/widget_icon_DeviceBrowser.png";
        }

        /// <summary>
        /// Whatever icon is set here is replaced in InitializeSubFrame, which picks WidgetIconUri
        /// by device type.
        /// </summary>
        public DeviceBrowserWidget(DeviceListStackPanel deviceList)
            : base()
        {
            Title = Res.DBR_Title;
            WidgetIconUri = "pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/widget_icon_Phonebook.png";

            _DeviceList = deviceList;
        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            

            // The startup message is used once and cleared; if it is not a DeviceBrowserEventArgs,
            // deviceMessage is null and the next line throws NullReferenceException.
            DeviceBrowserEventArgs deviceMessage = this.StartupMessage as DeviceBrowserEventArgs;
            this.StartupMessage = null;

            IDeviceConnection conn = deviceMessage.DeviceConnection;

            DeviceBrowserMainWindow browser = new DeviceBrowserMainWindow(conn, _DeviceList, deviceMessage.InitPath, deviceMessage.SelectionList);

            // Unknown and any unlisted device type share the unknown-device icon.
            switch (conn.TypeOfDevice)
            {
                case ConnectedDeviceType.Phone:
                    WidgetIconUri = "pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_phone.png";
                    break;
                case ConnectedDeviceType.Mp3Player:
                    WidgetIconUri = "pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_mp3.png";
                    break;
                case ConnectedDeviceType.Camera:
                    WidgetIconUri = "pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_camera.png";
                    break;
                case ConnectedDeviceType.Camcorder:
                    WidgetIconUri = "pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_camcorder.png";
                    break;
                case ConnectedDeviceType.Unknown:
                    WidgetIconUri = "pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_unknown.png";
                    break;
                default:
                    WidgetIconUri = "pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_unknown.png";
                    break;
            }

            string title = deviceMessage.DisplayName;
            // Scans every connection of the parent device, not only conn. The first Automatic
            // connection with a non-empty PhoneNumber, or else PhoneNumber2, adds " (number)" and
            // ends the loop. For example, DisplayName "MyPhone" with PhoneNumber null and
            // PhoneNumber2 "123" gives "MyPhone (123)". If no such connection exists, the title
            // stays the bare display name.
            foreach (IDeviceConnection connection in deviceMessage.DeviceConnection.Parent.DeviceConnectionList)
            {
                if (connection.ConnectionMode == ConnectionMode.Automatic)
                {
                    if ((connection.PhoneNumber != null) && (connection.PhoneNumber != ""))
                    {
                        title += string.Format(" ({0})", connection.PhoneNumber);
                        break;
                    }
                    else if ((connection.PhoneNumber2 != null) && (connection.PhoneNumber2 != ""))
                    {
                        title += string.Format(" ({0})", connection.PhoneNumber2);
                        break;
                    }
                }
            }

            // The frame caption is the widget title, " - ", then the device title built above; for
            // example "Title - MyPhone (123)".
            this.MainSubFrame = new BigSubFrame(browser, this.Title + " - " + title, null);

            // Uses the same type mapping as the icon above, but for the dimmed image; it must come
            // after MainSubFrame is created because it assigns to that frame.
            switch (conn.TypeOfDevice)
            {
                case ConnectedDeviceType.Phone:
                    this.MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_phone_dim.png"));
                    break;
                case ConnectedDeviceType.Mp3Player:
                    this.MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_mp3_dim.png"));
                    break;
                case ConnectedDeviceType.Camera:
                    this.MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_camera_dim.png"));
                    break;
                case ConnectedDeviceType.Camcorder:
                    this.MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_camcorder_dim.png"));
                    break;
                case ConnectedDeviceType.Unknown:
                    this.MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_unknown_dim.png"));
                    break;
                default:
                    this.MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.DeviceBrowser;component/Images/device_unknown_dim.png"));
                    break;
            }

            // Minimum frame size in WPF device-independent units.
            this.MainSubFrame.MinWidth = 439;
            this.MainSubFrame.MinHeight = 236;
            this.MainSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Minimize, false);
        }
    }
}
