/*
 * Runs AStoreWebClient against an HttpListener on a free loopback port. A background thread
 * answers two requests: a login that sets a cookie, and a download whose Cookie header it records.
 * The test then checks that header and the file written to a temp path.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalleVex.Widget.AStore.Controllers.Commons;
using Xunit;

namespace CalleVex.Widget.AStore.Tests
{
    // The store's download client against a store stand-in that this test starts on 127.0.0.1:
    // the session cookie that the store sets goes out with the next request, and the app file
    // is written where the download manager asks.
    public class DownloadClientTests
    {
        [Fact]
        public void SessionCookieOfTheStoreGoesWithTheDownload()
        {
            int port;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Port 0 asks the system for a free port. The probe is released so the listener can
            // bind that port.
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string prefix = "http://127.0.0.1:" + port + "/";
            string cookieOnDownload = null;
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                var server = new Thread(() =>
                {
                    // Exactly two requests are served, in the order the client sends them: the
                    // login, then the download.
                    for (int i = 0; i < 2; i++)
                    {
                        var context = listener.GetContext();
                        byte[] body;
                        // Only the path decides the answer, so any request other than /login is
                        // treated as the download and its Cookie header is kept.
                        if (context.Request.Url.AbsolutePath == "/login")
                        {
                            context.Response.AppendHeader("Set-Cookie", "session=abc; path=/");
                            body = Encoding.UTF8.GetBytes("<result><resultCode>0</resultCode></result>");
                        }
                        else
                        {
                            cookieOnDownload = context.Request.Headers["Cookie"];
                            body = Encoding.UTF8.GetBytes("APPFILE");
                        }
                        // The content length is set before writing so the client knows where the
                        // body ends.
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                // As a background thread, it won't keep the process alive if a request never
                // arrives and GetContext keeps blocking.
                server.IsBackground = true;
                server.Start();

                string target = Path.Combine(Path.GetTempPath(), "astore-" + Guid.NewGuid().ToString("N") + ".app");
                try
                {
                    using (var client = new AStoreWebClient())
                    {
                        // Both calls go through the same client instance, which is what lets the
                        // cookie set by the login reach the download.
                        client.DownloadString(prefix + "login");
                        client.DownloadFile(prefix + "app/1", target);
                    }
                    // Join waits up to ten seconds. True means both requests were served, so
                    // cookieOnDownload is written before it is read.
                    Assert.True(server.Join(10000));
                    // Only the name=value pair comes back, without the path attribute.
                    Assert.Equal("session=abc", cookieOnDownload);
                    Assert.Equal("APPFILE", File.ReadAllText(target));
                }
                finally
                {
                    File.Delete(target);
                }
            }
        }
    }
}
