/*
 * Reads a FLAC file's play length, sample rate and bitrate through a BASS stream, which is freed
 * after the three reads.
 */
using CalleVex.Common.Data;
using CalleVex.Common;

namespace CalleVex.Media.MetaData
{
    public class FlacFileInfo
    {
        public bool GetFileInfo(ref MusicInfo musicInfo)
        {
            if (musicInfo.FilePath.Length == 0)
            {
                return false;
            }

            // lib 4:Bass
            BassLibrary tmpBass = new BassLibrary();

            int pStream = tmpBass.GetMusicStream(musicInfo.FilePath);
            // A zero handle means no stream opened; the fields then stay as they were, yet true is
            // still returned.
            if (pStream != 0)
            {
                musicInfo.PlayLength = (long)tmpBass.GetMusicLengthFromStream(pStream);

                musicInfo.SampleRate = tmpBass.GetMusicFrequencyFromStream(pStream);
                musicInfo.Bitrate = tmpBass.GetMusicBitrateFromStream(pStream);

                tmpBass.FreeMusicStream(pStream);
            }

            return true;
        }
    }
}
