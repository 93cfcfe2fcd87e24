using System;
using System.Threading;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// What a web provider's sign-in came to, as it reports it to the host.
    /// </summary>
    public enum DATASTORE_ACTION_RESULT_INDEX
    {
        LOGIN_OK,
        LOGIN_FAIL,
        LOGIN_FAIL_CONNECT_ERROR,
        LOGIN_FAIL_URL_ERROR,
        CAPTCHA_NEED
    }

    public delegate void WebActionResultHandler(DATASTORE_ACTION_RESULT_INDEX result, object data);

    /// <summary>
    /// A contact provider on a web account (Google, Yahoo): the sign-in state and credentials that
    /// the host hands to Login, the account's token, and the log lines of the provider's sync kind.
    /// </summary>
    public abstract class WebSyncProvider : GeneralProvider_Contact
    {
        protected SYNC_TYPE LogType = SYNC_TYPE.common;
        protected ManualResetEvent waitEvent;

        public WebSyncProvider()
        {
        }

        public WebSyncProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
        }

        /// <summary>True once Login has signed in to the account.</summary>
        public bool IsLogin { get; protected set; }

        public string LoginID { get; protected set; }
        public string LoginPwd { get; protected set; }

        /// <summary>The account's token; empty while not signed in.</summary>
        public string AuthToken { get; protected set; } = string.Empty;

        /// <summary>The secret that signs requests under the token (OAuth).</summary>
        public string AuthTokenSecret { get; protected set; } = string.Empty;

        /// <summary>Where the host hears how a sign-in went; may be left unset.</summary>
        public WebActionResultHandler actionResult;

        /// <summary>Signs in to the account; false when the service refuses.</summary>
        public abstract bool Login(string id, string password);

        /// <summary>Reads the account's groups and contacts after the sign-in.</summary>
        public virtual void loadContacts()
        {
        }

        protected void DebugLog(string msg)
        {
            DebugPrint(msg, LogType);
        }
    }
}
