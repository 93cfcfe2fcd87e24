using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// The promotion a store notice carries: its type ("02" product, "03" banner, "04" web page),
    /// the value that type acts on, its title and its image.
    /// </summary>
    public class Promotion : AStoreModelBase
    {
        public string Type { get; set; }
        public string Value { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string ImgUrl { get; set; }

        public Promotion(NoticeRequestArgs args)
        {
            this.Type = args.PromotionType;
            this.Value = args.PromotionValue;
            this.Title = args.PromotionTitle;
            this.Content = args.PromotionContent;
            this.ImgUrl = args.PromotionImgUrl;
        }
    }
}
