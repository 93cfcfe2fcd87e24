/*
 * Id and name pair that albums list as their Themes.
 */
namespace Kies.Interface.Multimedia.Metadata
{
	public interface IThemeInfo
	{
		string Id { get; set; }
		string Name { get; set; }
	}
}
