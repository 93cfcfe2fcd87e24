/*
 * Exception that carries a DeviceManagementErrorCode, which callers read back through
 * GetDeviceManagementErrorCode; its message is the base class default.
 */
using System;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    public sealed class DeviceException : Exception
    {
        DeviceManagementErrorCode _errorcode;
        public DeviceException(DeviceManagementErrorCode code)
            : base()
        {
            _errorcode = code;
        }
        public DeviceManagementErrorCode GetDeviceManagementErrorCode()
        {
            return _errorcode;
        }
    }
}
