/*
 * Progress callback that receives a list of sync reports, one per target.
 */
#region

using System.Collections.Generic;
using Kies.Interface.DeviceDataService;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public delegate void SyncProgressHandler(List<SYNC_REPORT> syncReport);
}
