/*
 * Builds the device data objects: each method returns a new store, profile, database handler,
 * privacy lock or backup object on every call, mostly bound to the given device connection. The
 * class keeps no state of its own, so Dispose has nothing to release.
 */
using System;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;

using CalleVex.Common;
using CalleVex.Common.Interfaces.FileService;
using System.Windows;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	public class DeviceDataService : IDeviceDataService, IDisposable
	{
		public ISyncSetting SyncSetting()
		{
			return new SyncSetting();
		}

		public IProfile Profile(IDeviceConnection connection)
		{
			return new Profile(connection);
		}

		public IPIMSDBHandler PIMSDBCreater(IDeviceConnection connection, bool isGuestDB)
		{
			return new PIMSDBHandler(connection, isGuestDB);
		}

		public IAStore AStore(IDeviceConnection connection)
		{
			return new AStore(connection);
		}

		public IContentsStore ContentsStore(IDeviceConnection connection)
		{
			return new ContentsStore(connection);
		}

		public IAStoreEx AStoreEx(IDeviceConnection connection)
		{
			string platform = connection.Platform;

			// Only the "BADA" platform gets AStoreBada; "LIMO", any other value and a null
			// platform all fall through to a plain AStore cast to IAStoreEx.
			if (platform != null) {
				switch (platform) {
					case "LIMO":
						break;
					case "BADA":
						return new AStoreBada(connection);
				}
			}
			return (IAStoreEx)new AStore(connection);
		}

        public IPrivacyLock PrivacyLock(IDeviceConnection connection)
        {
            return new PrivacyLock(connection);
        }

		public IBackupRestore BackupRestore()
		{
            return new BackupRestoreObex();
		}

		public void Dispose()
		{
		}
	}
}
