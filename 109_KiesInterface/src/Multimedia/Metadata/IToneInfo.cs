/*
 * Id and name pair that albums list as their Tones.
 */
namespace Kies.Interface.Multimedia.Metadata
{
	public interface IToneInfo
	{
		string Id { get; set; }
		string Name { get; set; }
	}
}
