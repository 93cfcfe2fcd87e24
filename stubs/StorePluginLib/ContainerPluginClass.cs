// Stand-in for ContainerPluginClass, the coclass of the native store plug-in (the client of the
// online music store's server: sign-in, purchase, download, streaming, device registration) that
// StorePluginLib (038) imports; 038's project compiles this file in place of the [ComImport]
// class. The store's server is not reachable from here: every request ends as the plug-in
// reports a failed exchange (HTTP_ERROR), so no sign-in, purchase, download or registration
// passes, and no content information event is raised.
using System;

namespace StorePluginLib
{
    public class ContainerPluginClass : IContainerPlugin, ContainerPlugin, _IContainerPluginEvents_Event
    {
        /// <summary>The plug-in's answer when the exchange with the store's server fails.</summary>
        public const string HttpError = "HTTP_ERROR";

        public virtual event _IContainerPluginEvents_GetContentInfoCompletedEventHandler GetContentInfoCompleted;

        public virtual void SignIn(string ID, string Password, out string Result) { Result = HttpError; }
        public virtual void SignOut(out string Result) { Result = HttpError; }
        public virtual void Authenticate(string encryptedToken, out string Result) { Result = HttpError; }
        public virtual void MemberExist(string userId, string userNo, out string Result) { Result = HttpError; }
        public virtual void Buy(ContentContainer pInfo, out string Result) { Result = HttpError; }
        public virtual void AddCart(string songUId, out string Result) { Result = HttpError; }
        public virtual void Download(ContentContainer pInfo, uint cookie, out string Result) { Result = HttpError; }
        public virtual void GetContentInfo(ContentContainer pInfo, out string Result) { Result = HttpError; }
        public virtual void GetContentPartnerInfo(string bstrInfoName, out object pData) { pData = null; }
        public virtual void DeviceRegistry(string serviceType, string deviceType, string deviceName, string serialNum, out string Result) { Result = HttpError; }
        public virtual void DeviceUnRegistry(string serviceType, string serialNum, out string Result) { Result = HttpError; }
        public virtual void GetAlbumStreamingURL(string albumList, string albumType, out string Result) { Result = HttpError; }
        public virtual void GetSongStreamingURL(string songList, out string Result) { Result = HttpError; }
        public virtual void SetStreamingLog(string songUId, out string Result) { Result = HttpError; }
        public virtual void GetPage(string url, out string Result) { Result = HttpError; }
        public virtual void GetPageVersion(out string Result) { Result = HttpError; }
    }
}
