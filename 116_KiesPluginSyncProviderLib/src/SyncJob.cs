/*
 * Device job that also holds the ISyncJob task provider and an untyped parameter object.
 */
using Kies.Interface.Device;
using Kies.Interface.MainUI;

namespace Kies.Plugin.SyncProviderLib
{
    public class SyncJob : DeviceJob, ISyncJob
    {
        #region ISyncJob members
        public ITaskProvider provider { get; set; }

        public object Parameter { get; set; }
        #endregion
    }
}
