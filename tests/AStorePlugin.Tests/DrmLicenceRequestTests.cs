/*
 * Runs the licence steps of a DRM package against a local HTTP listener that plays the rights
 * issuer. The constructor starts the listener on a free loopback port and runs Serve on a pool
 * thread. Serve records each request body and answers with whatever _statusCode and _answer hold
 * at that moment, so a test sets them before it posts. WritePackage puts the listener's address
 * into the package header, the header is parsed back, and Post blocks until the callback of
 * RequestWithData hands over the response.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Kies.Plugin.AStore.Controllers.Utils;
using Xunit;

namespace AStorePlugin.Tests
{
    /// <summary>
    /// The licence steps of a DRM package before a bada install, against a rights issuer the test
    /// runs on 127.0.0.1: the package's own header names the issuer's address.
    /// </summary>
    public class DrmLicenceRequestTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _address;
        private readonly string _package = Path.GetTempFileName();
        private string _receivedBody;
        private int _statusCode = 200;
        private string _answer = string.Empty;

        public DrmLicenceRequestTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _address = string.Format("http://127.0.0.1:{0}/", port);
            _listener.Prefixes.Add(_address);
            _listener.Start();
            // Serve blocks in GetContext on a pool thread for as long as the listener runs.
            ThreadPool.QueueUserWorkItem(state => Serve());
        }

        public void Dispose()
        {
            // Closing the listener makes the pending GetContext throw, which Serve catches and
            // returns on.
            _listener.Close();
            File.Delete(_package);
        }

        [Fact]
        public void PurchaseRequestGoesToTheHeadersIssuerAndItsAnswerIsRead()
        {
            WritePackage("cid:content-42", _address + "purchase", "Device-ID: DEV7");
            _answer = "<roap:purchaseResponse xmlns:roap=\"urn:oma:bac:dldrm:roap-1.0\">" +
                      "<weUrl>http://127.0.0.1/ri</weUrl><clientNonce>N0NCE</clientNonce></roap:purchaseResponse>";

            string url, deviceId, uuid;
            Assert.True(AStoreQuavilorDrmUtil.ParseContentsHeader(_package, out url, out deviceId, out uuid));
            Assert.Equal("cid:content-42", uuid);
            Assert.Equal("DEV7", deviceId);

            string body = AStoreQuavilorDrmUtil.MakePurchaseRequestData("3566", "+44 7700", "234", "10", "BTU", uuid, deviceId);
            string response = Post(AStoreQuavilorDrmUtil.CheckZirconiaURL(url, true), body);

            // The asserted body is form data in the order of the arguments, with values escaped: +
            // as %2B, the space as %20 and : as %3A.
            Assert.Equal("imei=3566&phoneNumber=%2B44%207700&galsaren=234&mnc=10&csc=BTU&contentId=cid%3Acontent-42&deviceId=DEV7", _receivedBody);
            string weUrl, nonce;
            Assert.True(AStoreQuavilorDrmUtil.ParsePurchaseReponse(response, out weUrl, out nonce));
            Assert.Equal("http://127.0.0.1/ri", weUrl);
            Assert.Equal("N0NCE", nonce);
        }

        [Fact]
        public void IssuerErrorIsANetworkErrorAndNoLicenceIsTaken()
        {
            WritePackage("cid:content-1", _address + "purchase", string.Empty);
            // With status 500 and an empty answer, the asserts expect the literal Network Error as
            // the response, and neither parser accepts it.
            _statusCode = 500;

            string url, deviceId, uuid;
            AStoreQuavilorDrmUtil.ParseContentsHeader(_package, out url, out deviceId, out uuid);
            string response = Post(url, "x");

            Assert.Equal("Network Error", response);
            string weUrl, nonce;
            Assert.False(AStoreQuavilorDrmUtil.ParsePurchaseReponse(response, out weUrl, out nonce));
            Assert.False(AStoreQuavilorDrmUtil.ParseRIReponse(response));
        }

        [Fact]
        public void RightsAnswerCountsOnlyWithSuccessStatus()
        {
            Assert.True(AStoreQuavilorDrmUtil.ParseRIReponse("<roResponse status=\"Success\"><ro/></roResponse>"));
            Assert.False(AStoreQuavilorDrmUtil.ParseRIReponse("<roResponse status=\"AccessDenied\"/>"));
            string weUrl, nonce;
            // A purchase answer with a weUrl but no clientNonce and no roap prefix is refused.
            Assert.False(AStoreQuavilorDrmUtil.ParsePurchaseReponse("<purchaseResponse><weUrl>u</weUrl></purchaseResponse>", out weUrl, out nonce));
        }

        [Fact]
        public void PlainPackageIsNoDrmProduct()
        {
            // The file starts with the zip local header signature instead of an odcf ftyp box, and
            // the header parse is expected to fail.
            File.WriteAllBytes(_package, Encoding.ASCII.GetBytes("PK\u0003\u0004 an ordinary package"));

            string url, deviceId, uuid;
            Assert.False(AStoreQuavilorDrmUtil.ParseContentsHeader(_package, out url, out deviceId, out uuid));
        }

        private string Post(string url, string body)
        {
            string response = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                AStoreQuavilorDrmUtil.RequestWithData(url, body, r => { response = r; done.Set(); });
                // The callback runs on another thread; the test fails if the callback has not set
                // the event within ten seconds.
                Assert.True(done.WaitOne(10000));
            }

            return response;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    // Each request overwrites the body, so only the last one is kept for the
                    // asserts.
                    _receivedBody = reader.ReadToEnd();
                }

                byte[] answer = Encoding.UTF8.GetBytes(_answer);
                // The status is set before any body bytes are written, because the response
                // headers go out with the first write.
                context.Response.StatusCode = _statusCode;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// An OMA DRM content file as far as its header: the ftyp box of brand odcf, then the ohdr
        /// box with the content id, the rights issuer and the textual headers.
        /// </summary>
        private void WritePackage(string contentId, string rightsIssuer, string textualHeaders)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Big-endian box size 16: these four bytes, ftypodcf and the four zero bytes after
                // it.
                writer.Write(new byte[] { 0, 0, 0, 16 });
                writer.Write(Encoding.ASCII.GetBytes("ftypodcf"));
                writer.Write(new byte[4]);
                writer.Write(Encoding.ASCII.GetBytes("ohdr"));
                // Zeros for the ohdr version and flags (4), encryption method (1), padding scheme
                // (1) and plaintext length (8).
                writer.Write(new byte[4 + 1 + 1 + 8]);
                byte[] id = Encoding.UTF8.GetBytes(contentId);
                byte[] ri = Encoding.UTF8.GetBytes(rightsIssuer);
                byte[] text = Encoding.UTF8.GetBytes(textualHeaders);
                // Each length is written as two bytes, high byte first; cid:content-42 has 14
                // bytes and gives 0x00 0x0E.
                foreach (int length in new[] { id.Length, ri.Length, text.Length })
                {
                    writer.Write((byte)(length >> 8));
                    writer.Write((byte)length);
                }

                writer.Write(id);
                writer.Write(ri);
                writer.Write(text);
                writer.Flush();
                File.WriteAllBytes(_package, stream.ToArray());
            }
        }
    }
}
