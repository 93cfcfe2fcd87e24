using System.Collections.Generic;
using AMG.Lasso;

namespace Kies.Interface.Multimedia.Metadata
{
	/// <summary>
	/// AMG 로부터 트랙 또는 앨범 정보를 획득할 때 사용된다.
	/// <seealso cref="IAMGWrapHelper"/>
	/// </summary>
	public interface IAMGHelper
	{
		/// <summary>
		/// Looks up track details from a file path, while the other requests take identifiers.
		/// </summary>
		Track RequestTrackInfo(string filePath);
		AlbumTracks RequestAlbumTracksInfo(string trackID);
		/// <summary>
		/// Returns a list of album track sets for one track identifier, where the call above
		/// returns a single set.
		/// </summary>
		IList<AlbumTracks> RequestAlbumTracksInfoList(string trackID);
		Performer RequestPerformerInfo(string performerID);
		Album RequestAlbumInfo(string albumID);
		/// <summary>
		/// Base address used when building artwork links.
		/// </summary>
		string AMGArtworkServerUri { get; }
	}
}
