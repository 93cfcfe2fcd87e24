/*
 * Declares a completion callback that carries an end flag, and an interface that raises that
 * callback for sync results alongside sync progress reports.
 */
#region

using Kies.Interface.DeviceDataService;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public delegate void ActionResultHandler(bool isEnd);

    public interface ICommonDelegate
    {
        event ActionResultHandler ResultOfSync;
        event SyncProgressHandler ProgressSatusOfSync;
    }
}
