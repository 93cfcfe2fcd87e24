/*
 * Tests the store request and parsing path against a real HTTP server on the loopback interface,
 * so no outside network is needed. LocalStoreServer serves fixed answers on a background thread
 * and records every request. Get turns the event-based CookieHelper request into a blocking call
 * that returns the completed answer. The answer bodies are then handed to a small
 * StoreDataProviderBase subclass to check how categories and service notices are parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Kies.Plugin.MusicStore.CP.SevenDigital.Core;
using Kies.Plugin.StoreLib.Helpers;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.WebData;
using Xunit;

namespace StoreLib.Tests
{
    /// <summary>
    /// A store server on 127.0.0.1 that answers each path with the given status and body, and
    /// records the user agent and cookies of each request.
    /// </summary>
    internal sealed class LocalStoreServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Maps a request path to its status code, body and optional session cookie value; a null
        /// body or cookie means none is sent.
        /// </summary>
        private readonly Dictionary<string, Tuple<int, string, string>> _answers;
        /// <summary>
        /// Filled by the server thread and read by the test thread, so additions are made under a
        /// lock on the list itself.
        /// </summary>
        public readonly List<HttpListenerRequest> Requests = new List<HttpListenerRequest>();
        public readonly string BaseUrl;

        public LocalStoreServer(Dictionary<string, Tuple<int, string, string>> answers)
        {
            _answers = answers;
            // Binding a listener to port 0 makes the OS pick a free port, which is read and
            // released before HttpListener takes it over.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            // A background thread lets the test process exit even while the thread is blocked
            // waiting for a request.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and returning then ends the
                // thread.
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                lock (Requests) Requests.Add(context.Request);
                Tuple<int, string, string> answer;
                // Paths with no configured answer get a 404 with an empty body and no cookie,
                // which is what FailedAnswerCarriesItsStatusAndNoData relies on.
                if (!_answers.TryGetValue(context.Request.Url.AbsolutePath, out answer))
                    answer = Tuple.Create(404, (string)null, (string)null);
                context.Response.StatusCode = answer.Item1;
                // The cookie path is "/", so a client that keeps it can send it back on requests
                // to any other path of this server.
                if (answer.Item3 != null) context.Response.AppendCookie(new Cookie("session", answer.Item3, "/"));
                byte[] body = Encoding.UTF8.GetBytes(answer.Item2 ?? string.Empty);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Closing the listener also releases the serving thread from its blocking GetContext
            // call.
            _listener.Close();
        }
    }

    /// <summary>
    /// A data provider as a content provider writes one: the store answer is parsed with the base
    /// class's category and notice parsers.
    /// </summary>
    internal sealed class CategoryDataProvider : StoreDataProviderBase
    {
        public override string GetUri(IDataRequestParam dataRequestType) { return null; }

        public override IContentsStoreModel ParseData(IDataRequestParam dataRequestParam, string document)
        {
            XDocument doc = XDocument.Parse(document);
            // The root element decides the parser: a notice root goes to the notice parser, and
            // any other root is read as a category list.
            if (doc.Root.Name == "ServiceAvailabilityNotice") return ParsingServiceAvailabilityNotice(doc);
            return ParsingCategoryList(doc);
        }
    }

    public class StoreDataTests
    {
        private const string CategoryAnswer =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><CategoryList>" +
            "<Category><CategoryId> 10 </CategoryId><CategoryName>Pop</CategoryName><CategoryImage>pop.png</CategoryImage>" +
            "<SubCategory><MainCategoryId>10</MainCategoryId><SubCategoryId>11</SubCategoryId><SubCategoryName>K-Pop ♪</SubCategoryName></SubCategory>" +
            "</Category><Category><CategoryId>20</CategoryId><CategoryName>Jazz</CategoryName></Category></CategoryList>";

        /// <summary>
        /// Blocks until the completion event fires or 10 seconds pass. A returned -1 means the
        /// request never started, and a matching ReqHashCode shows the event belongs to this
        /// request.
        /// </summary>
        private static HttpRequestDataEventArgs Get(string url)
        {
            var done = new ManualResetEvent(false);
            HttpRequestDataEventArgs result = null;
            var helper = new CookieHelper();
            helper.HttpRequestCompleted += (sender, args) => { result = args; done.Set(); };
            int hashCode = helper.HttpWebRequestAsync(url);
            Assert.NotEqual(-1, hashCode);
            Assert.True(done.WaitOne(10000), "no answer from the local store server");
            Assert.Equal(hashCode, result.ReqHashCode);
            return result;
        }

        [Fact]
        public void StoreAnswerIsFetchedWithTheSessionCookieAndParsedIntoCategories()
        {
            var answers = new Dictionary<string, Tuple<int, string, string>>
            {
                { "/signin", Tuple.Create(200, "<ok/>", "abc123") },
                { "/categories", Tuple.Create(200, CategoryAnswer, (string)null) },
            };
            using (var server = new LocalStoreServer(answers))
            {
                // Each Get uses a new CookieHelper, so the cookie assertion below only passes if
                // the session cookie from signin outlives the helper that received it.
                Get(server.BaseUrl + "signin");
                HttpRequestDataEventArgs answer = Get(server.BaseUrl + "categories");

                Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
                HttpListenerRequest request = server.Requests.Last();
                Assert.Equal("QUAVILOR_KIES", request.UserAgent);
                Assert.Equal("abc123", request.Cookies["session"].Value);

                var list = (CategoryList)new CategoryDataProvider().ParseData(null, answer.Data);
                Category[] categories = list.Categories.ToArray();
                // The first id is " 10 " in the XML, so the test expects the parser to trim
                // whitespace.
                Assert.Equal(new[] { "10", "20" }, categories.Select(c => c.CategoryID));
                SubCategory sub = categories[0].SubCategories.Single();
                Assert.Equal("K-Pop ♪", sub.SubCategoryName);
                // The subcategory element has no main category name, so "Pop" must be copied from
                // its parent category.
                Assert.Equal("Pop", sub.MainCategoryName);
                // A missing element becomes an empty string rather than null.
                Assert.Equal(string.Empty, sub.SubCategoryImage);
                // A category without SubCategory elements gets an empty collection, while an empty
                // CategoryList gives a null Categories, as tested below.
                Assert.Empty(categories[1].SubCategories);
            }
        }

        [Fact]
        public void FailedAnswerCarriesItsStatusAndNoData()
        {
            using (var server = new LocalStoreServer(new Dictionary<string, Tuple<int, string, string>>()))
            {
                HttpRequestDataEventArgs answer = Get(server.BaseUrl + "missing");

                Assert.Equal(HttpStatusCode.NotFound, answer.StatusCode);
                Assert.Null(answer.Data);
            }
        }

        [Fact]
        public void RequestThatCannotStartReturnsMinusOne()
        {
            // "not a uri" cannot be parsed as a URI, so no request is sent and -1 comes back right
            // away.
            Assert.Equal(-1, new CookieHelper().HttpWebRequestAsync("not a uri"));
            // The 7digital provider builds an empty URI, so its requests never start.
            var param = new DataRequestParam(DayOfWeek.Monday, null);
            Assert.Equal(-1, new SevenDigitalDataProvider().RequestWebData(param, args => { }));
        }

        [Fact]
        public void AnswerWithoutCategoriesGivesNoCategoriesAndNoticeIsParsed()
        {
            var provider = new CategoryDataProvider();
            Assert.Null(((CategoryList)provider.ParseData(null, "<CategoryList/>")).Categories);

            var notice = (ServiceAvailabilityNotice)provider.ParseData(null,
                "<ServiceAvailabilityNotice><Title> Maintenance </Title><Period>01:00-03:00</Period></ServiceAvailabilityNotice>");
            Assert.Equal("Maintenance", notice.Title);
            Assert.Equal("01:00-03:00", notice.Period);
            // The notice has no Content element, so the parser gives an empty string, and "
            // Maintenance " is expected to be trimmed.
            Assert.Equal(string.Empty, notice.Content);
        }
    }
}
