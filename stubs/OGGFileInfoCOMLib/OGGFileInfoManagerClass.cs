// Stand-in for the native OGG tag COM server (OGGFileInfoCOMLib), which cannot be had here.
// It holds the tag fields that are set on it, but reads and writes no file: ReadFile,
// WriteFile(Ex) and the mood writers report failure (a value below 1).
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
            return 0;
        }

        public int WriteFile()
        {
            return 0;
        }

        public int WriteFileEx(int updateArtist)
        {
            return 0;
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
