/*
 * Factory for device handlers: each method returns one handler for the given IDeviceConnection,
 * except SyncSetting, which takes no connection; PIMSDBCreater also chooses the guest database by
 * flag.
 */
using System;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface IDeviceDataService : IDisposable
    {
        ISyncSetting SyncSetting();
        IProfile Profile(IDeviceConnection connection);
        IPIMSDBHandler PIMSDBCreater(IDeviceConnection connection, bool isGuestDB);
        IAStore AStore(IDeviceConnection connection);
        IAStoreEx AStoreEx(IDeviceConnection connection);
        IPrivacyLock PrivacyLock(IDeviceConnection connection);
        IContentsStore ContentsStore(IDeviceConnection connection);
    }
}
