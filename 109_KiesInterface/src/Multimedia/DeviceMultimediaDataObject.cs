/*
 * Carries media file paths with their memory type and size, together with device IDs, as one
 * serializable object stored under DataObjectKey. AddFilePath appends entries to fileList, and
 * Reset clears the list and returns the IDs to -1. Reset leaves FilePath unchanged.
 */
using System;
using System.Collections.Generic;

namespace Kies.Interface.Multimedia
{
    [Serializable]
    public class MediaFilePath
    {
        // Constructor
        public MediaFilePath()
        {

        }

        // Constructor
        public MediaFilePath(string path, string type, ulong filesize)
        {
            FilePath = path;
            MemoryType = type;
            FileSize = filesize;
        }

        // Get Set FilePath
        public string FilePath { get; set; }

        // Get Set MemoryType
        public string MemoryType { get; set; }

        // Get Set FileSize
        public ulong FileSize { get; set; }
    }

    [Serializable]
    public class DeviceMultimediaDataObject
    {
        public IList<MediaFilePath> fileList = new List<MediaFilePath>();
        /// <summary>
        /// As a static field it belongs to the type, is not written out when an instance is
        /// serialized and is the same for all instances.
        /// </summary>
        public static readonly string DataObjectKey = "Kies.DeviceMultimedia";

        // FilePath
        public string FilePath { get; set; }

        // InternalID
        public int DevInfo_InternalID { get; set; }

        // ExternalID
        public int DevInfo_ExternalID { get; set; }

        // RingtoneID
        public int DevInfo_RingtoneID { get; set; }

        // Constructor
        public DeviceMultimediaDataObject()
        {
            // The constructor and Reset set the same three IDs to -1, so a new object and a reset
            // one start alike.
            DevInfo_InternalID = -1;
            DevInfo_ExternalID = -1;
            DevInfo_RingtoneID = -1;
        }

        // Reset
        public void Reset()
        {
            // Only the list and the IDs are reset here; FilePath keeps whatever value it had.
            fileList.Clear();

            DevInfo_InternalID = -1;
            DevInfo_ExternalID = -1;
            DevInfo_RingtoneID = -1;
        }

        // AddFilePath
        public void AddFilePath(string filePath, string memoryType, ulong filesize)
        {
            // Every call appends one entry without checking for duplicates, so adding the same
            // path twice gives two entries.
            MediaFilePath mediaBtObj = new MediaFilePath(filePath, memoryType, filesize);

            fileList.Add(mediaBtObj);
        }
    }
}
