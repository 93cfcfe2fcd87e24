/*
 * Gives an object an optional tail model, with a presence flag and serialized text.
 */
namespace Kies.Plugin.StoreLib.Interfaces
{
    public interface IHavingTailModel
    {
        string SerializeTailModel();
        ITailModel TailModel { get; set; }
        bool HasTailModel { get; }
    }
}
