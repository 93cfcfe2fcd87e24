/*
 * Binds to a connection, then loads or refreshes a profile by code. It returns a bool and gives
 * the profile's path through an out parameter.
 */
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.Interface
{
    public interface IProfile
    {
        bool Init(IDeviceConnection connection);

        bool LoadProfile(string dpc, out string path);
        bool RefreshProfile(string dpc, out string path);
    }
}
