/*
 * Event data for device connection and error notices: an error code and a message. It can also
 * carry a recovery progress value, a core code, a device ID, a hub port, an instance ID and a
 * model name.
 */
#region

using System;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    public class DeviceManagementEventArgs : EventArgs
    {
        /// <summary>
        /// This field is static, so one value is shared by every instance and every event.
        /// </summary>
        public static int mWiFiLaunch;

        public DeviceManagementEventArgs(DeviceManagementErrorCode errorCode, string Message)
        {
            ErrorCode = errorCode;
            EventStringMessage = Message;
        }

        public DeviceManagementEventArgs(DeviceManagementErrorCode errorCode, int recoveryProgressParam, string Message)
        {
            ErrorCode = errorCode;
            EventStringMessage = Message;
            nRecoveryProgressParam = recoveryProgressParam;
        }

        public DeviceManagementErrorCode ErrorCode;
        public uint CoreErrorCode;

        public string EventStringMessage;
        public int nRecoveryProgressParam;

        /// <summary>
        /// These default to -1 and empty strings, and neither constructor sets them.
        /// </summary>
        public int DeviceID = -1;
        public int HubPortIndex = -1;
        public string InstanceID = "";

        public string ModelDisplayName = "";
    }
}
