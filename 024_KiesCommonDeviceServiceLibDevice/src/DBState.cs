/*
 * Lists the states Closed through Broken. The nonzero values are the distinct powers of two 1, 2,
 * 4, 8 and 16.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public enum DBState
    {
        Closed = 0,
        Open = 1,
        Connecting = 2,
        Executing = 4,
        Fetching = 8,
        Broken = 16,
    }
}
