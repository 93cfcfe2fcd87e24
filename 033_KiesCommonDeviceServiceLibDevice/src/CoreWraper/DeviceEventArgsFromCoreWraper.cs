/*
 * Carries a device id and message with a WPF routed event. One constructor binds the routed event
 * for raising; the other leaves it for the caller to set. Neither constructor sets DisplayName,
 * ErrorCode or isAutoConnection, so callers fill them in afterwards.
 */
using System;
using System.Windows;
namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
{
    public class DeviceEventArgsFromCoreWraper : RoutedEventArgs
    {

        public Int32 DeviceID;
        public string DisplayName;
        public UInt32 ErrorCode;
        public bool isAutoConnection{ get;set; }
        public string Message;
        public Int32 ani_index = -1;
        public string instance_id = "";

        #region ctor
        public DeviceEventArgsFromCoreWraper(RoutedEvent routedEvent, Int32 did, string message)
            : base(routedEvent)
        {
            this.DeviceID = did;
            this.Message = message;
        }

        public DeviceEventArgsFromCoreWraper(Int32 did, string message)
            : base()
        {
            this.DeviceID = did;
            this.Message = message;
        }

        #endregion
    }
    
}
