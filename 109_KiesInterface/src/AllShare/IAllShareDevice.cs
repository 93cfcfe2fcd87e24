/*
 * Describes one AllShare playback device: its identity, icon, selection flag and play state, plus
 * playback commands that take a local file path and AllShareMusicMetaData. PlayState and
 * CurrentTime are read-only, and each is paired with a void RequestPlayState or RequestCurrentTime
 * call.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Kies.Interface.AllShare
{
    /// <summary>
    /// A value type, so SetMusicMetaData, PlayMedia and PlayNSeek each receive their own copy.
    /// </summary>
    public struct AllShareMusicMetaData
    {
        public string Title;
        public DateTime AlbumDate;
        public string Genre;
        public string UserName;
        public string AlbumArtPath;
        public string Artist;
    }

    public interface IAllShareDevice
    {
        bool IsSelected { get;set; }

        AllShareState PlayState { get;}

        void RequestPlayState();

        TimeSpan CurrentTime { get; }

        void RequestCurrentTime();

        string IconPath { get; set; }

        Image IconImg { get; }

        BitmapImage Icon { get;}

        bool IsDummy { get;}

        // device Properties
        string DeviceID { get; }
        string DeviceName { get; }
        string ModelName { get; }
        Uri OriginalIconUri { get; }

        void SetMusicMetaData(AllShareMusicMetaData metadata);
        void PlayMedia(string localPath, AllShareMusicMetaData metadata);
        string CurrentMediaPath { get; }
        bool ResumeMedia();
        bool StopMedia();
        bool PauseMedia();
        bool SeekMedia(long seekTime);
        bool PlayNSeek(string filePath, long seekTime, AllShareMusicMetaData metadata);
   }
}
