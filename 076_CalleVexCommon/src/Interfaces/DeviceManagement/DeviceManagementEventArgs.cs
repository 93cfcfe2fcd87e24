#region Header
/** @defgroup DeviceMgrLib Device Management library
 *  @{
 */
// -----------------
// Class : DeviceManagementEventArgs
// -------
// 
// This class is the DeviceManagementEventArgs.
// ------------------
#endregion
using System;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceManagement
{
    /// <summary>
    /// Device management event args
    /// </summary>
    public class DeviceManagementEventArgs : EventArgs
    {
        /// <summary>
        /// Device management error code
        /// </summary>
        public DeviceManagementErrorCode ErrorCode;
        /// <summary>
        /// CD core error code
        /// </summary>
        public UInt32 CoreErrorCode;
        /// <summary>
        /// Detail information of event
        /// </summary>
        public string EventStringMessage;

        /// <summary>
        /// Display name of the device.
        /// </summary>
        public string ModelDisplayName = "";

        /// <summary>
        /// Device unique ID.
        /// </summary>
        public int DeviceID = -1;
        /// <summary>
        /// Hub port that the device is online.
        /// </summary>
        public int HubPortIndex = -1;
        /// <summary>
        /// Device Instance ID in system
        /// </summary>
        public string InstanceID = "";

        /// <summary>
        /// the recovery progress normal is 1-100
        /// </summary>
        public int nRecoveryProgressParam;

        /// <summary>
        /// DeviceManagementEventArgs class
        /// </summary>
        /// <param name="errorCode">errorCode</param>
        /// <param name="Message">Message</param>
        public DeviceManagementEventArgs(DeviceManagementErrorCode errorCode, string Message)
        {
            // Only the error code and message are set here. DeviceID and HubPortIndex stay -1, the
            // name and instance strings stay "", and CoreErrorCode and nRecoveryProgressParam stay
            // 0 unless the caller assigns them afterwards.
            this.ErrorCode = errorCode;
            this.EventStringMessage = Message;
        }

        /// <summary>
        /// DeviceManagementEventArgs class
        /// </summary>
        /// <param name="errorCode">errorCode</param>
        /// <param name="recoveryProgressParam">the recovery progress normal is 1-100</param>
        /// <param name="Message">Message</param>
        public DeviceManagementEventArgs(DeviceManagementErrorCode errorCode, int recoveryProgressParam, string Message)
        {
            // The progress value is stored as given and is not checked against the usual 1-100
            // range.
            this.ErrorCode = errorCode;
            this.EventStringMessage = Message;
            this.nRecoveryProgressParam = recoveryProgressParam;
        }
    }
}
/** @} */ // end of DeviceMgrLib
