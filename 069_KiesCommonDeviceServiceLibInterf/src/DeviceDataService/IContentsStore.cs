/*
 * Contents store contract: it sets a music store state from an int, returning a ulong, and is
 * released with DeInit.
 */
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public interface IContentsStore
    {
        ulong SetMusicStoreState(int state);

        void DeInit();
    }
}
