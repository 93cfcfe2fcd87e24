/*
 * Describes one backup file available for restore: its path, name, creation time, size and a list
 * of RestoreContent entries, with ready-formatted size and date strings for display. The path
 * constructor fills the file fields from the file system, and TargetDevice and FileType are left
 * to the caller.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public class RestoreFile
    {
        public String TargetDevice { get; set; }
        public String FilePath { get; set; }
        public String FileName { get; set; }
        public DateTime CreateDateTime { get; set; }
        public long FileSize { get; set; }


        /// <summary>
        /// Picks the largest 1024-based unit that is at least 1 and shows one decimal unless the
        /// truncated first decimal digit is 0. Examples: 1,572,864 bytes gives 1.5MB and 2,097,152
        /// gives 2MB. 1.96 MB gives 2.0MB because {0:0.0} rounds. Under 1 KB, 512 bytes gives
        /// 0.5KB.
        /// </summary>
        public String FileSizeString
        {
            get
            {
                String ret = String.Empty;
                double KB = 0;
                double MB = 0;
                double GB = 0;
                KB = FileSize / 1024d;
                MB = FileSize / (1024d * 1024d);
                GB = FileSize / (1024d * 1024d * 1024d);
                if (GB >= 1)
                {
                    if ((int)(GB * 10) % 10 == 0)
                        ret = string.Format("{0:d}{1}", (int)GB, "GB");
                    else ret = string.Format("{0:0.0}{1}", GB, "GB");
                }
                else if (MB >= 1)
                {
                    if ((int)(MB * 10) % 10 == 0)
                        ret = string.Format("{0:d}{1}", (int)MB, "MB");
                    else ret = string.Format("{0:0.0}{1}", MB, "MB");
                }
                else if (KB >= 1)
                {
                    if ((int)(KB * 10) % 10 == 0)
                        ret = string.Format("{0:d}{1}", (int)KB, "KB");
                    else ret = string.Format("{0:0.0}{1}", KB, "KB");
                }
                else
                    ret = string.Format("{0:0.0}{1}", KB, "KB");
                return ret;
            }
        }

        public String DateTime
        {
            get
            {
                // In .NET custom format strings ':' is the current culture's time separator, while
                // '-' is a literal.
                return CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        public String Date
        {
            get
            {
                return CreateDateTime.ToString("yyyy-MM-dd");
            }
        }

        public String Time
        {
            get
            {
                return CreateDateTime.ToString("HH:mm:ss");
            }
        }

        public String FileType { get; set; }
        public List<RestoreContent> RestoreContents { get; set; }


        public RestoreFile()
        {
            this.RestoreContents = new List<RestoreContent>();
        }

        public RestoreFile(String filePath)
        {
            this.RestoreContents = new List<RestoreContent>();
            // FileInfo.Length throws if the file does not exist.
            FileInfo fi = new FileInfo(filePath);
            this.FileName = fi.Name;
            this.CreateDateTime = fi.CreationTime;
            this.FileSize = fi.Length;
            this.FilePath = filePath;
        }
    }
}
