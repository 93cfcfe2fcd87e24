/*
 * Pairs a model name and device ID string with an IDevice reference; the setters store values
 * without checks, so null is accepted and returned as is.
 */
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.VideoConverter
{
    public class DeviceList
    {
        private string _modelName;
        private string _deviceID;
        /// <summary>
        /// Held by reference only; this class neither creates nor disposes the device.
        /// </summary>
        private IDevice _device;

        public string ModelName
        {
            set { _modelName = value; }
            get { return _modelName; }
        }
        public string DeviceID
        {
            set { _deviceID = value; }
            get { return _deviceID; }
        }
        public IDevice Device
        {
            set { _device = value; }
            get { return _device; }
        }
    }
}
