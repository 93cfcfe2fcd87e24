/*
 * Reads video metadata through VideoFileInfo and copies codec, size, timing, text and DRM fields
 * onto the base video record. Read asks the library first and builds the base record only if that
 * succeeds. It then copies the fields and, if the record has no thumbnail, fills one from the
 * library's buffer. Finally it takes DateCreated from the file system and converts the library's
 * CreationTime into DateTaken. Write sends only the channel and episode URLs back through the
 * library.
 */
namespace Kies.Common.Metadata.Manager
{
    using System;
    using System.IO;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.Metadata;
    using Kies.Common.Util;

    /// <summary>
    /// VideoMetadataManager
    /// </summary>
    internal class VideoMetadataManager : MetadataManagerBase
    {
        /// <summary>
        /// All video definition extensions, read once per instance.
        /// </summary>
        private string[] _SupportedExtension = KiesSupportedMediaDefinitions.VideoDefinitions.GetExtensions();

        public override string[] SuppotedExtension
        {
            get
            {
                return _SupportedExtension;
            }
        }

        public override MetadataBase Read(string path, bool bThumbnail)
        {
            VideoInfo videoInfo = new VideoInfo(path);
            VideoFileInfo fileInfoLib = new VideoFileInfo();
            // bThumbnail asks the library to produce a thumbnail buffer as well; the third
            // argument is passed as false.
            bool bResult = fileInfoLib.GetFileInfo(ref videoInfo, bThumbnail,false);
            if (!bResult)
            {
                return null;
            }

            // The base record's fields are then overwritten one by one with the library's values,
            // including file name, path and size.
            VideoMetadata videoMeta = base.Read(path, bThumbnail) as VideoMetadata;
            ((VideoMetadata)videoMeta).AudioCodec = ((VideoInfo)videoInfo).AudioCodec;
            ((VideoMetadata)videoMeta).Codec = ((VideoInfo)videoInfo).VideoCodec;
            ((VideoMetadata)videoMeta).OverallBitRate = ((VideoInfo)videoInfo).Bitrate;
            ((VideoMetadata)videoMeta).Width = ((VideoInfo)videoInfo).Width;
            ((VideoMetadata)videoMeta).Height = ((VideoInfo)videoInfo).Height;
            ((VideoMetadata)videoMeta).Duration = (int)((VideoInfo)videoInfo).PlayLength;
            ((VideoMetadata)videoMeta).BitRate = ((VideoInfo)videoInfo).Bitrate;
            ((VideoMetadata)videoMeta).AudioSamplingRate = ((VideoInfo)videoInfo).AudioBitrates;
            ((VideoMetadata)videoMeta).AudioChannel = ((VideoInfo)videoInfo).AudioChannel;
            ((VideoMetadata)videoMeta).FrameRate = ((VideoInfo)videoInfo).FrameRate;
            ((VideoMetadata)videoMeta).Creator = ((VideoInfo)videoInfo).Creator;
            ((VideoMetadata)videoMeta).Description = ((VideoInfo)videoInfo).Description;
            ((VideoMetadata)videoMeta).Title = ((VideoInfo)videoInfo).Title;
            ((VideoMetadata)videoMeta).DateLastPlayed = DataTypeUtility.TryConvert(((VideoInfo)videoInfo).DateLastPlayed);
            ((VideoMetadata)videoMeta).FileName = ((VideoInfo)videoInfo).FileName;
            ((VideoMetadata)videoMeta).FilePath = ((VideoInfo)videoInfo).FilePath;
            ((VideoMetadata)videoMeta).FileSize = (long)((VideoInfo)videoInfo).FileSize;
            ((VideoMetadata)videoMeta).IsLicenseExpired = ((VideoInfo)videoInfo).IsLicenseExpired;
            ((VideoMetadata)videoMeta).DRMProperty = (EMediaProperty)((VideoInfo)videoInfo).MediaProperty;

            // set thumbnail if meta data has no thumbnail
            if (videoMeta.Thumbnail == null && videoInfo.ThumbnailBuffer != null)
            {
                // A thumbnail already set by the base is kept. Otherwise the library's buffer is
                // copied into a new array.
                videoMeta.Thumbnail = new byte[videoInfo.ThumbnailBuffer.Length];
                videoInfo.ThumbnailBuffer.CopyTo(videoMeta.Thumbnail, 0);
            }

            try
            {
                // Creation time comes from the file system, not the library, and it also serves as
                // the upper limit for DateTaken below.
                videoMeta.DateCreated = System.IO.File.GetCreationTime(path);
            }
            catch (IOException)
            {
                // On IOException the default DateTime (tick 0) is stored and the failure is
                // logged.
                videoMeta.DateCreated = new DateTime();
                OBRARENLogger.Log("##########[MetatData] Faile to get video files's creation time");
            }

            try
            {
                // CreationTime is treated as a count of seconds, and zero means none, which gives
                // a DateTaken of tick 0.
                if (((VideoInfo)videoInfo).CreationTime != 0)
                {
                    DateTime curTime = System.DateTime.Now;
                    long curTicks = curTime.Ticks;

                    // Local ticks minus UTC ticks at this moment. For a clock two hours ahead of
                    // UTC this is 72,000,000,000 ticks.
                    long tickDiff = curTicks - curTime.ToUniversalTime().Ticks;
                    // The seconds are added to the fixed base date, and the offset is added on the
                    // next line. For example, 3600 seconds gives the base plus one hour, then plus
                    // the local offset.
                    DateTime licenseStartTime = (new DateTime(1970, 1, 1, 9, 0, 0)).AddSeconds(((VideoInfo)videoInfo).CreationTime);
                    DateTime licenseStartTimeByLocal = new DateTime((licenseStartTime.Ticks + tickDiff));

                    // A taken time later than the file's creation time is rejected and stored as
                    // tick 0.
                    if (licenseStartTimeByLocal.Ticks > videoMeta.DateCreated.Ticks)
                    {
                        videoMeta.DateTaken = new DateTime(0);
                    }
                    else
                    {
                        videoMeta.DateTaken = licenseStartTimeByLocal;
                    }
                }
                else
                {
                    videoMeta.DateTaken = new DateTime(0);
                }
            }
            catch (IOException)
            {
                videoMeta.DateTaken = new DateTime();
                OBRARENLogger.Log("##########[MetatData] Faile to get video files's video taken time");
            }

            return videoMeta;
        }

        /// <summary>
        /// Only ChannelURL and EpisodeURL are written; all other fields in metaData are ignored. A
        /// non-video argument returns false.
        /// </summary>
        public override bool Write(string path, MetadataBase metaData)
        {
            VideoMetadata videoMeta = metaData as VideoMetadata;
            if (videoMeta != null)
            {
                VideoInfo videoInfo = new VideoInfo(path);

                ((VideoInfo)videoInfo).ChannelURL = ((VideoMetadata)videoMeta).ChannelURL;
                ((VideoInfo)videoInfo).EpisodeURL = ((VideoMetadata)videoMeta).EpisodeURL;

                bool bResult = false;
                // A new library object is created for each call, and its SetFileInfo result is
                // returned directly.
                VideoFileInfo fileInfoLib = new VideoFileInfo();
                    
                    bResult = fileInfoLib.SetFileInfo(path, videoInfo);

                return bResult;
            }
            return false;
        }

        protected override MetadataBase CreateMetadata()
        {
            return new VideoMetadata();
        }
    }
}
