using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// Parses store answers into models outside the model factory: the engines and view models
    /// that get an answer themselves call it. The lists the factory also builds are parsed by the
    /// factory's own parsers, so both read the same tags.
    /// </summary>
    public static class AStoreModelParsingUtil
    {
        private static readonly AStoreModelFactory Parsers = new AStoreModelFactory();

        public static DeviceList ParsingDeviceList(XDocument doc)
        {
            return Parsers.ParsingDeviceList(doc);
        }

        public static IEnumerable<Continent> ParsingContinents(XElement xEl)
        {
            return Parsers.ParsingContinents(xEl);
        }

        /// <summary>
        /// A purchase history answer (purchaseProduct items inside purchaseHistoryList); with
        /// isDetail the purchaseProduct items at any depth, as a detail answer holds them.
        /// </summary>
        public static PurchaseProductList ParsingPurchaseProductList(XDocument doc, bool isDetail = false)
        {
            return isDetail ? Parsers.ParsingPurchaseProductDetail(doc) : Parsers.ParsingPurchaseProductList(doc);
        }

        /// <summary>
        /// The first purchaseProduct of a purchase detail answer, or null when it holds none.
        /// </summary>
        public static PurchaseProduct ParsingFirstPurchaseProduct(XDocument doc)
        {
            return Parsers.ParsingPurchaseProduct(doc).FirstOrDefault();
        }

        /// <summary>
        /// The products of a purchase payment answer (the product bought and those offered with it).
        /// </summary>
        public static IEnumerable<Product> ParsingProductForPurchasePayment(XDocument doc)
        {
            return Parsers.ParsingProduct(doc).ToList();
        }

        /// <summary>
        /// The coupons (couponInfo) an answer lists.
        /// </summary>
        public static IEnumerable<Coupon> ParsingCoupons(XDocument doc)
        {
            return Parsers.ParsingCoupon(doc).ToList();
        }

        public static IEnumerable<DetailDescription> ParsingProductDetailDesc(XDocument doc)
        {
            return doc.Descendants("productDetail").Select(each => new DetailDescription
            {
                Description = AStoreXmlUtil.GetElementValue(each, "productDescription"),
                UpdateLog = AStoreXmlUtil.GetElementValue(each, "updateDescription")
            }).ToList();
        }

        public static IEnumerable<ScreenMovie> ParsingScreenMovie(XDocument doc)
        {
            return doc.Descendants("screenMovie").Select(each => new ScreenMovie
            {
                Movie1 = AStoreXmlUtil.GetElementValue(each, "movie1"),
                Movie2 = AStoreXmlUtil.GetElementValue(each, "movie2"),
                Movie3 = AStoreXmlUtil.GetElementValue(each, "movie3"),
                Movie4 = AStoreXmlUtil.GetElementValue(each, "movie4")
            }).ToList();
        }

        public static IEnumerable<Seller> ParsingSeller(XDocument doc)
        {
            return doc.Descendants("seller").Select(ParsingSellerElement).ToList();
        }

        public static IEnumerable<Seller> ParsingSellerInfo(XDocument doc)
        {
            return doc.Descendants("sellerInfo").Select(ParsingSellerElement).ToList();
        }

        private static Seller ParsingSellerElement(XElement each)
        {
            return new Seller
            {
                SellerName = AStoreXmlUtil.GetElementValue(each, "sellerName"),
                SellerId = AStoreXmlUtil.GetElementValue(each, "sellerId"),
                SellerTradeName = AStoreXmlUtil.GetElementValue(each, "sellerTradeName"),
                Representation = AStoreXmlUtil.GetElementValue(each, "representation"),
                SellerDesc = AStoreXmlUtil.GetElementValue(each, "sellerDesc"),
                SellerSiteUrl = AStoreXmlUtil.GetElementValue(each, "sellerSiteUrl"),
                SellerEmail = AStoreXmlUtil.GetElementValue(each, "sellerEmail"),
                SellerRegisterNum = AStoreXmlUtil.GetElementValue(each, "sellerRegisterNum"),
                ReportNum = AStoreXmlUtil.GetElementValue(each, "reportNum"),
                SellerNum = AStoreXmlUtil.GetElementValue(each, "sellerNum"),
                SellerLocation = AStoreXmlUtil.GetElementValue(each, "sellerLocation"),
                SellerCsSiteUrl = AStoreXmlUtil.GetElementValue(each, "sellerCsSiteUrl"),
                SellerImg = AStoreXmlUtil.GetElementValue(each, "sellerImg"),
                SellerImgTheme = AStoreXmlUtil.GetElementValue(each, "sellerImgTheme")
            };
        }
    }
}
