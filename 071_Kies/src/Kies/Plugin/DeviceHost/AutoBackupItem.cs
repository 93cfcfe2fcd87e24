/*
 * Models one local backup file and its path relative to the backup folder, which is used as the
 * device-side path. It can also delete its own local copy, and it logs the outcome without
 * throwing.
 */
using System;
using System.IO;

using Kies.Common.Util;

namespace Kies.Plugin.DeviceHost
{
    public class AutoBackupItem
    {
        public string FilePath { get; private set; }
        public string DevicePath { get; private set; }
        public Int64 FileSize { get; private set; }

        public AutoBackupItem(string localPath, string localFolder, long fileSize)
        {
            FilePath = localPath;
            // Removes the folder text, drops leading backslashes and adds one back. For example,
            // "C:\Bak\Music\a.mp3" with folder "C:\Bak" gives "\Music\a.mp3". Replace removes
            // every occurrence of the folder text, not only a leading one.
            DevicePath = @"\" + localPath.Replace(localFolder, "").TrimStart(new char[] { '\\' });
            FileSize = fileSize;
        }
        /// <summary>
        /// A missing file is skipped without a log entry. Delete errors are caught and logged, so
        /// callers never see an exception from here.
        /// </summary>
        public void SelfRemove()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                    OBRARENLogger.OutputDebugString(string.Format("[jdoe] SelfRemove({0})", Path.GetFileName(FilePath)));
                }
            }
            catch(Exception ex)
            {
                OBRARENLogger.OutputDebugString(string.Format("[jdoe] SelfRemove({0}) failed => {1}", Path.GetFileName(FilePath), ex.Message));
            }
        }
    }
}
