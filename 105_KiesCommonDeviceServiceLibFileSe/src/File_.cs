/*
 * Holds one file or directory entry as plain settable values behind the file interface; nothing is
 * computed or validated, so each property is just what the caller assigned.
 */
using System;

namespace Kies.Common.DeviceServiceLib.FileService
{
    /// <summary>
    /// Being a struct, it is copied on assignment, and converting it to the interface boxes a copy,
    /// so later changes to the original don't reach it.
    /// </summary>
    public struct File_ : Interface.FileService.IFile_
    {
        public string Name
        {
            get;
            set;
        }

        public string FullName
        {
            get;
            set;
        }

        /// <summary>
        /// Copies of the struct share this same connection reference.
        /// </summary>
        public Interface.DeviceManagement.IDeviceConnection Connection
        {
            get;
            set;
        }

        public bool IsDirectory
        {
            get;
            set;
        }

        public DateTime CreatedTime
        {
            get;
            set;
        }

        public DateTime ModifiedTime
        {
            get;
            set;
        }

        public string PUOID
        {
            get;
            set;
        }

        public string ObjectID
        {
            get;
            set;
        }

        /// <summary>
        /// Unsigned, so a size can't be negative; it defaults to zero.
        /// </summary>
        public ulong Size
        {
            get;
            set;
        }

        public global::Kies.Interface.Device.IMetaDataInfo_ MetaDataInfo
        {
            get;
            set;
        }
    }
}
