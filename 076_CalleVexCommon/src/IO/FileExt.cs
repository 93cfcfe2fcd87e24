using System.IO;

namespace CalleVex.Common.IO
{
    /// <summary>
    /// File checks that the widgets share.
    /// </summary>
    public static class FileExt
    {
        /// <summary>
        /// Whether <paramref name="filePath"/> names a file that is there; false for a folder, an
        /// empty path or a path that cannot be read.
        /// </summary>
        public static bool IsFileExist(string filePath)
        {
            return !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
        }
    }
}
