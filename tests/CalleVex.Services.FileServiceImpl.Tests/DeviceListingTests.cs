using System;
using CalleVex.Services.FileServiceImpl;
using Xunit;

namespace CalleVex.Services.FileServiceImpl.Tests
{
    // A file that the device file service lists becomes a device file node for the tree and lists.
    public class DeviceListingTests
    {
        // A listed file as the device file service hands it out.
        private class ListedFile : DevFileServiceLib.IFileInfo
        {
            public bool isDirectory { get; set; }
            public bool isReadOnly { get; set; }
            public bool isHidden { get; set; }
            public bool isSystem { get; set; }
            public uint sizeHigh { get; set; }
            public uint sizeLow { get; set; }
            public DateTime timeCreation { get; set; }
            public DateTime timeLastAccess { get; set; }
            public DateTime timeLastWrite { get; set; }
            public string parent { get; set; }
            public string name { get; set; }
            public string fullPath { get; set; }
            public string _newName { get; set; }
            public string PUOID { get { return "1"; } }
            public string ObjectID { get { return "1"; } }
        }

        [Fact]
        public void ListedFileOfFourGigabytesKeepsItsSize()
        {
            var info = new ListedFile { parent = @"\Video", name = "Movie.mp4", fullPath = @"\Video\Movie.mp4", sizeHigh = 1, sizeLow = 16 };

            DeviceFile_ file = FileService_.CreateDeviceFileNode(info, null);

            Assert.Equal(4294967312UL, file.FileInfo.Size);
        }
    }
}
