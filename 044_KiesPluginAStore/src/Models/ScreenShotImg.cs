namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// One screenshot of a product's detail page.
    /// </summary>
    public class ScreenShotImg : AStoreModelBase
    {
        public string ImageUrl { get; set; }
    }
}
