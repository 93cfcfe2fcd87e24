/*
 * Code-behind for a two-step device picker popup. The first view lists SelectDevices as buttons.
 * Picking a multi-volume device switches to a memory view, where confirming fills SelectMemory
 * from the combo box. Results go back to the hosting MessageBoxFrame through
 * ReturnMessageBoxResult: OK on confirm, and Cancel when a single-volume device is clicked. The
 * popup then closes through PopupHelper.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Widget.PodCast.Common;

namespace CalleVex.Widget.PodCast.View.Popup
{
    /// <summary>
    /// SelectDevicePopup 的互動邏輯
    /// </summary>
    public partial class SelectPodCastDevicePopup : UserControl
    {
        /// <summary>
        /// 要選擇的裝置清單
        /// </summary>
        public ObservableCollection<DeviceItemMgr> SelectDevices
        { get; set; }

        /// <summary>
        /// 被選擇到的裝置
        /// </summary>
        public DeviceItemMgr SelectDevice
        { get; set; }

        /// <summary>
        /// 被選擇到的裝置要存放的記憶體位置
        /// </summary>
        public string SelectMemory
        { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SelectPodCastDevicePopup()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// 初始化元件
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            // Unhooks itself so this setup runs only on the first load, not each time the control
            // is loaded again.
            Loaded -= OnLoaded;

            // 若 SelectDevices 不為空則代表要顯示可選擇的裝置清單
            // 依照裝置個數調整視窗大小
            // 就把 SelectDevices 設置給 ui_lbxDevices 使用
            if ( SelectDevices != null)
            {
                var contents = DataContext as MessageBoxFrame;
                // Shrinks the frame by 30 per device below four: 2 devices give (4 - 2) * 30 = 60
                // less; with 5 devices the term is -30, so the frame grows by 30.
                contents.Height -= (4 - SelectDevices.Count()) * 30;
                this.ui_lbxDevices.ItemsSource = this.SelectDevices;
            }
        }

        #region 裝置清單被選擇後改變routedEvent
        /// <summary>
        /// 選擇裝置後的動作
        /// 進入到選擇記憶體的畫面
        /// </summary>
        private void SelectDeviceMomory()
        {
            // 更換顯示的字串
            ui_tbkDeviceInfo.Text = SelectDevice.DisplayName;

            // 更改popup的大小
            var contents = DataContext as MessageBoxFrame;
            // Fixed height for the memory view, whatever the device list had shrunk or grown the
            // frame to.
            contents.Height = 155;

            // 把裝置清單的顯示修改成folse
            ui_dpnSelectDevice.Visibility = System.Windows.Visibility.Collapsed;

            // 把記憶體清單的顯示修改成true
            ui_grdSelectDeviceMemory.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion
        #region 確定和取消按鈕的動作
        /// <summary>
        /// 裝置清單中的button的動作
        /// </summary>
        private void ui_btnDeviceClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // 取得觸發的button的資訊
            var device = sender as Button;
            // Each list button carries its DeviceItemMgr as DataContext, which becomes
            // SelectDevice.
            if (device != null)
            {
                // 取得選擇的裝置
                SelectDevice = device.DataContext as DeviceItemMgr;

                // 當裝置有多個記憶體時，進入到選擇記憶體的畫面
                if (SelectDevice.DeviceConnection.VolumeInfo == VolumeInfo.MultiVolume)
                {
                    SelectDeviceMomory();
                }
                else
                {
                    // Cancel按鈕的動作
                    var popup = this.GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
                    // The clicked device stays in SelectDevice while the frame result is set to
                    // Cancel.
                    if (popup != null)
                    {
                        popup.ReturnMessageBoxResult = System.Windows.MessageBoxResult.Cancel;
                    }
              
                    // 關掉popup
                    PopupHelper.Close(this);
                }

            }
        }

        /// <summary>
        /// 裝置被選擇後的動作
        /// </summary>
        private void ui_btnConrifm_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // 取得被選擇的記憶體名稱
            this.SelectMemory = (this.ui_cbbMemory.SelectedItem as ComboBoxItem).Tag.ToString();

            // 把MessageBoxResult帶回去呼叫端留著判斷
            var popup = this.GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
            // The memory name has just been read from the selected ComboBoxItem's Tag; the OK
            // result is written only when a host MessageBoxFrame is found.
            if (popup != null)
            {
                // OK按鈕的動作
                popup.ReturnMessageBoxResult = System.Windows.MessageBoxResult.OK;
            }

            // 關掉popup
            PopupHelper.Close(this);
        }

        /// <summary>
        /// 點選取消按鈕時的動作
        /// </summary>
        private void ui_btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // 關掉popup
            PopupHelper.Close(this);
        }
        #endregion
    }
}
