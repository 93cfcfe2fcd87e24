/*
 * Event data for backup and restore, carrying the mode, state, content and a text message.
 */
using System;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public class BackupRestoreEventArgs : EventArgs
    {
        /// <summary>
        /// Only the mode is set here; the other fields start at their defaults.
        /// </summary>
        public BackupRestoreEventArgs(BackupRestoreMode Mode)
        { BnRmode = Mode; }

        public string EventStringMessage;
        public BackupRestoreMode BnRmode;
        public BackupRestoreState BnRState;
        public BackupRestoreContent BnRContent;
    }
}
