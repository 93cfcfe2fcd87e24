/*
 * Lets the user pick a device and send one image file to it, inside a SubFrame that the caller
 * must set in SubFrameInstance before the control loads. On Loaded, the device list is filled from
 * a helper chosen by whether the image is the user's own. It is rebuilt whenever a
 * device-connection event arrives, and Unloaded drops both the subscription and the list. The send
 * button compares the image's pixel count with the screen resolution stored for the device's model
 * in the registry. It then either opens a send-options dialog or requests the download directly,
 * and closes the frame.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

using System.Windows.Threading;

using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI;

//슬라이드 보내기
namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Interaction logic for SendPhotoSlideToDevice.xaml
    /// </summary>
    public partial class SendPhotoSlideToDevice : UserControl
    {
        /// <summary>
        /// Set on Loaded and cleared on Unloaded, so the event subscription and the list fill
        /// happen once per load.
        /// </summary>
        bool _isInit ;
        /// <summary>
        /// Holds at most one path; it stays null when the constructor gets a null path, which leads
        /// InitDeviceList to close the frame.
        /// </summary>
        string[] _filePaths;
        /// <summary>
        /// Kept in the same order as the combo box items, so SelectedIndex picks the matching
        /// device.
        /// </summary>
        List<DeviceItemMgr> _devList;
        bool _isMyImage;
        /// <summary>
        /// Image size in pixels, used only for the resolution check on send.
        /// </summary>
        int _imgWidth;
        int _imgHeight;

        public SubFrame SubFrameInstance { get; set; }
        
        public SendPhotoSlideToDevice(string filepath, bool isMyImage,int width, int height)
        {
            InitializeComponent();

            if (filepath != null)
            {
                _filePaths = new string[] { filepath };
            }

            _isMyImage = isMyImage;
            _imgWidth = width;
            _imgHeight = height;
        }

        private void InitDeviceList()
        {
            if (_isMyImage)
            {
                // The helper result is cast with as, so anything other than a List<DeviceItemMgr>
                // becomes null and is handled like an empty list.
                _devList = DeviceDownloadHelper.GetDeviceListForMyImage() as List<DeviceItemMgr>;
            }
            else
            {
                _devList = DeviceDownloadHelper.GetDeviceList() as List<DeviceItemMgr>;
            }

            //기기가 선택 되어 있지 않으면 리턴

            if ((_devList == null) || (_devList.Count == 0))
            {
                SubFrameInstance.Close();
                return;
            }

            if(_filePaths == null || _filePaths.Length == 0)
            {
                SubFrameInstance.Close();
            }
            // 디바이스 리스트
            ui_cbxDeviceList.Items.Clear();
            // Items are added in _devList order, keeping combo index and list index in step.
            foreach (DeviceItemMgr device in _devList)
            {
                ui_cbxDeviceList.Items.Add(device.DisplayName);    
            }
            ui_cbxDeviceList.SelectedIndex = 0;   // 첫 번째 항목 선택(라디오 버튼의 'true' 같은 역할 )
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_isInit)
            {
                // Guarded by _isInit, so a repeated Loaded event does not add a second handler.
                UI.Events.WidgetEventAgent.WidgetEventCalled += new UI.Events.WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);                
                InitDeviceList();
                _isInit = true;
            } 
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate for the same method and target compares equal, so this detaches the
            // handler added on Loaded.
            UI.Events.WidgetEventAgent.WidgetEventCalled -= new UI.Events.WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);
            _devList = null;
            _isInit = false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //해상도 체크
            if (ui_cbxDeviceList.SelectedIndex >= 0
                && _filePaths != null
                && _filePaths.Length > 0)
            {
                // The chosen device's model name is matched against the numbered entries of the
                // registry device database.
                string deviceName = _devList[ui_cbxDeviceList.SelectedIndex].DeviceConnection.ModelName;                

                // If MaxID is missing or not an integer, the cast gives null, the count is 0, the
                // loop is skipped, and the image is sent unchecked.
                int maxId = (Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB", "MaxID", 0) as int?) ?? 0;
                // Entries are numbered from 1; for example, MaxID 3 reads subkeys 1, 2 and 3.
                for (int i = 1; i <= maxId; i++)
                {
                    string modelDBRegistryKey = String.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", i);
                    String curModelName = (string)Microsoft.Win32.Registry.GetValue(modelDBRegistryKey, "Model Name", "");
                    if (deviceName == curModelName)
                    {
                        string lcdRegistryKey = String.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}\\Default", i);
                        if (!string.IsNullOrEmpty(lcdRegistryKey))
                        {
                            String res = (string)Microsoft.Win32.Registry.GetValue(lcdRegistryKey, "LCDRes", "");
                            if (!string.IsNullOrEmpty(res))
                            {
                                string[] size = res.Split(new Char[] { 'x' });
                                // Compares total pixels, not each side: a 600x800 image (480000)
                                // fails on a "480x800" screen (384000), while an 800x480 image
                                // passes on the same screen.
                                if ((_imgWidth * _imgHeight) <= int.Parse(size[0]) * int.Parse(size[1]))
                                {
                                    // A fitting match ends the search and sending goes on; a model
                                    // with no entry is never checked.
                                    break;
                                }

                                UI.Events.WidgetEventAgent.MessageBoxPopup(this, UI.Dialogs.TypedMessagePanel.MessageType.Type_2,
                            String.Format(Common.Resources.Res.CTM_PhotoNotSupportedResolution, String.Format("{0}x{1}", _imgWidth, _imgHeight), curModelName),
                            Common.Resources.Res.CTM_PhotoSlide, UI.Dialogs.MessageBoxOption.OK);

                                // Returns without closing the frame, so the user can pick another
                                // device.
                                return;
                            }
                        }
                    }
                }
            }

            if(_isMyImage)
            {   
                if (ui_cbxDeviceList.SelectedIndex >= 0
                && _filePaths != null
                && _filePaths.Length > 0)
                {
                    SendToOption sendToOption = new SendToOption(_devList[ui_cbxDeviceList.SelectedIndex].DeviceConnection, _filePaths[0]);
                    SubFrame frame = new MessageBoxFrame(sendToOption, CalleVex.Common.Resources.Res.CTM_SendToDevice);
                    // The options panel gets its frame reference so it can close itself on OK or
                    // Cancel.
                    sendToOption.SubFrameInstance = frame;

                    //옵션설정 후 ok나 cancel을 눌러주면됨..
                    UI.Events.WidgetEventAgent.PopupSubFrame(this, frame, true);
                    // Closes this picker after handing off to the options dialog.
                    SubFrameInstance.Close();
                }
            }
            else
            {
                if (ui_cbxDeviceList.SelectedIndex >= 0
                && _filePaths != null
                && _filePaths.Length > 0)
                {
                    DeviceDownloadHelper.RequestDownload(_devList[ui_cbxDeviceList.SelectedIndex].DeviceConnection, _filePaths);
                }
                 // Closes even when nothing was sent, for example with no selection.
                 SubFrameInstance.Close();
            }
        }

        private void WidgetEventAgent_WidgetEventCalled(object sender, UI.Events.WidgetEventArgs args)
        {
            if (args.EventName == UI.Events.WidgetEventName.NotifyDeviceConnectionChanged)
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(
                    () =>
                    {
                        InitDeviceList();
                    }
                 ));
        }
    }
}
