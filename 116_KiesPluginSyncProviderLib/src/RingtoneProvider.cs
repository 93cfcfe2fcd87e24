/*
 * Ringtone sync runs on PCFileProvider as is; the constructor only attaches the sync job and its
 * provider, setting no LogType or CurrentMediaType itself.
 */
using System.Collections.Generic;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Device;
using Kies.Interface.Sync;

namespace Kies.Plugin.SyncProviderLib
{
    public class RingtoneProvider : PCFileProvider
    {
        public RingtoneProvider(IDeviceHelper device, IPluginHost pluginhost, Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> connInfo, SyncJob job, int deviceID)
            : base(device, pluginhost, connInfo, deviceID)
        {
            m_SyncInfo.SyncJob = job;
            m_SyncInfo.TaskProvider = job.provider;
        }
    }
}
