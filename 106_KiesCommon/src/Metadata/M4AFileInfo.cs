using System.IO;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// Reads the tags and the audio format of MP4 audio files (M4A, AAC, 3GA and the like).
    /// </summary>
    public class M4AFileInfo
    {
        /// <summary>
        /// False when the file is no MP4 file or holds no audio track.
        /// </summary>
        public bool GetFileInfo(ref MusicInfo musicInfo)
        {
            Mp4File mp4 = Mp4File.Read(musicInfo.FilePath);
            if (mp4 == null || !mp4.HasAudio)
                return false;

            FileInfo file = new FileInfo(musicInfo.FilePath);
            musicInfo.FileName = file.Name;
            musicInfo.FileSize = (ulong)file.Length;
            musicInfo.Title = mp4.Text("\u00a9nam");
            musicInfo.Artist = mp4.Text("\u00a9ART");
            musicInfo.Album = mp4.Text("\u00a9alb");
            musicInfo.AlbumArtist = mp4.Text("aART");
            musicInfo.Genre = mp4.Text("\u00a9gen");
            musicInfo.Composer = mp4.Text("\u00a9wrt");
            musicInfo.Comment = mp4.Text("\u00a9cmt");
            musicInfo.Lyrics = mp4.Text("\u00a9lyr");
            int year;
            string day = mp4.Text("\u00a9day");
            musicInfo.Year = day.Length >= 4 && int.TryParse(day.Substring(0, 4), out year) ? year : 0;
            musicInfo.TrackNo = mp4.Number("trkn");
            musicInfo.PlayLength = mp4.Duration;
            musicInfo.SampleRate = mp4.SampleRate;
            musicInfo.StreamChannelCount = mp4.Channels;
            musicInfo.Bitrate = mp4.Duration > 0 ? (int)(file.Length * 8 / mp4.Duration) : 0;
            return true;
        }
    }
}
