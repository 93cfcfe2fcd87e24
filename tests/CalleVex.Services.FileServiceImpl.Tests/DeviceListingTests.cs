using System;
using CalleVex.Services.FileServiceImpl;
using Xunit;

namespace CalleVex.Services.FileServiceImpl.Tests
{
    // A file that the device file service lists becomes a device file node for the tree and lists.
    public class DeviceListingTests
    {
        [Fact]
        public void ListedFileOfFourGigabytesKeepsItsSize()
        {
            // A listed file as the device file service hands it out.
            var info = (DevFileServiceLib.IFileInfo)new PoolEventTests.Fake(typeof(DevFileServiceLib.IFileInfo),
                "get_parent", @"\Video", "get_name", "Movie.mp4", "get_fullPath", @"\Video\Movie.mp4",
                "get_sizeHigh", 1u, "get_sizeLow", 16u, "get_PUOID", "1", "get_ObjectID", "1").GetTransparentProxy();

            DeviceFile_ file = FileService_.CreateDeviceFileNode(info, null);

            Assert.Equal(4294967312UL, file.FileInfo.Size);
        }
    }
}
