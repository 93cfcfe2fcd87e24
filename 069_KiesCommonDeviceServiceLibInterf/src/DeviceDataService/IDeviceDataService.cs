/*
 * Disposable factory for data services tied to a connection. Each accessor takes an
 * IDeviceConnection and returns a profile, store, privacy lock, e-book or metadata service.
 */
#region

using System;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.DeviceDataService;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public interface IDeviceDataService : IDisposable
    {
        /// <summary>
        /// This is the only accessor that takes no connection argument.
        /// </summary>
        ISyncSetting SyncSetting();

        IProfile Profile(IDeviceConnection connection);

        IAStore AStore(IDeviceConnection connection);

        IAStoreEx AStoreEx(IDeviceConnection connection);

        IPrivacyLock PrivacyLock(IDeviceConnection connection);

        IContentsStore ContentsStore(IDeviceConnection connection);

        IEBook EBook(IDeviceConnection connection);

        ISystemMetadata SystemMetadata(IDeviceConnection connection);
    }
}
