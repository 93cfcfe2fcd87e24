/*
 * Reads and writes OGG tag fields through one COM tag library object that the constructor creates
 * and the instance keeps for its lifetime. GetFileInfo copies the library's properties into a
 * MusicInfo after ReadFile succeeds, and SetFileInfo copies them the other way before WriteFileEx.
 * The mood methods accept a mood type of 1 to 4, or four scores of 0 to 100, and hand a formatted
 * mood entry to the library. Every call goes through the shared _oggLib field, which Dispose
 * releases.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Kies.Interface.Multimedia;
using OGGFileInfoCOMLib;

namespace Kies.Common.Metadata
{
    public class OGGFileInfo : IDisposable
    {
        private Manager.GenreManager _genreManager;
        /// <summary>
        /// Created on first access and then reused; SetFileInfo uses it to choose the flag passed
        /// to WriteFileEx.
        /// </summary>
        public Kies.Interface.Multimedia.Metadata.IGenreManager GenreManager
        {
            get
            {
                if (_genreManager == null)
                {
                    _genreManager = new Manager.GenreManager();
                }
                return (Manager.GenreManager)_genreManager;
            }
        }

        /// <summary>
        /// Four fixed mood labels; SetMoodInfo(MusicInfo, bool) sends entry MoodType - 1 for mood
        /// types 1 to 4.
        /// </summary>
        private readonly string[] _moodString = new string[4];
        /// <summary>
        /// The one COM tag object that every read, write and mood call goes through; it is set to
        /// null once released.
        /// </summary>
        private OGGFileInfoManagerClass _oggLib = null;

        public OGGFileInfo()
        {
            _oggLib = new OGGFileInfoManagerClass();

            _moodString[0] = "신나는곡";
            _moodString[1] = "열정적인곡";
            _moodString[2] = "감미로운곡";
            _moodString[3] = "조용한곡";
        }

        public bool GetFileInfo(ref MusicInfo musicInfo)
        {
            // An empty path returns false before the library is asked to read anything.
            if (musicInfo.FilePath.Length == 0)
            {
                return false;
            }

            try
            {
                int ret = _oggLib.ReadFile(musicInfo.FilePath);
                // A ReadFile result below 1 counts as failure and leaves musicInfo unchanged.
                if (ret < 1)
                {
                    return false;
                }

                musicInfo.Title = _oggLib.Title;
                musicInfo.Album = _oggLib.Album;
                musicInfo.Artist = _oggLib.Artist;
                musicInfo.AlbumArtist = _oggLib.AlbumArtist;
                musicInfo.Genre = _oggLib.Genre;
                musicInfo.Composer = _oggLib.Composer;
                musicInfo.Comment = _oggLib.Comment;
                musicInfo.Lyrics = _oggLib.Lyrics;
                musicInfo.TrackNo = _oggLib.TrackNo;
                musicInfo.TotalTrack = _oggLib.TotalTrackNumber;

                // A missing or non-numeric Date leaves Year at 0, because TryParse writes 0 when
                // it fails.
                int year = 0;
                if (_oggLib.Date != null)
                {
                    Int32.TryParse(_oggLib.Date, out year);
                }
                musicInfo.Year = year;
                musicInfo.SampleRate = _oggLib.SampleRate;
                musicInfo.Bitrate = (int)_oggLib.Bitrate;
                musicInfo.PlayLength = (long)_oggLib.Length;

                musicInfo.MoodType = _oggLib.MoodTypeNum;
            }
            catch
            {
                // Any exception from the COM calls is reported as false, and fields copied before
                // the exception stay set in musicInfo.
                return false;
            }

            return true;
        }

        public bool SetFileInfo(MusicInfo musicInfo, bool isLyricsUpdate)
        {
            if (musicInfo.FilePath.Length == 0)
            {
                return false;
            }

            try
            {
                // Unlike GetFileInfo, the path is handed over through the FileName property, ahead
                // of the tag values.
                _oggLib.FileName = musicInfo.FilePath;
                _oggLib.Title = musicInfo.Title;
                _oggLib.Album = musicInfo.Album;
                _oggLib.Artist = musicInfo.Artist;
                _oggLib.AlbumArtist = musicInfo.AlbumArtist;
                _oggLib.Genre = musicInfo.Genre;
                _oggLib.Composer = musicInfo.Composer;
                _oggLib.Comment = musicInfo.Comment;
                // When isLyricsUpdate is false the Lyrics property is not assigned, so it keeps
                // whatever value the library object already held.
                if (isLyricsUpdate)
                {
                    _oggLib.Lyrics = musicInfo.Lyrics;
                }
                _oggLib.TrackNo = musicInfo.TrackNo;
                _oggLib.TotalTrackNumber = musicInfo.TotalTrack;
                // Year 0 is written as the text "0".
                _oggLib.Date = musicInfo.Year.ToString();

                // WriteFileEx receives 1 when GenreManager does not accept the genre for mood
                // analysis, and 0 when it does.
                var artist = !GenreManager.IsMoodAnalysisAvaiableGenre(musicInfo.Genre);
                int ret = _oggLib.WriteFileEx(Convert.ToInt32(artist));

                if (ret < 1)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool SetMoodInfo(MusicInfo musicInfo, bool writeNow)
        {
            // Mood types outside 1 to 4 are rejected, which also keeps the _moodString index
            // within 0 to 3.
            if (musicInfo.MoodType < 1 || musicInfo.MoodType > 4)
            {
                return false;
            }

            // Sends version "1.0", the type, its fixed label and writeNow as 1 or 0. No path is
            // passed, and the library's return value is not inspected, so true here only means the
            // type was in range.
            _oggLib.SetMoodInfo("1.0", (uint)musicInfo.MoodType, _moodString[musicInfo.MoodType - 1], Convert.ToInt32(writeNow));

            return true;
        }

        public bool SetMoodInfo(string strFilePath, int nMoodType, string strMoodString)
        {
            // Uses the same 1 to 4 range as the overload above, but the caller supplies the path
            // and label, and the library result decides the return value.
            if (nMoodType < 1 || nMoodType > 4)
            {
                return false;
            }

            var ret = _oggLib.SetMoodInfo_ThisFile(strFilePath, (uint)nMoodType, strMoodString);
            if (ret < 1)
            {
                return false;
            }

            return true;
        }

        public bool SetMoodEx(string filePath, short moodVer, int[] moodScores)
        {
            // At least four scores are required; any scores after the fourth are ignored.
            if (string.IsNullOrEmpty(filePath) || moodScores == null || moodScores.Length < 4)
            {
                return false;
            }

            string extScore;
            string chfScore;
            string vltScore;
            string valScore;
            // Scores are formatted in the order EXT, CHF, VLT, VAL, and the first out-of-range
            // score ends the call with false.
            if (!MoodValueFormat(moodScores[0], out extScore)
                || !MoodValueFormat(moodScores[1], out chfScore)
                || !MoodValueFormat(moodScores[2], out vltScore)
                || !MoodValueFormat(moodScores[3], out valScore))
            {
                return false;
            }

            // The version is appended as decimal text; the 4 is only the builder's starting
            // capacity.
            var sb = new StringBuilder(4);
            sb.Append(moodVer);
            var moodVerStr = sb.ToString();
            // Example: scores {5, 42, 100, 0} with version 2 give
            // "EXT.005.CHF.042.VLT.100.VAL.000.VER.2".
            var moodInfo = string.Format("EXT.{0}.CHF.{1}.VLT.{2}.VAL.{3}.VER.{4}", extScore, chfScore, vltScore, valScore, moodVerStr);

            var ret = _oggLib.SetMoodInfoEx(filePath, moodInfo);
            if (ret < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pads a score of 0 to 100 to three digits: 7 becomes "007", 42 becomes "042" and 100
        /// stays "100". Values outside the range return false with an empty string.
        /// </summary>
        private bool MoodValueFormat(int value, out string valueStr)
        {
            valueStr = string.Empty;
            if (value < 0 || value > 100)
            {
                return false;
            }

            if (value < 10)
            {
                valueStr = string.Format("00{0}", value);
            }
            else if (value >= 10 && value < 100)
            {
                valueStr = string.Format("0{0}", value);
            }
            else
            {
                valueStr = value.ToString();
            }

            return true;
        }

        public void Dispose()
        {
            // Releases the COM tag object, which is the only resource this class holds.
            DisposeComObject();
        }

        public void DisposeComObject()
        {
            // Only a COM server is released (the stand-in is a plain object). Setting the field to
            // null makes repeated calls harmless. Any later tag call on this
            // instance throws NullReferenceException.
            if (_oggLib != null && Marshal.IsComObject(_oggLib))
            {
                Marshal.ReleaseComObject(_oggLib);
            }
            _oggLib = null;
        }
    }
}
