/*
 * Event data reporting whether the device is busy, with a status message; both are set once
 * through the constructor.
 */
using System;

namespace CalleVex.Common.Interfaces.DeviceManagement
{
    public class DeviceWorkingEventArgs : EventArgs
    {
        public string DeviceStateMsg;
        public bool IsWorking;

        public DeviceWorkingEventArgs(string msg, bool working)
        {
            IsWorking = working;
            DeviceStateMsg = msg;
        }
    }
}
