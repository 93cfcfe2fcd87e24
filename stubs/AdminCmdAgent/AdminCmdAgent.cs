// Stand-in for the native administrator command agent (AdminCmdAgent), which does file,
// folder and process work with raised rights for the update programs. It does the same work
// in this process with the caller's rights; only the members that the update parts call.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace CmdAgentLib
{
    /// <summary>Progress of one agent operation.</summary>
    public class FileProgress
    {
        public long Current { get; set; }
        public long Total { get; set; }
        public Exception Exception { get; set; }
    }

    public class AdminCmdAgent
    {
        private static readonly Dictionary<uint, FileStream> _openFiles = new Dictionary<uint, FileStream>();
        private static uint _lastHandle;

        /// <summary>
        /// Writes a file in pieces: a call with handle 0 creates the file and returns its handle;
        /// later calls append to it; a call with no data closes it and sets the handle to 0.
        /// </summary>
        public void FileWrite(ref uint handle, string filePath, byte[] data, uint length)
        {
            lock (_openFiles)
            {
                FileStream stream;
                if (data == null)
                {
                    if (handle != 0 && _openFiles.TryGetValue(handle, out stream))
                    {
                        stream.Close();
                        _openFiles.Remove(handle);
                    }
                    handle = 0;
                    return;
                }
                if (handle == 0 || !_openFiles.TryGetValue(handle, out stream))
                {
                    stream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                    handle = ++_lastHandle;
                    _openFiles[handle] = stream;
                }
                stream.Write(data, 0, (int)length);
            }
        }

        public void DirCreate(string path)
        {
            Directory.CreateDirectory(path);
        }

        public void DirDelete(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }

        public void FileCopy(string source, string dest)
        {
            File.Copy(source, dest, true);
        }

        public void FileDelete(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        public void FileMove(string source, string dest)
        {
            if (File.Exists(dest))
                File.Delete(dest);
            File.Move(source, dest);
        }

        /// <summary>Nothing holds the file here, so the move is done at once rather than at the next start.</summary>
        public void FileMoveAfterReboot(string source, string dest)
        {
            FileMove(source, dest);
        }

        /// <summary>Runs a command line ("program.exe arguments") in the given folder and waits for it.</summary>
        public void RunAt(string commandLine, string directory)
        {
            string fileName = commandLine, arguments = "";
            int exe = commandLine.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            if (exe >= 0 && exe + 4 < commandLine.Length)
            {
                fileName = commandLine.Substring(0, exe + 4);
                arguments = commandLine.Substring(exe + 4).TrimStart('"').Trim();
            }
            ProcessStartInfo info = new ProcessStartInfo(fileName.Trim('"'), arguments);
            info.WorkingDirectory = directory;
            info.UseShellExecute = false;
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
            }
        }
    }
}
