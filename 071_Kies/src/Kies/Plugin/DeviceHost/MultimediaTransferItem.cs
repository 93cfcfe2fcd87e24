/*
 * Groups a device connection, a total file size and a list of file paths for one multimedia
 * transfer; the path list starts empty.
 */
using System.Collections.Generic;
using Kies.Interface.Device;

namespace Kies.Plugin.DeviceHost
{
    public class MultimediaTransferItem
    {
        public IDeviceConnectionInfo conInfo;

        public ulong totalFileSize;

        public List<string> filePathList = new List<string>();
    }
}
