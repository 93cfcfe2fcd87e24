/*
 * Carries track, artist and album IDs and names, with an enum choosing which kind of item a
 * music-buy search targets.
 */
namespace Kies.Interface.Multimedia.Metadata
{
	public interface IAMGMusicBuyInfo
	{
		string TrackName { get; set; }
		string TrackID { get; set; }
		string ArtistID { get; set; }
		string ArtistName { get; set; }
		string AlbumID { get; set; }
		string AlbumName { get; set; }
		MusicBuySearchTargetType MusicBuySearchTarget { get; set; }
	}

	public enum MusicBuySearchTargetType
	{
		None,
		Album,
		Artist,
		Genre
	}
}
