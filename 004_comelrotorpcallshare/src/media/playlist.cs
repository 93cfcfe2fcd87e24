using System.Collections.Generic;


namespace com.elrotor.pc.allshare.media
{
    /// <summary>
    /// Holds an ordered list of content assembled through PlaylistBuilder.
    /// </summary>
    public class Playlist
    {
		// Public class to build Playlist 
		public class PlaylistBuilder
		{
			List<Content> mPlaylist = null;

			// Inits the Playlist builder 
			public PlaylistBuilder()
			{
				// Inits list
				mPlaylist = new List<Content>();
			}

			/// <summary>
			/// Adds content to the playlist
			/// </summary>
			public PlaylistBuilder addContent(Content content)
			{
				// Returns the builder so calls can be chained.
				mPlaylist.Add(content);
				return this;
			}

			/// <summary>
			/// Returns the prepared playlist 
			/// </summary>
			public List<Content> getPlaylist()
			{
				// Hands out the builder's own list, so later additions still show in it.
				return mPlaylist;
			}
			
		}// end of class PlayListBuilder

		// Private constructor to init Playlist 
		private Playlist(PlaylistBuilder playlistBuilder)
		{
			mPlaylist = playlistBuilder.getPlaylist();
		}

		// To return playlist
		public List<Content> getPlaylist()
		{
			// Never returns null; a missing list reads as empty.
			if (mPlaylist == null)
				return new List<Content>();
			return mPlaylist;
		}

		// List<Content> array to hold Playlist
		private List<Content> mPlaylist;

	}// end of class Playlist
    

}
