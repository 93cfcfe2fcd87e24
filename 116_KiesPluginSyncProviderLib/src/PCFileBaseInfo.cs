/*
 * Shared base for file sync between a PC and a device. It has a helper that turns a name or URL
 * into a usable file name, and nested types for the sync run. These are progress event args, the
 * source lists that are compared, the output lists (UPDATE, DELETE, CANCEL), a settings struct and
 * a platform enum. A group of equality comparers matches FileObject entries with different
 * strictness, some on PC-side fields and some on device-side fields.
 */
using System;
using System.Collections.Generic;
using Kies.Interface.Sync;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Microsoft.Win32;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// PC파일 정보 구하기 위한 클래스
    /// </summary>
    public class PCFileBaseInfo
    {
        protected string ConvertAvailableFileName(string orgFileName)
        {
            string strResult = orgFileName;

            // This must run before '/' and ':' are replaced, or the prefix would turn into
            // "http___" and stay in the name.
            strResult = strResult.Replace("http://", "");
            strResult = strResult.Replace('/', '_');
            strResult = strResult.Replace(':', '_');
            strResult = strResult.Replace('*', '_');
            strResult = strResult.Replace('?', '_');
            strResult = strResult.Replace('\"', '_');
            strResult = strResult.Replace('\\', '_');
            strResult = strResult.Replace('<', '_');
            strResult = strResult.Replace('>', '_');
            strResult = strResult.Replace('|', '_');
            strResult = strResult.Replace('\r', '_');
            strResult = strResult.Replace('\n', '_');

            if (false == string.IsNullOrEmpty(strResult) && strResult[strResult.Length - 1] == '.')
                strResult = strResult.Remove(strResult.Length - 1);

            return strResult;
        }

        /// <summary>
        /// Event payload for sync progress; ProgressEnd is set once in the constructor.
        /// </summary>
        protected class FileSyncEventArgs : EventArgs
        {
            /// <summary>
            /// Progress bar 종료 시점 판단.
            /// </summary>
            public Boolean ProgressEnd { get; set; }

            public FileSyncEventArgs(Boolean isEnd)
            {
                ProgressEnd = isEnd;
            }
        }

        /// <summary>
        /// Source lists for one comparison. The constructor creates every list empty, so callers
        /// can add to them without null checks.
        /// </summary>
        protected class FileSyncBaseData
        {
            public List<FileObject> LocalFileList { get; set; }
            public List<PlayListObject> PlayListFileList { get; set; }
            public List<FileObject> DeviceFileList { get; set; }
            public List<FileObject> MetaFileList { get; set; }

            public List<string> DeviceFolderList { get; set; }

            public List<FileObject> MetaFileList_PC { get; set; }

            public FileSyncBaseData()
            {
                LocalFileList = new List<FileObject>();
                DeviceFileList = new List<FileObject>();
                MetaFileList = new List<FileObject>();
                PlayListFileList = new List<PlayListObject>();

                DeviceFolderList = new List<string>();

                MetaFileList_PC = new List<FileObject>();
            }
        }

        /// <summary>
        /// Output of the comparison: files to update, delete or cancel. All three lists start
        /// empty.
        /// </summary>
        protected class FileSyncTransferData
        {
            public List<FileObject> UPDATE { get; set; }
            public List<FileObject> DELETE { get; set; }

            public List<FileObject> CANCEL { get; set; }

            public FileSyncTransferData()
            {
                UPDATE = new List<FileObject>();
                DELETE = new List<FileObject>();
                CANCEL = new List<FileObject>();
            }
        }

        /// <summary>
        /// Treats two PC entries as duplicates when name and date match ignoring case and type and
        /// size match exactly.
        /// </summary>
        protected class DuplicationFileComparer : IEqualityComparer<FileObject>
        {
            public bool Equals(FileObject x, FileObject y)
            {
                // A null on either side gives false, so two nulls are also not equal.
                if (x == null || y == null)
                    return false;

                return ((x.FileDate.ToLowerInvariant() == y.FileDate.ToLowerInvariant()) &&
                        (x.FileName.ToLowerInvariant() == y.FileName.ToLowerInvariant()) &&
                        (x.FileType == y.FileType) &&
                        (x.FileSize == y.FileSize));
            }

            public int GetHashCode(FileObject obj)
            {
                return obj.FileName.GetHashCode();
            }
        }

        /// <summary>
        /// Same as the duplicate check, but DeviceFileInfo must also be equal, so one PC file tied
        /// to two device entries counts twice.
        /// </summary>
        protected class PCFileComparer : IEqualityComparer<FileObject>
        {
            public bool Equals(FileObject x, FileObject y)
            {
                if (x == null || y == null)
                    return false;

                return ((x.FileDate.ToLowerInvariant() == y.FileDate.ToLowerInvariant()) &&
                        (x.FileName.ToLowerInvariant() == y.FileName.ToLowerInvariant()) &&
                        (x.FileType == y.FileType) &&
                        (x.FileSize == y.FileSize) &&
                        (x.DeviceFileInfo == y.DeviceFileInfo));
            }

            public int GetHashCode(FileObject obj)
            {
                return obj.FileName.GetHashCode();
            }
        }

        /// <summary>
        /// Looser PC match with no date check. A file with the same name, type and size but a new
        /// date still matches, so a date-only change is not detected.
        /// </summary>
        protected class PCFileComparer_PC : IEqualityComparer<FileObject>
        {
            public bool Equals(FileObject x, FileObject y)
            {
                if (x == null || y == null)
                    return false;

                return ((x.FileName.ToLowerInvariant() == y.FileName.ToLowerInvariant()) &&
                        (x.FileType == y.FileType) &&
                        (x.FileSize == y.FileSize));
            }

            public int GetHashCode(FileObject obj)
            {
                return obj.FileName.GetHashCode();
            }
        }

        /// <summary>
        /// Strictest PC match: besides the PC fields, DeviceFileDate and DeviceFileInfo must also
        /// be equal, so a change of date on either side makes the entries differ.
        /// </summary>
        protected class PCFileComparer_VM : IEqualityComparer<FileObject>
        {
            public bool Equals(FileObject x, FileObject y)
            {
                if (x == null || y == null)
                    return false;

                //VM_경우 왠만하면 같다고 봐서는 안됨 --> 수정시 날자가 Compare하겠끔 변경... 한블럭에서 바로 변경시 반영되없어짐
                return ((x.FileDate.ToLowerInvariant() == y.FileDate.ToLowerInvariant()) &&
                        (x.FileName.ToLowerInvariant() == y.FileName.ToLowerInvariant()) &&
                        (x.FileType == y.FileType) &&
                        (x.FileSize == y.FileSize) &&
                        (x.DeviceFileDate == y.DeviceFileDate) &&
                        (x.DeviceFileInfo == y.DeviceFileInfo));
            }

            public int GetHashCode(FileObject obj)
            {
                return obj.FileName.GetHashCode();
            }
        }

        /// <summary>
        /// Matches on device-side fields only: the name ignoring case, the size and DeviceFileInfo.
        /// </summary>
        protected class DeviceFileComparer : IEqualityComparer<FileObject>
        {
            public bool Equals(FileObject x, FileObject y)
            {
                if (x == null || y == null)
                    return false;

                return (((x.DeviceFileName.ToLowerInvariant()) == (y.DeviceFileName.ToLowerInvariant())) &&
                        ((x.DeviceFileSize) == (y.DeviceFileSize)) &&
                        ((x.DeviceFileInfo) == (y.DeviceFileInfo)));
            }

            public int GetHashCode(FileObject obj)
            {
                // The hash uses the lower-cased device name, so names that differ only in case
                // land in the same bucket and Equals can match them.
                return obj.DeviceFileName.ToLowerInvariant().GetHashCode();
            }
        }

        /// <summary>
        /// Like DeviceFileComparer, plus DeviceFileDate, so a device file with a changed date is no
        /// longer equal.
        /// </summary>
        protected class DeviceFileComparer_VM : IEqualityComparer<FileObject>
        {
            public bool Equals(FileObject x, FileObject y)
            {
                if (x == null || y == null)
                    return false;

                //VM_경우 왠만하면 같다고 봐서는 안됨 --> 수정시 날자가 Compare하겠끔 변경... 한블럭에서 바로 변경시 반영되없어짐
                return (((x.DeviceFileName.ToLowerInvariant()) == (y.DeviceFileName.ToLowerInvariant())) &&
                        ((x.DeviceFileSize) == (y.DeviceFileSize)) &&
                        ((x.DeviceFileDate) == (y.DeviceFileDate)) &&
                        ((x.DeviceFileInfo) == (y.DeviceFileInfo)));
            }

            public int GetHashCode(FileObject obj)
            {
                return obj.DeviceFileName.ToLowerInvariant().GetHashCode();
            }
        }

        /// <summary>
        /// Settings for one sync run. Because this is a struct, assigning it copies the fields, but
        /// the dictionary, array and object fields are still shared references.
        /// </summary>
        protected struct FileSyncBaseInfo
        {
            public bool IsPCStore;
            public bool IsPlayList;
            public bool IsFolder;
            public string MetaDataPath;
            public string MetaDataPath_PC;
            /// <summary>
            /// Default folder for each connection order value; the lookup key is the connection
            /// order.
            /// </summary>
            public Dictionary<FileSyncConnectionOrder, string> DefaultPath;
            public string LocalDefaultPath;
            public string[] Filter;
            public SyncJob SyncJob;
            public ITaskProvider TaskProvider;
            public EContentsType ContentsType;
        }

        /// <summary>
        /// No value is given for None, so it becomes 2, after android = 0 and windows_mobile = 1.
        /// </summary>
        protected enum FileSyncDevicePlatform
        {
            android = 0,
            windows_mobile,
            None
        }
    }
}
