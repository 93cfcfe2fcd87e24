using Kies.Common.Util;
using Kies.Plugin.DeviceHost.Popup;
using System.Windows;
using Kies.Interface.Device;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Kies.Interface;
using Kies.Common.DeviceServiceLib.DeviceDataService;
