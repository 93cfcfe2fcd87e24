/*
 * Runs BackgroundProcess.CheckVersionNServerUrl against a one-shot HTTP server on the loopback
 * address and checks the query it sends and the result of comparing versions. The Check helper
 * writes registry settings pointing at that server and redirects the application data folder to a
 * temporary one. It serves a version document built from the server version, then restores the
 * environment variable and removes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace CalleVex.Update.Util.Tests
{
    public class VersionCheckTests
    {
        /// <summary>
        /// The test writes the server address, local version, region and mode under this
        /// current-user key before each check.
        /// </summary>
        private const string Key = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";

        // Answers one request on 127.0.0.1 with the update server's version document and
        // hands back the query it was asked.
        private static VERSION_RESULT Check(string localVersion, string serverVersion, out string description, out string query)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Binding port 0 lets the system pick a free port. The probe is stopped so
            // HttpListener can take that port.
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string url = "http://127.0.0.1:" + port;
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            string asked = null;
            // The thread serves exactly one request and keeps its path and query. It answers with
            // status 300, both the common and region versions set to serverVersion, and a
            // description on the region entry.
            var server = new Thread(() =>
            {
                HttpListenerContext context = listener.GetContext();
                asked = context.Request.Url.PathAndQuery;
                byte[] body = Encoding.UTF8.GetBytes(
                    "<Software><SwHdr><Status>300</Status></SwHdr><SwBody>" +
                    "<CommonVersion><Version>" + serverVersion + "</Version><Url>" + url + "/common</Url></CommonVersion>" +
                    "<Region><Version>" + serverVersion + "</Version><Url>" + url + "/region</Url><Description>new release</Description></Region>" +
                    "</SwBody></Software>");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            server.Start();

            Registry.SetValue(Key, "ServerUrl", url);
            Registry.SetValue(Key, "LocalVer", localVersion);
            Registry.SetValue(Key, "Region", "KR");
            Registry.SetValue(Key, "UpdateMode", "A");
            // Mono takes the application data folder, where the update log goes, from XDG_CONFIG_HOME.
            string home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "UpdateUtilTest" + Guid.NewGuid().ToString("N"))).FullName;
            string config = Path.Combine(home, "config");
            // The previous value is kept so finally can put it back, even when it was unset.
            string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            try
            {
                description = "";
                // description is passed by ref and receives the region entry's Description text.
                VERSION_RESULT result = new BackgroundProcess().CheckVersionNServerUrl(localVersion, "KR", ref description, false);
                // Join waits up to five seconds so that asked is set before it is read. If the
                // thread is still waiting, query may be null.
                server.Join(5000);
                query = asked;
                return result;
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
                Directory.Delete(home, true);
                // Closing the listener frees the port. The folder holding the log is deleted just
                // before.
                listener.Close();
            }
        }

        [Fact]
        public void NewerServerVersionIsAnUpdate()
        {
            string description, query;
            Assert.Equal(VERSION_RESULT.LESS_THAN, Check("2.0.0.0", "2.1.0.0", out description, out query));
            // The local version, region and mode travel as query parameters on the SoftwareServlet
            // path.
            Assert.Equal("/SoftwareServlet?version=2.0.0.0&region=KR&mode=A", query);
            Assert.Equal("new release", description);

            Assert.Equal(VERSION_RESULT.EQUALS, Check("2.1.0.0", "2.1.0.0", out description, out query));
        }

        [Fact]
        public void OlderServerVersionIsNoUpdateThoughALowerPartIsHigher()
        {
            string description, query;
            Assert.Equal(VERSION_RESULT.EQUALS, Check("2.0.0.0", "1.5.0.0", out description, out query));
        }
    }
}
