/*
 * Connection contract that adds a composite role, open and close calls, password and key checks,
 * and phone mode setting to IDeviceConnectionInfo.
 */
using System.Collections.Generic;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    public interface IDeviceConnection : IDeviceConnectionInfo
    {
        CompositeInfo CompositeInfo { get; set; }

        /// <summary>
        /// The new modifier hides an Open member of the base interface.
        /// </summary>
        new void Open();
        void Close();
        List<string> Closing();

        int GetConnectionModeIndex();

        LockResponseInfo CheckPassword(string password);

        void Opened();

        bool CheckCertifiedKey(string key);
        bool SetPhoneMode(TargetMode mode);
    }
}
