using System.Windows;

namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    /// <summary>
    /// None comes last, so it is 3 and not the default; a fresh field of this type reads
    /// MainConnection.
    /// </summary>
    public enum CompositeInfo
    {
        MainConnection,
        SubConnection,
        VolumConnection,
        None,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        COMPOSITE,
        COMPOSITE_EXCEPT_MODEM,
        QUAVILOR_MODEM,
        SINGLE,
        SOURCE,
        NONE = None,
    }

}
