/*
 * Event payload that pairs one drive letter with the kind of device change. Both values are fixed
 * by the constructor and exposed through read-only properties.
 */
using System;

namespace CalleVex.Widget.CDRip
{
    internal class DeviceChangeEventArgs : EventArgs
    {
        private DeviceChangeEventType m_Type;
        private char m_Drive;

        public DeviceChangeEventArgs(char drive, DeviceChangeEventType type)
        {
            m_Drive = drive;
            m_Type = type;
        }

        public char Drive
        {
            get { return m_Drive; }
        }

        public DeviceChangeEventType ChangeType
        {
            get { return m_Type; }
        }

    }
}
