/*
 * Manages one device's automatic Wi-Fi connection setting. StartAutoWiFiConnection stores the
 * device host and system metadata service. When the profile's Wi-Fi connect-mode value is TRUE, it
 * requests the current status, and the reply arrives in GetResponseDataCallback through _handler.
 * The callback records the state on the host. When the setting is off and the user has not opted
 * out in the registry, it shows a popup whose answer enables or disables the feature and may save
 * a do-not-ask flag. StartAutoWiFiConnection must run before the toggle or callback paths, since
 * they dereference m_deviceHost; RemoveAutoWiFiConnection closes any popup and resets state
 * through Init.
 */
using System;
using System.Text;
using Kies.Interface.Device;
using Kies.Interface;
using Kies.MVVM;
using Kies.Interface.DeviceDataService;
using Microsoft.Win32;
using Kies.Interface.Framework;

namespace Kies.Common.DeviceService
{
    using System.Windows;
    using Kies.Common.DeviceService.Popup;
    using Kies.Common.Util;
    using Kies.Locale.Resources;
    using Kies.UI.Dialogs;

    internal class AutoWiFiConnection : ViewModelBase, IAutoWiFiConnection
    {
        ISystemMetadata _systemMetadata = null;

        bool _autoWiFiConnectionState = false;
        /// <summary>
        /// Set just before a status request and cleared when its response is handled, so only a
        /// reply to a request made by StartAutoWiFiConnection is processed, and only once.
        /// </summary>
        bool _setAutoWiFiIconStatus = false;
        IDeviceConnectionInfo _deviceConnectionInfo = null;
        /// <summary>
        /// Appended to the per-device DeviceDB registry key that stores the do-not-ask flag; stays
        /// 0 when no connection info is given.
        /// </summary>
        int _DeviceDBID = 0;
        /// <summary>
        /// Starts true and is changed only by a status response with state 1 or 0;
        /// GetAutoConnectionCheckToggle returns it.
        /// </summary>
        public bool _AutoConnectionState = true;
        String DeviceName = string.Empty;
        AutoWiFiIconHandler _handler = null;
        /// <summary>
        /// Holds the popup while it is being shown on the UI thread, otherwise null.
        /// </summary>
        WiFiAutoConnectNotiPopup WACNP = null;
        /// <summary>
        /// Assigned only in StartAutoWiFiConnection; the toggle and response paths call it without
        /// a null check, so they need that method to have run first.
        /// </summary>
        IDeviceHost m_deviceHost;
        bool _IsDoNotAskLater = false;
        public bool IsDoNotAskLater
        {
            get { return _IsDoNotAskLater; }
            set { _IsDoNotAskLater = value;
                OnPropertyChanged("IsDoNotAskLater");
            }
        }
        /// <summary>
        /// Fills the resource message with the device display name, which stays empty when no
        /// parent device was supplied.
        /// </summary>
        public String WifiConnectMessage
        {
            get
            {
                return String.Format(Res.MSG_WiFiAutoConnectionMessage, DeviceName);
            }
        }

        /// <summary>
        /// Init runs first and clears _deviceConnectionInfo and _handler, so the fields are
        /// assigned after it and the handler is created last.
        /// </summary>
        public AutoWiFiConnection(IDeviceConnectionInfo deviceInfo)
        {
          
            Init();
            _deviceConnectionInfo = deviceInfo;
            if (_deviceConnectionInfo!= null && _deviceConnectionInfo.Parent != null)
            {
                DeviceName = _deviceConnectionInfo.Parent.DisplayName;
            }

            if (_deviceConnectionInfo != null)
            {
                this._DeviceDBID = _deviceConnectionInfo.DeviceConnectionID;
            }
            _handler = new AutoWiFiIconHandler(GetResponseDataCallback);
        }

