/*
 * A line map entry identified by a settable line name.
 */
namespace Kies.Plugin.StoreLib.Navigation
{
    public interface ILinemapItem
    {
        string LineName { get; set; }
    }
}
