namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// One recommended (hot) search keyword.
    /// </summary>
    public class Recommend : AStoreModelBase
    {
        public string Content { get; set; }
    }
}
