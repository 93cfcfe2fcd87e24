/*
 * Static relay: GenerateDownloadEvent invokes the process-wide DownloadEventCalled event, which
 * DownloaderTask uses to report download state changes.
 */
using System;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.Onlineshop
{
    public class DownloadEvent
    {
        public static event DownloadEventHandler DownloadEventCalled;

        public static void GenerateDownloadEvent(Object sender, DownloadEventArgs args)
        {
            DownloadEventCalled(sender, args);
        }
    }
}
