/*
 * Empty abstract base with a protected constructor for model classes.
 */
namespace Kies.Plugin.AStore.Models {
    public abstract class AStoreModelBase {
        protected AStoreModelBase() {
        }
    }
}
