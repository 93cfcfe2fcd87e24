/*
 * Holds a device's display name and numeric ID for menu use.
 */
namespace CalleVex.Widget.ContentsManager
{
    public class DeviceMenu
    {
        public string DeviceName
        {
            get;
            set;
        }
        public int DeviceID
        {
            get;
            set;
        }
    }
}
