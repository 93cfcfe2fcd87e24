using System.Runtime.InteropServices;
using Kies.Common.DeviceServiceLib.FileService.CoreWrapper;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Interface.Device;
using Xunit;

namespace Kies.Common.DeviceServiceLib.FileService.Tests
{
    public class ListingTests
    {
        // The pool, whose file service for the drive fails as when the phone goes away.
        private class Pool : DevFileServiceLib.DevFileServicePoolClass
        {
            public override DevFileServiceLib.IDevFileService QueryDevFileService(uint deviceID, uint driveIndex, uint connectionModeIndex)
            {
                throw new COMException("device gone");
            }
        }

        // A listing for which the pool hands out no file service, as when the phone goes away,
        // ends the job as failed, so the caller waiting for its end goes on.
        [Fact]
        public void RefusedListingEndsTheJobAsFailed()
        {
            var service = new FileService_(null);
            var saved = DevFileServiceWrapper._devFileServicePool;
            DevFileServiceWrapper._devFileServicePool = new Pool();
            try
            {
                IFileJob_ job = new FileJob_();
                JobInfo end = null;
                job.JobEnd += (s, e) => end = e.JobInfo;
                service.List((IDeviceConnection)new PoolEventTests.Fake(typeof(IDeviceConnection)).GetTransparentProxy(), @"\Music", ListingOption.Null, ref job);
                job.Begin();

                Assert.NotNull(end);
                Assert.Equal(DeviceJobState.FAILED, end.State);
            }
            finally
            {
                DevFileServiceWrapper._devFileServicePool = saved;
            }
        }
    }
}
