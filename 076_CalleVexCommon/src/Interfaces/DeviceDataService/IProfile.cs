/*
 * Device profile access: Init with a connection, then LoadProfile or RefreshProfile by a code,
 * each returning success and giving the profile path through out.
 */
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface IProfile
    {
        bool Init(IDeviceConnection connection);

        bool LoadProfile(string dpc, out string path);

        bool RefreshProfile(string dpc, out string path);
    }
}
