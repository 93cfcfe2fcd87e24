// Stand-in for the native MP3 tag COM server (MP3FileInfoCOMLib), which cannot be had here.
// It holds the fields that are set on it, but parses and writes no tag: ReadFile, WriteFile,
// the artwork and mood writers report failure (a value below 1) and no artwork is found.
using System;

namespace MP3FileInfoCOMLib
{
    public class MP3FileInfoManagerClass
    {
        public string FilePath { get; set; }
        public string FileExt { get; set; }
        public string Title { get; set; }
        public string Album { get; set; }
        public string Artist { get; set; }
        public string AlbumArtist { get; set; }
        public string Genre { get; set; }
        public string Composer { get; set; }
        public string Comments { get; set; }
        public string Lyrics { get; set; }
        public string ArtworkPath { get; set; }
        public string GracenoteFileID { get; set; }
        public float bIsProtected { get; set; }
        public float bIsVBR { get; set; }
        public float nMediaKind { get; set; }
        public float nMediaVersion { get; set; }
        public float nMpegVersion { get; set; }
        public float nMpegLayer { get; set; }
        public float nMediaChannel { get; set; }
        public float nMediaBitRate { get; set; }
        public float fMediaSampleRate { get; set; }
        public float nTrackNumber { get; set; }
        public float nTotalTrackNumber { get; set; }
        public float nYear { get; set; }
        public float nGenre { get; set; }
        public float nBPM { get; set; }
        public float nNumOfAttachedPicture { get; set; }
        public int lMediaPlayTime { get; set; }
        public int lMediaSize { get; set; }

        public int ReadFile(string filePath)
        {
            return 0;
        }

        public int WriteFile(int updateLyrics, int updateArtwork)
        {
            return 0;
        }

        public void Parse_ID3Tag(object tagData, int length)
        {
        }

        public void GetArtworkImageBySafeArray(uint pictureType, out object rawData, out uint size)
        {
            rawData = null;
            size = 0;
        }

        public int SetArtworkImage(IntPtr buffer, uint size, string format, uint pictureType)
        {
            return 0;
        }

        public int SetMoodInfo(string version, uint moodType, string moodString)
        {
            return 0;
        }

        public int SetMoodInfo_ThisFile(string filePath, uint moodType, string moodString)
        {
            return 0;
        }
    }
}
