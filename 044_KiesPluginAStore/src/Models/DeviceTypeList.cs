using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// One device type of the phone selection with the platforms its devices run.
    /// </summary>
    public class DeviceTypeList : AStoreModelBase
    {
        public string DeviceType { get; set; }
        public List<string> PlatformList { get; private set; }

        public DeviceTypeList(string deviceType)
        {
            this.DeviceType = deviceType;
            this.PlatformList = new List<string>();
        }
    }
}
