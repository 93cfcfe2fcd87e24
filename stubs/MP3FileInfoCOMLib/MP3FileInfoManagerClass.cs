// Stand-in for the native MP3 tag COM server (MP3FileInfoCOMLib), which cannot be had here.
// ReadFile and WriteFile read and write the file's tags through TagLibSharp (1 on success; 0 for a
// missing or unreadable file or one without tags); the artwork and mood writers report failure
// (a value below 1) and no artwork is found.
using System;
using System.IO;
using TagLib;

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
            try
            {
                using (var file = TagLib.File.Create(filePath))
                {
                    if (file.TagTypesOnDisk == TagTypes.None)
                        return 0;
                    Tag tag = file.Tag;
                    FilePath = filePath;
                    FileExt = Path.GetExtension(filePath);
                    Title = tag.Title;
                    Album = tag.Album;
                    Artist = tag.JoinedPerformers;
                    AlbumArtist = tag.JoinedAlbumArtists;
                    Genre = tag.JoinedGenres;
                    Composer = tag.JoinedComposers;
                    Comments = tag.Comment;
                    Lyrics = tag.Lyrics;
                    nTrackNumber = tag.Track;
                    nTotalTrackNumber = tag.TrackCount;
                    nYear = tag.Year;
                    nBPM = tag.BeatsPerMinute;
                    nNumOfAttachedPicture = tag.Pictures.Length;
                    nMediaBitRate = file.Properties.AudioBitrate * 1000;
                    fMediaSampleRate = file.Properties.AudioSampleRate;
                    nMediaChannel = file.Properties.AudioChannels;
                    lMediaPlayTime = (int)file.Properties.Duration.TotalSeconds;
                    lMediaSize = (int)file.Length;
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int WriteFile(int updateLyrics, int updateArtwork)
        {
            try
            {
                using (var file = TagLib.File.Create(FilePath))
                {
                    Tag tag = file.Tag;
                    tag.Title = Title;
                    tag.Album = Album;
                    tag.Performers = Names(Artist);
                    tag.AlbumArtists = Names(AlbumArtist);
                    tag.Genres = Names(Genre);
                    tag.Composers = Names(Composer);
                    tag.Comment = Comments;
                    if (updateLyrics != 0)
                        tag.Lyrics = Lyrics;
                    tag.Track = (uint)nTrackNumber;
                    tag.TrackCount = (uint)nTotalTrackNumber;
                    tag.Year = (uint)nYear;
                    file.Save();
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private static string[] Names(string name)
        {
            return string.IsNullOrEmpty(name) ? new string[0] : new[] { name };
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
