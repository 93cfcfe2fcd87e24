/*
 * Id and name pair listed as Styles by albums and performers.
 */
namespace Kies.Interface.Multimedia.Metadata
{
	public interface IStyleInfo
	{
		string Id { get; set; }
		string Name { get; set; }
	}
}
