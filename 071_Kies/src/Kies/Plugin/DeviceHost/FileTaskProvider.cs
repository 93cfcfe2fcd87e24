/*
 * Extends TaskProvider with four settable properties: a ToPC flag, a device connection, a target
 * folder path and a callback.
 */
using Kies.Interface.MainUI;
using Kies.Interface.Device;


namespace Kies.Plugin.DeviceHost

{
    public class FileTaskProvider : TaskProvider
    {
        public bool ToPC { get; set; } = false;
        public IDeviceConnectionInfo Con { get; set; } = null;
        public string TargetFolderPath { get; set; } = "";
        public ExecCallback Callback {get;set;} = null;
    }
}
