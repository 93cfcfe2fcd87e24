/*
 * Declares the contract a web-service backend meets: joining, signing in and out, uploading a file
 * list that can be cancelled, checking which files are supported, and raising events for upload
 * progress and results.
 */
namespace CalleVex.Network.ToWeb
{
    using System.Collections.ObjectModel;

    internal interface IWebApi
    {
        event UploadProgressDelegate UploadProgress;
        event ToWebResultDelegate Result;

        long LimitLength { get; }
        bool IsAuthenticated { get; }
        string Token { get; set; }

        void ShowMainPage();
        void Join();
        void Authenticate(string id, string password);
        void Logout();
        void Upload(ObservableCollection<ToWebFileObj> fileList);
        void Cancel();
        void RemoveDeviceFile(int deviceConnectionID);
        /// <summary>
        /// Two overloads let callers check support either from a path string or from a
        /// ToWebFileObj.
        /// </summary>
        bool IsSupportFile(string filePath);
        bool IsSupportFile(ToWebFileObj fileObject);
        void ViewUploadedPage();
    }
}
