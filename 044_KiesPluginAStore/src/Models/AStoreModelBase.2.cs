/*
 * Empty abstract base type; its protected constructor allows creation only through subclasses.
 */
namespace Kies.Plugin.AStore.Models
{
    public abstract class AStoreModelBase
    {
        protected AStoreModelBase()
        {
        }
    }
}
