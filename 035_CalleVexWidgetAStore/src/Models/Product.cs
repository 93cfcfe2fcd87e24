#pragma warning disable 1591
#pragma warning disable 1587
namespace CalleVex.Widget.AStore.Models
{
    /// <summary>
    /// Class Product.
    /// </summary>
    public class Product : AStoreModelBase
    {
        /// <summary>
        /// Gets or sets the content img big.
        /// </summary>
        /// <value>The content img big.</value>
        public string ContentImgBig { get; set; }

        /// <summary>
        /// Gets or sets the content img small.
        /// </summary>
        /// <value>The content img small.</value>
        public string ContentImgSmall { get; set; }

        /// <summary>
        /// Gets or sets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        public string EventType { get; set; }

        /// <summary>
        /// Gets or sets the product ID.
        /// </summary>
        /// <value>The product ID.</value>
        public string ProductID { get; set; }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        /// <value>The product version.</value>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the product desc.
        /// </summary>
        /// <value>The product desc.</value>
        public string ProductDesc { get; set; }

        /// <summary>
        /// Gets or sets the age limit.
        /// </summary>
        /// <value>The age limit.</value>
        public string AgeLimit { get; set; }

        /// <summary>
        /// Gets or sets the size of the file.
        /// </summary>
        /// <value>The size of the file.</value>
        public string FileSize { get; set; }

        /// <summary>
        /// Gets or sets the type of the play.
        /// </summary>
        /// <value>The type of the play.</value>
        public string PlayType { get; set; }

        /// <summary>
        /// Gets or sets the name of the OS.
        /// </summary>
        /// <value>The name of the OS.</value>
        public string OSName { get; set; }

        /// <summary>
        /// Gets or sets the category ID.
        /// </summary>
        /// <value>The category ID.</value>
        public string CategoryID { get; set; }

        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        /// <value>The name of the category.</value>
        public string CategoryName { get; set; }

        /// <summary>
        /// Gets or sets the name of the seller.
        /// </summary>
        /// <value>The name of the seller.</value>
        public string SellerName { get; set; }

        /// <summary>
        /// Gets or sets the seller medal.
        /// </summary>
        /// <value>The seller medal.</value>
        public string SellerMedal { get; set; }

        /// <summary>
        /// Gets or sets the normal price.
        /// </summary>
        /// <value>The normal price.</value>
        public string NormalPrice { get; set; }

        /// <summary>
        /// Gets or sets the selling price.
        /// </summary>
        /// <value>The selling price.</value>
        public string SellingPrice { get; set; }

        /// <summary>
        /// Gets or sets the average rating.
        /// </summary>
        /// <value>The average rating.</value>
        public string AverageRating { get; set; }

        /// <summary>
        /// Gets or sets the available Y N.
        /// </summary>
        /// <value>The available YN.</value>
        public string AvailableYN { get; set; }

        /// <summary>
        /// Gets or sets the available device.
        /// </summary>
        /// <value>The available device.</value>
        public string AvailableDevice { get; set; }

        /// <summary>
        /// Gets or sets the free Y N.
        /// </summary>
        /// <value>The free YN.</value>
        public string FreeYN { get; set; }

        /// <summary>
        /// Gets or sets the free trial Y N.
        /// </summary>
        /// <value>The free trial YN.</value>
        public string FreeTrialYN { get; set; }

        /// <summary>
        /// Gets or sets the register date.
        /// </summary>
        /// <value>The register date.</value>
        public string RegisterDate { get; set; }

        /// <summary>
        /// Gets or sets the os certification Y N.
        /// </summary>
        /// <value>The os certification YN.</value>
        public string OsCertificationYN { get; set; }

        /// <summary>
        /// Gets or sets the languages.
        /// </summary>
        /// <value>The languages.</value>
        public string Languages { get; set; }

        /// <summary>
        /// Gets or sets the buy Y N.
        /// </summary>
        /// <value>The buy YN.</value>
        public string BuyYN { get; set; }
        
        /// <summary>
        /// Gets or sets the event Y N.
        /// </summary>
        /// <value>The event YN.</value>
        public string EventYN { get; set; }

        /// <summary>
        /// Gets or sets the content type.
        /// </summary>
        /// <value>The content type.</value>
        public string ContentType { get; set; }

        /// <summary>
        /// Get or set the Wishlist id.
        /// </summary>
        /// <value>
        /// The id of the wishlistItem 
        /// if the item is already put in the wishlist of the user.
        /// default value : null
        /// </value>
        public string WishListItemID { get; set; }        
    }
}
