namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// A product's description and its update log, shown on the detail page's description tab.
    /// </summary>
    public class DetailDescription : AStoreModelBase
    {
        public string Description { get; set; }
        public string UpdateLog { get; set; }
    }
}
