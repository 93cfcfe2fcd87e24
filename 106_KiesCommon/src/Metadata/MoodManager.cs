/*
 * Reads four mood scores for an audio file by decoding it through BassLibrary and feeding a slice
 * of samples to a native MusicSquare library, and writes such scores into MP3, OGG or WMA file
 * tags. The constructor must run first, since it initialises the native library and records its
 * version, which SetMoodScoreToFile stamps next to the scores. GetMoodScores and
 * SetMoodScoreToFile are independent, so a caller typically computes scores with one and passes
 * the four-element array to the other.
 */
using System;
using Kies.Interface.Multimedia.Metadata;
using System.Runtime.InteropServices;
using Kies.Interface.Multimedia;
using Kies.Common.Util;

namespace Kies.Common.Metadata
{
    public class MoodManager : IMoodManager
    {
        [DllImport(@".\External\MediaModules\dll_Quavilor_MusicSquare_v0_5.dll",
            EntryPoint = "MusicSquareInit", CharSet = CharSet.Unicode)]
        public static extern int MusicSquareInit();

        [DllImport(@".\External\MediaModules\dll_Quavilor_MusicSquare_v0_5.dll",
            EntryPoint = "MusicSquareConfigHeader", CharSet = CharSet.Unicode)]
        public static extern int MusicSquareConfigHeader(int bps, int nch, int nsam, int samrate);

        [DllImport(@".\External\MediaModules\dll_Quavilor_MusicSquare_v0_5.dll",
            EntryPoint = "MusicSquareVersion", CharSet = CharSet.Unicode)]
        public static extern short MusicSquareVersion();

        [DllImport(@".\External\MediaModules\dll_Quavilor_MusicSquare_v0_5.dll",
            EntryPoint = "MusicSquareResampler", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr MusicSquareResampler(IntPtr pbuf, int nsam);

        [DllImport(@".\External\MediaModules\dll_Quavilor_MusicSquare_v0_5.dll",
            EntryPoint = "MusicSquareEXE", CharSet = CharSet.Unicode)]
        public static extern IntPtr MusicSquareEXE(IntPtr pcmdata);

        public BassLibrary _bassLibrary;
        /// <summary>
        /// Created lazily on first read and then reused, so every call in this class shares one
        /// BassLibrary instance.
        /// </summary>
        public BassLibrary BassLibrary
        {
            get
            {
                if (_bassLibrary == null)
                {
                    _bassLibrary = new BassLibrary();
                }
                return _bassLibrary;
            }
        }

        public short MusicSquareLibVer
        {
            get;
            set;
        }
        public MoodManager()
        {
            MusicSquareInit();
            // The version returned here is the one later written with each set of scores.
            MusicSquareLibVer = MusicSquareVersion();
        }

        public int[] GetMoodScores(string filePath)
        {
            int stream = BassLibrary.GetMusicStream(filePath);
            
            if (stream != 0)
            {
                try
                {
                    double playTime = BassLibrary.GetMusicLengthFromStream(stream);

                    int bitrate = BassLibrary.GetMusicBitrateFromStream(stream);

                    // Only a value of 2 is accepted; it is later multiplied by 8 and passed as
                    // bits per sample, so 2 yields 16.
                    if (bitrate != 2)
                    {
                        BassLibrary.FreeMusicStream(stream);
                        return null;
                    }

                    int samplerate = (int)BassLibrary.GetMusicFrequencyFromStream(stream);
                    int channel = BassLibrary.GetMusicChannelsFromStream(stream);
                    // Sample count spans seven seconds over all channels, for example 7 × 2 ×
                    // 44100 = 617400 for stereo at 44.1 kHz.
                    int nsam = 7 * channel * samplerate;

                    // Get 7 seconds data and put it into pbuf  
                    IntPtr pbuf = BassLibrary.GetMusicSample(stream, (playTime / 4 + 2), nsam);
                    
                    // The header must be configured before resampling so the native code knows the
                    // layout of pbuf.
                    MusicSquareConfigHeader(bitrate * 8, channel, nsam, samrate : samplerate);
                    IntPtr presample = MusicSquareResampler(pbuf, nsam);
                    // The native result is read as four consecutive doubles, the mood scores.
                    IntPtr pcmdata = MusicSquareEXE(presample);

                    double[] moodScores = new double[4];
                    Marshal.Copy(pcmdata, moodScores, 0, 4);

                    int[] intMoodScores = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        // The cast truncates toward zero, so 3.9 becomes 3.
                        intMoodScores[i] = (int)moodScores[i];
                    }

                    BassLibrary.FreeMusicStream(stream);

                    return intMoodScores;
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(e.ToString());

                    // Any failure in the native or decoding steps yields null, the same result as
                    // an unreadable or unsupported file.
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public bool SetMoodScoreToFile(string filePath, int[] moodScores)
        {
            // Anything other than exactly four scores, or a path that does not exist, is rejected
            // before any tag writing.
            if (string.IsNullOrEmpty(filePath)
                || moodScores == null || moodScores.Length != 4
                || !System.IO.File.Exists(filePath))
                return false;

            try
            {
                System.IO.FileInfo file = new System.IO.FileInfo(filePath);

                //Get FileInfo wrapper according to file extension
                switch (file.Extension.ToUpper())
                {
                    case ".MP3":
                        {
                            MP3FileInfo MP3File = new MP3FileInfo();
                            MP3File.SetMoodEx(filePath, MusicSquareLibVer, moodScores);
                            return true;
                        }
                    case ".OGG":
                        {
                            OGGFileInfo OGGFile = new OGGFileInfo();
                            OGGFile.SetMoodEx(filePath, MusicSquareLibVer, moodScores);
                            return true;
                        }
                    case ".WMA":
                        {
                            WMAFileInfo WMAFile = new WMAFileInfo();
                            WMAFile.SetMoodEx(filePath, MusicSquareLibVer, moodScores);
                            return true;
                        }
                }

                // Extensions outside the three supported formats fall through to here and report
                // failure.
                return false;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return false;
            }
        }
    }
}
