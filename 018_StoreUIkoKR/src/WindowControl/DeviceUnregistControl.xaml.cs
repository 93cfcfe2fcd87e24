/*
 * Shows a device-unregister dialog in a popup frame: the constructor wraps the control in a titled
 * MessageBoxFrame and pops it over the owner. Confirming with a non-empty serial number requests
 * the unregister page for the device sequence, calls the unregister utility, and swaps the confirm
 * panel for the close panel. Finishing refreshes an XmlDataProvider data context before closing;
 * cancelling just closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.WindowControl
{
    /// <summary>
    /// DeviceUnregistControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DeviceUnregistControl : System.Windows.Controls.UserControl
    {
        private object      _Owner      = null;
        private SubFrame    _Frame      = null;

        public DeviceUnregistControl(object owner, object dataContext)
        {
            this.InitializeComponent();

            _Owner = owner;
            this.DataContext = dataContext;

            // Both the finish and cancel buttons close the dialog through this frame.
            _Frame = new MessageBoxFrame(this, "기기 등록 해지");
            WidgetEventAgent.PopupSubFrame(owner, _Frame, true);
        }

        private void BtnFinish_Click(object sender, RoutedEventArgs e)
        {
            // Only an XmlDataProvider context is reloaded after the device is removed; any other
            // context is left unchanged.
            XmlDataProvider _dataSource = this.DataContext as XmlDataProvider;
            if (_dataSource != null)
            {
                _dataSource.Refresh();
            }

            _Frame.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            _Frame.Close();
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            string device_seq = TxtDeviceSeq.Text;
            string serial_no = TxtSerialNo.Text;
            // The serial number is trimmed; blank or whitespace-only input does nothing, and the
            // confirm panel stays open.
            if (serial_no != null && (serial_no = serial_no.Trim()).Length > 0)
            {
                IntPtr intPtr = IntPtr.Zero;
                //기기 해지 예정 물품
                Utils.GetPage(string.Format("{0}/xml/machine/machineUnregister.xml?applyServiceType=M&udiSeq={1}",
                    StoreUITemplate.XAML_DOMAIN, device_seq),
                    out intPtr);

                Utils.DeviceUnRegistry(sender, serial_no);

                PnlConfirm.Visibility = Visibility.Collapsed;
                PnlClose.Visibility = Visibility.Visible;
            }
        }
    }
}
