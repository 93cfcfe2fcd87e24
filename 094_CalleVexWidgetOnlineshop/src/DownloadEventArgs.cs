/*
 * Routed event args that carry which download state change occurred, as a DownloadEventName.
 */
using System.Windows;

namespace CalleVex.Widget.Onlineshop
{
    public class DownloadEventArgs : RoutedEventArgs
    {
        public DownloadEventName EventName
        {
            get;
            set;
        }

    }
}
