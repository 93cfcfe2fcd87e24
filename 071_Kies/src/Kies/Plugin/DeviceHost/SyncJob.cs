/*
 * Device job that also carries a task provider and an untyped parameter for the sync work.
 */
using Kies.Interface.Device;
using Kies.Interface.MainUI;

namespace Kies.Plugin.DeviceHost
{
    public class SyncJob : DeviceJob, ISyncJob
    {
        public ITaskProvider provider { get; set; }
        public object Parameter { get; set; }
    }
}
