/*
 * Turns XML replies from the store into model objects and status values. The list methods use LINQ
 * to build new Product, Comment, Question, Coupon or PurchaseProduct objects from matching
 * elements. Each copies child element text through AStoreXmlUtil.GetElementValue without
 * converting it, so prices, dates, counts and flags stay strings. ParsingResultCode reduces a
 * reply to one code and one message, and three small readers pull a single named value from the
 * root. No method keeps state between calls, and the list results are lazy: they read the
 * XDocument when enumerated, not when returned, so they see any change made to it in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System.Xml.XPath;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public sealed partial class AStoreModelFactory
    {
        /// <summary>
        /// optionString picks which child of productList is read. The Root and Element lookups run
        /// when the method is called, so a missing section throws at the call itself, while the
        /// per-product mapping only runs during enumeration. WishListItemID is the one field read
        /// with an explicit empty-string default, so an absent wishItemId gives an empty string for
        /// that property.
        /// </summary>
        private IEnumerable<Product> ParsingOptionalProductList(XDocument doc, string optionString)
        {
            // Both Element calls throw NullReferenceException when "productList" or the child
            // named by optionString is missing. Descendants matches "product" at any depth under
            // that child, and the query is lazy, so each enumeration builds new Product objects.
            return doc.Root.Element("productList").Element(optionString).Descendants("product").Select(item => new Product
            {
                ContentImgBig = AStoreXmlUtil.GetElementValue(item, "contentImgBig"),
                ContentImgSmall = AStoreXmlUtil.GetElementValue(item, "contentImgSmall"),
                EventType = AStoreXmlUtil.GetElementValue(item, "eventType"),
                ProductID = AStoreXmlUtil.GetElementValue(item, "productId"),
                ProductName = AStoreXmlUtil.GetElementValue(item, "productName"),
                ProductVersion = AStoreXmlUtil.GetElementValue(item, "productVersion"),
                ProductDesc = AStoreXmlUtil.GetElementValue(item, "productDesc"),
                RegisterDate = AStoreXmlUtil.GetElementValue(item, "registerDate"),
                AgeLimit = AStoreXmlUtil.GetElementValue(item, "ageLimit"),
                FileSize = AStoreXmlUtil.GetElementValue(item, "fileSize"),
                PlayType = AStoreXmlUtil.GetElementValue(item, "playType"),
                OSName = AStoreXmlUtil.GetElementValue(item, "osName"),
                CategoryID = AStoreXmlUtil.GetElementValue(item, "categoryId"),
                CategoryName = AStoreXmlUtil.GetElementValue(item, "categoryName"),
                SellerName = AStoreXmlUtil.GetElementValue(item, "sellerName"),
                SellerMedal = AStoreXmlUtil.GetElementValue(item, "sellerMedal"),
                NormalPrice = AStoreXmlUtil.GetElementValue(item, "normalPrice"),
                SellingPrice = AStoreXmlUtil.GetElementValue(item, "sellingPrice"),
                AverageRating = AStoreXmlUtil.GetElementValue(item, "averageRating"),
                AvailableDevice = AStoreXmlUtil.GetElementValue(item, "availableDeviceGroup"),
                FreeYN = AStoreXmlUtil.GetElementValue(item, "freeYn"),
                FreeTrialYN = AStoreXmlUtil.GetElementValue(item, "freeTrialYn"),
                WishListItemID = AStoreXmlUtil.GetElementValue(item, "wishItemId", ""),
                ContentType = AStoreXmlUtil.GetElementValue(item, "contentType")
            });
        }

        /// <summary>
        /// Comments come back in document order, one per commentInfo element. Each field is the
        /// text the helper returns for that child name, with no conversion.
        /// </summary>
        private IEnumerable<Comment> ParsingComment(XDocument doc)
        {
            // Searches the whole document, so "commentInfo" elements are picked up wherever they
            // sit. A reply with none yields an empty sequence.
            return doc.Descendants("commentInfo").Select(item => new Comment
            {
                Name = AStoreXmlUtil.GetElementValue(item, "name"),
                Date = AStoreXmlUtil.GetElementValue(item, "date"),
                Content = AStoreXmlUtil.GetElementValue(item, "comment"),
                ID = AStoreXmlUtil.GetElementValue(item, "commentId"),
                ButtonAuthYN = AStoreXmlUtil.GetElementValue(item, "buttonAuthYn"),
            });
        }

        /// <summary>
        /// There is one Question per matching element, in document order. The method only maps
        /// fields and never filters by qaStatusCode or answerYn.
        /// </summary>
        private IEnumerable<Question> ParsingQuestion(XDocument doc)
        {
            // Any element named "question" anywhere in the reply becomes a Question, including
            // nested ones.
            return doc.Descendants("question").Select(item => new Question
            {
                QuestionID = AStoreXmlUtil.GetElementValue(item, "questionId"),
                CategoryName = AStoreXmlUtil.GetElementValue(item, "categoryName"),
                QuestionTitle = AStoreXmlUtil.GetElementValue(item, "questionTitle"),
                QuestionDate = AStoreXmlUtil.GetElementValue(item, "questionDate"),
                QuestionContent = AStoreXmlUtil.GetElementValue(item, "questionContent"),
                QaStatusCode = AStoreXmlUtil.GetElementValue(item, "qaStatusCode"),
                OrderID = AStoreXmlUtil.GetElementValue(item, "orderId"),
                ShopID = AStoreXmlUtil.GetElementValue(item, "shopId"),
                ProductID = AStoreXmlUtil.GetElementValue(item, "productId"),
                AnswerYN = AStoreXmlUtil.GetElementValue(item, "answerYn")
            });
        }

        /// <summary>
        /// The search starts at the document rather than the root, so a document without a root
        /// gives an empty sequence. Two properties read differently named elements:
        /// CouponIssuedDate comes from couponIssueDate and ExpireDate from expiredDate. Renaming
        /// either side means changing the string here as well.
        /// </summary>
        internal IEnumerable<Coupon> ParsingCoupon(XDocument doc)
        {
            return doc.Descendants("couponInfo").Select(item => new Coupon
            {
                CouponID = AStoreXmlUtil.GetElementValue(item, "couponId"),
                CouponName = AStoreXmlUtil.GetElementValue(item, "couponName"),
                CouponType = AStoreXmlUtil.GetElementValue(item, "couponType"),
                CouponIssuedSEQ = AStoreXmlUtil.GetElementValue(item, "couponIssuedSeq"),
                CouponIssuedDate = AStoreXmlUtil.GetElementValue(item, "couponIssueDate"),
                NewYN = AStoreXmlUtil.GetElementValue(item, "newYn"),
                DiscountType = AStoreXmlUtil.GetElementValue(item, "discountType"),
                DiscountRate = AStoreXmlUtil.GetElementValue(item, "discountRate"),
                DiscountPrice = AStoreXmlUtil.GetElementValue(item, "discountPrice"),
                ExpireDate = AStoreXmlUtil.GetElementValue(item, "expiredDate")
            });
        }

        /// <summary>
        /// Because it searches from the document, a reply without a root element gives an empty
        /// sequence rather than an exception. Code using this list gets PurchaseProduct objects
        /// whose AvailableDevice is always left at its default.
        /// </summary>
        private IEnumerable<PurchaseProduct> ParsingQnaPurchaseProduct(XDocument xDoc)
        {
            // Same mapping as ParsingPurchaseProduct, except that AvailableDevice is not filled
            // here and the search starts at the document rather than its root.
            return xDoc.Descendants("purchaseProduct").Select(item => new PurchaseProduct
            {
                ContentImgSmall = AStoreXmlUtil.GetElementValue(item, "contentImgSmall"),
                EventType = AStoreXmlUtil.GetElementValue(item, "eventType"),
                ProductID = AStoreXmlUtil.GetElementValue(item, "productId"),
                ProductName = AStoreXmlUtil.GetElementValue(item, "productName"),
                CategoryID = AStoreXmlUtil.GetElementValue(item, "categoryId"),
                CategoryName = AStoreXmlUtil.GetElementValue(item, "categoryName"),
                SellerName = AStoreXmlUtil.GetElementValue(item, "sellerName"),
                SellerMedal = AStoreXmlUtil.GetElementValue(item, "sellerMedal"),
                NormalPrice = AStoreXmlUtil.GetElementValue(item, "normalPrice"),
                SellingPrice = AStoreXmlUtil.GetElementValue(item, "sellingPrice"),
                DiscountInfo = AStoreXmlUtil.GetElementValue(item, "discountInfo"),
                FileSize = AStoreXmlUtil.GetElementValue(item, "fileSize"),
                OrderID = AStoreXmlUtil.GetElementValue(item, "orderId"),
                OrderDate = AStoreXmlUtil.GetElementValue(item, "orderDate"),
                ShopID = AStoreXmlUtil.GetElementValue(item, "shopId"),
                UpdateYN = AStoreXmlUtil.GetElementValue(item, "updateYn"),
                ExpireYN = AStoreXmlUtil.GetElementValue(item, "expireYn"),
                ExpireDate = AStoreXmlUtil.GetElementValue(item, "expiredDate"),
                Imei = AStoreXmlUtil.GetElementValue(item, "imei"),
                PaymentMethod = AStoreXmlUtil.GetElementValue(item, "paymentMethod"),
                CouponApplied = AStoreXmlUtil.GetElementValue(item, "couponApplied"),
                ContentType = AStoreXmlUtil.GetElementValue(item, "contentType")
            });
        }

        /// <summary>
        /// Nested purchaseProduct elements each become their own object, so a product placed inside
        /// another one yields two entries.
        /// </summary>
        internal IEnumerable<PurchaseProduct> ParsingPurchaseProduct(XDocument xDoc)
        {
            // Starts at Root, so a document without a root element throws here instead of yielding
            // an empty sequence.
            return xDoc.Root.Descendants("purchaseProduct").Select(item => new PurchaseProduct
            {
                ContentImgSmall = AStoreXmlUtil.GetElementValue(item, "contentImgSmall"),
                EventType = AStoreXmlUtil.GetElementValue(item, "eventType"),
                ProductID = AStoreXmlUtil.GetElementValue(item, "productId"),
                ProductName = AStoreXmlUtil.GetElementValue(item, "productName"),
                CategoryID = AStoreXmlUtil.GetElementValue(item, "categoryId"),
                CategoryName = AStoreXmlUtil.GetElementValue(item, "categoryName"),
                SellerName = AStoreXmlUtil.GetElementValue(item, "sellerName"),
                SellerMedal = AStoreXmlUtil.GetElementValue(item, "sellerMedal"),
                NormalPrice = AStoreXmlUtil.GetElementValue(item, "normalPrice"),
                SellingPrice = AStoreXmlUtil.GetElementValue(item, "sellingPrice"),
                DiscountInfo = AStoreXmlUtil.GetElementValue(item, "discountInfo"),
                FileSize = AStoreXmlUtil.GetElementValue(item, "fileSize"),
                OrderID = AStoreXmlUtil.GetElementValue(item, "orderId"),
                OrderDate = AStoreXmlUtil.GetElementValue(item, "orderDate"),
                ShopID = AStoreXmlUtil.GetElementValue(item, "shopId"),
                UpdateYN = AStoreXmlUtil.GetElementValue(item, "updateYn"),
                ExpireYN = AStoreXmlUtil.GetElementValue(item, "expireYn"),
                ExpireDate = AStoreXmlUtil.GetElementValue(item, "expiredDate"),
                Imei = AStoreXmlUtil.GetElementValue(item, "imei"),
                PaymentMethod = AStoreXmlUtil.GetElementValue(item, "paymentMethod"),
                CouponApplied = AStoreXmlUtil.GetElementValue(item, "couponApplied"),
                ContentType = AStoreXmlUtil.GetElementValue(item, "contentType"),

                AvailableDevice = AStoreXmlUtil.GetElementValue(item, "availableDeviceGroup")

            });
           

        }

        /// <summary>
        /// doc.Root and the purchaseHistoryList lookup run when the method is called, so a missing
        /// list throws from the call itself, not from later enumeration. The field mapping is the
        /// same as in ParsingPurchaseProduct, AvailableDevice included.
        /// </summary>
        private IEnumerable<PurchaseProduct> ParsingPurchaseProducts(XDocument doc)
        {
            // Throws NullReferenceException if the root has no "purchaseHistoryList" child.
            // Purchase products outside that list are ignored.
            return doc.Root.Element("purchaseHistoryList").Descendants("purchaseProduct").Select(item => new PurchaseProduct
            {
                ContentImgSmall = AStoreXmlUtil.GetElementValue(item, "contentImgSmall"),
                EventType = AStoreXmlUtil.GetElementValue(item, "eventType"),
                ProductID = AStoreXmlUtil.GetElementValue(item, "productId"),
                ProductName = AStoreXmlUtil.GetElementValue(item, "productName"),
                CategoryID = AStoreXmlUtil.GetElementValue(item, "categoryId"),
                CategoryName = AStoreXmlUtil.GetElementValue(item, "categoryName"),
                SellerName = AStoreXmlUtil.GetElementValue(item, "sellerName"),
                SellerMedal = AStoreXmlUtil.GetElementValue(item, "sellerMedal"),
                NormalPrice = AStoreXmlUtil.GetElementValue(item, "normalPrice"),
                SellingPrice = AStoreXmlUtil.GetElementValue(item, "sellingPrice"),
                DiscountInfo = AStoreXmlUtil.GetElementValue(item, "discountInfo"),
                FileSize = AStoreXmlUtil.GetElementValue(item, "fileSize"),
                OrderID = AStoreXmlUtil.GetElementValue(item, "orderId"),
                OrderDate = AStoreXmlUtil.GetElementValue(item, "orderDate"),
                ShopID = AStoreXmlUtil.GetElementValue(item, "shopId"),
                UpdateYN = AStoreXmlUtil.GetElementValue(item, "updateYn"),
                ExpireYN = AStoreXmlUtil.GetElementValue(item, "expireYn"),
                ExpireDate = AStoreXmlUtil.GetElementValue(item, "expiredDate"),
                Imei = AStoreXmlUtil.GetElementValue(item, "imei"),
                PaymentMethod = AStoreXmlUtil.GetElementValue(item, "paymentMethod"),
                CouponApplied = AStoreXmlUtil.GetElementValue(item, "couponApplied"),
                ContentType = AStoreXmlUtil.GetElementValue(item, "contentType"),

                AvailableDevice = AStoreXmlUtil.GetElementValue(item, "availableDeviceGroup")

            });

        }

        /// <summary>
        /// Unlike ParsingOptionalProductList, this needs no productList wrapper and searches the
        /// whole document. For example, two product elements in different sections give two
        /// Products.
        /// </summary>
        private IEnumerable<Product> ParsingEventProduct(XDocument doc)
        {
            // Fills only the six fields an event listing shows. Every other Product property keeps
            // its default.
            return doc.Descendants("product").Select(item => new Product
            {
                ContentImgBig = AStoreXmlUtil.GetElementValue(item, "contentImgBig"),
                ContentImgSmall = AStoreXmlUtil.GetElementValue(item, "contentImgSmall"),
                ProductName = AStoreXmlUtil.GetElementValue(item, "productName"),
                CategoryName = AStoreXmlUtil.GetElementValue(item, "categoryName"),
                AverageRating = AStoreXmlUtil.GetElementValue(item, "averageRating"),
                NormalPrice = AStoreXmlUtil.GetElementValue(item, "normalPrice"),
            });
        }

        /// <summary>
        /// Returns a ResultDataVerification whose ErrorCode is the text of the last resultCode, or
        /// "9999" when there is none. Error is written only when no code exists or a nonzero code
        /// was seen. The document is walked once to count the codes and again to read them.
        /// </summary>
        private ResultDataVerification ParsingResultCode(XDocument doc)
        {
            // A new object is made on each call, so no code or message carries over from an
            // earlier reply.
            ResultDataVerification v = new ResultDataVerification();
            // A reply with no resultCode at all is reported as code "9999" with a fixed message,
            // so callers always get a non-null ErrorCode.
            if (doc.Descendants("resultCode").Count() == 0)
            {
                v.ErrorCode = "9999";
                v.Error = "Cannot find the resultCode";
            }
            else
            {
                // If several resultCode elements exist, the last one wins, since each pass
                // overwrites ErrorCode.
                foreach (XElement item in doc.Descendants("resultCode"))
                {
                    // XElement.Value joins all text inside the element, including the text of
                    // child elements, and the comparison uses that joined text. Worked case: codes
                    // "3" then "0" with a single resultMsg "m" end with ErrorCode "0" and Error
                    // "m".
                    v.ErrorCode = item.Value;
                    // This is an ordinal string comparison, so only exactly "0" counts as success.
                    // "00" or " 0" is treated as an error.
                    if (v.ErrorCode != "0")
                    {
                        // The message is the last resultMsg in the whole document, not one paired
                        // with this code. If no resultMsg exists, Error is left as it was. A later
                        // "0" code does not clear a message set by an earlier nonzero code.
                        foreach (XElement sub in doc.Descendants("resultMsg"))
                        {
                            // The whole document is scanned for resultMsg once per nonzero code.
                            // With three nonzero codes and two messages that means six
                            // assignments, all ending on the last message.
                            v.Error = sub.Value;
                        }
                    }
                }
            }
            // When every code is "0", Error keeps whatever value a new ResultDataVerification
            // starts with.
            return v;
        }

        /// <summary>
        /// Nothing here converts the value; it is passed back exactly as the helper returns it.
        /// </summary>
        private string ParsingSingleStringValue(XDocument doc)
        {
            // Reads the value from the root element, so the name must appear there.
            return AStoreXmlUtil.GetElementValue(doc.Root, "singleStringValue");
        }

        private string ParsingLoginYN(XDocument doc)
        {
            // The login flag comes back as text, not a bool, so comparing it is left to the
            // caller.
            return AStoreXmlUtil.GetElementValue(doc.Root, "loginYn");
        }

        private string ParsingTotalCount(XDocument doc)
        {
            // The count is a string; no numeric parsing happens here, so a non-numeric value
            // reaches the caller as text.
            return AStoreXmlUtil.GetElementValue(doc.Root, "totalCount");
        }

    }

}
