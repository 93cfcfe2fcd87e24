/*
 * Turns XML responses into model objects. Each list method selects elements by name, copies the
 * text of their child elements into Product, Comment, Question, Coupon or PurchaseProduct
 * properties, and returns the LINQ query itself. The queries are deferred, so nothing is built
 * until a caller enumerates them, and each enumeration walks the XDocument again and creates new
 * objects. A missing child element becomes an empty string, never null. Every list method except
 * ParsingPurchaseProduct returns null instead of an empty sequence when nothing matches.
 * ParsingResultCode reduces resultCode and resultMsg to one ResultDataVerification, and three
 * small helpers read single children of the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Views.Controls;


namespace CalleVex.Widget.AStore.Controllers.Commons
{
    #region Parsing Model Factory
    public sealed partial class AStoreModelFactory
    {
        /// <summary>
        /// Reads product elements at any depth under the child of productList whose name is
        /// optionString, so the caller picks the section by name. Both productList under the root
        /// and that named child must exist: if either is missing, Element returns null and the next
        /// chained call throws NullReferenceException. Returns null when the section holds no
        /// product.
        /// </summary>
        private IEnumerable<Product> ParsingOptionalProductList(XDocument doc, string optionString)
        {
            // The same path is walked here for the count and again by the query below; the count
            // visits every match rather than stopping at the first.
            if (doc.Root.Element("productList").Element(optionString).Descendants("product").Count() == 0)
                return null;

            // The query is deferred. Each Product is created only when the result is enumerated,
            // so enumerating it twice gives two separate sets of objects, and changes made to doc
            // in between show up in the later pass.
            var productCollection = from item
                                    in doc.Root.Element("productList").Element(optionString).Descendants("product")
                                    select new Product
                                    {
                                        // Casting an XElement to string yields its text, or null
                                        // when the element is absent; the ?? turns absence into an
                                        // empty string, so a missing tag and an empty tag look the
                                        // same to callers. Every field stays a string, prices,
                                        // ratings and dates included, with no conversion or
                                        // validation here.
                                        ContentImgBig = (string)item.Element("contentImgBig") ?? string.Empty,
                                        ContentImgSmall = (string)item.Element("contentImgSmall") ?? string.Empty,
                                        EventType = (string)item.Element("eventType") ?? string.Empty,
                                        ProductID = (string)item.Element("productId") ?? string.Empty,
                                        ProductName = (string)item.Element("productName") ?? string.Empty,
                                        ProductVersion = (string)item.Element("productVersion") ?? string.Empty,
                                        ProductDesc = (string)item.Element("productDesc") ?? string.Empty,
                                        RegisterDate = (string)item.Element("registerDate") ?? string.Empty,
                                        AgeLimit = (string)item.Element("ageLimit") ?? string.Empty,
                                        FileSize = (string)item.Element("fileSize") ?? string.Empty,
                                        PlayType = (string)item.Element("playType") ?? string.Empty,
                                        OSName = (string)item.Element("osName") ?? string.Empty,
                                        CategoryID = (string)item.Element("categoryId") ?? string.Empty,
                                        CategoryName = (string)item.Element("categoryName") ?? string.Empty,
                                        SellerName = (string)item.Element("sellerName") ?? string.Empty,
                                        SellerMedal = (string)item.Element("sellerMedal") ?? string.Empty,
                                        NormalPrice = (string)item.Element("normalPrice") ?? string.Empty,
                                        SellingPrice = (string)item.Element("sellingPrice") ?? string.Empty,
                                        AverageRating = (string)item.Element("averageRating") ?? string.Empty,
                                        AvailableDevice = (string)item.Element("availableDevice") ?? string.Empty,
                                        FreeYN = (string)item.Element("freeYn") ?? string.Empty,
                                        FreeTrialYN = (string)item.Element("freeTrialYn") ?? string.Empty,
                                        WishListItemID = (string)item.Element("wishItemId") ?? "",
                                        ContentType = (string)item.Element("contentType") ?? string.Empty
                                    };
            return productCollection;
        }



        /// <summary>
        /// Collects commentInfo elements at any depth, in document order, so comments in nested or
        /// repeated sections are all included. Content is read from the comment child and ID from
        /// commentId, the two places where tag and property names differ. Returns null, not an
        /// empty sequence, when no commentInfo exists.
        /// </summary>
        private IEnumerable<Comment> ParsingComment(XDocument doc)
        {
            if (doc.Descendants("commentInfo").Count() == 0)
                return null;

            var commentCollection = from item
                                    in doc.Descendants("commentInfo")
                                    select new Comment
                                    {
                                        Name = (string)item.Element("name") ?? string.Empty,
                                        Date = (string)item.Element("date") ?? string.Empty,
                                        Content = (string)item.Element("comment") ?? string.Empty,
                                        ID = (string)item.Element("commentId") ?? string.Empty,
                                        ButtonAuthYN = (string)item.Element("buttonAuthYn") ?? string.Empty
                                    };
            return commentCollection;
        }



        /// <summary>
        /// Any element named question, wherever it sits in the document, becomes one Question, in
        /// document order. Returns null when there is none, so callers must test for null before
        /// enumerating.
        /// </summary>
        private IEnumerable<Question> ParsingQuestion(XDocument doc)
        {
            if (doc.Descendants("question").Count() == 0)
                return null;

            var questionCollection = from item
                                     in doc.Descendants("question")
                                     select new Question
                                     {
                                         QuestionID = (string)item.Element("questionId") ?? string.Empty,
                                         CategoryName = (string)item.Element("categoryName") ?? string.Empty,
                                         QuestionTitle = (string)item.Element("questionTitle") ?? string.Empty,
                                         QuestionDate = (string)item.Element("questionDate") ?? string.Empty,
                                         QuestionContent = (string)item.Element("questionContent") ?? string.Empty,
                                         QaStatusCode = (string)item.Element("qaStatusCode") ?? string.Empty,
                                         OrderID = (string)item.Element("orderId") ?? string.Empty,
                                         ShopID = (string)item.Element("shopId") ?? string.Empty,
                                         ProductID = (string)item.Element("productId") ?? string.Empty,
                                         AnswerYN = (string)item.Element("answerYn") ?? string.Empty 
                                     };
            
            return questionCollection;            
        }



        /// <summary>
        /// Builds one Coupon per couponInfo element anywhere in the document, in document order;
        /// returns null when there is none.
        /// </summary>
        private IEnumerable<Coupon> ParsingCoupon(XDocument doc)
        {
            if (doc.Descendants("couponInfo").Count() == 0)
                return null;

            var CouponCollection = from item
                                   in doc.Descendants("couponInfo")
                                   select new Coupon
                                      {
                                          // Tag names differ from property names in two places:
                                          // CouponIssuedDate reads couponIssueDate and ExpireDate
                                          // reads expiredDate. Renaming either the tag or the
                                          // property must keep this mapping, or the value silently
                                          // becomes an empty string.
                                          CouponID = (string)item.Element("couponId") ?? string.Empty,
                                          CouponName = (string)item.Element("couponName") ?? string.Empty,
                                          CouponType = (string)item.Element("couponType") ?? string.Empty,
                                          CouponIssuedSEQ = (string)item.Element("couponIssuedSeq") ?? string.Empty,
                                          CouponIssuedDate = (string)item.Element("couponIssueDate") ?? string.Empty,
                                          NewYN = (string)item.Element("newYn") ?? string.Empty,
                                          DiscountType = (string)item.Element("discountType") ?? string.Empty,
                                          DiscountRate = (string)item.Element("discountRate") ?? string.Empty,
                                          DiscountPrice = (string)item.Element("discountPrice") ?? string.Empty,
                                          ExpireDate = (string)item.Element("expiredDate") ?? string.Empty
                                      };           
            return CouponCollection;
        }



        /// <summary>
        /// Reads purchaseProduct elements at any depth, with the same field mapping as
        /// ParsingPurchaseProduct and ParsingPurchaseProducts. It differs from the former by
        /// returning null when none exist, and from the latter by not restricting the search to
        /// purchaseHistoryList.
        /// </summary>
        private IEnumerable<PurchaseProduct> ParsingQnaPurchaseProduct(XDocument xDoc)
        {
            if (xDoc.Descendants("purchaseProduct").Count() == 0)
                return null;

            var PurchaseProductCollection = from item
                                            in xDoc.Descendants("purchaseProduct")
                                            select new PurchaseProduct
                                            {
                                                // ExpireDate reads the expiredDate tag, as in the
                                                // coupon parser; an absent discountInfo or
                                                // couponApplied tag gives an empty string like every
                                                // other field.
                                                ContentImgSmall = (string)item.Element("contentImgSmall") ?? string.Empty,
                                                EventType = (string)item.Element("eventType") ?? string.Empty,
                                                ProductID = (string)item.Element("productId") ?? string.Empty,
                                                ProductName = (string)item.Element("productName") ?? string.Empty,
                                                CategoryID = (string)item.Element("categoryId") ?? string.Empty,
                                                CategoryName = (string)item.Element("categoryName") ?? string.Empty,
                                                SellerName = (string)item.Element("sellerName") ?? string.Empty,
                                                SellerMedal = (string)item.Element("sellerMedal") ?? string.Empty,
                                                NormalPrice = (string)item.Element("normalPrice") ?? string.Empty,
                                                SellingPrice = (string)item.Element("sellingPrice") ?? string.Empty,
                                                DiscountInfo = (string)item.Element("discountInfo") ?? string.Empty,
                                                FileSize = (string)item.Element("fileSize") ?? string.Empty,
                                                OrderID = (string)item.Element("orderId") ?? string.Empty,
                                                OrderDate = (string)item.Element("orderDate") ?? string.Empty,
                                                ShopID = (string)item.Element("shopId") ?? string.Empty,
                                                UpdateYN = (string)item.Element("updateYn") ?? string.Empty,
                                                ExpireYN = (string)item.Element("expireYn") ?? string.Empty,
                                                ExpireDate = (string)item.Element("expiredDate") ?? string.Empty,
                                                Imei = (string)item.Element("imei") ?? string.Empty,
                                                PaymentMethod = (string)item.Element("paymentMethod") ?? string.Empty,
                                                CouponApplied = (string)item.Element("couponApplied") ?? string.Empty,
                                                ContentType = (string)item.Element("contentType") ?? string.Empty

                                            };
            return PurchaseProductCollection;
        }



        /// <summary>
        /// Has no emptiness test, unlike the other list parsers: when no purchaseProduct lies below
        /// the root, the result is an empty sequence rather than null. The search starts from
        /// doc.Root, so it covers descendants of the root element but not the root element itself.
        /// </summary>
        private IEnumerable<PurchaseProduct> ParsingPurchaseProduct(XDocument xDoc)
        {
            var PurchaseProductCollection = from item
                                            in xDoc.Root.Descendants("purchaseProduct")
                                            select new PurchaseProduct
                                            {
                                                ContentImgSmall = (string)item.Element("contentImgSmall") ?? string.Empty,
                                                EventType = (string)item.Element("eventType") ?? string.Empty,
                                                ProductID = (string)item.Element("productId") ?? string.Empty,
                                                ProductName = (string)item.Element("productName") ?? string.Empty,
                                                CategoryID = (string)item.Element("categoryId") ?? string.Empty,
                                                CategoryName = (string)item.Element("categoryName") ?? string.Empty,
                                                SellerName = (string)item.Element("sellerName") ?? string.Empty,
                                                SellerMedal = (string)item.Element("sellerMedal") ?? string.Empty,
                                                NormalPrice = (string)item.Element("normalPrice") ?? string.Empty,
                                                SellingPrice = (string)item.Element("sellingPrice") ?? string.Empty,
                                                DiscountInfo = (string)item.Element("discountInfo") ?? string.Empty,
                                                FileSize = (string)item.Element("fileSize") ?? string.Empty,
                                                OrderID = (string)item.Element("orderId") ?? string.Empty,
                                                OrderDate = (string)item.Element("orderDate") ?? string.Empty,
                                                ShopID = (string)item.Element("shopId") ?? string.Empty,
                                                UpdateYN = (string)item.Element("updateYn") ?? string.Empty,
                                                ExpireYN = (string)item.Element("expireYn") ?? string.Empty,
                                                ExpireDate = (string)item.Element("expiredDate") ?? string.Empty,
                                                Imei = (string)item.Element("imei") ?? string.Empty,
                                                PaymentMethod = (string)item.Element("paymentMethod") ?? string.Empty,
                                                CouponApplied = (string)item.Element("couponApplied") ?? string.Empty,
                                                ContentType = (string)item.Element("contentType") ?? string.Empty
                                            };
            return PurchaseProductCollection;
        }



        /// <summary>
        /// The emptiness test looks at the whole document, but the query reads only purchaseProduct
        /// elements below the root's purchaseHistoryList child. So the result is null only when no
        /// purchaseProduct exists anywhere; it is an empty sequence when they exist only outside
        /// purchaseHistoryList; and purchaseHistoryList must be present whenever any
        /// purchaseProduct is, because a missing one makes Element return null and the chained
        /// Descendants call throws.
        /// </summary>
        private IEnumerable<PurchaseProduct> ParsingPurchaseProducts(XDocument doc)
        {
            if (doc.Descendants("purchaseProduct").Count() == 0)
                return null;

            var PurchaseProductCollection = from item
                                            in doc.Root.Element("purchaseHistoryList").Descendants("purchaseProduct")
                                            select new PurchaseProduct
                                            {
                                                ContentImgSmall = (string)item.Element("contentImgSmall") ?? string.Empty,
                                                EventType = (string)item.Element("eventType") ?? string.Empty,
                                                ProductID = (string)item.Element("productId") ?? string.Empty,
                                                ProductName = (string)item.Element("productName") ?? string.Empty,
                                                CategoryID = (string)item.Element("categoryId") ?? string.Empty,
                                                CategoryName = (string)item.Element("categoryName") ?? string.Empty,
                                                SellerName = (string)item.Element("sellerName") ?? string.Empty,
                                                SellerMedal = (string)item.Element("sellerMedal") ?? string.Empty,
                                                NormalPrice = (string)item.Element("normalPrice") ?? string.Empty,
                                                SellingPrice = (string)item.Element("sellingPrice") ?? string.Empty,
                                                DiscountInfo = (string)item.Element("discountInfo") ?? string.Empty,
                                                FileSize = (string)item.Element("fileSize") ?? string.Empty,
                                                OrderID = (string)item.Element("orderId") ?? string.Empty,
                                                OrderDate = (string)item.Element("orderDate") ?? string.Empty,
                                                ShopID = (string)item.Element("shopId") ?? string.Empty,
                                                UpdateYN = (string)item.Element("updateYn") ?? string.Empty,
                                                ExpireYN = (string)item.Element("expireYn") ?? string.Empty,
                                                ExpireDate = (string)item.Element("expiredDate") ?? string.Empty,
                                                Imei = (string)item.Element("imei") ?? string.Empty,
                                                PaymentMethod = (string)item.Element("paymentMethod") ?? string.Empty,
                                                CouponApplied = (string)item.Element("couponApplied") ?? string.Empty,
                                                ContentType = (string)item.Element("contentType") ?? string.Empty
                                            };
            return PurchaseProductCollection;
        }



        /// <summary>
        /// Searches the whole document, not a productList section, so product elements from any
        /// part of the response are included. Only six Product properties are assigned per item,
        /// and the remaining ones are not set here. Returns null when no product element exists.
        /// </summary>
        private IEnumerable<Product> ParsingEventProduct(XDocument doc)
        {
            if (doc.Descendants("product").Count() == 0)
                return null;

            var eventProductCollection = from item
                                         in doc.Descendants("product")
                                         select new Product
                                         {
                                             ContentImgBig = (string)item.Element("contentImgBig") ?? string.Empty,
                                             ContentImgSmall = (string)item.Element("contentImgSmall") ?? string.Empty,
                                             ProductName = (string)item.Element("productName") ?? string.Empty,
                                             CategoryName = (string)item.Element("categoryName") ?? string.Empty,
                                             AverageRating = (string)item.Element("averageRating") ?? string.Empty,
                                             NormalPrice = (string)item.Element("normalPrice") ?? string.Empty
                                         };
            return eventProductCollection;
        }



        /// <summary>
        /// Always returns a new ResultDataVerification. With no resultCode element, ErrorCode is
        /// set to the fixed value 9999 and Error to a fixed message. Otherwise every resultCode is
        /// visited in document order, and ErrorCode ends up as the text of the last one.
        /// </summary>
        private ResultDataVerification ParsingResultCode(XDocument doc)
        {
            ResultDataVerification ResultDataVerification = new ResultDataVerification();
            if (doc.Descendants("resultCode").Count() == 0)
            {
                ResultDataVerification.ErrorCode = "9999";
                ResultDataVerification.Error = "Cannot find the resultCode";
            }
            else
            {
                // Later elements overwrite earlier ones. For resultCode values 5 then 0, ErrorCode
                // ends as 0 while Error keeps the message stored during the 5 pass; for 0 then 5,
                // ErrorCode ends as 5 and Error is set during the second pass.
                foreach (XElement element in doc.Descendants("resultCode"))
                {
                    ResultDataVerification.ErrorCode = element.Value;
                    // The test is an exact string comparison on the raw element text, so a value
                    // such as "00" or " 0" counts as non-zero. When the code is "0", Error is not
                    // assigned and keeps whatever value the new object starts with.
                    if (ResultDataVerification.ErrorCode != "0")
                    {
                        // resultMsg elements are searched across the whole document, not tied to
                        // the current resultCode, and the last one found wins; when there is none,
                        // Error is left unassigned.
                        foreach (XElement messageElement in doc.Descendants("resultMsg"))
                        {
                            ResultDataVerification.Error = messageElement.Value;
                        }
                    }
                }
            }
            return ResultDataVerification;
        }


        /// <summary>
        /// Looks only at a direct child of the root, not at deeper descendants; an absent element
        /// gives an empty string.
        /// </summary>
        private string ParsingSingleStringValue(XDocument doc)
        {
            return (string)doc.Root.Element("singleStringValue") ?? string.Empty;
        } 

        /// <summary>
        /// Same single-child lookup as ParsingSingleStringValue, for loginYn; the text is returned
        /// as-is and not converted to a boolean.
        /// </summary>
        private string ParsingLoginYN(XDocument doc)
        {
            return (string)doc.Root.Element("loginYn") ?? string.Empty;
        }

        /// <summary>
        /// Returns the root's totalCount child as text without parsing it as a number; an absent
        /// tag gives an empty string.
        /// </summary>
        private string ParsingTotalCount(XDocument doc)
        {
            return (string)doc.Root.Element("totalCount") ?? string.Empty;
        }
    }
    #endregion
}
