/*
 * Four background kinds numbered zero to three, where None is zero and therefore the default.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
	public enum BgTypes
	{
	    None = 0,
	    Black,
	    White,
	    Transparent
	}
}
