/*
 * Checks how DeviceDownloadHelper turns a file-transfer job end into a download state. The test
 * subscribes to the static DownloadEvent and calls FileTransferJobEnd directly with a finished job
 * that carries the NotEnoughDisk error. It expects NotenoughDisk rather than a success state.
 */
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Common;
using Xunit;

namespace CalleVex.UI.Tests
{
    // The file service ends a copy to a full device with State Done and Error NotEnoughDisk.
    public class DeviceDownloadHelperTests
    {
        [Fact]
        public void JobDoneWithNotEnoughDiskIsReportedAsNotEnoughDisk()
        {
            // Nullable, so if no event is raised the value stays null and the final assertion
            // fails.
            DownloadStateCode? state = null;
            System.EventHandler<DeviceDownloadEventArgs> handler = (s, e) => state = e.state;
            DeviceDownloadHelper.DownloadEvent += handler;
            try
            {
                FileJobInfo_ info = new FileJobInfo_(DevFileServiceLib.JobState.Done, 0, 0, null, DevFileServiceLib.JobError.NotEnoughDisk) { FileName = "song.mp3" };
                DeviceDownloadHelper.FileTransferJobEnd(null, new JobEndEventArgs(info));
            }
            finally
            {
                // DownloadEvent is static, so the handler is removed in finally. Otherwise it
                // would stay attached and catch events from later tests.
                DeviceDownloadHelper.DownloadEvent -= handler;
            }

            Assert.Equal(DownloadStateCode.NotenoughDisk, state);
        }
    }
}
