/*
 * Abstract base for media records that holds their shared descriptive fields. The path constructor
 * fills FilePath, FileName and FileSize from the disk. The parameterless one leaves every field at
 * its default for callers that set the properties themselves.
 */
using System;
using System.IO;


namespace CalleVex.Common.Data
{
    public abstract class MediaFileInfo
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string DateAdded { get; set; }
        public UInt64 FileSize { get; set; }
        public Int32 FileStateValue { get; set; }

        public Int32 DBLinkID { get; set; }
        public Int32 MediaType { get; set; }
        public string MediaTypeName { get; set; }

        public Int32 MediaProperty { get; set; }
        
        public Int32 Rating { get; set; }
        public string Channel { get; set; }
        public string Post { get; set; }

        public string ReservedString1 { get; set; }
        public string ReservedString2 { get; set; }
        public string ReservedString3 { get; set; }

        public Int32 ReservedValue1 { get; set; }
        public Int32 ReservedValue2 { get; set; }

        protected MediaFileInfo()
        {

        }

        /// <summary>
        /// A null filePath throws NullReferenceException at the Length check, and an empty one
        /// leaves every field unset.
        /// </summary>
        protected MediaFileInfo(string filePath)
        {
            if (filePath.Length > 0)
            {
                this.FilePath = filePath;
                this.FileName = Path.GetFileName(filePath);

                // Any exception from FileInfo is swallowed, so a missing or unreadable file leaves
                // FileSize at 0 instead of failing construction.
                try
                {
                    FileInfo fi = new FileInfo(filePath);
                    this.FileSize = Convert.ToUInt64(fi.Length);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
