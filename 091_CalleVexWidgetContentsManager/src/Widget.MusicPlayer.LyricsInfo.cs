/*
 * Data holders for lyrics. LyricsInfo carries either a song's identifying fields or one
 * position-and-text lyric line, and LyricsInfoCollection is an observable list of them.
 */
namespace CalleVex.Widget.ContentsManager
{
	using System.Collections.ObjectModel;
	using System.Xml.Serialization;

	public class LyricsInfo
	{
		public int No { get; set; }

		public string MUID { get; set; }

		public string Artist { get; set; }

		public string Title { get; set; }

		public string Time { get; set; }


		public string Position { set { postion = value; } get { return postion; } }
		string postion;

		public string Lyrics { set { lyrics = value;} get { return lyrics; } }
		string lyrics;

		public LyricsInfo()
		{
		}

		public LyricsInfo( int no, string muid, string artist, string title, string time )
		{
			this.No = no;
			this.MUID = muid;
			this.Time = time;
			this.Artist = artist;
			this.Title = title;
		}

		/// <summary>
		/// Sets only Position and Lyrics, leaving the song fields null and No at zero.
		/// </summary>
		public LyricsInfo( string syncSet, string lines )
		{
			this.postion = syncSet;
			this.lyrics = lines;
		}
	}
	public class LyricsInfoCollection : ObservableCollection<LyricsInfo>
	{
		public LyricsInfoCollection() : base()
		{
		}
	}
}
