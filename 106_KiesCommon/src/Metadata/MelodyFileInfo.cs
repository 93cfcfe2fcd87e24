using System;
using System.IO;
using Kies.Common.MediaPlay;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// Reads the length of melody (SMAF ring tone) files through the melody decoder.
    /// </summary>
    public class MelodyFileInfo
    {
        /// <summary>
        /// False when the decoder cannot open the file.
        /// </summary>
        public bool GetFileInfo(ref MusicInfo musicInfo)
        {
            try
            {
                if (!MelodyDecoder.Melody_Init(musicInfo.FilePath))
                    return false;
                long length = 0;
                MelodyDecoder.Melody_GetLength(ref length);
                MelodyDecoder.Melody_Close();

                FileInfo file = new FileInfo(musicInfo.FilePath);
                musicInfo.FileName = file.Name;
                musicInfo.FileSize = (ulong)file.Length;
                musicInfo.PlayLength = length / 1000;
                musicInfo.Bitrate = musicInfo.PlayLength > 0 ? (int)(file.Length * 8 / musicInfo.PlayLength) : 0;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
