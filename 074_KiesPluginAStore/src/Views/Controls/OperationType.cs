/*
 * Three operation stages numbered zero to two, with Loading as zero and the default.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
	public enum OperationType
	{
		Loading = 0,
		Execute,
		Unloading,
	}
}