        /// <summary>
        /// Also used by RemoveAutoWiFiConnection to reset; it leaves m_deviceHost and DeviceName
        /// unchanged, so a later StartAutoWiFiConnection sets the host again.
        /// </summary>
        public void Init()
        {
            _systemMetadata = null;
            _autoWiFiConnectionState = false;
            _setAutoWiFiIconStatus = false;
            _deviceConnectionInfo = null;
            _DeviceDBID = 0;
            _AutoConnectionState = true;
            _handler = null;
            _IsDoNotAskLater = false;
            WACNP = null;
        }

        /// <summary>
        /// Nothing happens when there is no WPF Application, for example outside the UI process.
        /// </summary>
        public void RemoveAutoWiFiConnection()
        {
            if (Application.Current != null)
            {
                // The popup is copied to a local because Init below sets WACNP to null before the
                // queued close action runs on the UI thread.
                WiFiAutoConnectNotiPopup popup = WACNP;
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    if (null != popup)
                    {
                        popup.Close();
                        popup.DataContext = null;
                        WACNP = null;
                    }
                }));

                if (_systemMetadata != null)
                    _systemMetadata.DeInit();

                Init();
            }
        }

        /// <summary>
        /// Writes only when the user ticked the option; a false value never removes an earlier
        /// stored flag.
        /// </summary>
        public void SetDoNotAskLater()
        {
            if (IsDoNotAskLater)
            {
                string keyStr = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\");

                keyStr = keyStr + _DeviceDBID;
                Registry.SetValue(@keyStr, "AutoConnectionMessageCheck", "True");
            }
        }
        /// <summary>
        /// Registry.GetValue returns null when the key is missing and the "" default when the value
        /// is missing; both read as false. The check ignores case, so "true" and "TRUE" both count.
        /// </summary>
        bool GetDoNotAskLater()
        {
            string keyStr = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\");

            keyStr = keyStr + _DeviceDBID;
            string state = (String)Registry.GetValue(@keyStr, "AutoConnectionMessageCheck", "");
            if (state != null && state.ToUpper().CompareTo("TRUE") == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Receives replies from the system metadata service through _handler; only the restriction
        /// response is acted on, and the notice action returns at once.
        /// </summary>
        void GetResponseDataCallback(
           Int64 response,
           byte[] body,
           UInt32 param,
           UInt32 actionType)
        {
            string keyStr = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Connect\WiFi");
            // The UDN stored for the Wi-Fi connection is passed to the enable and disable requests
            // below.
            String strUDN = (String)Registry.GetValue(keyStr, "UDN", "");
            switch (actionType)
            {
                case (UInt32)AUTO_WIFI_ICON_ACTION.GET_RESTRICTION_AUTO_WIFI_ICON_RESPONSE:
                    // A stored do-not-ask flag suppresses all handling, including the state update
                    // on the host.
                    if (!GetDoNotAskLater())
                    {
                        if (_setAutoWiFiIconStatus)
                        {
                            _setAutoWiFiIconStatus = false;
                            // body[1] is the reported state: 1 marks auto connection on, 0 marks
                            // it off and leads to the popup, and any other value changes nothing.
                            int re_state = body[1];
                            byte[] arr = new byte[0];

                            // The reason text starts at body[2], and the last 4 bytes are left
                            // out. For a 10-byte body, len is 4, so bytes 2..5 are copied. A body
                            // of 6 bytes or fewer leaves arr empty.
                            int len = body.Length - 6;

                            if (len > 0)
                            {
                                arr = new byte[len];
                            }
                            for (int i = 0; i < len; ++i)
                            {
                                arr[i] = body[i + 2];
                            }
                            String reason = ASCIIEncoding.Default.GetString(arr);

                            if (re_state == 1)
                            {
                                _AutoConnectionState = true;
                                m_deviceHost.SetAutoWiFiConnectionCheck(true);
                            }
                            else if (re_state == 0)
                            {
                                _AutoConnectionState = false;
                                m_deviceHost.SetAutoWiFiConnectionCheck(false);
                            }
                            if (re_state == 0)
                            {
                                // The popup must be created on the UI thread. KiesPopupFrame.Show
                                // returning true enables the feature and sets the host check; any
                                // other result disables both.
                                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                {
                                    WACNP = new WiFiAutoConnectNotiPopup();
                                    WACNP.DataContext = this;
                                    if (KiesPopupFrame.Show(Application.Current.MainWindow, WACNP, Res.MSG_WiFiAutoConnectionSetting))
                                    {
                                        // Called from inside the dispatcher action, so the request
                                        // runs on the UI thread before the host flag is updated.
                                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                             {
                                                 if (_systemMetadata != null)
                                                     _systemMetadata.AutoWiFiIconEnable(_handler, strUDN);
                                             }));
                                        m_deviceHost.SetAutoWiFiConnectionCheck(true);
                                    }
                                    else
                                    {
                                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                            {
                                                if (_systemMetadata != null)
                                                    _systemMetadata.AutoWiFiIconDisable(_handler, strUDN);
                                            }));
                                        m_deviceHost.SetAutoWiFiConnectionCheck(false);
                                    }
                                    WACNP = null;
                                    // Runs after the popup closes, so the checkbox value bound
                                    // through DataContext is final when it is saved.
                                    SetDoNotAskLater();
                                }));

                            }
                        }
                    }
                    break;
                case (UInt32)AUTO_WIFI_ICON_ACTION.NOTICE_SET_AUTO_WIFI_ICON:
                    return;
            }
        }


        /// <summary>
        /// Toggle alone decides the outcome: true sets the host check and sends an enable request,
        /// false clears it and sends a disable request.
        /// </summary>
        public void StartAutoWiFiIconToggle(Kies.Interface.Framework.IDeviceHost deviceHost, bool autoWiFiConnectionState, bool Toggle)
        {
            string keyStr = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Connect\WiFi");
            String strUDN = (String)Registry.GetValue(keyStr, "UDN", "");
            if (Toggle)
            {
                m_deviceHost.SetAutoWiFiConnectionCheck(true);
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        if (_systemMetadata != null)
                            _systemMetadata.AutoWiFiIconEnable(_handler, strUDN);
                    }));
            }
            else
            {
                m_deviceHost.SetAutoWiFiConnectionCheck(false);
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        if (_systemMetadata != null)
                            _systemMetadata.AutoWiFiIconDisable(_handler, strUDN);
                    }));
            }
        }
        public bool GetAutoConnectionCheckToggle()
        {
            return _AutoConnectionState;
        }
        /// <summary>
        /// Stores the host and metadata service, then sends a status request only when the device
        /// profile reports Wi-Fi auto connection as TRUE.
        /// </summary>
        public void StartAutoWiFiConnection(Kies.Interface.Framework.IDeviceHost deviceHost,bool autoWiFiConnectionState)
        {
            m_deviceHost = deviceHost;
            _systemMetadata = deviceHost.DeviceHelper.GetDataService<ISystemMetadata>();
            IDeviceProfile devProfile = deviceHost.DeviceHelper.Device.GetDeviceProfile("Device");
            _autoWiFiConnectionState = autoWiFiConnectionState;

            string keyStr = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Connect\WiFi");
            String strUDN = (String)Registry.GetValue(keyStr, "UDN", "");
            string value;
            try
            {
                // The value is read from the second child of the first child of the WIFI
                // connect-mode item. A missing profile item or node throws, which is logged and
                // ends the call without a request.
                IProfileItem wifi = (IProfileItem)devProfile.GetProfileItem(String.Format("Device/ConnectModes/WIFI/"));
                value = wifi.FirstChild.FirstChild.NextSibling.GetItemValue();
            }
            catch (System.Exception ex)
            {
                OBRARENLogger.Log(ex.Message);
                return;
            }
            // Compared after upper-casing, so any casing of "true" starts the status request;
            // other values send nothing.
            if (value.ToUpper().CompareTo("TRUE") == 0)
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        if (_systemMetadata != null)
                        {
                            // Set before the request so that GetResponseDataCallback accepts the
                            // reply that follows.
                            _setAutoWiFiIconStatus = true;
                            _systemMetadata.AutoWiFiIconStatus(_handler, strUDN);
                        }
                    }));
            }
        }
    }
}
