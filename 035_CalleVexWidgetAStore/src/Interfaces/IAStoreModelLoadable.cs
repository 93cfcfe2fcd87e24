/*
 * Internal contract with a single parameterless LoadModel method.
 */
namespace CalleVex.Widget.AStore.Interfaces
{
    interface IAStoreModelLoadable
    {
        void LoadModel();
    }
}
