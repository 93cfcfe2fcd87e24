namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    public static class CommonConstants
    {
        /// <summary>
        /// The error text a free space check gives when the update must switch to another binary
        /// type.
        /// </summary>
        public const string SWITCH_BINARY_TYPE = "SWITCH_BINARY_TYPE";
    }
}
