/*
 * Holds one video file's dimensions, stream and codec details, audio track details, playback
 * history and user tags on top of MetadataBase. Apart from Resolution, every member is a plain
 * settable value with no validation.
 */
using System;

namespace Kies.Interface.Multimedia.Metadata
{
    public class VideoMetadata : MetadataBase
    {
        public int Duration { get; set; }
        public string DurationString { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Derived on each read as Width * Height in int, so 1920 x 1080 gives 2,073,600. Values
        /// past int.MaxValue wrap in an unchecked context.
        /// </summary>
        public int Resolution
        {
            get { return Width * Height; }
            private set { }
        }

        public int OverallBitRate { get; set; }
        public string Codec { get; set; }
        public string CodecHint { get; set; }
        public string CodecFamily { get; set; }
        public int BitRate { get; set; }
        public int FrameRate { get; set; }
        public byte[] Thumbnail { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateTaken { get; set; }
        public byte VideoProfile { get; set; }
        public string ChannelURL { get; set; }
        public string EpisodeURL { get; set; }
        public int AudioChannel { get; set; }
        public string AudioCodec { get; set; }
        public int AudioDelay { get; set; }
        /// <summary>
        /// The Audio-prefixed members describe the audio track separately from the video-level
        /// Duration, BitRate and Codec, and nothing keeps them in step.
        /// </summary>
        public int AudioDuration { get; set; }
        public string AudioDurationString { get; set; }
        public string AudioFormat { get; set; }
        public int AudioSamplingCount { get; set; }
        public int AudioSamplingRate { get; set; }
        public int AudioStreamSize { get; set; }
        public string Creator { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A DateTime here, unlike the string DateLastPlayed in AudioMetadata.
        /// </summary>
        public DateTime DateLastPlayed { get; set; }
        public int PlayCount { get; set; }
        public int Rating { get; set; }
        public bool IsReadOnly { get; set; }
        public EMediaProperty DRMProperty { get; set; }
        public bool IsLicenseExpired { get; set; }
        public bool IsChecked { get; set; }
        public string Tag { get; set; }
        public string ThumbnailPath { get; set; }
        public int ReservedInt { get; set; }
        public bool ReservedBool { get; set; }
        public string ReservedText { get; set; }
    }
}
