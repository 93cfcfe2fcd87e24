/*
 * Has no state or behaviour of its own; everything comes from ManagedViewModelBase.
 */
namespace Kies.Plugin.AStore.ViewModels
{
    public class PreparingForServiceViewModel : ManagedViewModelBase
    {
        public PreparingForServiceViewModel()
        {
        }
    }
}
