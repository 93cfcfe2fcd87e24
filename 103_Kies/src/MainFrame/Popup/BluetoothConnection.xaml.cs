using System.Windows;
using System.Windows.Controls;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Interface;
using Kies.Interface.Device;
using Kies.UI.Dialogs;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// BluetoothConnection.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BluetoothConnection : UserControl, IPopupFrame
    {
        #region [ Event Handler ]

        private Close _Closed;

        /// <summary>
        /// Window 종료 요청시 호출.
        /// </summary>
        public event Close Closed
        {
            add { _Closed += value; }
            remove { _Closed -= value; }
        }

        /// <summary>
        /// Closed 이벤는 호출.
        /// </summary>
        public void Close()
        {
            // Does nothing when no handler is attached, so the device callbacks below can call
            // Close() before the host subscribes.
            if (_Closed != null){
                _Closed();
            }
            
        }

        public bool DialogResult { get; set; }

        private SetTitle _TitleChange;

        /// <summary>
        /// 부모 메세지 박스 Title Change Event.
        /// </summary>
        public event SetTitle TitleChange
        {
            add { _TitleChange += value; }
            remove { _TitleChange -= value; }
        }

        /// <summary>
        /// 부모 메세지 박스 Title Change Event 를 호출.
        /// </summary>
        /// <param name="title"></param>
        public void SetTitle(string title)
        {
            if (_TitleChange != null){
                _TitleChange(title);
            }
        }
        #endregion
        public BluetoothConnection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards the raw SelectedItem, which is null once the selection is cleared. Nothing
        /// happens unless DataContext is a SerialSearchVM.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = this.DataContext as SerialSearchVM;

            if (viewModel != null)
            {
                viewModel.ListBox_SelectionChanged(lsv_One.SelectedItem);
            }
        }

        /// <summary>
        /// Closes only when the device reports DeviceConnectMode.Connect; any other mode leaves the
        /// popup open.
        /// </summary>
        public void DeviceServiceCenter_OnDeviceConnected(IDeviceHelper deviceHelper)
        {
            if (deviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.Connect)
            {
                Close();
            }
        }

        /// <summary>
        /// Any error report closes the popup, whichever device it concerns.
        /// </summary>
        public void DeviceServiceCenter_OnErrorMessage(IDeviceHelper deviceHelper)
        {
            Close();
        }


    }
}
