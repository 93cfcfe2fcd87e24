/*
 * Value-type pair of a connection info and a path string, both settable.
 */
using System;

namespace Kies.Interface.Device
{
    public struct DevFileInfo
    {
        public IDeviceConnectionInfo conInfo { get; set; }
        public String devicePath { get; set; }
    }
}
