// The managed copy of a file's metadata that DevFileServiceWrapper.ConvertMetaDataInfo fills from
// the device file service: a plain holder of IMetaDataInfo_.
using System;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class MetaDataInfo_ : IMetaDataInfo_
    {
        public string AlbumArtist { get; set; }
        public string Artist { get; set; }
        public string AlbumTitle { get; set; }
        public string TrackTitle { get; set; }
        public string AlbumGenre { get; set; }
        public string Composer { get; set; }
        public string Description { get; set; }
        public string Year { get; set; }
        public string AudioCodec { get; set; }
        public string VideoCodec { get; set; }
        /// <summary>
        /// Unsigned 64-bit, unlike the int fields below, so sizes past the int range fit.
        /// </summary>
        public UInt64 FileSize { get; set; }
        public int TrackNumber { get; set; }
        public int Duration { get; set; }
        public int Bitrate { get; set; }
        public int Samplingrate { get; set; }
        public string SourcePath { get; set; }
        public DateTime TimeCreation { get; set; }
        public DateTime TimeLastAccess { get; set; }
        public DateTime TimeLastWrite { get; set; }
        /// <summary>
        /// Thumbnail and ThumbnailLength are set independently; nothing here keeps the length equal
        /// to the array's size, so whoever fills one must set the other too.
        /// </summary>
        public byte[] Thumbnail { get; set; }
        public UInt64 ThumbnailLength { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public DateTime TimeShooting { get; set; }
        /// <summary>
        /// Only a reference to the connection object is held; this class neither creates nor
        /// releases it.
        /// </summary>
        public IDeviceConnectionInfo ConInfo { get; set; }
    }
}
