/*
 * Opens the file with AudioDecoder and copies its play length in whole seconds, Bitrate and
 * SampleRate into musicInfo. A failed open or any exception returns false, leaving those fields
 * untouched.
 */
using CalleVex.Common.Data;
using CalleVex.Media.Play;


namespace CalleVex.Media.MetaData
{
	public class M4AFileInfo
	{

		/// <summary>
		/// M4A 파일의 헤더정보를 가져온다.
		/// </summary>
		/// <param name="musicInfo">재생 정보</param>
		/// <returns>성공 ? true : false </returns>
		public bool GetFileInfo(ref MusicInfo musicInfo)
		{
			try
			{
				AudioDecoder audioDecoder = new AudioDecoder();

				if (audioDecoder.Open(musicInfo.FilePath))
				{
					// GetPlayLength truncates the decoder's millisecond length to seconds, so
					// 185999 ms is stored as 185.
					musicInfo.PlayLength = (long)audioDecoder.GetPlayLength();
					musicInfo.Bitrate = audioDecoder.Bitrate;
					musicInfo.SampleRate = (float)audioDecoder.SampleRate;

					audioDecoder.Close();

					return true;
				}

				audioDecoder.Close();

				return false;
			}
			catch
			{
				return false;
			}
		}
	}
}
