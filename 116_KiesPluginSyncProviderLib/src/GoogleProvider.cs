using System;
using Google.Contacts;
using Google.GData.Client;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// How the Google provider sends its contact changes: one request each, or queued and sent
    /// together in batches.
    /// </summary>
    public enum PROCESS_TYPE
    {
        NORMAL,
        BATCH
    }

    /// <summary>
    /// The Google contacts account: Login takes a sign-in token from Google's account service for
    /// the id and password, and the requests of the contacts feed then go out under it.
    /// </summary>
    public class GoogleProvider : WebSyncProvider
    {
        protected const string ApplicationName = "QUAVILOR_KIES";

        protected RequestSettings requestSetting;
        protected ContactsRequest request;
        protected ContactsQuery query;
        protected PROCESS_TYPE processType = PROCESS_TYPE.BATCH;

        public GoogleProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            LogType = SYNC_TYPE.Google;
        }

        public override bool Login(string id, string password)
        {
            try
            {
                DebugLog("login..");
                ContactsRequest login = new ContactsRequest(new RequestSettings(ApplicationName, id, password));
                AuthToken = login.Service.QueryClientLoginToken();
                requestSetting = new RequestSettings(ApplicationName, AuthToken);
                request = new ContactsRequest(requestSetting);
                LoginID = id;
                LoginPwd = password;
                IsLogin = true;
                DebugLog("login succeed.");
                loadContacts();
            }
            catch (Exception e)
            {
                DebugLog("login failed. " + e.Message);
                AuthToken = string.Empty;
                IsLogin = false;
            }
            return IsLogin;
        }
    }
}
