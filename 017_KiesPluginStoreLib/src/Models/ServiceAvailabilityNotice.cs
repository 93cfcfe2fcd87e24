namespace Kies.Plugin.StoreLib.Models
{
    /// <summary>
    /// The store's notice that the service is not available, and for which period.
    /// </summary>
    public class ServiceAvailabilityNotice : IContentsStoreModel
    {
        public string Title { get; set; }

        public string ImageURI { get; set; }

        public string Content { get; set; }

        public string PeriodTitle { get; set; }

        public string Period { get; set; }
    }
}
