/*
 * Holds one plugin's descriptive data as plain settable properties with no logic; the Serializable
 * attribute lets .NET runtime serializers persist or transfer whole instances.
 */
using System;

namespace Kies.MainUpdate.Util
{
    [Serializable]
    public class KiesPluginInfo
    {

        public string PluginVersion { get; set; }

        public string SDKVersion { get; set; }

        public string DllName { get; set; }

        public string PluginName { get; set; }

        public string CategoryType { get; set; }

        public string DeviceServiceType { get; set; }

        public string ServerURL { get; set; }

        public int OrderInCategory { get; set; }

        public int Status { get; set; }
    }
}
