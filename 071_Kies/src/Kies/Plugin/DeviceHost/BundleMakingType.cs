/*
 * Lists the kinds of bundle operation; None comes first, so it is the enum's default zero value.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Interface;

namespace Kies.Plugin.DeviceHost
{
    public enum BundleMakingType
    {
        None,
        BackUp,
        Restore,
        TransferToOtherDevice
    }
}
