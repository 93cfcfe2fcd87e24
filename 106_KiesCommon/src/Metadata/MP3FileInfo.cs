using MP3FileInfoCOMLib;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// MP3 tag access through the MP3 tag COM server; it writes the mood analysis of a track.
    /// </summary>
    public class MP3FileInfo
    {
        private readonly MP3FileInfoManagerClass _mp3Lib = new MP3FileInfoManagerClass();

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
    }
}
