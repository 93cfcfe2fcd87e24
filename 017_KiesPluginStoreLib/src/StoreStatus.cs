/*
 * Load state of a store: not loaded, normal, or error.
 */
namespace Kies.Plugin.StoreLib
{
    public enum StoreStatus
    {
        NotLoaded,
        Normal,
        Error
    }
}
