/*
 * Mutable argument holder with strings for content, location, savebox and download type, a device
 * id, a device-drop flag, a direct-drag string and a target path. All are auto-properties without
 * validation.
 */
namespace CalleVex.Widget.Onlineshop
{
    /* CalleVex.Widget.Onlineshop.MyComputerWidgetView 에 Download Track 을 적재하는데
     * 사용 되는 이벤트에 전달되는 Arguments 에 대한 정보를 가지고 있는 Entity
     */
    public class DownloadEventInfo
    {
        public string ContentType
        {
            get;
            set;
        }

        public string DownlaodLocationType
        {
            get;
            set;
        }

        public string SaveboxType
        {
            get;
            set;
        }

        public string DownloadType
        {
            get;
            set;
        }

        public int DeviceId
        {
            get;
            set;
        }

        /// <summary>
        /// An ordinary bool that reads false until it is set.
        /// </summary>
        public bool isDeviceDrop
        {
            get;
            set;
        }

        public string MyComputerDirectDragDownload
        {
            get;
            set;
        }

        public string TargetPath
        {
            get;
            set;
        }
    }
}
