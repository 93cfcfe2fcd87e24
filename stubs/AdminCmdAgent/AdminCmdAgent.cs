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

    /// <summary>How a command that the agent ran ended.</summary>
    public class RunExitInfo
    {
        public int ExitCode { get; set; }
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
        public RunExitInfo RunAt(string commandLine, string directory)
        {
            using (Process process = Process.Start(StartInfo(commandLine, directory)))
            {
                process.WaitForExit();
                return new RunExitInfo { ExitCode = process.ExitCode };
            }
        }

        /// <summary>
        /// Runs a command line and waits for it; an empty one only checks that the agent answers
        /// and gives no exit information.
        /// </summary>
        public RunExitInfo Run(string commandLine)
        {
            if (!string.IsNullOrEmpty(commandLine))
                return RunAt(commandLine, Environment.CurrentDirectory);
            return null;
        }

        /// <summary>Starts a command line and returns without waiting for it.</summary>
        public void RunNotExit(string commandLine)
        {
            if (!string.IsNullOrEmpty(commandLine))
                Process.Start(StartInfo(commandLine, Environment.CurrentDirectory)).Dispose();
        }

        private static ProcessStartInfo StartInfo(string commandLine, string directory)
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
            return info;
        }

        /// <summary>The agent runs in this process, so it is always there to take commands.</summary>
        public bool GetCommandAgentSuccess()
        {
            return true;
        }

        /// <summary>
        /// Writes a registry value by its full key path ("HKEY_CURRENT_USER\Software\..."); a
        /// string keeps no terminating null, a byte array is written as binary.
        /// </summary>
        public void RegSetValue(string keyPath, string name, object value)
        {
            if (value is string)
                Microsoft.Win32.Registry.SetValue(keyPath, name, ((string)value).TrimEnd('\0'));
            else
                Microsoft.Win32.Registry.SetValue(keyPath, name, value);
        }

        /// <summary>There is one registry view here: the 64-bit write goes where RegSetValue writes.</summary>
        public void RegSetValue64(string keyPath, string name, object value)
        {
            RegSetValue(keyPath, name, value);
        }
    }
}
