using System.IO;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// Reads the format and the tags of MP4-family video files (MP4, M4V, 3GP, MOV).
    /// </summary>
    public class VideoFileInfo
    {
        /// <summary>
        /// False when the file is no MP4-family file or holds no video track. No frame is decoded,
        /// so no thumbnail is read.
        /// </summary>
        public bool GetFileInfo(ref VideoInfo videoInfo, bool retrieveThumbnail, bool reserved)
        {
            Mp4File mp4 = Mp4File.Read(videoInfo.FilePath);
            if (mp4 == null || !mp4.HasVideo)
                return false;

            FileInfo file = new FileInfo(videoInfo.FilePath);
            videoInfo.FileName = file.Name;
            videoInfo.FileSize = (ulong)file.Length;
            videoInfo.Title = mp4.Text("\u00a9nam");
            videoInfo.Creator = mp4.Text("\u00a9ART");
            videoInfo.Description = mp4.Text("desc");
            videoInfo.Album = mp4.Text("\u00a9alb");
            videoInfo.VideoCodec = mp4.VideoCodec;
            videoInfo.AudioCodec = mp4.AudioCodec;
            videoInfo.Width = mp4.Width;
            videoInfo.Height = mp4.Height;
            videoInfo.PlayLength = mp4.Duration;
            videoInfo.AudioChannel = mp4.Channels;
            videoInfo.AudioSamplingRate = mp4.SampleRate;
            videoInfo.Bitrate = mp4.Duration > 0 ? (int)(file.Length * 8 / mp4.Duration) : 0;
            return true;
        }

        /// <summary>
        /// Video tags are not written: false.
        /// </summary>
        public bool SetFileInfo(string filePath, VideoInfo videoInfo)
        {
            return false;
        }

        /// <summary>
        /// No frame is decoded: null.
        /// </summary>
        public byte[] GetVideoThumbnail(string filePath)
        {
            return null;
        }
    }
}
