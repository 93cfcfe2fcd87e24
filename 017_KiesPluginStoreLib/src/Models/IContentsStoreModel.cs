namespace Kies.Plugin.StoreLib.Models
{
    /// <summary>
    /// Marks a store model: what a data provider parses from a store answer and hands back.
    /// </summary>
    public interface IContentsStoreModel
    {
    }
}
