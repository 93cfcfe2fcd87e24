/*
 * Gives a device's status, where Connected is 0 and Disconnected is 1.
 */
namespace DevFileServiceLib
{
    public enum tagDeviceStatus
    {
        Connected,
        Disconnected
    }
}
