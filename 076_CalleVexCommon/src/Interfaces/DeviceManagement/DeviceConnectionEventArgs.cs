/*
 * Event data for a device connection event: an error code and message set by the constructor, plus
 * a close flag and a widget-name list that callers fill afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace CalleVex.Common.Interfaces.DeviceManagement
{
    public class DeviceConnectionEventArgs : EventArgs
    {
        public DeviceConnectionErrorCode ErrorCode;
        public string EventStringMessage;
        /// <summary>
        /// Starts true; the constructor never changes it.
        /// </summary>
        public bool CanClose = true;
        public List<string> fromWidgets = new List<string>();

        public DeviceConnectionEventArgs(DeviceConnectionErrorCode errorCode, string Message)
        {
            ErrorCode = errorCode;
            EventStringMessage = Message;
        }
    }
}
