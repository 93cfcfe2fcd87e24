using System;
using System.Runtime.InteropServices;
using Kies.Interface.Multimedia;
using MP3FileInfoCOMLib;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// MP3 tag access through the MP3 tag COM server: the tags, the stream format and the mood
    /// analysis of a track.
    /// </summary>
    public class MP3FileInfo : IDisposable
    {
        private readonly MP3FileInfoManagerClass _mp3Lib = new MP3FileInfoManagerClass();

        /// <summary>
        /// False when the server cannot read the file.
        /// </summary>
        public bool GetFileInfo(ref MusicInfo musicInfo)
        {
            if (string.IsNullOrEmpty(musicInfo.FilePath) || _mp3Lib.ReadFile(musicInfo.FilePath) < 1)
                return false;

            musicInfo.Title = _mp3Lib.Title;
            musicInfo.Album = _mp3Lib.Album;
            musicInfo.Artist = _mp3Lib.Artist;
            musicInfo.AlbumArtist = _mp3Lib.AlbumArtist;
            musicInfo.Genre = _mp3Lib.Genre;
            musicInfo.Composer = _mp3Lib.Composer;
            musicInfo.Comment = _mp3Lib.Comments;
            musicInfo.Lyrics = _mp3Lib.Lyrics;
            musicInfo.TrackNo = (int)_mp3Lib.nTrackNumber;
            musicInfo.TotalTrack = (int)_mp3Lib.nTotalTrackNumber;
            musicInfo.Year = (int)_mp3Lib.nYear;
            musicInfo.SampleRate = _mp3Lib.fMediaSampleRate;
            musicInfo.Bitrate = (int)_mp3Lib.nMediaBitRate;
            musicInfo.IsVBR = _mp3Lib.bIsVBR != 0;
            musicInfo.StreamChannelCount = (int)_mp3Lib.nMediaChannel;
            musicInfo.PlayLength = _mp3Lib.lMediaPlayTime;
            musicInfo.MediaProperty = _mp3Lib.bIsProtected != 0 ? 1 : 0;
            return true;
        }

        /// <summary>
        /// Writes the tags back; the lyrics only when asked to.
        /// </summary>
        public bool SetFileInfo(MusicInfo musicInfo, bool updateLyrics)
        {
            if (string.IsNullOrEmpty(musicInfo.FilePath) || _mp3Lib.ReadFile(musicInfo.FilePath) < 1)
                return false;

            _mp3Lib.Title = musicInfo.Title;
            _mp3Lib.Album = musicInfo.Album;
            _mp3Lib.Artist = musicInfo.Artist;
            _mp3Lib.AlbumArtist = musicInfo.AlbumArtist;
            _mp3Lib.Genre = musicInfo.Genre;
            _mp3Lib.Composer = musicInfo.Composer;
            _mp3Lib.Comments = musicInfo.Comment;
            _mp3Lib.Lyrics = musicInfo.Lyrics;
            _mp3Lib.nTrackNumber = musicInfo.TrackNo;
            _mp3Lib.nTotalTrackNumber = musicInfo.TotalTrack;
            _mp3Lib.nYear = musicInfo.Year;
            return _mp3Lib.WriteFile(updateLyrics ? 1 : 0, 0) >= 1;
        }

        /// <summary>
        /// Writes the four mood scores (0 to 100) and the analyser's version as one mood text,
        /// e.g. "EXT.005.CHF.042.VLT.100.VAL.000.VER.2"; false for missing or out-of-range scores
        /// or when the file cannot be written.
        /// </summary>
        public bool SetMoodEx(string filePath, short moodVer, int[] moodScores)
        {
            if (string.IsNullOrEmpty(filePath) || moodScores == null || moodScores.Length < 4)
                return false;
            for (int i = 0; i < 4; i++)
                if (moodScores[i] < 0 || moodScores[i] > 100)
                    return false;

            string moodInfo = string.Format("EXT.{0:000}.CHF.{1:000}.VLT.{2:000}.VAL.{3:000}.VER.{4}", moodScores[0], moodScores[1], moodScores[2], moodScores[3], moodVer);
            return _mp3Lib.SetMoodInfo_ThisFile(filePath, 0, moodInfo) >= 1;
        }

        /// <summary>
        /// Releases the tag server; the media database reads a file's tags inside a using block.
        /// </summary>
        public void Dispose()
        {
            if (Marshal.IsComObject(_mp3Lib))
                Marshal.ReleaseComObject(_mp3Lib);
        }
    }
}
