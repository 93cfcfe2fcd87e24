/*
 * Holds a playlist's title, content type and playlist type, all settable after construction.
 */
using System;

namespace Kies.Interface.Multimedia
{
	public class PlaylistProperty
	{
		/// <summary>
		/// Defaults PlaylistType to User; the three-argument constructor lets a caller such as
		/// SmartPlaylistProperty choose another type.
		/// </summary>
		public PlaylistProperty(String title, EContentsType contentsType)
		{
            Title = title;
            ContentsType = contentsType;
            PlaylistType = EPlaylistType.User;
		}

        public PlaylistProperty(String title, EContentsType contentsType, EPlaylistType playlistType)
        {
            Title = title;
            ContentsType = contentsType;
            PlaylistType = playlistType;
        }

		public String Title
		{
			get;
			set;
		}
		public EContentsType ContentsType
		{
			get;
			set;
		}
		public EPlaylistType PlaylistType
		{
			get;
			set;
		}
	}
}
