/*
 * Pairs a performer with a role; albums list these as Credits.
 */
namespace Kies.Interface.Multimedia.Metadata
{
	public interface IAlbumCreditInfo
	{
		string Id { get; set; }
		IAMGPerformerInfo Performer { get; set; }
		string Role { get; set; }
	}
}
