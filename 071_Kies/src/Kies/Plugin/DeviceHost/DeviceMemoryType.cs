/*
 * Indexes six Bada media categories, with Bada_MUSICPLAYLIST last at 5, and four device memory
 * areas, where the three internal ones take 0 to 2 and EXTERNAL is 3.
 */
using System.Drawing.Imaging;
using Kies.Common.Util;
using Kies.Plugin.DeviceHost.Popup;
using System.Windows;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Plugin.DeviceHost
{
    public enum BadaAdditionalIndex
    {
        Bada_MUSIC,
        Bada_PHOTO,
        Bada_VIDEO,
        Bada_OTHERS,
        Bada_EBOOK,
        Bada_MUSICPLAYLIST
    }

    public enum DeviceMemoryType
    {
        INTERNAL,
        INTERNAL_2,
        INTERNAL_3,
        EXTERNAL
    }
}
