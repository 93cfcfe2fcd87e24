using Kies.Interface.Device;
using Kies.Plugin.DeviceHost.Popup;
using System;
using Kies.Interface.Framework;
using Kies.Locale;
using MainKies = Kies.Common.MainUI;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using System.Windows.Threading;
