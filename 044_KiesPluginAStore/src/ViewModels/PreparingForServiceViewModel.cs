namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Page with no state or commands of its own.
    /// </summary>
    public partial class PreparingForServiceViewModel : ManagedViewModelBase
    {
        public PreparingForServiceViewModel()
        {
        }
    }
}
