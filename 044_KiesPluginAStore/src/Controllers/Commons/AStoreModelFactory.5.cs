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
        private IEnumerable<Product> ParsingOptionalProductList(XDocument doc, string optionString)
        {
            // Both Element calls throw NullReferenceException when "productList" or the child
            // named by optionString is missing. Descendants matches "product" at any depth under
            // that child, and the query is lazy, so each enumeration builds new Product objects.
            return doc.Root.Element("productList").Element(optionString).Descendants("product").Select(item => new Product
            {
                ContentImgBig = AStoreUtil.GetElementValue(item, "contentImgBig"),
                ContentImgSmall = AStoreUtil.GetElementValue(item, "contentImgSmall"),
                EventType = AStoreUtil.GetElementValue(item, "eventType"),
                ProductID = AStoreUtil.GetElementValue(item, "productId"),
                ProductName = AStoreUtil.GetElementValue(item, "productName"),
                ProductVersion = AStoreUtil.GetElementValue(item, "productVersion"),
                ProductDesc = AStoreUtil.GetElementValue(item, "productDesc"),
                RegisterDate = AStoreUtil.GetElementValue(item, "registerDate"),
                AgeLimit = AStoreUtil.GetElementValue(item, "ageLimit"),
                FileSize = AStoreUtil.GetElementValue(item, "fileSize"),
                PlayType = AStoreUtil.GetElementValue(item, "playType"),
                OSName = AStoreUtil.GetElementValue(item, "osName"),
                CategoryID = AStoreUtil.GetElementValue(item, "categoryId"),
                CategoryName = AStoreUtil.GetElementValue(item, "categoryName"),
                SellerName = AStoreUtil.GetElementValue(item, "sellerName"),
                SellerMedal = AStoreUtil.GetElementValue(item, "sellerMedal"),
                NormalPrice = AStoreUtil.GetElementValue(item, "normalPrice"),
                SellingPrice = AStoreUtil.GetElementValue(item, "sellingPrice"),
                AverageRating = AStoreUtil.GetElementValue(item, "averageRating"),
                AvailableDevice = AStoreUtil.GetElementValue(item, "availableDeviceGroup"),
                FreeYN = AStoreUtil.GetElementValue(item, "freeYn"),
                FreeTrialYN = AStoreUtil.GetElementValue(item, "freeTrialYn"),
                WishListItemID = AStoreUtil.GetElementValue(item, "wishItemId", ""),
                ContentType = AStoreUtil.GetElementValue(item, "contentType")
            });
        }

        private IEnumerable<Comment> ParsingComment(XDocument doc)
        {
            // Searches the whole document, so "commentInfo" elements are picked up wherever they
            // sit. A reply with none yields an empty sequence.
            return doc.Descendants("commentInfo").Select(item => new Comment
            {
                Name = AStoreUtil.GetElementValue(item, "name"),
                Date = AStoreUtil.GetElementValue(item, "date"),
                Content = AStoreUtil.GetElementValue(item, "comment"),
                ID = AStoreUtil.GetElementValue(item, "commentId"),
                ButtonAuthYN = AStoreUtil.GetElementValue(item, "buttonAuthYn"),
            });
        }

        private IEnumerable<Question> ParsingQuestion(XDocument doc)
        {
            // Any element named "question" anywhere in the reply becomes a Question, including
            // nested ones.
            return doc.Descendants("question").Select(item => new Question
            {
                QuestionID = AStoreUtil.GetElementValue(item, "questionId"),
                CategoryName = AStoreUtil.GetElementValue(item, "categoryName"),
                QuestionTitle = AStoreUtil.GetElementValue(item, "questionTitle"),
                QuestionDate = AStoreUtil.GetElementValue(item, "questionDate"),
                QuestionContent = AStoreUtil.GetElementValue(item, "questionContent"),
                QaStatusCode = AStoreUtil.GetElementValue(item, "qaStatusCode"),
                OrderID = AStoreUtil.GetElementValue(item, "orderId"),
                ShopID = AStoreUtil.GetElementValue(item, "shopId"),
                ProductID = AStoreUtil.GetElementValue(item, "productId"),
                AnswerYN = AStoreUtil.GetElementValue(item, "answerYn")
            });
        }

        private IEnumerable<Coupon> ParsingCoupon(XDocument doc)
        {
            return doc.Descendants("couponInfo").Select(item => new Coupon
            {
                CouponID = AStoreUtil.GetElementValue(item, "couponId"),
                CouponName = AStoreUtil.GetElementValue(item, "couponName"),
                CouponType = AStoreUtil.GetElementValue(item, "couponType"),
                CouponIssuedSEQ = AStoreUtil.GetElementValue(item, "couponIssuedSeq"),
                CouponIssuedDate = AStoreUtil.GetElementValue(item, "couponIssueDate"),
                NewYN = AStoreUtil.GetElementValue(item, "newYn"),
                DiscountType = AStoreUtil.GetElementValue(item, "discountType"),
                DiscountRate = AStoreUtil.GetElementValue(item, "discountRate"),
                DiscountPrice = AStoreUtil.GetElementValue(item, "discountPrice"),
                ExpireDate = AStoreUtil.GetElementValue(item, "expiredDate")
            });
        }

        private IEnumerable<PurchaseProduct> ParsingQnaPurchaseProduct(XDocument xDoc)
        {
            // Same mapping as ParsingPurchaseProduct, except that AvailableDevice is not filled
            // here and the search starts at the document rather than its root.
            return xDoc.Descendants("purchaseProduct").Select(item => new PurchaseProduct
            {
                ContentImgSmall = AStoreUtil.GetElementValue(item, "contentImgSmall"),
                EventType = AStoreUtil.GetElementValue(item, "eventType"),
                ProductID = AStoreUtil.GetElementValue(item, "productId"),
                ProductName = AStoreUtil.GetElementValue(item, "productName"),
                CategoryID = AStoreUtil.GetElementValue(item, "categoryId"),
                CategoryName = AStoreUtil.GetElementValue(item, "categoryName"),
                SellerName = AStoreUtil.GetElementValue(item, "sellerName"),
                SellerMedal = AStoreUtil.GetElementValue(item, "sellerMedal"),
                NormalPrice = AStoreUtil.GetElementValue(item, "normalPrice"),
                SellingPrice = AStoreUtil.GetElementValue(item, "sellingPrice"),
                DiscountInfo = AStoreUtil.GetElementValue(item, "discountInfo"),
                FileSize = AStoreUtil.GetElementValue(item, "fileSize"),
                OrderID = AStoreUtil.GetElementValue(item, "orderId"),
                OrderDate = AStoreUtil.GetElementValue(item, "orderDate"),
                ShopID = AStoreUtil.GetElementValue(item, "shopId"),
                UpdateYN = AStoreUtil.GetElementValue(item, "updateYn"),
                ExpireYN = AStoreUtil.GetElementValue(item, "expireYn"),
                ExpireDate = AStoreUtil.GetElementValue(item, "expiredDate"),
                Imei = AStoreUtil.GetElementValue(item, "imei"),
                PaymentMethod = AStoreUtil.GetElementValue(item, "paymentMethod"),
                CouponApplied = AStoreUtil.GetElementValue(item, "couponApplied"),
                ContentType = AStoreUtil.GetElementValue(item, "contentType")
            });
        }

        private IEnumerable<PurchaseProduct> ParsingPurchaseProduct(XDocument xDoc)
        {
            // Starts at Root, so a document without a root element throws here instead of yielding
            // an empty sequence.
            return xDoc.Root.Descendants("purchaseProduct").Select(item => new PurchaseProduct
            {
                ContentImgSmall = AStoreUtil.GetElementValue(item, "contentImgSmall"),
                EventType = AStoreUtil.GetElementValue(item, "eventType"),
                ProductID = AStoreUtil.GetElementValue(item, "productId"),
                ProductName = AStoreUtil.GetElementValue(item, "productName"),
                CategoryID = AStoreUtil.GetElementValue(item, "categoryId"),
                CategoryName = AStoreUtil.GetElementValue(item, "categoryName"),
                SellerName = AStoreUtil.GetElementValue(item, "sellerName"),
                SellerMedal = AStoreUtil.GetElementValue(item, "sellerMedal"),
                NormalPrice = AStoreUtil.GetElementValue(item, "normalPrice"),
                SellingPrice = AStoreUtil.GetElementValue(item, "sellingPrice"),
                DiscountInfo = AStoreUtil.GetElementValue(item, "discountInfo"),
                FileSize = AStoreUtil.GetElementValue(item, "fileSize"),
                OrderID = AStoreUtil.GetElementValue(item, "orderId"),
                OrderDate = AStoreUtil.GetElementValue(item, "orderDate"),
                ShopID = AStoreUtil.GetElementValue(item, "shopId"),
                UpdateYN = AStoreUtil.GetElementValue(item, "updateYn"),
                ExpireYN = AStoreUtil.GetElementValue(item, "expireYn"),
                ExpireDate = AStoreUtil.GetElementValue(item, "expiredDate"),
                Imei = AStoreUtil.GetElementValue(item, "imei"),
                PaymentMethod = AStoreUtil.GetElementValue(item, "paymentMethod"),
                CouponApplied = AStoreUtil.GetElementValue(item, "couponApplied"),
                ContentType = AStoreUtil.GetElementValue(item, "contentType"),

                AvailableDevice = AStoreUtil.GetElementValue(item, "availableDeviceGroup")

            });
           

        }

        private IEnumerable<PurchaseProduct> ParsingPurchaseProducts(XDocument doc)
        {
            // Throws NullReferenceException if the root has no "purchaseHistoryList" child.
            // Purchase products outside that list are ignored.
            return doc.Root.Element("purchaseHistoryList").Descendants("purchaseProduct").Select(item => new PurchaseProduct
            {
                ContentImgSmall = AStoreUtil.GetElementValue(item, "contentImgSmall"),
                EventType = AStoreUtil.GetElementValue(item, "eventType"),
                ProductID = AStoreUtil.GetElementValue(item, "productId"),
                ProductName = AStoreUtil.GetElementValue(item, "productName"),
                CategoryID = AStoreUtil.GetElementValue(item, "categoryId"),
                CategoryName = AStoreUtil.GetElementValue(item, "categoryName"),
                SellerName = AStoreUtil.GetElementValue(item, "sellerName"),
                SellerMedal = AStoreUtil.GetElementValue(item, "sellerMedal"),
                NormalPrice = AStoreUtil.GetElementValue(item, "normalPrice"),
                SellingPrice = AStoreUtil.GetElementValue(item, "sellingPrice"),
                DiscountInfo = AStoreUtil.GetElementValue(item, "discountInfo"),
                FileSize = AStoreUtil.GetElementValue(item, "fileSize"),
                OrderID = AStoreUtil.GetElementValue(item, "orderId"),
                OrderDate = AStoreUtil.GetElementValue(item, "orderDate"),
                ShopID = AStoreUtil.GetElementValue(item, "shopId"),
                UpdateYN = AStoreUtil.GetElementValue(item, "updateYn"),
                ExpireYN = AStoreUtil.GetElementValue(item, "expireYn"),
                ExpireDate = AStoreUtil.GetElementValue(item, "expiredDate"),
                Imei = AStoreUtil.GetElementValue(item, "imei"),
                PaymentMethod = AStoreUtil.GetElementValue(item, "paymentMethod"),
                CouponApplied = AStoreUtil.GetElementValue(item, "couponApplied"),
                ContentType = AStoreUtil.GetElementValue(item, "contentType"),

                AvailableDevice = AStoreUtil.GetElementValue(item, "availableDeviceGroup")

            });

        }

        private IEnumerable<Product> ParsingEventProduct(XDocument doc)
        {
            // Fills only the six fields an event listing shows. Every other Product property keeps
            // its default.
            return doc.Descendants("product").Select(item => new Product
            {
                ContentImgBig = AStoreUtil.GetElementValue(item, "contentImgBig"),
                ContentImgSmall = AStoreUtil.GetElementValue(item, "contentImgSmall"),
                ProductName = AStoreUtil.GetElementValue(item, "productName"),
                CategoryName = AStoreUtil.GetElementValue(item, "categoryName"),
                AverageRating = AStoreUtil.GetElementValue(item, "averageRating"),
                NormalPrice = AStoreUtil.GetElementValue(item, "normalPrice"),
            });
        }

        private ResultDataVerification ParsingResultCode(XDocument doc)
        {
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
                            v.Error = sub.Value;
                        }
                    }
                }
            }
            return v;
        }

        private string ParsingSingleStringValue(XDocument doc)
        {
            // Reads the value from the root element, so the name must appear there.
            return AStoreUtil.GetElementValue(doc.Root, "singleStringValue");
        }

        private string ParsingLoginYN(XDocument doc)
        {
            return AStoreUtil.GetElementValue(doc.Root, "loginYn");
        }

        private string ParsingTotalCount(XDocument doc)
        {
            return AStoreUtil.GetElementValue(doc.Root, "totalCount");
        }

    }

}
