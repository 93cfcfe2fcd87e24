// Stand-in for the link to a Windows Mobile handset (the native RAPI library), which is not
// available here: no handset answers, so every value it reads is empty.
using System;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    public class Rapi
    {
        /// <summary>
        /// The handset's Support, IMEI, Version, HiddenVersion, ProductCode, Local and original
        /// name values, in that order.
        /// </summary>
        public Object[] GetDeviceInfo()
        {
            Object[] values = new Object[7];
            for (int i = 0; i < values.Length; i++)
                values[i] = "";
            return values;
        }
    }
}
