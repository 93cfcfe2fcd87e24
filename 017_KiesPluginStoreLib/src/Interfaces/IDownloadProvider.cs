/*
 * Accepts downloaders or WebClients and raises DownloadCompleted with the provider and a string.
 */
using System;
using System.Net;

namespace Kies.Plugin.StoreLib.Interfaces
{
    public interface IDownloadProvider
    {
        void AddDownloadItem(object contentsDownloader);
        void AddWebClient(WebClient webClient);
        event Action<IDownloadProvider, string> DownloadCompleted;
    }
}
