using Kies.MVVM.Commands;
using Kies.Device.DeviceHost.Popup;
using Kies.Interface.Framework;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
}
