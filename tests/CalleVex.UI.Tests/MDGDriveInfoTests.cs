using System;
using System.Collections.Generic;
using DriveInfo = CalleVex.UI.Controls.EasyStart.MDGTransfer.DriveInfo;
using Xunit;

namespace CalleVex.UI.Tests
{
    // The MDG transfer dialog shows each device drive's used space and a used-percentage bar.
    public class MDGDriveInfoTests
    {
        [Fact]
        public void UsedSpaceIsShownAsSizeAndBarIsNotified()
        {
            DriveInfo drive = new DriveInfo(null);
            List<string> changed = new List<string>();
            drive.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // 3072 MB in total, 1024 MB free: 2048 MB used, 66 percent.
            drive.TotalSize = 3072;
            drive.FreeSize = 1024;
            drive.UsedSize = 66;

            Assert.Equal(String.Format("{0:0.0}GB", 2.0), drive.UsedDiscSpace);
            Assert.Equal(66, drive.ProgressValue);
            Assert.Contains("ProgressValue", changed);
        }
    }
}
