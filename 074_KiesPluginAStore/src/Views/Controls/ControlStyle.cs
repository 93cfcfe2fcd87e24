/*
 * Ten control styles numbered zero to nine, where None is zero and the default value.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
	public enum ControlStyle
	{
		None = 0,
		Detail,
		CoverFlow,
		List,
		WishList,
		Purchase,
		Downloads,
		PopUp,
		Main,
		Temp,
	}
}
