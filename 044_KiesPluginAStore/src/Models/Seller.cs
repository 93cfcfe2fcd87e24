/*
 * Seller holds a seller's profile as plain strings with no derived values. The constructor sets
 * each string property to empty so readers need no null checks, except SellerNum, which it does
 * not assign and which therefore starts as null. Every property is publicly settable and is filled
 * field by field after construction.
 */
namespace Kies.Plugin.AStore.Models
{
    public class Seller : AStoreModelBase
    {
        public string SellerName { get; set; }
        public string SellerId { get; set; }
        public string SellerTradeName { get; set; }            
        public string Representation { get; set; }            
        public string SellerDesc { get; set; }
        public string SellerSiteUrl { get; set; }
        public string SellerEmail { get; set; }
        public string SellerRegisterNum { get; set; }            
        public string ReportNum { get; set; }
        public string SellerNum { get; set; }
        public string SellerLocation { get; set; }
        public string SellerCsSiteUrl { get; set; }
        public string SellerImg { get; set; }
        public string SellerImgTheme { get; set; }
        public Seller()
        {
            this.SellerName = string.Empty;
            this.SellerId = string.Empty;
            this.SellerTradeName = string.Empty;
            this.Representation = string.Empty;
            this.SellerDesc = string.Empty;
            this.SellerSiteUrl = string.Empty;
            this.SellerEmail = string.Empty;
            this.SellerRegisterNum = string.Empty;
            this.ReportNum = string.Empty;
            this.SellerLocation = string.Empty;
            this.SellerCsSiteUrl = string.Empty;
            this.SellerImg = string.Empty;
            this.SellerImgTheme = string.Empty;
        }
    }
}
