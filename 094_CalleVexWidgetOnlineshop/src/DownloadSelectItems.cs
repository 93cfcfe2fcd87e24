/*
 * One download target: RoutedCompleteMsg matches ExternalDeviceID, or DeviceID when that is 0, and
 * compares DeviceSubID with the volume.
 */
namespace CalleVex.Widget.Onlineshop
{
    public class DownloadSelectItems
    {
        public int DeviceID
        {
            get;
            set;
        }

        public int ExternalDeviceID
        {
            get;
            set;
        }

        public int DeviceSubID
        {
            get;
            set;
        }
    }
}
