/*
 * Factory for the objects that read and write one kind of device data each. Every method builds a
 * new wrapper on every call, and this class keeps none of them. SyncSetting needs no connection.
 * AStoreEx chooses its implementation from the platform of the connection's parent device. The
 * caller holds and disposes each object it gets back.
 */
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface;

using Kies.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class DeviceDataService : IDeviceDataService
    {
        public ISyncSetting SyncSetting()
        {
            return new SyncSetting();
        }

        public IProfile Profile(IDeviceConnection connection)
        {
            return new Profile(connection);
        }

        public IAStore AStore(IDeviceConnection connection)
        {
            return new AStore(connection);
        }

        public IContentsStore ContentsStore(IDeviceConnection connection)
        {
            return new ContentsStore(connection);
        }

        public Kies.Interface.DeviceDataService.IAStoreEx AStoreEx(IDeviceConnection connection)
        {
            // BADA, Linux and SLP get the AStoreBada implementation. Every other platform string
            // falls through to a plain AStore, cast to the extended interface.
            switch (connection.Parent.Platform)
            {
                case "BADA":
                case "Linux":
                case "SLP":
                    return new AStoreBada(connection);
                default:
                    return (Kies.Interface.DeviceDataService.IAStoreEx)new AStore(connection);
            }
        }

        public IPrivacyLock PrivacyLock(IDeviceConnection connection)
        {
            return new PrivacyLock(connection);
        }

        public Kies.Interface.DeviceDataService.IEBook EBook(IDeviceConnection connection)
        {
            return new EBook(connection);
        }

        public Kies.Interface.DeviceDataService.ISystemMetadata SystemMetadata(IDeviceConnection connection)
        {
            return new SystemMetadata(connection);
        }

        /// <summary>
        /// Holds nothing to release, so this is empty; the objects handed out above are disposed on
        /// their own.
        /// </summary>
        public void Dispose()
        { 
        }
    }
}
