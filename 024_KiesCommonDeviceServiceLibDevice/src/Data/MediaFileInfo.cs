using System;


namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// MediaFileInfo class.
    /// </summary>
    public abstract class MediaFileInfo
    {
        /// <summary>
        /// Get the value indicating Media file path.
        /// </summary>
        public string FilePath { get; set; }
        /// <summary>
        /// Get the value indicating Media file name.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Get the value indicating the last modification of file.
        /// </summary>
        public string DateAdded { get; set; }
        /// <summary>
        /// Get the value indicating Media file size.
        /// </summary>
        public ulong FileSize { get; set; }
        /// <summary>
        /// Get the value indicating Media file state.
        /// same as MEDIAFILESTATE of DeviceDataServiceLib
        /// </summary>
        public int FileStateValue { get; set; }
        /// <summary>
        /// Get the value indicating Media file DBLinkID.
        /// Used for overwriting logic in syncing.
        /// </summary>
        public int DBLinkID { get; set; }
        /// <summary>
        ///  Get the value indicating Media file type.
        /// same as MEDIATYPE of DeviceDataServiceLib
        /// </summary>
        public int MediaType { get; set; }
        /// <summary>
        ///  Get the value indicating Media file type name.
        /// </summary>
        public string MediaTypeName { get; set; }
        /// <summary>
        ///  Get the value indicating Media property.
        /// </summary>
        public int MediaProperty { get; set; }

        /// <summary>
        ///  Get the value indicating Favorite Number of Media.
        /// </summary>
        public int Rating { get; set; }

        /// <summary>
        /// Get the value indicating Broadcasting Name of Media.
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// Get the value indicating When Link to delegate postcard.
        /// </summary>
        public string Post { get; set; }

        /// <summary>
        /// Get the value indicating reserved value.
        /// </summary>
        public string ReservedString1 { get; set; }
        /// <summary>
        /// Reserved fields with no use in this class; they carry whatever the caller stores.
        /// </summary>
        public string ReservedString2 { get; set; }
        public string ReservedString3 { get; set; }

        public int ReservedValue1 { get; set; }
        public int ReservedValue2 { get; set; }

        /// <summary>
        /// Constructor of MediaFileInfo class.
        /// </summary>
        protected MediaFileInfo()
        {
        }

        /// <summary>
        /// Constructor of MediaFileInfo class
        /// </summary>
        /// <param name="filePath">Media file path</param>
        protected MediaFileInfo(string filePath)
        {
            // A null path throws here; an empty path leaves every property at its default.
            if (filePath.Length > 0)
            {
                FilePath = filePath;
                FileName = System.IO.Path.GetFileName(filePath);

                // If the file cannot be read (missing, no access, bad path), FileSize stays 0
                // while FilePath and FileName are already set.
                try
                {
                    System.IO.FileInfo tFileInfo = new System.IO.FileInfo(filePath);
                    FileSize = Convert.ToUInt64(tFileInfo.Length);
                }
                catch
                {
                    return;
                }
            }
        }

    }
}
