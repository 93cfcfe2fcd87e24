#region Header
// ------------------
// Class : MessageFolderItemSaveData
// -------
// 
// This class is the MessageFolderItemSaveData.
// ------------------
#endregion
using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// MessageFolderItem SaveData
    /// </summary>
    public class MessageFolderItemSaveData : ICloneable
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID = -1;
        /// <summary>
        /// DeviceID
        /// </summary>
        public int DeviceID;
        /// <summary>
        /// DeviceName
        /// </summary>
        public string DeviceName;
        /// <summary>
        /// Suid
        /// </summary>
        public int Suid;
        /// <summary>
        /// Mode
        /// </summary>
        public SMSMode Mode;
        /// <summary>
        /// FolderName
        /// </summary>
        public string FolderName;
        /// <summary>
        /// Parent_ID
        /// </summary>
        public int Parent_ID;
        /// <summary>
        /// Attribute
        /// </summary>
        public AttributeType Attribute;

        /// <summary>
        /// Clone function
        /// </summary>
        /// <returns></returns>
        public Object Clone()
        {
            // Shallow copy. The fields are values, enums or immutable strings, so the clone shares
            // no mutable state with the source. ID starts at -1, the same unassigned value that
            // MessageFolderItem uses.
            return this.MemberwiseClone();
        }
    }
}
