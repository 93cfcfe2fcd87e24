/*
 * One disc of an album: a back-reference to the album plus its tracks.
 */
using System.Collections.Generic;

namespace Kies.Interface.Multimedia.Metadata
{
	public interface IAlbumDiscInfo
	{
		IAMGAlbumInfo Album { get; set; }
		int Length { get; set; }
		int Number { get; set; }
		IList<IAMGTrackInfo> Tracks { get; set; }
	}
}
