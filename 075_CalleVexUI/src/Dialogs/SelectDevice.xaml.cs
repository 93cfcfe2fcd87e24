/*
 * A dialog listing device connections as DeviceSelectInfo rows, with the first row preselected. OK
 * and Cancel set IsCancled and close the assigned sub frame. After that the caller reads IsCancled
 * and GetSelectedConnection. The list constructor starts IsCancled as true, so closing the frame
 * any other way counts as a cancel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Controls;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// SelectDevice.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectDevice : UserControl
    {
        #region properties

        /// <summary>
        /// Must be assigned before either button is clicked, since both handlers close it.
        /// </summary>
        public SubFrame SelectDeviceSubFrame { get; set; }
        public bool IsCancled { get; set; }

        #endregion properties

        public SelectDevice()
        {
            // With this constructor the list is empty and IsCancled starts false.
            this.InitializeComponent();
        }

        public SelectDevice(List<IDeviceConnection> _deviceList, PrivacyWidgetType widgetType , DeviceListStackPanel hDevListStactPanel)
        {
            this.InitializeComponent();
            foreach (IDeviceConnection dc in _deviceList)
            {
                DeviceSelectInfo ListItem = new DeviceSelectInfo(dc, widgetType, hDevListStactPanel);
                ui_deviceList.Items.Add(ListItem);
            }
            if (ui_deviceList.Items.Count > 0)
                ui_deviceList.SelectedIndex = 0;

            IsCancled = true;
        }

        public IDeviceConnection GetSelectedConnection()
        {
            // Returns null when nothing is selected, as with an empty device list.
            DeviceSelectInfo info = ui_deviceList.SelectedItem as DeviceSelectInfo;
            if (info == null)
            {
                return null;
            }
            return info.deviceConnection;
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            IsCancled = true;
            SelectDeviceSubFrame.Close();
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            IsCancled = false;
            SelectDeviceSubFrame.Close();
        }
    }

    public class DeviceSelectInfo
    {
        #region properties

        public IDeviceConnection deviceConnection { get; set; }
        public Visibility IsLocked { get; set; }
        public string PhoneNumber { get; set; }
        public string ModelName { get; set; }

        #endregion properties

        /// <summary>
        /// A row's data is built from one connection. The device's privacy lock state is set first,
        /// and then the panel is asked whether the given widget type is locked for that device.
        /// </summary>
        public DeviceSelectInfo(IDeviceConnection dc , PrivacyWidgetType widgetType , DeviceListStackPanel hDevListStkPanel)
        {
            this.deviceConnection = dc;
            PhoneNumber = dc.PhoneNumber;
            ModelName = dc.Parent.DisplayName;
            dc.SetDevicePrivacyLockState();
            bool lockStatus = hDevListStkPanel.CheckWidgetPrivacylockStatus(dc, widgetType);
            // The bool is mapped to Visible or Collapsed so that the row's lock indicator can bind
            // to it directly.
            if (lockStatus == true)
            {
                IsLocked = Visibility.Visible;
            }
            else
            {
                IsLocked = Visibility.Collapsed;
            }
        }
    }
}
