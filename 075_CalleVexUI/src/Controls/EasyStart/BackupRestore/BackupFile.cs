/*
 * Describes one backup file for display. The path constructor reads the name, creation time and
 * byte length from FileInfo, and the read-only properties turn the size and creation time into
 * text. Both constructors start BackupContents as an empty list, so callers can add to it without
 * a null check.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public class BackupFile
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public DateTime CreateDateTime { get; set; }
        public long FileSize { get; set; }
        /// <summary>
        /// Picks the largest unit (GB, then MB, then KB) whose value is at least 1, and drops the
        /// decimal when the first decimal digit is 0. For example, 1,572,864 bytes gives fmb 1.5
        /// and (int)(15) % 10 = 5, so the text is "1.5MB"; 2,097,152 bytes gives "2MB". Sizes under
        /// 1024 bytes stay in KB with one decimal, so 512 bytes gives "0.5KB".
        /// </summary>
        public string FileSizeString
        {
            get
            {
                string sizeString = string.Empty;
                double fkb = (double)FileSize / 1024.0d;
                double fmb = (double)FileSize / 1048576.0d;
                double fgb = (double)FileSize / 1073741824.0d;

                if (fgb >= 1.0d)
                {
                    // The test truncates rather than rounds, so 1.04 GB gives (int)10.4 % 10 = 0
                    // and shows "1GB".
                    if ((int)(fgb * 10) % 10 == 0) sizeString = string.Format("{0:d}{1}", (int)fgb, "GB");
                    else sizeString = string.Format("{0:0.0}{1}", fgb, "GB");
                }
                else if (fmb >= 1.0d)
                {
                    if ((int)(fmb * 10) % 10 == 0) sizeString = string.Format("{0:d}{1}", (int)fmb, "MB");
                    else sizeString = string.Format("{0:0.0}{1}", fmb, "MB");
                }
                else if (fkb >= 1.0d)
                {
                    if ((int)(fkb * 10) % 10 == 0) sizeString = string.Format("{0:d}{1}", (int)fkb, "KB");
                    else sizeString = string.Format("{0:0,0}{1}", fkb, "KB");
                }
                else sizeString = string.Format("{0:0.0}{1}", fkb, "KB");

                return sizeString;
            }
        }

        public string DateTime
        {
            get
            {
                return CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        public string Date
        {
            get
            {
                return CreateDateTime.ToString("yyyy-MM-dd");
            }
        }
        public string Time
        {
            get
            {
                return CreateDateTime.ToString("HH:mm:ss");
            }
        }

        public string FileType { get; set; }
        public List<BackupContent> BackupContents { get; set; }

        public BackupFile()
        {
            BackupContents = new List<BackupContent>();
        }

        /// <summary>
        /// FileInfo.Length throws when the path does not name an existing file, so this constructor
        /// needs a file that is already on disk.
        /// </summary>
        public BackupFile(string filePath)
        {
            BackupContents = new List<BackupContent>();
            FileInfo fileInfo = new FileInfo(filePath);
            FileName = fileInfo.Name;
            CreateDateTime = fileInfo.CreationTime;
            FileSize = fileInfo.Length;
            FilePath = filePath;
        }
    }
}
