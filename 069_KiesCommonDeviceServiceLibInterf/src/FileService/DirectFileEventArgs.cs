/*
 * Event data for a file event: device ID, event mode and file info, all set by the constructor.
 */
using System;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.Interface.FileService
{
    public class DirectFileEventArgs : EventArgs
    {
        public EventMode EventMode { get; set; }

        public FileInfo_ FileInfo { get; set; }

        /// <summary>
        /// The -1 default is always replaced, because the only constructor assigns this field.
        /// </summary>
        public int DeviceID = -1;

        public DirectFileEventArgs(int deviceID, EventMode eventMode, FileInfo_ fileInfo)
        {
            this.DeviceID = deviceID;
            this.EventMode = eventMode;
            this.FileInfo = fileInfo;
        }
    }
}
