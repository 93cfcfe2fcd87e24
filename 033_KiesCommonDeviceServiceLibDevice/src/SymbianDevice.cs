/*
 * Leaves device behaviour to the base Device, changing only the PC-link connection mode to
 * OMCAGENT.
 */
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Windows;
using System.Windows.Threading;
using DeviceDataServiceLib;
using DeviceManagerLib;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    internal class SymbianDevice: Device
    {
        public SymbianDevice(int deviceID) :
            base(deviceID)
        {
            _pcLinkConnectionMode = ConnectionMode.OMCAGENT;
        }
    }
}
