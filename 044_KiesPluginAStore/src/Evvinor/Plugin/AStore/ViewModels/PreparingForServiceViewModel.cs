/*
 * An empty view model that takes all its behaviour from ManagedViewModelBase.
 */
namespace Evvinor.Plugin.AStore.ViewModels
{
	public class PreparingForServiceViewModel : ManagedViewModelBase
	{
	}
}
