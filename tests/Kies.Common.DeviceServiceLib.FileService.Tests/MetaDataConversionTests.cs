using System;
using System.Runtime.InteropServices;
using Kies.Common.DeviceServiceLib.FileService.CoreWrapper;
using Kies.Interface.Device;
using Xunit;

namespace Kies.Common.DeviceServiceLib.FileService.Tests
{
    public class MetaDataConversionTests
    {
        // The record as the device file service hands it out with a listed file.
        private class DeviceMetaData : DevFileServiceLib.IMetaDataInfo
        {
            public string album { get { return "Album"; } }
            public string albumArtist { get { return "Band"; } }
            public string Artist { get { return "Singer"; } }
            public string trackName { get { return "Song"; } }
            public string genre { get { return "Pop"; } }
            public string composer { get { return "Writer"; } }
            public string comment { get { return "Note"; } }
            public string year { get { return "2010"; } }
            public string audioCodec { get { return "MP3"; } }
            public string videoCodec { get { return ""; } }
            public string sourcePath { get { return @"\Music\Song.mp3"; } }
            /// <summary>
            /// With sizeHigh 1 and sizeLow 16, the combined size is 1 × 4294967296 + 16 =
            /// 4294967312, the FileSize the test expects.
            /// </summary>
            public uint sizeHigh { get { return 1; } }
            public uint sizeLow { get { return 16; } }
            public int TrackNo { get { return 7; } }
            public int duration { get { return 215; } }
            public int bitrate { get { return 320; } }
            public int samplingRate { get { return 44100; } }
            public int width { get { return 0; } }
            public int height { get { return 0; } }
            /// <summary>
            /// Only timeCreation holds a real date; timeLastWrite and timePictured are left at OLE
            /// date 0 so the unset case can be checked.
            /// </summary>
            public DateTime timeCreation { get { return new DateTime(2012, 5, 1); } }
            public DateTime timeLastWrite { get { return DateTime.FromOADate(0); } }
            public DateTime timePictured { get { return DateTime.FromOADate(0); } }
            /// <summary>
            /// ThumbnailLength matches the three bytes the test writes into Thumbnail before
            /// converting.
            /// </summary>
            public int ThumbnailLength { get { return 3; } }
            public IntPtr Thumbnail { get; set; }
        }

        [Fact]
        public void DeviceMetadataBecomesTheManagedRecord()
        {
            DeviceMetaData source = new DeviceMetaData();
            // Three bytes of COM task memory are filled with 1, 2, 3, so the conversion reads the
            // thumbnail from a native buffer, as the device record delivers it.
            source.Thumbnail = Marshal.AllocCoTaskMem(3);
            Marshal.Copy(new byte[] { 1, 2, 3 }, 0, source.Thumbnail, 3);

            IMetaDataInfo_ info = DevFileServiceWrapper.ConvertMetaDataInfo(source);

            Assert.Equal("Song", info.TrackTitle);
            Assert.Equal("Band", info.AlbumArtist);
            Assert.Equal(7, info.TrackNumber);
            // The size comes in two 32-bit halves.
            Assert.Equal(4294967312UL, info.FileSize);
            // The thumbnail is copied out of native memory with one zero byte after it.
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, info.Thumbnail);
            // A time of 1899-12-30 (OLE date 0) means "no time" and leaves the field unset.
            Assert.Equal(new DateTime(2012, 5, 1), info.TimeCreation);
            Assert.Equal(default(DateTime), info.TimeLastWrite);
            // A null record converts to null instead of throwing.
            Assert.Null(DevFileServiceWrapper.ConvertMetaDataInfo(null));
        }
    }
}
