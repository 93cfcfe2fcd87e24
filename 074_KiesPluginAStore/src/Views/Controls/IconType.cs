/*
 * Two icon kinds where Normal, not None, is zero and thus the default value.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
	public enum IconType
	{
		Normal = 0,
		None
	}
}
