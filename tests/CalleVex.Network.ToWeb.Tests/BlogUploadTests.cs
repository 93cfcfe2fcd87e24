/*
 * Tests the blog upload proxy against a one-shot local HTTP listener that records the XML-RPC
 * request and answers with a fixed struct holding a url. The proxy is a nested type reached by
 * reflection and built with Activator. It is pointed at the listener, sends a media object made
 * from a temporary file, and the test checks the decoded reply and the request body and headers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CalleVex.Network.ToWeb;
using CookComputing.XmlRpc;
using Xunit;

namespace CalleVex.Network.ToWeb.Tests
{
    public class BlogUploadTests
    {
        [Fact]
        public void NewMediaObject_SendsTheFileToTheBlogAndReadsItsUrlBack()
        {
            byte[] bytes = { 1, 2, 3, 250 };
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(file, bytes);

            // Binding a TcpListener to port 0 lets the OS pick a free port, and stopping it
            // releases that port so the HttpListener can bind the same number.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            try
            {
                string received = null, authorization = null;
                // The server task serves exactly one request. The captured strings are only read
                // after server.Wait returns, so the asserts never see them half-set.
                Task server = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    received = new StreamReader(context.Request.InputStream).ReadToEnd();
                    authorization = context.Request.Headers["Authorization"];
                    byte[] answer = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><methodResponse><params><param><value><struct>"
                        + "<member><name>url</name><value><string>http://blog/1.jpg</string></value></member>"
                        + "</struct></value></param></params></methodResponse>");
                    context.Response.ContentType = "text/xml";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                });

                // The blog's proxy is a nested class of the internal Naver connector.
                Type proxyType = typeof(ToWebFileObj).Assembly.GetType("CalleVex.Network.ToWeb.ApiNaverBlog+MetaWeblogApi");
                var proxy = (XmlRpcClientProtocol)Activator.CreateInstance(proxyType);
                proxy.Url = "http://127.0.0.1:" + port + "/";
                proxy.Headers.Add("Authorization: OAuth oauth_token=\"t\"");

                // CreateMediaObject reads the temporary file, and the returned object is passed
                // unchanged as the fourth argument of newMediaObject.
                object media = proxyType.GetMethod("CreateMediaObject").Invoke(proxy, new object[] { file });
                object url = proxyType.GetMethod("newMediaObject").Invoke(proxy, new object[] { "", "", "", media });
                // The call has already returned, but waiting on the task guarantees the handler
                // finished recording the body and header; the 10-second limit fails the test
                // instead of hanging it.
                Assert.True(server.Wait(10000));

                Assert.Equal("http://blog/1.jpg", url.GetType().GetField("url").GetValue(url));
                Assert.Contains("<methodName>metaWeblog.newMediaObject</methodName>", received);
                Assert.Contains("<name>name</name><value><string>" + Path.GetFileName(file) + "</string></value>", received);
                // The four bytes {1, 2, 3, 250} must appear base64-encoded in the body, so the
                // file content travels as XML-RPC base64.
                Assert.Contains("<base64>" + Convert.ToBase64String(bytes) + "</base64>", received);
                Assert.Equal("OAuth oauth_token=\"t\"", authorization);
            }
            finally
            {
                listener.Close();
                File.Delete(file);
            }
        }
    }
}
