/*
 * Opens a file with MelodyDecoder to fill a MusicInfo's PlayLength and sets its Bitrate and
 * SampleRate to zero.
 */
using System;
using CalleVex.Common.Data;
using CalleVex.Media.Play;
using Un4seen.Bass;

namespace CalleVex.Media.MetaData
{
    class MelodyFileInfo
    {
        /// <summary>
        /// Returns true only when the file opens and GetLength is above 0 and at most 4200000.
        /// Exceptions return false. musicInfo keeps the fields written after a successful open,
        /// even when the length check fails.
        /// </summary>
        public bool GetFileInfo(ref MusicInfo musicInfo)
        {
            try
            {
                MelodyDecoder _media = new MelodyDecoder();
                if (true == _media.Open(musicInfo.FilePath))
                {
                    musicInfo.PlayLength = _media.GetLength();

                    musicInfo.Bitrate = 0;
                    musicInfo.SampleRate = 0;

                    if (musicInfo.PlayLength <= 0 || musicInfo.PlayLength > 4200000)
                    {
                        _media.Close();
                        return false;
                    }

                    _media.Close();

                    return true;
                }
                else
                {
                    _media.Close();
                }
                return false;
            }
            catch (System.Exception e)
            {
                e.Message.ToString();
                return false;
            }            
        }
    }
}
