using System;
using com.elrotor.pc.allshare;

namespace com.elrotor.pc.allshare.media
{
	/// <summary>
	/// Content to be shown or played on a device
	/// </summary>
	public class Content
	{
		public ContentType contentType;
		public content_item remoteContent;
		public web_content webContent;
		public string filepath;
		/// <summary>
		/// Filled by the show response with the URL the device reports.
		/// </summary>
		public Resp resp;

		//from phone to elrotor device
		public int startingTime = 0;//only for performing resume play, unit is millisecond(0.001seconds)

		public Content() { }

		/// <summary>
		/// Builds local content from the builder's file path (the form the other version of this
		/// library has); the caller may still set the public fields afterwards.
		/// </summary>
		public Content(LocalContentBuilder builder)
		{
			contentType = ContentType.LOCAL_CONTENT;
			filepath = builder.getFilepath();
		}

		/// <summary>
		/// Holds the file path and the track details of local content. Callers keep one builder and
		/// reuse it, so values set earlier stay for later content. The native local-content play
		/// call takes only the path and the starting time, so the details stay on the builder.
		/// </summary>
		public class LocalContentBuilder
		{
			private string filepath;
			private string albumTitle;
			private string genre;
			private string albumArt;
			private string artist;
			private DateTime date;
			private string userName;

			public LocalContentBuilder()
			{
				filepath = null;
			}

			public LocalContentBuilder setLocalContent(string filepath)
			{
				this.filepath = filepath; return this;
			}

			public string getFilepath()
			{
				return filepath;
			}

			public LocalContentBuilder setAlbumTitle(string albumTitle)
			{
				this.albumTitle = albumTitle; return this;
			}

			public LocalContentBuilder setGenre(string genre)
			{
				this.genre = genre; return this;
			}

			public LocalContentBuilder setAlbumArt(string albumArt)
			{
				this.albumArt = albumArt; return this;
			}

			public LocalContentBuilder setArtist(string artist)
			{
				this.artist = artist; return this;
			}

			public LocalContentBuilder setDate(DateTime date)
			{
				this.date = date; return this;
			}

			public LocalContentBuilder setUserName(string userName)
			{
				this.userName = userName; return this;
			}
		}
	}


} // com.elrotor.pc.allshare.media
