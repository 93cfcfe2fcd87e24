/*
 * Event data for a device notification, built on WPF's RoutedEventArgs. Both constructors set the
 * device ID and message; ani_index starts at -1 and instance_id at an empty string.
 */
using System.Windows;

namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{
    public class DeviceEventArgsFromCoreWraper : RoutedEventArgs
    {
        public int DeviceID;
        public string DisplayName;
        public uint ErrorCode;
        public string Message;

        public int ani_index = -1;

        public string instance_id = "";

        public DeviceEventArgsFromCoreWraper(RoutedEvent routedEvent, int did, string message)
            : base(routedEvent)
        {
            DeviceID = did;
            Message = message;
        }

        public DeviceEventArgsFromCoreWraper(int did, string message)
        {
            DeviceID = did;
            Message = message;
        }
    }

}
