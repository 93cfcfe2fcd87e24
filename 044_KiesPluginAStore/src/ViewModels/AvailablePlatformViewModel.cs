/*
 * Builds the phone list from the supported-device data in AStoreAvailablePlatformArgs, keeping
 * only phones whose group the waiting product allows, and reports the picked phone back as jobs.
 * SelectCommand runs OnSelect, which sends PhoneSelected and closes the popup. Only when the args
 * carry a product does it then send ContinueAvailPlatform with the same args.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Xml.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Lets the user pick the phone to shop for, from the store's supported phones (those a
    /// waiting product is made for). The pick becomes the selected phone; a purchase or
    /// re-download that waited for it goes on.
    /// </summary>
    public class AvailablePlatformViewModel : LayerPopupViewModelBase
    {
        private readonly AStoreAvailablePlatformArgs _args;
        private RelayCommand _selectCommand;

        public ObservableCollection<Device> Devices { get; private set; }

        public AvailablePlatformViewModel(AStoreManagedArgs args)
        {
            // Args of another type leave _args null, so Devices stays empty and a selection
            // continues nothing.
            _args = args as AStoreAvailablePlatformArgs;
            Devices = new ObservableCollection<Device>();
            if (_args != null && _args.SupportedDeviceList != null)
            {
                foreach (Device device in AStoreModelParsingUtil.ParsingDeviceList(_args.SupportedDeviceList).Devices)
                {
                    // A phone is kept when there is no product, the product lists no devices, or
                    // its AvailableDevice text contains the phone's DeviceGroupID as a substring;
                    // e.g. AvailableDevice "G1,G2" keeps a phone of group "G2".
                    if (_args.Product == null || string.IsNullOrEmpty(_args.Product.AvailableDevice) ||
                        _args.Product.AvailableDevice.Contains(device.DeviceGroupID))
                    {
                        Devices.Add(device);
                    }
                }
            }
        }

        public ICommand SelectCommand
        {
            get { return _selectCommand ?? (_selectCommand = new RelayCommand(param => this.OnSelect(param))); }
        }

        private void OnSelect(object param)
        {
            Device device = param as Device;
            // A null or non-Device parameter does nothing: no job is sent and the popup stays
            // open.
            if (device == null)
            {
                return;
            }

            DoJob(AStoreManagerJob.PhoneSelected, new AStoreObjectArgs(new SelectedPhoneChangedArgs(device.DeviceID, device.DeviceGroupID,
                device.DeviceName, device.DeviceImg, SelectedPhoneStatus.UserSelected)));
            Close("close");

            // ContinueAvailPlatform is sent after PhoneSelected and Close, so the waiting action
            // resumes only once the new phone has been requested; without a product there is
            // nothing to continue.
            if (_args != null && _args.Product != null)
            {
                DoJob(AStoreManagerJob.ContinueAvailPlatform, _args);
            }
        }
    }
}
