// Stand-in for the native OGG tag COM server (OGGFileInfoCOMLib), which cannot be had here.
// ReadFile and WriteFile(Ex) read and write the Vorbis comments of the file through TagLibSharp
// (1 on success; 0 for a missing or unreadable file); the mood writers report failure (a value below 1).
using System;
using TagLib;

namespace OGGFileInfoCOMLib
{
    public class OGGFileInfoManagerClass
    {
        public string FileName { get; set; }
        public string Title { get; set; }
        public string Album { get; set; }
        public string Artist { get; set; }
        public string AlbumArtist { get; set; }
        public string Genre { get; set; }
        public string Composer { get; set; }
        public string Comment { get; set; }
        public string Lyrics { get; set; }
        public string Date { get; set; }
        public string GracenoteFileID { get; set; }
        public int TrackNo { get; set; }
        public int TotalTrackNumber { get; set; }
        public int MoodTypeNum { get; set; }
        public float SampleRate { get; set; }
        public uint Bitrate { get; set; }
        public uint Length { get; set; }

        public int ReadFile(string filePath)
        {
            try
            {
                using (var file = TagLib.File.Create(filePath))
                {
                    if (file.TagTypesOnDisk == TagTypes.None)
                        return 0;
                    Tag tag = file.Tag;
                    FileName = filePath;
                    Title = tag.Title;
                    Album = tag.Album;
                    Artist = tag.JoinedPerformers;
                    AlbumArtist = tag.JoinedAlbumArtists;
                    Genre = tag.JoinedGenres;
                    Composer = tag.JoinedComposers;
                    Comment = tag.Comment;
                    Lyrics = tag.Lyrics;
                    Date = tag.Year > 0 ? tag.Year.ToString() : null;
                    TrackNo = (int)tag.Track;
                    TotalTrackNumber = (int)tag.TrackCount;
                    SampleRate = file.Properties.AudioSampleRate;
                    Bitrate = (uint)file.Properties.AudioBitrate;
                    Length = (uint)file.Properties.Duration.TotalSeconds;
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int WriteFile()
        {
            try
            {
                using (var file = TagLib.File.Create(FileName))
                {
                    Tag tag = file.Tag;
                    tag.Title = Title;
                    tag.Album = Album;
                    tag.Performers = Names(Artist);
                    tag.AlbumArtists = Names(AlbumArtist);
                    tag.Genres = Names(Genre);
                    tag.Composers = Names(Composer);
                    tag.Comment = Comment;
                    tag.Lyrics = Lyrics;
                    tag.Track = (uint)TrackNo;
                    tag.TrackCount = (uint)TotalTrackNumber;
                    uint year;
                    tag.Year = uint.TryParse(Date, out year) ? year : 0;
                    file.Save();
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int WriteFileEx(int updateArtist)
        {
            return WriteFile();
        }

        private static string[] Names(string name)
        {
            return string.IsNullOrEmpty(name) ? new string[0] : new[] { name };
        }

        public int SetMoodInfoEx(string filePath, string moodInfo)
        {
            return 0;
        }

        public int SetMoodInfo(string version, uint moodType, string moodString, int writeNow)
        {
            return 0;
        }

        public int SetMoodInfo_ThisFile(string filePath, uint moodType, string moodString)
        {
            return 0;
        }
    }
}
