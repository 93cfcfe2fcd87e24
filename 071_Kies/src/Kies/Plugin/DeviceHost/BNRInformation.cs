/*
 * Holds the strings read from a backup's metadata (type, version, platform, BnRIMEI and EIMEI) and
 * has no logic.
 */
namespace Kies.Plugin.DeviceHost
{
    public class BnRInformation
    {
        public string BnRType { get; set; }
        public string BnRVersion { get; set; }
        public string BnRPlatform { get; set; }
        public string BnRIMEI { get; set; }
        public string EIMEI { get; set; }
    }
}
