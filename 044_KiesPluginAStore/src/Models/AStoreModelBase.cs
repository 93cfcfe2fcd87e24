namespace Kies.Plugin.AStore.Models {
    /// <summary>
    /// Shared base type for the add-on's models. It holds no state.
    /// </summary>
    public abstract partial class AStoreModelBase {
        protected AStoreModelBase() {
        }
    }
}
