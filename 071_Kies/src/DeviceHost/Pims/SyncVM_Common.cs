using System;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Plugin.SyncProviderLib;

namespace DeviceHost.Pims
{
    /// <summary>
    /// Common base of the PIMS sync view models (SyncVM_Phonebook, SyncVM_Schedule): it holds the
    /// device, the plug-in host, the account and the host view model, the sync job that the batch
    /// services build around it, and the steps that each data type fills in.
    /// Written from its callers; only the members they name.
    /// </summary>
    public abstract class SyncVM_Common
    {
        protected IDeviceHelper _deviceHelper;
        protected IPluginHost _pluginHost;
        protected string _sCurrentAccount;
        protected Kies.Plugin.DeviceHost.DeviceHostVM _deviceHostVM;

        /// <summary>The job the batch service hands to the progress manager (ContactSyncBatchService and the like).</summary>
        public SyncJob _SyncJob;
        /// <summary>The task the job runs; the sync services put it on the job as its provider.</summary>
        public ITaskProvider _taskProvider;

        protected SyncVM_Common(IDeviceHelper deviceHelper, IPluginHost pluginHost, string sAccount, Kies.Plugin.DeviceHost.DeviceHostVM deviceHostVM)
        {
            _deviceHelper = deviceHelper;
            _pluginHost = pluginHost;
            _sCurrentAccount = sAccount;
            _deviceHostVM = deviceHostVM;
        }

        protected abstract void loadPhonedata();
        protected abstract bool createProvider(Guid folder1ReplicaId, Guid folder2ReplicaId);
        protected abstract void initProvider();
        protected abstract void item_conflictHandler(object sender, Microsoft.Synchronization.ItemConflictingEventArgs e);
        protected abstract bool canMerge(object src, object tgt);
        protected abstract void getConflictInfo(out Dictionary<string, string> srcDic, out Dictionary<string, string> tarDic, out Dictionary<string, string> diffDic, out List<string> basicKey);
        protected abstract void finalizeSync();
        protected abstract void timer_SyncEnd(object state);
        public abstract void CloseAllInstance();
        protected virtual void saveSyncLog()
        {
        }
    }

    /// <summary>
    /// Signs in to a web sync site (Google, Yahoo, ...) off the UI thread for the login popup and
    /// the host view model, and hands the result code and the full account id to the callback.
    /// </summary>
    public class SyncVM_Helper
    {
        public void WebSyncLogin(string siteName, string loginID, string password, Action<int, string> loginResult)
        {
            // No web sync site can be reached from here: the sign-in is refused.
            if (loginResult != null)
                loginResult(-1, loginID);
        }
    }
}
