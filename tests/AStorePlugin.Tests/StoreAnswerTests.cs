/*
 * Feeds hand-built store answer XML through AStoreModelParsingUtil and checks the models it
 * returns, then builds request argument objects and compares their GetArgumentStrings text with
 * the expected query. Each test stands alone: parsing tests start from an XDocument, query tests
 * from positional constructor strings. The query tests expect user-entered values percent-encoded,
 * so characters such as &, =, + and ? stay inside their own value.
 */
using System.Linq;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Xunit;

namespace AStorePlugin.Tests
{
    /// <summary>
    /// Store answers read into the plug-in's models, and the query strings of its requests.
    /// </summary>
    public class StoreAnswerTests
    {
        [Fact]
        public void DeviceListAnswerGivesDevicesAndServerCount()
        {
            XDocument answer = XDocument.Parse(
                "<result><resultCode>0</resultCode><totalCount>5</totalCount><deviceList>" +
                "<device><deviceId>GT-S8500</deviceId><deviceName>Wave</deviceName></device>" +
                "<device><deviceId>GT-I9000</deviceId><deviceName>Galaxy S</deviceName></device>" +
                "</deviceList></result>");

            DeviceList list = AStoreModelParsingUtil.ParsingDeviceList(answer);

            Assert.Equal(new[] { "GT-S8500", "GT-I9000" }, list.Devices.Select(d => d.DeviceID).ToArray());
            Assert.Equal("Wave", list.Devices.First().DeviceName);
            // The count is the server's, not the number of devices listed.
            Assert.Equal("5", list.TotalCount);
        }

        [Fact]
        public void PurchaseHistoryReadsOnlyTheHistoryListAndDetailReadsAnyPurchase()
        {
            // P1 sits inside purchaseHistoryList and P2 directly under result, so the two parse
            // modes give different lists.
            XDocument answer = XDocument.Parse(
                "<result><totalCount>1</totalCount><updateCount>1</updateCount>" +
                "<purchaseHistoryList><purchaseProduct><productId>P1</productId><updateYn>true</updateYn>" +
                "<expireYn>false</expireYn><expiredDate>20121231</expiredDate></purchaseProduct></purchaseHistoryList>" +
                "<purchaseProduct><productId>P2</productId></purchaseProduct></result>");

            PurchaseProductList history = AStoreModelParsingUtil.ParsingPurchaseProductList(answer);
            PurchaseProduct first = history.PurchaseProducts.Single();
            Assert.Equal("P1", first.ProductID);
            Assert.Equal("false", first.ExpireYN);
            Assert.Equal("20121231", first.ExpireDate);
            Assert.Equal("1", history.UpdateCount);

            // With the second argument true, every purchaseProduct element is expected, P1 and P2
            // in document order.
            PurchaseProductList detail = AStoreModelParsingUtil.ParsingPurchaseProductList(answer, true);
            Assert.Equal(new[] { "P1", "P2" }, detail.PurchaseProducts.Select(p => p.ProductID).ToArray());
            // The first purchaseProduct in the document, P1, is expected, even though it sits
            // inside the history list.
            Assert.Equal("P1", AStoreModelParsingUtil.ParsingFirstPurchaseProduct(answer).ProductID);
        }

        [Fact]
        public void PurchaseDetailWithoutProductGivesNoProduct()
        {
            XDocument answer = XDocument.Parse("<result><resultCode>0</resultCode></result>");

            // With no purchaseProduct element, the expected result is null rather than an empty
            // product.
            Assert.Null(AStoreModelParsingUtil.ParsingFirstPurchaseProduct(answer));
        }

        [Fact]
        public void PaidPurchaseQueryCarriesCouponRentalAndGatewayButNoEmptyExtras()
        {
            // Per the assertions, "3.99" is totalAmount, "G1" guid, "SEQ9" couponIssuedSeq, "key"
            // the item key, and "234", "10", "BTU", "30D" become galsaren, mnc, csc and
            // rentalTerm.
            var args = new AStorePaidPurchaseCompleteRequestArgs("P1", "C1", "false", "3.99", "G1", "true", "true",
                "SEQ9", false, "key", "234", "10", "BTU", "30D");
            // PGType is set after construction and is expected in the query as &pgType=1.
            args.PGType = "1";

            string query = args.GetArgumentStrings;

            Assert.StartsWith("?totalAmount=3.99&guid=G1&easyBuySettlement=true&isCompatible=true&couponIssuedSeq=SEQ9", query);
            Assert.Contains("&pgType=1", query);
            Assert.Contains("&productId=P1&categoryId=C1&freeTrialDownYn=false&galsaren=234&mnc=10&csc=BTU&rentalTerm=30D", query);
            // Extras that were never given are expected to be left out, not sent with empty
            // values.
            Assert.DoesNotContain("ipAddress", query);
            Assert.DoesNotContain("cvsCode", query);
            Assert.Equal("key", args.GetItemKey);
        }

        [Fact]
        public void CashBalanceQueryKeepsIdAndPasswordWhole()
        {
            var args = new AStoreCheckCashBalanceRequestArgs("PT1", "kim+cash@mail.example", "pa&ss=1");

            // + becomes %2B, @ %40, & %26 and = %3D, so the password "pa&ss=1" cannot split into a
            // new parameter.
            Assert.Equal("?paymentTypeId=PT1&cashId=kim%2Bcash%40mail.example&cashPw=pa%26ss%3D1", args.GetArgumentStrings);
        }

        [Fact]
        public void ProductDetailQueryAddsThePhoneOnlyWhenGiven()
        {
            var forPhone = new AStoreProductDetailRequestArgs("P1", "Name", "C1", "Cat", "18", "IMEI1");
            // Without the sixth argument, no deviceId parameter is expected at all.
            var noPhone = new AStoreProductDetailRequestArgs("P1", "Name", "C1", "Cat", "18");

            Assert.Equal("?productId=P1&categoryId=C1&deviceId=IMEI1", forPhone.GetArgumentStrings);
            Assert.Equal("?productId=P1&categoryId=C1", noPhone.GetArgumentStrings);
            // "18" is kept as RestrictedAge but is not in the query, and neither are the names
            // "Name" and "Cat".
            Assert.Equal("18", forPhone.RestrictedAge);
        }

        [Fact]
        public void QuestionQueryKeepsTheUsersTextInItsOwnValues()
        {
            var args = new AStoreCreateIssueReqeustArgs("O1", "S1", "P1", "Refund?", "Paid 2+1 times");

            // Spaces are expected as %20 rather than +, and ? as %3F.
            Assert.Equal("?orderId=O1&shopId=S1&productId=P1&qnaSubject=Refund%3F&qnaContent=Paid%202%2B1%20times", args.GetArgumentStrings);
        }

        [Fact]
        public void PasswordChangeQueryCarriesBothPasswordsWhole()
        {
            var args = new MyProfileChangePasswordRequestArgs("old#pass1", "new+pass2");

            // newPassword comes before currentPassword, the reverse of the constructor's argument
            // order.
            Assert.Equal("?newPassword=new%2Bpass2&currentPassword=old%23pass1", args.GetArgumentStrings);
        }

        [Fact]
        public void SearchQueryKeepsTheKeywordWhole()
        {
            var args = new AStoreSearchResultListRequestArgs("R&B=50%+", "C1", "1", "02", "08");

            // The % itself becomes %25, so R&B=50%+ turns into R%26B%3D50%25%2B; only the start of
            // the query is checked.
            Assert.StartsWith("?keyword=R%26B%3D50%25%2B&categoryId=C1&", args.GetArgumentStrings);
        }
    }
}
