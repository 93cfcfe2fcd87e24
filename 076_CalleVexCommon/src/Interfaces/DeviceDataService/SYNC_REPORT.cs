#region Header
/** @defgroup DeviceFileServicesLib Device File Services library
 *  @{
 */

/** @defgroup DeviceDataServiceLib Device Data Service library
 *  @ingroup DeviceFileServicesLib
 *  @{
 */
// -----------------
// Class : SYNC_REPORT
// -------
// 
// This class is the SYNC_REPORT class.
// ------------------
#endregion
using System;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    /// <summary>
    /// Sync report
    /// </summary>
    public struct SYNC_REPORT
    {
        /// <summary>
        /// Added item count
        /// </summary>
        public UInt32 add;        
        /// <summary>
        /// Deleted item count
        /// </summary>
        public UInt32 remove;
        /// <summary>
        /// User name
        /// </summary>
        public string name;
        /// <summary>
        /// Updated item count
        /// </summary>
        public UInt32 update;
        /// <summary>
        /// Connected item count
        /// </summary>
        public UInt32 connected;
        /// <summary>
        /// Device unique ID
        /// </summary>
        public UInt32 deviceID;
        /// <summary>
        /// Unique Phonebook ID or Schedule ID
        /// </summary>
        public UInt32 targetID;
        /// <summary>
        /// Skipped change log count
        /// </summary>
        public UInt32 skipChangelogCount;
        /// <summary>
        /// Sync Error reason 
        /// </summary>
        public string skipErrorMessage;
        /// <summary>
        /// Sync target type
        /// </summary>
        public SYNC_TARGET_TYPE targetType;

        /// <summary>
        /// Init this class
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="add">add</param>
        /// <param name="remove">remove</param>
        /// <param name="update">update</param>
        /// <param name="connected">connected</param>
        /// <param name="deviceID">deviceID</param>
        /// <param name="targetID">targetID</param>
        public SYNC_REPORT(string name, UInt32 add, UInt32 remove, UInt32 update, UInt32 connected, UInt32 deviceID, UInt32 targetID)
        {
            // C# requires a struct constructor to assign every field, so even unused ones are set
            // explicitly.
            this.add = add;
            this.remove = remove;
            this.name = name;
            this.update = update;
            this.connected = connected;
            this.deviceID = deviceID;
            this.targetID = targetID;
            // This constructor always reports a phone target. Use the other constructor for other
            // target types.
            targetType = SYNC_TARGET_TYPE.SYNC_TARGET_PHONE;
            skipChangelogCount = 0;
            // Set to "" here, whereas default(SYNC_REPORT) leaves both strings null and every
            // count at 0.
            skipErrorMessage = "";
        }

        /// <summary>
        /// Init this class
        /// </summary>
        /// <param name="str">str</param>
        /// <param name="did">did</param>
        /// <param name="tid">tid</param>
        /// <param name="type">type</param>
        public SYNC_REPORT(string str, UInt32 did, UInt32 tid, SYNC_TARGET_TYPE type)
        {
            // Counts start at 0 so they can be incremented as the sync proceeds. Every field is
            // assigned, as a struct constructor requires.
            add = 0;
            remove = 0;
            update = 0;
            connected = 0;
            name = str;
            deviceID = did;
            targetID = tid;
            targetType = type;
            skipChangelogCount = 0;
            skipErrorMessage = "";
        }
    }
}
/** @} */ // end of DeviceDataServiceLib
/** @} */ // end of DeviceFileServicesLib
