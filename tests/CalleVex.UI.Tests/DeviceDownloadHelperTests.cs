using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Common;
using Xunit;

namespace CalleVex.UI.Tests
{
    // The file service ends a copy to a full device with State Done and Error NotEnoughDisk.
    public class DeviceDownloadHelperTests
    {
        class JobInfo : IFileJobInfo_
        {
            public JobState State { get; set; }
            public double Max { get; set; }
            public double Current { get; set; }
            public string Description { get; set; }
            public JobError Error { get; set; }
            public string ErrorMessage { get; set; }
            public bool CancelFlag { get; set; }
            public double TransferRate { get; set; }
            public string FileName { get; set; }
        }

        [Fact]
        public void JobDoneWithNotEnoughDiskIsReportedAsNotEnoughDisk()
        {
            DownloadStateCode? state = null;
            System.EventHandler<DeviceDownloadEventArgs> handler = (s, e) => state = e.state;
            DeviceDownloadHelper.DownloadEvent += handler;
            try
            {
                JobInfo info = new JobInfo { State = JobState.Done, Error = JobError.NotEnoughDisk, FileName = "song.mp3" };
                DeviceDownloadHelper.FileTransferJobEnd(null, new JobEndEventArgs(info));
            }
            finally
            {
                DeviceDownloadHelper.DownloadEvent -= handler;
            }

            Assert.Equal(DownloadStateCode.NotenoughDisk, state);
        }
    }
}
