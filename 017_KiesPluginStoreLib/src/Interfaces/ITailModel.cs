/*
 * A tail model that turns itself into a string form.
 */
namespace Kies.Plugin.StoreLib.Interfaces
{
    public interface ITailModel
    {
        string SerializeTailModel();
    }
}
