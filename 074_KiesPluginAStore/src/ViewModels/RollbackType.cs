/*
 * Three rollback kinds numbered zero to two, with PlguinInit as zero and the default.
 */
namespace Kies.Plugin.AStore.ViewModels
{
	public enum RollbackType
	{
		PlguinInit = 0,
		StoreInit,
		HomeInit,
	}
}
