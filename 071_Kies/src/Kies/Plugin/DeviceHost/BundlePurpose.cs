/*
 * Says what a bundle is being built for: a backup, a restore, or a transfer to another device.
 * None, at 0, is the default for a field that has not been set. The four values run from 0 to 3 in
 * the order declared.
 */
using Kies.Plugin.DeviceHost.Popup;
using System.Windows;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using System.Windows.Media.Effects;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Locale;
using Kies.Common.Util;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Diagnostics;
using Rectangle = System.Drawing.Rectangle;
using Kies.Interface;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using System.Drawing.Imaging;
using Kies.Interface.Device;


namespace Kies.Plugin.DeviceHost
{
    public enum BundlePurpose
    {
        None,
        BackUp,
        Restore,
        TransferToOtherDevice,
    }
}
