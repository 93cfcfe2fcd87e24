/*
 * Shows a message saying how a connected device is attached and which apps it supports. On Loaded,
 * MakeDisplayString reads Connection, so Connection must be set before the control loads. It picks
 * localized device-type and mode strings, formats two description strings from them, and fills the
 * support list text box with the names of supported apps from the device profile. The OK button
 * goes through CloseWindow, which writes the state of the check box to the registry under
 * ShowMsgWindowKey and then closes the enclosing SubFrame.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Events;

using Microsoft.Win32;
using CalleVex.Common.Util;


namespace CalleVex.UI.Controls
{
    /// <summary>
    /// DeviceConnModeWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DeviceConnModeWindow : UserControl
    {
        /// <summary>
        /// Full key path including the hive, as Registry.SetValue expects; the value written under
        /// it is the string "true" or "false", not a boolean.
        /// </summary>
        public string ShowMsgWindowKey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\";

        public SubFrame MainSubFrame { get; set; }
        public IDeviceConnection Connection { get; set; }

        string _modeString;         // USB, UMS, MTP, PCS
        string _deviceTypeString;  // 휴대폰, MP3, 캠코더
        string _desc1;
        string _desc2;

        public DeviceConnModeWindow()
        {
            InitializeComponent();
        }

        void MakeDisplayString()
        {
            string applist = "";

            // 디바이스의 타입에 대한 문자열 만들기.
            if (Connection.TypeOfDevice == ConnectedDeviceType.PHONE)
            {
                _deviceTypeString = Res.DMW_MOBILE;
                // For a phone the connection mode picks the mode string; a mode not listed here
                // leaves _modeString unchanged, and a null argument is formatted as empty text by
                // string.Format.
                if (Connection.ConnectionMode == ConnectionMode.BP_USB)
                {
                    _modeString = Res.DMW_MODEM;
                }
                else if (Connection.ConnectionMode == ConnectionMode.AP_USB ||
                    Connection.ConnectionMode == ConnectionMode.AP_MTP_SERIAL ||
                    Connection.ConnectionMode == ConnectionMode.AP_MTP_BULK)
                {
                    _modeString = Res.DMW_PC_MANAGER;
                }
                else if (Connection.ConnectionMode == ConnectionMode.UMS_USB)
                {
                    _modeString = Res.DMW_UMS;
                }
                else if (Connection.ConnectionMode == ConnectionMode.MTP)
                {
                    _modeString = Res.DMW_MTP;
                }
                else if (Connection.ConnectionMode == ConnectionMode.AP_BLUETOOTH)
                {
                    _modeString = Res.DMW_BT;
                }

                _desc1 = string.Format(Res.DMW_MSG_CONNECT, _deviceTypeString, _modeString);
                _desc2 = string.Format(Res.DMW_MSG_SUPPORT_APP, _modeString);

            }
            else if (Connection.TypeOfDevice == ConnectedDeviceType.CAMERA)
            {
                _deviceTypeString = Res.DMW_CAMERA;
                // Camera, camcorder and player share one pair of format strings that take only the
                // device-type text; no mode string is chosen for them. A device type matching no
                // branch leaves all four fields unchanged.
                _desc1 = string.Format (Res.DMI_MODE_TEXT2, _deviceTypeString);
                _desc2 = string.Format(Res.DMW_MSG_SUPPORT_APP1, _deviceTypeString);
            }
            else if (Connection.TypeOfDevice == ConnectedDeviceType.CAMCORDER)
            {
                _deviceTypeString = Res.DMW_CAMCODER;
                _desc1 = string.Format(Res.DMI_MODE_TEXT2, _deviceTypeString);
                _desc2 = string.Format(Res.DMW_MSG_SUPPORT_APP1, _deviceTypeString);
            }
            else if (Connection.TypeOfDevice == ConnectedDeviceType.Player)
            {
                _deviceTypeString = Res.DMW_MP3;
                _desc1 = string.Format(Res.DMI_MODE_TEXT2, _deviceTypeString);
                _desc2 = string.Format(Res.DMW_MSG_SUPPORT_APP1, _deviceTypeString);
            }


            // 디바이스 AP에서 넘어온 프로파일 리스트의 각 플러그인 명만 복사해서 스트링 만들기.
            DeviceProfileInfo profileInfo = Connection.GetDeviceProfileInfo() as DeviceProfileInfo;
            // Each supported app adds its name followed by " ,", so apps A and B build "A ,B ,";
            // unsupported apps are skipped.
            foreach (SupportAppInfo it in profileInfo._supportApp)
            {
                if (it.IsSupport)
                {
                    applist += it.AppName + " ,";
                }
            }

            // 마지막 콤마 제거
            if (applist.Length > 0)
                applist = applist.Substring(0, applist.Length - 1);

            // The trim above drops only the final comma, so "A ,B ," is shown as "A ,B " with a
            // trailing space; with no supported apps the box is left empty.
            ui_tbxSupportList.Text = applist;





        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The strings are rebuilt on every load, so a changed Connection shows up after the
            // control is loaded again.
            MakeDisplayString();
        }


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void ui_chkNoSee_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        /// <summary>
        /// Public so the window can also be closed from outside, with the check box state still
        /// saved first.
        /// </summary>
        public void CloseWindow()
        {
            if (ui_chkNoSee.IsChecked == true)
            {
                // Only a checked box stores "false"; unchecked and an indeterminate (null) state
                // both store "true".
                Registry.SetValue(ShowMsgWindowKey, "ShowConnModeWindowChecked", "false");
            }
            else
            {
                Registry.SetValue(ShowMsgWindowKey, "ShowConnModeWindowChecked", "true");
            }

            // Looks up the SubFrame that hosts this control and closes it, which removes the whole
            // window and not just this content.
            var sf = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            sf.Close();
        }


    }
}
