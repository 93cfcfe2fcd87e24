/*
 * Internal contract with a single parameterless LoadModel method that returns nothing.
 */
namespace Kies.Plugin.AStore.Interfaces {
    internal interface IAStoreModelLoadable {
        void LoadModel();
    }
}
