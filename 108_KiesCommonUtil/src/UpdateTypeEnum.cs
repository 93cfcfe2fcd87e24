/*
 * Enumerates the update categories, covering stores, services, drivers, resources and Kies
 * versions.
 */
namespace Kies.Common.Util
{
	public enum UpdateTypeEnum
	{
		MusicStore,
		EbookStore,
		PodcastService,
		AStore,
		AppStore,
		ReadersHub,
		PhotoAuthorManager,
		KiesAirMessage,
		DeviceDriver,
		Res,
		StoryAlbum,
		Kies3,
		Kies4
	}
}
