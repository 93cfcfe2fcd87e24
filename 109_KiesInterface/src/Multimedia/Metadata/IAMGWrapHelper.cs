/*
 * Converts AMG.Lasso Track, Album and Performer objects, like those IAMGHelper returns, into XML
 * strings or into this namespace's info interfaces, and rebuilds those interfaces from XML.
 */
using AMG.Lasso;

namespace Kies.Interface.Multimedia.Metadata
{
	public interface IAMGWrapHelper
	{
		string ConvertTrackInfoToXml(Track trackInfo);
		string ConvertAlbumInfoToXml(Album album, bool isLargeSizeArtwork, bool isAlbumArtDownload);
		string ConvertPerformerInfoToXml(Performer performerInfo);
		IAMGPerformerInfo ConvertToPerformerInfo(Performer performerInfo);
		IAMGAlbumInfo ConvertToAlbumInfo(Album albumInfo, bool bExcept);
		IAMGTrackInfo ConvertToTrackInfo(Track trackInfo);
		IAMGPerformerInfo GetPerformerInfo(string xml);
		IAMGAlbumInfo GetAlbumInfo(string xml);
		IAMGTrackInfo GetTrackInfo(string xml);
	}
}
