/*
 * Collects video conversion settings in a panel hosted by a SubFrame: bitrate, frame rate,
 * resolution, target model and save folder. Confirm parses the chosen resolution, bitrate and
 * frame values into a DevicePhysicalInfo, sets the result flag and closes. Cancel only clears the
 * flag and closes. The caller sets SubFrameInstance before showing the panel, then reads
 * GetDlgResult, GetConvertInfo, GetCovertTargetDevice and GetTargetPath.
 */
using System;
using CalleVex.UI.Common;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Common.VideoConverter;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Events;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// ConvertInfoWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ConvertInfoWindow : UserControl
    {
        #region Variable
        /// <summary>
        /// True only after Confirm; the constructor and Cancel both set it to false.
        /// </summary>
        private bool _bResult;
        /// <summary>
        /// Stays null until Confirm builds it.
        /// </summary>
        private DevicePhysicalInfo _devInfo;

        #endregion

        public ConvertInfoWindow()
        {
            InitializeComponent();
            // Initialize
            ui_cblBitrate.Items.Add("150");
            ui_cblBitrate.Items.Add("200");
            ui_cblBitrate.Items.Add("250");
            ui_cblBitrate.Items.Add("300");
            ui_cblBitrate.Items.Add("400");
            ui_cblBitrate.Items.Add("500");
            ui_cblBitrate.Items.Add("700");
            ui_cblBitrate.Items.Add("1024");
            ui_cblBitrate.Items.Add("1500");
            // Index 4 preselects "400"; the frame, resolution and model lists below default to
            // their first entries.
            ui_cblBitrate.SelectedIndex = 4;

            ui_cblFrame.Items.Add("15");
            ui_cblFrame.Items.Add("25");
            ui_cblFrame.Items.Add("30");
            ui_cblFrame.SelectedIndex = 0;

            ui_cblResolution.Items.Add("320 x 240");
            ui_cblResolution.Items.Add("480 x 272");
            ui_cblResolution.SelectedIndex = 0;

            ui_cblModel.Items.Add("MP3");
            ui_cblModel.Items.Add("Mobile");
            ui_cblModel.Items.Add("Camera");
            ui_cblModel.SelectedIndex = 0;

            ui_cblModel2.Items.Add("SKM");
            ui_cblModel2.Items.Add("K3G");
            ui_cblModel2.SelectedIndex = 0;

            // The save folder starts as the working folder read through RegistryManager.
            ui_txtSaveFolder.Text = RegistryManager.WorkingFolder;
            _bResult = false;
        }

        public CalleVex.UI.Controls.SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// Model index 0 (MP3) takes the typed name and index 1 (Mobile) takes the second combo's
        /// value. Any other index, such as Camera, returns null.
        /// </summary>
        public string GetCovertTargetDevice()
        {
            string modelname = null;

            if (ui_cblModel.SelectedIndex == 0)
                modelname = ui_txtModelName.Text;
            else if (ui_cblModel.SelectedIndex == 1)
                modelname = ui_cblModel2.SelectedValue.ToString();

            return modelname;
        }

        public string GetTargetPath()
        {
            return ui_txtSaveFolder.Text;
        }

        public void SetConvertTargeDevice(string ModelName, bool bReadOnly, ConnectedDeviceType connectedDevice)
        {
            ui_txtModelName.Text = ModelName;
        }

        public DevicePhysicalInfo GetConvertInfo()
        {
            return _devInfo;
        }

        public bool GetDlgResult()
        {
            return _bResult;
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // The frames value is later stored multiplied by 1000, so "15" becomes 15000.
            _bResult = true;

            // OK버튼을 누르면 창을 닫기 전에 int형 멤버들로 값을 채움.
            _devInfo = new DevicePhysicalInfo();
            // 5. Resolution.
            string reso = ui_cblResolution.SelectedValue.ToString();
            // Splitting "320 x 240" on 'x' gives "320 " and " 240". int.Parse accepts the
            // surrounding spaces, which yields 320 by 240.
            string[] resos = reso.Split(new char[] { 'x' });
            _devInfo.nLCDWidth = int.Parse(resos[0]);
            _devInfo.nLCDHeight = int.Parse(resos[1]);
            // 6. Bitrate.
            _devInfo.nBitrate = int.Parse(ui_cblBitrate.SelectedItem.ToString());
            // 7. Frames.
            _devInfo.nFrames = int.Parse(ui_cblFrame.SelectedItem.ToString()) * 1000;

            // SubFrameInstance must be set by the caller beforehand; this closes the hosting
            // frame.
            SubFrameInstance.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            _bResult = false;
            SubFrameInstance.Close();
        }

        private void ui_cblModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 2 (Camera) leaves both model inputs as they were.
            if (ui_cblModel.SelectedIndex == 0)
            {
                ui_txtModelName.Visibility = Visibility.Visible;
                ui_cblModel2.Visibility = Visibility.Hidden;
            }
            else if (ui_cblModel.SelectedIndex == 1)
            {
                ui_txtModelName.Visibility = Visibility.Hidden;
                ui_cblModel2.Visibility = Visibility.Visible;
            }
        }
    }
}
