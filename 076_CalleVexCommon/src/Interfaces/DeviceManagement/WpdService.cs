namespace CalleVex.Common.Interfaces.DeviceManagement
{
    /// <summary>
    /// The device behind a WPD (MTP) connection, as the transfer result names a connection's
    /// parent; no part holds its members, and the callers read none of them.
    /// </summary>
    public class WpdService
    {
    }
}
