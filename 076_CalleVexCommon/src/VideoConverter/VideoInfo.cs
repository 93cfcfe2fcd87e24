/*
 * Holds descriptive and technical metadata for one video file on top of the shared MediaFileInfo
 * fields. The path constructor derives Title from the file name, and the remaining properties are
 * plain values filled in by other code after construction.
 */
using System;
using CalleVex.Common.Data;

namespace CalleVex.Common.VideoConverter
{
    public class VideoInfo : MediaFileInfo
    {
        public VideoInfo()
        {
            this.Creator = string.Empty;
            this.Location = string.Empty;
            this.Description = string.Empty;
            this.IsReadOnly = false;
            this.IsLicenseExpired = false;
        }

        /// <summary>
        /// FileName comes from the base constructor; Title becomes that name without its last
        /// extension, e.g. "clip.v2.mp4" gives "clip.v2", a name with no dot is used whole, and an
        /// empty name leaves Title null.
        /// </summary>
        public VideoInfo(string filePath) : base(filePath)
        {

            this.Creator = string.Empty;
            this.Location = string.Empty;
            this.Description = string.Empty;

            if (this.FileName.Length > 0)
            {
                // update Title
                if (this.FileName.LastIndexOf('.') >= 0)
                {
                    this.Title = this.FileName.Substring(0, this.FileName.LastIndexOf('.'));
                }
                else
                {
                    this.Title = this.FileName;
                }
            }
        }

        public string Title { get; set; }
        public string VideoCodec { get; set; }
        public string AudioCodec { get; set; }
        public string Creator { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        public string DateLastPlayed { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Bitrate { get; set; }
        public int FrameRate { get; set; }
        public long PlayLength { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsLicenseExpired { get; set; }
        public int AudioBitrates { get; set; }
        public int AudioSamplingRate { get; set; }
        public int AudioChannel { get; set; }
        public int H264Profile { get; set; }
        public int VC1Profile { get; set; }
        /// <summary>
        /// Raw thumbnail bytes; null until some caller assigns them.
        /// </summary>
        public byte[] ThumbnailBuffer;
    }
}
