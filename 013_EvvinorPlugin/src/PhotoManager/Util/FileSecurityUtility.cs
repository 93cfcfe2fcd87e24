/*
 * Two independent write checks. One opens the file with the asked access and closes it at once;
 * the other demands the code access write permission for the file's full path.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Permissions;
using Kies.Interface.Util;

namespace Kies.Plugin.PhotoManager.Util
{
    /// <summary>
    /// Whether the current user may read or write a file: by its access rules, and by the code
    /// access permission of this process.
    /// </summary>
    public static class FileSecurityUtility
    {
        public static bool CheckFileACLPermission(eFileAccess access, string filePath)
        {
            try
            {
                if (access == eFileAccess.Write)
                {
                    // A read-only attribute fails the write check before any open is tried.
                    if ((File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        return false;
                    }
                    // FileMode.Open never creates the file, so a missing file throws and gives
                    // false; FileShare.ReadWrite lets a file that others have open still pass.
                    using (new FileStream(filePath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                    {
                    }
                }
                else
                {
                    using (new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Every exception counts as no access, including a bad path or a missing file.
                return false;
            }
        }

        public static bool CheckFileIOPermission(string filePath)
        {
            try
            {
                // Only SecurityException is turned into false; exceptions from Path.GetFullPath,
                // such as an invalid path, reach the caller.
                new FileIOPermission(FileIOPermissionAccess.Write, Path.GetFullPath(filePath)).Demand();
                return true;
            }
            catch (SecurityException)
            {
                return false;
            }
        }
    }
}
