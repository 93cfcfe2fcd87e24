using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.InternetConnector
{
    /// <summary>
    /// One phone that can carry the internet connection: its modem connection and the name shown for it.
    /// </summary>
    public class MobileDeviceInfoItem
    {
        public IDeviceConnection DeviceConnection { get; set; }

        public string DeviceName
        {
            get { return DeviceConnection == null ? null : DeviceConnection.DeviceDisplayName; }
        }

        public override string ToString()
        {
            return DeviceName;
        }
    }

    public enum InternetConnectState
    {
        DisConnected,
        Connecting,
        Connected
    }

    public enum ICWOperation
    {
        TryToRASConnect,
        DeviceConnected,
        DeviceDisconnected,
        NotSupportDevice,
        RasError
    }

    /// <summary>
    /// The connection setting window that the main window pops up: it holds the current profile and its
    /// DNS pair, and shows the advanced (DNS) setting view for them.
    /// </summary>
    public class Settings : UserControl
    {
        public ICMainWindow _MainWindow;

        public SubFrame SubFrameInstance { get; set; }

        public ConnectionSettingItem _currentSetting;

        public string _primaryDNS = "";

        public string _secondaryDNS = "";

        public Settings()
        {
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _currentSetting = _MainWindow._currentSettingItem;
            if (_currentSetting != null)
            {
                _primaryDNS = _currentSetting.FirstDNS ?? "";
                _secondaryDNS = _currentSetting.SecondDNS ?? "";
            }

            AdvancedSetting advanced = new AdvancedSetting();
            advanced._MainWindow = this;
            advanced.SubFrameInstance = SubFrameInstance;
            Content = advanced;
        }
    }
}
