using System.Drawing.Imaging;
using Kies.Common.DeviceServiceLib.DeviceDataService.BNR;
using Kies.Common.Util;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Util;
using Kies.Util.Crypto;
using Kies.Multimedia;
using Kies.MVVM.Controls;
using Kies.SCodeTypes;
using Kies.Common.DeviceServiceLib.DeviceDataService.Broadcasting.NeedCheckParameters;
using Kies.Plugin.DeviceHost.Constants;
using Kies.Common.Multimedia.Data;
using Kies.Description;
using Kies.Plugin.DeviceHost.Properties;
using Kies.Plugin.ContentsManagerLib.UI.ViewModel;
using Kies.Interface.Pims;
using System.Windows;
using Kies.Device.Device.Extensions;
using Kies.Extension.DeviceHost;
using Kies.Constant;
using Kies.Plugin.DeviceHost.ImportExport.DeviceItem;
using Kies.Common.XML;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Plugin.DeviceHost.ImportExport;
using Kies.Plugin.DeviceHost.ImportExport.Device.Content;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Slots for extra bada media data; the order gives the values 0 to 5.
    /// </summary>
    public enum BadaAdditionalIndex
    {
        Bada_MUSIC,
        Bada_PHOTO,
        Bada_VIDEO,
        Bada_OTHERS,
        Bada_EBOOK,
        Bada_MUSICPLAYLIST
    }

    /// <summary>
    /// Phone storage areas. Three internal slots come before EXTERNAL, so EXTERNAL has the value 3.
    /// </summary>
    public enum DeviceMemoryType
    {
        INTERNAL,
        INTERNAL_2,
        INTERNAL_3,
        EXTERNAL
    }
}
