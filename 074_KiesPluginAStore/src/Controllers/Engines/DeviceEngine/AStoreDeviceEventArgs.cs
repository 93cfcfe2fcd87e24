/*
 * Carries a device identifier and its AStoreDeviceIs connection state to device-changed handlers;
 * both properties are set only through the constructor.
 */
using System;
using Kies.MVVM.Simulator;
using Kies.Plugin.AStore.Controllers;
namespace Kies.Plugin.AStore.Controllers.Engines.DeviceEngine
{
    public class AStoreDeviceEventArgs : EventArgs
    {
        public string szDevice { get; private set; }
        public AStoreDeviceIs DeviceStatus { get; private set; }
        public AStoreDeviceEventArgs(string szDevice, AStoreDeviceIs DeviceStatus)
        {
            this.szDevice = szDevice;
            this.DeviceStatus = DeviceStatus;
        }
    }
    public delegate void AStoreDeviceChangedEventHandler(object sender, AStoreDeviceEventArgs args);
}
