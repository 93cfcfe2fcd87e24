
namespace Kies.Plugin.AStore.Controllers.Commons
{
    using static Kies.Plugin.AStore.Models.CommonResource;

    /// <summary>
    /// Breadcrumb entry for a banner's product list, keeping the request args so the same list can
    /// be requested again when the user steps back. Its title is the banner's title.
    /// </summary>
    public class AStoreBannerListLineMapItem : AStoreLineMapItem
    {
        private AStoreBannerProductListRequestArgs _bannerListArgs;

        public AStoreBannerProductListRequestArgs BannerListArgs
        {
            get { return _bannerListArgs; }
        }

        public AStoreBannerListLineMapItem(PageName pageViewName, AStoreBannerProductListRequestArgs args)
            : this(pageViewName, args, false)
        { }

        public AStoreBannerListLineMapItem(PageName pageViewName, AStoreBannerProductListRequestArgs args, bool isLastItem)
            : base(pageViewName, args.BannerListTitle, isLastItem)
        {
            this._bannerListArgs = args;
        }
    }

    /// <summary>
    /// Breadcrumb entry for a seller's product list (the seller page); its title is the seller
    /// page's title.
    /// </summary>
    public class AStoreSellerPageLineMapItem : AStoreLineMapItem
    {
        private AStoreProductListBySellerRequestArgs _sellerProductListArgs;

        public AStoreProductListBySellerRequestArgs SellerProductListArgs
        {
            get { return _sellerProductListArgs; }
        }

        public AStoreSellerPageLineMapItem(PageName pageViewName, AStoreProductListBySellerRequestArgs args)
            : this(pageViewName, args, false)
        { }

        public AStoreSellerPageLineMapItem(PageName pageViewName, AStoreProductListBySellerRequestArgs args, bool isLastItem)
            : base(pageViewName, StringResource.AQuavilorApps402, isLastItem)
        {
            this._sellerProductListArgs = args;
        }
    }

    /// <summary>
    /// Breadcrumb entry for a product's detail page; its title is the product's name.
    /// </summary>
    public class AStoreProductDetailLineMapItem : AStoreLineMapItem
    {
        private AStoreProductDetailRequestArgs _productDetailArgs;

        public AStoreProductDetailRequestArgs ProductDetailArgs
        {
            get { return _productDetailArgs; }
        }

        public AStoreProductDetailLineMapItem(PageName pageViewName, AStoreProductDetailRequestArgs args)
            : this(pageViewName, args, false)
        { }

        public AStoreProductDetailLineMapItem(PageName pageViewName, AStoreProductDetailRequestArgs args, bool isLastItem)
            : base(pageViewName, args.ProductName, isLastItem)
        {
            this._productDetailArgs = args;
        }
    }
}
