/*
 * Privacy lock contract bound to one device connection. After Init, the get and confirm calls for
 * the lock code and the certificate key each take a completion callback and return a ulong.
 * CancelAction takes a ulong action ID.
 */
#region

using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public interface IPrivacyLock
    {
        List<IDataItem> ItemList { get; }

        IDataItem this[int index] { get; set; }

        IDeviceConnection DeviceConnection { get; }

        int ActionCount { get; set; }

        bool Init(IDeviceConnection connection);

        void DeInit();
        bool CancelAction(ulong actionID);

        ulong GetPrivacyLock(ActionResultHandler resultOfSync);
        ulong GetCertKey(ActionResultHandler resultOfSync);
        ulong ConfirmPrivacyLock(string lockCode, ActionResultHandler resultOfSync);
        ulong ConfirmCertKey(string certkey, ActionResultHandler resultOfSync);

        /// <summary>
        /// Checks one PrivacyLockType directly and returns a bool, rather than returning a ulong
        /// and reporting through a callback.
        /// </summary>
        bool CheckPrivacyLock(PrivacyLockType widget);

        bool IsPasswordAuthentification();

        void InitPrivacyLockOnly(IDeviceConnection con);

        ulong EnableDrive();
    }
}
