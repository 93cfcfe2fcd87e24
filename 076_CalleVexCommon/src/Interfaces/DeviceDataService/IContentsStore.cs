/*
 * Device store handle that sets a music store state, getting a ulong back, and is released with
 * DeInit.
 */
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface IContentsStore
    {
        ulong SetMusicStoreState(int state);

        void DeInit();
    }
}
