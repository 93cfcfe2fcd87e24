/*
 * Describes one backup file on local disk and the restore work done from it. The constructors read
 * the file's name, creation time and size from the file system. The display properties turn those
 * values into size and date strings. RestoreContents holds the per-category contents. Disconnected
 * and Cancel stop contents that are checked and still Ready or Restoring, marking them Failed or
 * Cancel. InitConentes resets every content's selection and state. Dispose releases phonebook
 * resources and then empties the list. RestoreFileItem bundles what one file transfer needs, and
 * ScheduleSupportType pairs a name with an integer code.
 */
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using Kies.Common.MDG;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace CalleVex.UI.Controls.EasyStart.MDGTransfer
{
    /// <summary>
    /// Carries one file transfer: the local source, device target, connection, SBUFile, original
    /// and local paths, and the outcome. Each instance creates a job of its own.
    /// </summary>
    public class RestoreFileItem
    {
        public LocalFile_ sourceFile;
        public DeviceFolder_ targetFolder;
        public IDeviceConnection con;
        public SBUFile sbuFile;
        public IFileJob_ fileJob = new FileJob_();

        public string originalPath;
        public string localPath;
        public bool IsTransfered;
        public TransferResult Result;
    }

    public class RestoreFile
    {
        #region Properties

        public string FilePath
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }

        public DateTime CreateDateTime
        {
            get;
            set;
        }

        public long FileSize
        {
            get;
            set;
        }

        public string FileSizeString
        {
            get
            {
                String strFileSize = String.Empty;

                // The size is worked out in 1024-based KB, MB and GB, and the largest unit whose
                // value reaches 1 is chosen below.
                double CompareValue1 = (double)(FileSize / 1024d);
                double CompareValue2 = (double)(FileSize / 1048576d);
                double CompareValue3 = (double)(FileSize / 1073741824d);

                //GB == GigaByte == Byte * 1024 * 1024 * 1024 == 1,073,741,824 Bytes)
                if (CompareValue3 >= 1)
                {
                    // Tests the first decimal digit. 2.04 GB gives (int)20.4 = 20, and 20 % 10 ==
                    // 0, so it shows as "2GB". 2.5 GB gives 25 % 10 = 5, so it shows as "2.5GB".
                    if ((int)(CompareValue3 * 10) % 10 == 0)
                    {
                        strFileSize = string.Format("{0:d}{1}", (int)CompareValue3, "GB");
                    }
                    else
                    {
                        strFileSize = string.Format("{0:0.0}{1}", CompareValue3, "GB");
                    }
                }

                //MB == MegaByte == Byte * 1024 * 1024 == 1,048,576 Bytes)
                else if (CompareValue2 >= 1)
                {
                    if ((int)(CompareValue2 * 10) % 10 == 0)
                    {
                        strFileSize = string.Format("{0:d}{1}", (int)CompareValue2, "MB");
                    }
                    else
                    {
                        strFileSize = string.Format("{0:0.0}{1}", CompareValue2, "MB");
                    }
                }

                //KB == KiloByte == Byte * 1024 == 1,024 Bytes
                else if (CompareValue1 >= 1)
                {
                    if ((int)(CompareValue1 * 10) % 10 == 0)
                    {
                        strFileSize = string.Format("{0:d}{1}", (int)CompareValue1, "KB");
                    }
                    else
                    {
                        strFileSize = string.Format("{0:0.0}{1}", CompareValue1, "KB");
                    }
                }
                else
                {
                    // Files under 1 KB still show in KB with one decimal: 512 bytes gives "0.5KB"
                    // and 0 bytes gives "0.0KB".
                    strFileSize = string.Format("{0:0.0}{1}", CompareValue1, "KB");
                }

                return strFileSize;
            }
        }

        /// <summary>
        /// DateTime, Date and Time format CreateDateTime with fixed patterns, and HH gives a
        /// 24-hour clock.
        /// </summary>
        public String DateTime
        {
            get
            {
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

        public string FileType
        {
            get;
            set;
        }

        public string TargetPath
        {
            get;
            set;
        }

        public List<RestoreContent> RestoreContents
        {
            get;
            set;
        }
        #endregion
        public RestoreFile()
        {
            RestoreContents = new List<RestoreContent>();
        }

        /// <summary>
        /// Reads metadata once at construction, and FileInfo.Length throws if the file does not
        /// exist. TargetPath stays unset with this constructor.
        /// </summary>
        public RestoreFile(string filePath)
        {
            RestoreContents = new List<RestoreContent>();
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
            FileName = fileInfo.Name;
            CreateDateTime = fileInfo.CreationTime;
            FileSize = fileInfo.Length;
            FilePath = filePath;
        }

        /// <summary>
        /// Works like the single-path constructor but also records where the file should be
        /// restored to.
        /// </summary>
        public RestoreFile(string filePath, string targetPath)
        {
            RestoreContents = new List<RestoreContent>();
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
            FileName = fileInfo.Name;
            CreateDateTime = fileInfo.CreationTime;
            FileSize = fileInfo.Length;
            FilePath = filePath;
            TargetPath = targetPath;
        }

        /// <summary>
        /// Picks only contents that have data, are checked, are not yet canceled and are Restoring
        /// or Ready. It cancels each one and marks it Failed, so contents that already finished
        /// keep their state.
        /// </summary>
        public void Disconnected()
        {
            for (int i = 0; i < RestoreContents.Count; ++i)
            {
                var con = RestoreContents[i];

                if (con.IsDataExist && con.IsChecked && !con.IsCanceled)
                {
                    if (con.State == RestoreState.Restoring || con.State == RestoreState.Ready)
                    {
                        con.Cancel();
                        con.State = RestoreState.Failed;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same selection as Disconnected but marks contents Cancel, which keeps a user
        /// cancellation apart from a lost connection.
        /// </summary>
        public void Cancel()
        {
            for (int i = 0; i < RestoreContents.Count; ++i)
            {
                var con = RestoreContents[i];

                if (con.IsDataExist && con.IsChecked && !con.IsCanceled)
                {
                    if (con.State == RestoreState.Restoring || con.State == RestoreState.Ready)
                    {
                        con.Cancel();
                        con.State = RestoreState.Cancel;
                    }
                }
            }
        }
        /// <summary>
        /// DisposePimsService is called only for checked phonebook contents that have data. The
        /// list is then cleared, so the instance holds no contents afterwards.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < RestoreContents.Count; ++i)
            {
                var con = RestoreContents[i];

                if (con.ContentType == CalleVex.Common.Interfaces.DeviceDataService.BackupRestoreContent.CATEGORY_PHONEBOOK && con.IsDataExist && con.IsChecked)
                {
                    con.DisposePimsService();
                }
            }

            RestoreContents.Clear();
        }

        /// <summary>
        /// Resets each content to unchecked, not canceled and State None while keeping the entries
        /// in the list.
        /// </summary>
        public void InitConentes()
        {
            foreach (var con in this.RestoreContents)
            {
                con.IsChecked = false;
                con.IsCanceled = false;
                con.State = RestoreState.None;
            }
        }
    }

    /// <summary>
    /// Pairs a display name with an integer type code, both given at construction.
    /// </summary>
    public class ScheduleSupportType
    {
        public String Name
        {
            get;
            set;
        }

        public Int32 Type
        {
            get;
            set;
        }

        public ScheduleSupportType(String name, Int32 type)
        {
            Name = name;
            Type = type;
        }
    }

}
