/*
 * Backs the lite-mode device picker. When the view first loads it asks the plugin host's device
 * center for the connected devices and builds one labelled LiteDeviceInfo per device. It also
 * preselects the first one as CurrentDeviceInfo. After that, the list selection index keeps
 * CurrentDeviceInfo in step. The close command goes back to the view captured in the constructor.
 */
using Kies.Interface.Device;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.MVVM;

namespace Kies.MainFrame.Popup
{
    public class LiteModeDeviceSelectPopupVM : ViewModelBase
    {
        #region descriptions

        private Kies.Interface.Framework.IPluginHost _pluginHost;

        public ObservableCollection<LiteDeviceInfo> DeviceList
        {
            get { return _DeviceList; }
        }
        private ObservableCollection<LiteDeviceInfo> _DeviceList = new ObservableCollection<LiteDeviceInfo>();

        /// <summary>
        /// Public field read by the caller after the popup closes; it raises no change notification
        /// and stays null if no device is connected.
        /// </summary>
        public IDeviceInfo CurrentDeviceInfo;

        private int _DeviceListSelectedIndex;
        public int DeviceListSelectedIndex
        {
            get { return _DeviceListSelectedIndex; }
            set
            {
                // Any value is stored, but the device only changes for an index inside the list.
                // For example, -1 from a cleared selection keeps the previously chosen device.
                _DeviceListSelectedIndex = value;
                if (_DeviceListSelectedIndex >= 0 && _DeviceList.Count > _DeviceListSelectedIndex)
                    CurrentDeviceInfo = _DeviceList[_DeviceListSelectedIndex].InfoLiteDevice;


            }
        }

        LiteModeDeviceSelectPopup View;
        #endregion


        #region Constructor
        public LiteModeDeviceSelectPopupVM(LiteModeDeviceSelectPopup _View, Kies.Interface.Framework.IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
            View = _View;
            // The device list is filled on Loaded rather than here, so the query runs only once
            // the view is actually shown.
            View.Loaded += new System.Windows.RoutedEventHandler(View_Loaded);

        }

        private void View_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Device 정보 초기화 및 보여주기.
            IList<IDeviceInfo> ListDevice = null;
            ListDevice = _pluginHost.DeviceCenter.GetConnectedDeviceList();
            string DevcieName;
            IDeviceHelper handle;
            foreach (IDeviceInfo Info in ListDevice)
            {
                // Phones get their number appended, so two phones with the same display name stay
                // distinguishable. For example, "A" with number "123" becomes "A (123)", while a
                // non-phone "B" stays "B".
                DevcieName = Info.DisplayName.ToString();
                if (DeviceType.PHONE == Info.Type)
                {
                    DevcieName = DevcieName + " (" + Info.PhoneNumber.ToString() + ")";
                }

                handle = _pluginHost.DeviceCenter.GetDeviceHelper(Info);

                // Stores the helper's Device rather than the enumerated Info, so selection yields
                // the object the device center hands out.
                _DeviceList.Add(new LiteDeviceInfo(DevcieName, handle.Device));

            }

            if (_DeviceList.Count > 0)
            {
                // Mirrors the default selected index of 0, so CurrentDeviceInfo is set even if the
                // user never touches the list.
                CurrentDeviceInfo = _DeviceList[0].InfoLiteDevice;
            }


            OnPropertyChanged("DeviceList");
        }
        #endregion

        #region Command
        private RelayCommand _CloseCommand;
        public ICommand CloseCommand
        {
            get
            {
                if (_CloseCommand == null)
                    _CloseCommand = new RelayCommand(CloseCommand_execute, delegate(object canexecute) { return true; });

                return _CloseCommand;
            }
        }
        public void CloseCommand_execute(object sender)
        {
            // The command parameter is ignored; the view captured at construction is the one
            // closed.
            if (View != null)
                View.Close();
        }
        #endregion
    }
}
