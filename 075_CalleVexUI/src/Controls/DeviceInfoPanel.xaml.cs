/*
 * Shows facts about one connected device, or about the local computer when the connection is null,
 * together with a disk-use bar and an icon. The public constructor first runs the private one,
 * which records the connection and its parent device and hooks Loaded. It then stores Target and,
 * with no connection, fills the name fields from the environment. On Loaded, Target drives the bar
 * and labels, and the icon comes from DeviceIconManager, with bundled images used when that fails.
 * The update button raises a firmware-update event through WidgetEventAgent.
 */
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls
{
    public partial class DeviceInfoPanel : UserControl
    {
        private IDeviceConnection _deviceConnection;
        private IDevice _device;

        /// <summary>
        /// Device Connection Instance
        /// </summary>
        public IDeviceConnection DeviceConnection
        {
            get { return _deviceConnection; }
        }

        /// <summary>
        /// 무조건 Target을 Set해 주세요
        /// </summary>
        private DeviceInfoPanel(IDeviceConnection deviceConnection)
        {
            // A null connection leaves _device null as well, and the icon lookup and the firmware
            // event later receive that null.
            if (deviceConnection != null)
            {
                _deviceConnection = deviceConnection;
                _device = _deviceConnection.Parent;
            }

            InitializeComponent();

            this.Loaded += OnDeviceInfoPanelLoaded;
        }

        public DeviceInfoPanel(IDeviceConnection deviceConnection, object targetInfo)
            : this(deviceConnection)
        {
            _deviceConnection = deviceConnection;
            Target = targetInfo;

            // Null stands for the local computer: the fields show the machine name, OS version and
            // user name, and the panel is set to 200 high with a top margin of 15.
            if (_deviceConnection == null)
            {
                ui_txbName.Text = Res.SBR_MyComputer;
                ui_txbModelName.Text = Res.SBR_MyComputer;
                ui_txbMachineName.Text = Environment.MachineName;
                ui_txbPlatform.Text = Environment.OSVersion.ToString();
                ui_txbUserName.Text = Environment.UserName;
                this.ui_grdInfo.Margin = new Thickness(0, 15, 0, 0);
                this.Height = 200;
            }
        }

        public object Target { get; set; }

        private void OnDeviceInfoPanelLoaded(object sender, RoutedEventArgs e)
        {
            // This is an unboxing cast, so Target must hold a DeviceInfo. Null or any other type
            // throws here, before the try block below.
            DeviceInfoPanel.DeviceInfo info = (DeviceInfoPanel.DeviceInfo)Target;
            ui_prgDiskUseage.Minimum = 0;
            ui_prgDiskUseage.Maximum = info.Total;
            // The bar shows used space: with Total 64 and Free 20, it reads 44 out of 64.
            ui_prgDiskUseage.Value = info.Total - info.Free;

            // Shows Free to one decimal place, so 20 becomes "20.0Gb". The current culture decides
            // the decimal separator.
            ui_txbUsedSpace.Text = info.Free.ToString("F01") + "Gb";
            ui_txbTotalSpace.Text = info.Total.ToString("F01") + "Gb";

            try
            {
                // With a null connection, reading TypeOfDevice throws, so the catch picks the
                // my-computer image. A device type missing from the default table yields a null
                // Uri, BitmapImage rejects it, and the catch picks the phone image.
                ui_imgIconArea.Source = new System.Windows.Media.Imaging.BitmapImage(DeviceIconManager.GetDeviceIcon(DeviceConnection.TypeOfDevice, _device.ModelName));
            }
            catch (Exception)
            {
                if (_deviceConnection == null)
                {
                    ui_imgIconArea.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/CalleVex.MainStage;component/Images/stage_icon_my_computer.png", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    ui_imgIconArea.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/CalleVex.MainStage;component/Images/stage_icon_phone.png", UriKind.RelativeOrAbsolute));                    
                }
            }
        }

        private Boolean CheckFirmwareUpdate()
        {
            bool ret = false;
            // Exact, case-sensitive match on the displayed model text; only these two names return
            // true.
            if (ui_txbModelName.Text == "YP-T9" || ui_txbModelName.Text == "YP-P2")
            {
                ret = true;
            }
            return ret;
        }

        private void RunFirmwareUdate()
        {
            // Addresses the firmware-update widget with an empty argument and the panel's device,
            // then hands the event to WidgetEventAgent.
            FirmwareUpgradeEventArgs args = new FirmwareUpgradeEventArgs();
            args.Destination = WidgetEventDestination.Widget_FirmwareUpdate;
            args.EventName = WidgetEventName.FirmwareUpdate;
            args.WidgetNamespace = "CalleVex.Widget.FirmwareUpdate";
            args.WidgetArgument = "";
            args.Device = _device;
            WidgetEventAgent.CallEvent(this, args);
        }

        private void ui_btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from raising the event is swallowed, so a failed click has no visible
            // effect.
            try
            {
                RunFirmwareUdate();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Free and Total must be in the same unit; the labels append "Gb" to both.
        /// </summary>
        public struct DeviceInfo
        {
            public double Free { get; set; }
            public double Total { get; set; }
        }
    }

    // UI에 종속적이라 Controls에 있어야 함.
    public static class DeviceIconManager
    {
        /// <summary>
        /// Filled once by the static constructor with five entries. Other reuses the phone image.
        /// </summary>
        private static readonly Dictionary<ConnectedDeviceType, Uri> _defaultDeviceIconUri = new Dictionary<ConnectedDeviceType, Uri>();
        public static Dictionary<ConnectedDeviceType, Uri> DefaultDeviceIconUri
        {
            get { return _defaultDeviceIconUri; }
        }

        static DeviceIconManager()
        {
            _defaultDeviceIconUri.Add(ConnectedDeviceType.PHONE, new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDevicePhone.png"));
            _defaultDeviceIconUri.Add(ConnectedDeviceType.MP3, new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDeviceMP3P.png"));
            _defaultDeviceIconUri.Add(ConnectedDeviceType.CAMERA, new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDeviceCamera.png"));
            _defaultDeviceIconUri.Add(ConnectedDeviceType.CAMCORDER, new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDeviceCamcoder.png"));
            _defaultDeviceIconUri.Add(ConnectedDeviceType.Other, new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/imgDevicePhone.png"));
        }

        private static Uri GetDeviceIconFromServer(ConnectedDeviceType deviceType, string modelName)
        {
            // Always returns null, so GetDeviceIcon always falls through to the default table.
            return null;
        }

        public static Uri GetDeviceIcon(ConnectedDeviceType deviceType, string modelName)
        {
            Uri uri = GetDeviceIconFromServer(deviceType, modelName);

            if (uri == null)
            {
                // A linear scan that behaves like a key lookup. A type with no entry leaves uri
                // null, and null is returned to the caller.
                foreach (KeyValuePair<ConnectedDeviceType, Uri> kvp in DefaultDeviceIconUri)
                {
                    if (kvp.Key == deviceType)
                    {
                        uri = kvp.Value;
                        break;
                    }
                }
            }
            return uri;
        }
    }
}
