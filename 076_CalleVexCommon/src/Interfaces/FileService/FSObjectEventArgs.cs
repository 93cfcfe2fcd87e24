/*
 * Carries a device connection, a path and a file-system object to event handlers; all three are
 * set in the constructor and cannot be changed from outside.
 */
using System;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.FileService
{
    public class FSObjectEventArgs : EventArgs
    {
        public FSObjectEventArgs(IDeviceConnection con, string path, IFileSystemObject_ obj)
        {
            this.Connection = con;
            this.Path = path;
            this.FileSystemObject = obj;
        }

        public IDeviceConnection Connection { get; private set; }

        public string Path { get; private set; }

        public IFileSystemObject_ FileSystemObject { get; private set; }
    }
}
