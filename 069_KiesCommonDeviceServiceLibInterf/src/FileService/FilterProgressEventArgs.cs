/*
 * Job progress event data that stores the int current count widened to a long.
 */
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.Interface.FileService
{
    public class FilterProgressEventArgs : JobEventArgs
    {
        public FilterProgressEventArgs(JobInfo jobInfo, int current)
            : base(jobInfo)
        {
            Current = current;
        }

        public long Current { get; private set; }
    }
}
