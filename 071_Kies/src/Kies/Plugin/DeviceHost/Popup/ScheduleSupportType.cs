/*
 * Pairs a display name with an integer type value, both settable after construction.
 */
using System;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class ScheduleSupportType
    {
        public string Name { get; set; }
        public int Type { get; set; }

        public ScheduleSupportType(string name, int type)
        {
            Name = name;
            Type = type;
        }
    }
}
