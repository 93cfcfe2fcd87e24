/*
 * Four detail tabs numbered zero to three, with Description as zero and the default.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
	public enum DetailTabs
	{
		Description = 0,
		Screenshot,
		Comments,
		Event,
	}
}
