/*
 * Describes one device: its type, name, image and info addresses, detail text and resolution, all
 * as strings.
 */
namespace Kies.Plugin.StoreLib.Models
{
    public class Device : IContentsStoreModel
    {
        public string DeviceType { get; set; }

        public string DeviceName { get; set; }

        public string DeviceImageUrl { get; set; }

        public string DeviceInfoUrl { get; set; }

        public string DeviceDetail { get; set; }

        public string DeviceResolution { get; set; }
    }
}
