namespace CalleVex.Common.Util
{
    /// <summary>
    /// Indexes of the device profile's properties, as ProfileConstant keeps their paths.
    /// </summary>
    public static class DeviceProperty
    {
        public const int Model = 0;     // Device/ModelName
    }

    /// <summary>
    /// Properties of a device's profile read over its WPD (MTP) connection, by their index in
    /// ProfileConstant.
    /// </summary>
    public enum WPDDeviceProfileProperty
    {
        PTPDP_MODEL_ID = 0              // Device/ModelName
    }
}
