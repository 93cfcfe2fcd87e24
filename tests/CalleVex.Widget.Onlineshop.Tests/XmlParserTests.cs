/*
 * Feeds answer XML to XmlParser's three readers and checks the data objects they return.
 * LoginXmlParser sets the ref result from the Result code attribute. BuyXmlParser reads the
 * billing attribute and the remaining balance. DownloadXmlParser fills two parallel lists, and on
 * a refusal it returns false with the error comment. An answer with ErrorCode in place of a body
 * gives that code to login and download; a success reports "0".
 */
using System.Collections.Generic;
using CalleVex.Widget.Onlineshop;
using Xunit;

namespace CalleVex.Widget.Onlineshop.Tests
{
    // The store's answers to sign-in, buy and download, read as the online shop reads them.
    public class XmlParserTests
    {
        [Fact]
        public void SignInAnswerGivesTheAccount()
        {
            // Preset to a marker so the tests can tell whether the parser wrote the ref result or
            // left it alone.
            string result = "unchanged";
            var data = new XmlParser().LoginXmlParser(
                "<Response><Member><Result code=\"OK\" /><UserID>kim</UserID><UserNo>42</UserNo>" +
                "<DeviceList>A|B|C</DeviceList><BoughtPack>P1|P2</BoughtPack><IsAdult>Y</IsAdult></Member></Response>", ref result);

            Assert.Equal("OK", result);
            Assert.Equal("0", data._errorCode);
            Assert.Equal("kim", data._userId);
            Assert.Equal("42", data._userNo);
            // DeviceList is split on the bar into an array, while BoughtPack, also bar-separated,
            // is kept as one string.
            Assert.Equal(new[] { "A", "B", "C" }, data._deviceList);
            Assert.Equal("P1|P2", data._boughtPack);
            Assert.Equal("Y", data._isAdult);
        }

        [Fact]
        public void ErrorAnswerLeavesTheSignInResultAndGivesTheCode()
        {
            string result = "unchanged";
            var data = new XmlParser().LoginXmlParser("<Response><ErrorCode>E01</ErrorCode><ErrorComment>wrong password</ErrorComment></Response>", ref result);

            // On an error answer the ref result keeps its incoming value and the account fields
            // stay null.
            Assert.Equal("unchanged", result);
            Assert.Equal("E01", data._errorCode);
            Assert.Equal("wrong password", data._errorComment);
            Assert.Null(data._userId);
        }

        [Fact]
        public void UnpaidBuyAnswerGivesTheBillingResultAndBalance()
        {
            var data = new XmlParser().BuyXmlParser(
                "<Response><Buy><Result billing=\"UNPAID\" /><Remain><Cash>0</Cash><Point>5</Point></Remain></Buy></Response>");

            // A buy answer without ErrorCode reports "0" even when billing says UNPAID; the unpaid
            // state is carried only in the billing field.
            Assert.Equal("0", data._errorCode);
            Assert.Equal("UNPAID", data._billingResult);
            Assert.Equal("0", data._remainCash);
            Assert.Equal("5", data._remainPoint);
        }

        [Fact]
        public void DownloadAnswerListsFileNamesAndAddresses()
        {
            var names = new List<string>();
            var urls = new List<string>();
            string error = "";
            bool ok = new XmlParser().DownloadXmlParser(
                "<Response><List>" +
                "<Item><Title>Song</Title><Artist>Band</Artist><DownloadUrl>http://127.0.0.1/1.mp3</DownloadUrl></Item>" +
                "<Item><Title>Clip</Title><DownloadUrl>http://127.0.0.1/2.mp4</DownloadUrl></Item>" +
                "</List></Response>", ref names, ref urls, ref error);

            Assert.True(ok);
            // The name joins Artist and Title with a hyphen, and an item without Artist gives the
            // Title alone; the two lists stay index-aligned, one entry per Item.
            Assert.Equal(new[] { "Band-Song", "Clip" }, names);
            Assert.Equal(new[] { "http://127.0.0.1/1.mp3", "http://127.0.0.1/2.mp4" }, urls);
        }

        [Fact]
        public void DownloadRefusalGivesNoFiles()
        {
            var names = new List<string>();
            var urls = new List<string>();
            string error = "";
            bool ok = new XmlParser().DownloadXmlParser("<Response><ErrorCode>301</ErrorCode><ErrorComment>not bought</ErrorComment></Response>", ref names, ref urls, ref error);

            Assert.False(ok);
            Assert.Equal("not bought", error);
            // A refusal adds nothing to either list, so callers cannot pair a stale name with an
            // address.
            Assert.Empty(names);
            Assert.Empty(urls);
        }
    }
}
