using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// The device engine's setting: the profile entry that a phone's USB connection must offer to
    /// take apps from the store.
    /// </summary>
    internal static class Settings
    {
        public static PROFILECATEGORY_DEVICE UsbTypeItem
        {
            get { return PROFILECATEGORY_DEVICE.AppStore; }
        }
    }
}
