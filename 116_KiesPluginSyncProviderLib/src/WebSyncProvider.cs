using System;
using System.Threading;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Plugin.SyncProviderLib
{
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

        /// <summary>Signs in to the account; false when the service refuses.</summary>
        public abstract bool Login(string id, string password);

        protected void DebugLog(string msg)
        {
            DebugPrint(msg, LogType);
        }
    }
}
