using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost.Popup;
using System.Windows;
using System.Windows.Controls;
using Kies.Locale;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
}
