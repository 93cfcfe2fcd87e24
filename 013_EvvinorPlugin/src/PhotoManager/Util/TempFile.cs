/*
 * Copies a file to a fresh system temp path on construction and records each successful copy in a
 * static list. Disposing only marks the object; the temp file stays on disk until
 * ClearDisposedFiles deletes the files of disposed entries and drops the deleted ones from the
 * list. A failed deletion is passed to KiesLogger.Log and the entry is kept, so a later call tries
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kies.Interface.Util;

namespace Kies.Plugin.PhotoManager.Util
{
    public sealed class TempFile : IDisposable
    {
        private static List<TempFile> _createdTempFiles;

        /// <summary>
        /// The list is created on first use, so it exists before any constructor or
        /// ClearDisposedFiles call touches it.
        /// </summary>
        private static List<TempFile> TempFileList
        {
            get
            {
                if (_createdTempFiles == null)
                    _createdTempFiles = new List<TempFile>();
                return _createdTempFiles;
            }
        }

        private static bool Delete(TempFile file)
        {
            if (!string.IsNullOrEmpty(file.Path) && File.Exists(file.Path))
            {
                try
                {
                    System.IO.File.Delete(file.Path);
                    return true;
                }
                catch (Exception e)
                {
                    KiesLogger.Log(e.ToString());
                }
            }
            return false;
        }

        public static void ClearDisposedFiles()
        {
            foreach (TempFile tempFile in TempFileList)
            {
                if(tempFile.IsDisposed)
                {
                    tempFile.IsDeleted = Delete(tempFile);
                }
            }
            TempFileList.RemoveAll((p) => { return p.IsDeleted && p.IsDisposed; });
        }

        private bool IsDeleted { get; set; }
        public bool IsDisposed { get; private set; }
        public string OriginalPath { get; private set; }
        public string Path { get; private set; }
        public TempFile(string originalPath)
        {
            OriginalPath = originalPath;
            Path = CreateTempFile(OriginalPath);
        }

        private string CreateTempFile(string originalFile)
        {
            string tempFile = string.Empty;
            try
            {
                tempFile = System.IO.Path.GetTempFileName();
                System.IO.File.Copy(originalFile, tempFile, true);
                // Registration follows the copy, so if the copy throws, the error goes to
                // KiesLogger.Log, Path ends up null and the object never enters the list.
                TempFileList.Add(this); 
            }
            catch (Exception e)
            {
                KiesLogger.Log(e.ToString());
                return null;
            }
            return tempFile;
        }

        #region IDisposable 멤버

        /// <summary>
        /// Explicit implementation, so it is reachable only through IDisposable (for example a
        /// using block), and it deletes nothing by itself.
        /// </summary>
        void IDisposable.Dispose()
        {
            IsDisposed = true;
        }

        #endregion
    }
}
