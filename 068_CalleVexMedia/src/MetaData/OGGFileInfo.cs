using CalleVex.Common.Data;
using OGGFileInfoCOMLib;

namespace CalleVex.Media.MetaData
{
	/// <summary>
	/// Reads and writes OGG tags and the mood data through the COM tag library.
	/// </summary>
	public class OGGFileInfo
	{
		#region Member Variable
		private readonly OGGFileInfoManagerClass _oggLib = null;
		/// <summary>
		/// The mood texts are indexed by MoodType - 1, for mood types 1 to 4.
		/// </summary>
		private readonly string[] _moodString = new string[4];
		#endregion

		#region Constructor
		/// <summary>
		/// 생성자. OGGFileXInfoCom 객체를 만든다.
		/// </summary>
		public OGGFileInfo()
		{
			this._oggLib = new OGGFileInfoManagerClass();

			this._moodString[0] = "신나는곡";
			this._moodString[1] = "열정적인곡";
			this._moodString[2] = "감미로운곡";
			this._moodString[3] = "조용한곡";
		}
		#endregion

		#region Member Function
		/// <summary>
		/// OGG 파일의 헤더정보를 가져온다.
		/// </summary>
		/// <param name="musicInfo">재생 정보</param>
		/// <returns>성공 ? true : false </returns>
		public bool GetFileInfo(ref MusicInfo musicInfo)
		{
			if (musicInfo.FilePath.Length == 0)
			{
				return false;
			}

			try
			{
				// For UNICODE 지원
				int nRet = this._oggLib.ReadFile(musicInfo.FilePath);
				// The library returns a value below 1 for failure.
				if (nRet < 1)
				{
					return false;
				}

				musicInfo.Title = this._oggLib.Title;
				musicInfo.Album = this._oggLib.Album;
				musicInfo.Artist = this._oggLib.Artist;
				musicInfo.AlbumArtist = this._oggLib.AlbumArtist;
				musicInfo.Genre = this._oggLib.Genre;
				musicInfo.Composer = this._oggLib.Composer;
				musicInfo.Comment = this._oggLib.Comment;
				musicInfo.Lyrics = this._oggLib.Lyrics;
				musicInfo.TrackNo = this._oggLib.TrackNo;
				musicInfo.TotalTrack = this._oggLib.TotalTrackNumber;

				int nYear = 0;
				if (this._oggLib.Date != null)
				{
					// Only a leading plain integer parses. A date such as "2001-05" leaves the
					// year at 0.
					int.TryParse(this._oggLib.Date, out nYear);
				}
				musicInfo.Year = nYear;

				musicInfo.SampleRate = this._oggLib.SampleRate;
				musicInfo.Bitrate = (int)this._oggLib.Bitrate;
				musicInfo.PlayLength = (long)this._oggLib.Length;
				musicInfo.GracenoteTagID = this._oggLib.GracenoteFileID;
				musicInfo.MoodType = this._oggLib.MoodTypeNum;
			}
			catch
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// OGG 파일에 헤더 정보를 쓴다.
		/// </summary>
		/// <param name="musicInfo">재생 정보</param>
		/// <param name="isLyricsUpdate">가사 갱신 여부</param>
        /// <returns>성공 ? true : false</returns>
        public bool SetFileInfo(MusicInfo musicInfo, bool isLyricsUpdate)
        {
			if (musicInfo.FilePath.Length == 0)
			{
				return false;
			}

            try
            {
				this._oggLib.FileName = musicInfo.FilePath;
				this._oggLib.Title = musicInfo.Title;
				this._oggLib.Album = musicInfo.Album;
				this._oggLib.Artist = musicInfo.Artist;
				this._oggLib.AlbumArtist = musicInfo.AlbumArtist;
				this._oggLib.Genre = musicInfo.Genre;
				this._oggLib.Composer = musicInfo.Composer;
				this._oggLib.Comment = musicInfo.Comment;
				if (isLyricsUpdate == true)
				{
					this._oggLib.Lyrics = musicInfo.Lyrics;
				}
				this._oggLib.TrackNo = musicInfo.TrackNo;
				this._oggLib.TotalTrackNumber = musicInfo.TotalTrack;
				// A year of 0 is written as "0", not left empty.
				this._oggLib.Date = musicInfo.Year.ToString();

				// The ID is written only when the currently loaded field is already non-empty.
				if (string.IsNullOrEmpty(this._oggLib.GracenoteFileID) == false)
				{
					this._oggLib.GracenoteFileID = musicInfo.GracenoteTagID;
				}

				// 해당 함수는 Mood정보가 있을경우에만 설정되므로 별도 처리없이 호출
				// 해당 파일의 DB정보로 OGG파일의 정보를 변경해주기 위해 바로 저장.
				SetMoodInfo(musicInfo, false);

				int nRet = this._oggLib.WriteFile();
				if (nRet < 1)
				{
					return false;
				}
            }
            catch
            {
                return false;
            }

            return true;
        }

		/// <summary>
		/// OGG 파일에 무드 정보를 저장한다.
		/// </summary>
		/// <param name="musicInfo">재생 정보</param>
		/// <param name="writeNow">SetFileInfo시에 Mood 정보도 기록되어야 하므로 false로 넘어옴 즉시 저장</param>
		/// <returns></returns>
		public bool SetMoodInfo(MusicInfo musicInfo, bool writeNow)
		{
			// 무드 정보가 없다면 Return
			if (musicInfo.MoodType < 1 || musicInfo.MoodType > 4)
			{
				return false;
			}

			// Mood version "1.0" with the mood text from the fixed table. A writeNow of true
			// becomes 1.
			this._oggLib.SetMoodInfo("1.0", (uint)musicInfo.MoodType, this._moodString[musicInfo.MoodType - 1], System.Convert.ToInt32(writeNow));
			
			return true;
		}

		/// <summary>
		/// OGG 파일에 무드 정보를 저장한다.
		/// </summary>
		/// <param name="strFilePath">유니코드 경로</param>
		/// <param name="nMoodType">무드 타입</param>
		/// <param name="strMoodString">무드 정보</param>
		/// <returns></returns>
		public bool SetMoodInfo(string strFilePath, int nMoodType, string strMoodString)
		{
			// 무드 정보가 없다면 Return
			if (nMoodType < 1 || nMoodType > 4)
			{
				return false;
			}
			
			// Writes the mood data straight to the given file, apart from the tag fields staged by
			// SetFileInfo.
			int nRet = this._oggLib.SetMoodInfo_ThisFile(strFilePath, (uint)nMoodType, strMoodString);
			if (nRet < 1)
			{
				return false;
			}

			return true;
		}
		#endregion
	}
}
