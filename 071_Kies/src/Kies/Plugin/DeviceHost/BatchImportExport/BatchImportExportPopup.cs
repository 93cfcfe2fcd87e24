using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Log;
using Kies.LogTraceManager;
using Kies.MVVM.Controls;
using Kies.Plugin.DeviceHost.Popup;
using System.Windows;
using System.Windows.Controls;
using Kies.Locale;
using Kies.Constant;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
}
