/*
 * Runs FirmwareUpdateInfo's update query against a one-shot HTTP server on the loopback address
 * and checks what it makes of each answer. Query finds a free port, stores that server's URL under
 * the FUS registry key, serves the given document from a thread and records the request path and
 * body. Answer and Item build the reply documents the tests pass in. The registry key is deleted
 * after every query, so a test that queries several times sets it afresh for each one.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Interface.Device;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.Tests
{
    /// <summary>
    /// The update query of an MP3 player or a phone against a local update server (the FUS
    /// KiesServer setting points it at 127.0.0.1).
    /// </summary>
    public class UpdateQueryTests
    {
        /// <summary>
        /// Deleted as a whole subtree after each query, so any FUS settings present before a run
        /// are removed too.
        /// </summary>
        const string FusKey = @"HKEY_CURRENT_USER\Software\Quavilor\FUS";

        static string Answer(string status, string items)
        {
            // Reply document: a fixed header, then the status and the items inside Results, both
            // of which the code under test reads.
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><FUSMsg><FUSHdr><ProtoVer>1.0</ProtoVer><SessionID>0</SessionID><MsgID>2</MsgID></FUSHdr>" +
                "<FUSBody><Results><Status>" + status + "</Status><Message />" + items + "</Results></FUSBody></FUSMsg>";
        }

        static string Item(string name, string data)
        {
            // Each item is an element named after its field, with a String type and the value in
            // Data; the value goes in as is, so it must already be XML-escaped, as UPDATE_INFO is
            // below.
            return "<" + name + "><Type>String</Type><Data>" + data + "</Data></" + name + ">";
        }

        /// <summary>
        /// Queries once for a player at firmware YP-R1_1.05 (or the given device) while the server
        /// answers with the given document; returns the request the server got.
        /// </summary>
        static string Query(string answer, out bool result, out UpdateDeviceInfo info, out FirmwareUpdateInfo.FirmwareException error,
            string platform = "MP3", string model = "YP-R1", string firmware = "YP-R1_1.05")
        {
            // Binding port 0 lets the system pick a free port; the probe is stopped again so that
            // HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string url = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            string request = null;
            Thread server = new Thread(() =>
            {
                try
                {
                    // Blocks for one request only, so each Query call serves a single exchange.
                    HttpListenerContext context = listener.GetContext();
                    using (StreamReader reader = new StreamReader(context.Request.InputStream))
                        request = context.Request.Url.AbsolutePath + " " + reader.ReadToEnd();
                    byte[] body = Encoding.UTF8.GetBytes(answer);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (HttpListenerException)
                {
                    // No query came before the listener was closed.
                }
            });
            server.Start();
            // Written before the query so that the code under test sends its request to this
            // server.
            Registry.SetValue(FusKey, "KiesServer", url);
            try
            {
                info = new UpdateDeviceInfo();
                info.DevicePlatform = platform;
                info.TypeOfDevice = platform == "MP3" ? DeviceType.MP3 : DeviceType.Phone;
                info.ModelName = model;
                info.FirmwareVersion = firmware;
                // Preset so that error holds a value even if the query leaves it unchanged; the
                // tests read it only after a false result.
                error = new FirmwareUpdateInfo.FirmwareException(ErrorType.GeneralError, "");
                result = FirmwareUpdateInfo.GetUpdateInformation(ref info, ref error);
                // Waits up to 5 seconds for the server thread, so that request is set before it is
                // returned.
                server.Join(5000);
            }
            finally
            {
                // Closing the listener ends a GetContext that is still waiting, which the server
                // thread catches.
                listener.Close();
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Quavilor\FUS", false);
            }
            return request;
        }

        [Fact]
        public void NewerFirmwareOnTheServerIsOffered()
        {
            bool result;
            UpdateDeviceInfo info;
            FirmwareUpdateInfo.FirmwareException error;
            string request = Query(Answer("200", Item("LATEST_FW_VERSION", "YP-R1_1.10") + Item("LATEST_DISPLAYVERSION", "1.10") +
                Item("DESCRIPTION", "fixes") + Item("UPDATE_INFO", "&lt;Info/&gt;")), out result, out info, out error);

            // The query is posted to this path, with the player's current firmware in the body.
            Assert.StartsWith("/MS_TEST/msfus.php ", request);
            Assert.Contains("<DEVICE_FW_VERSION><Data>YP-R1_1.05</Data></DEVICE_FW_VERSION>", request);
            Assert.True(result);
            Assert.Equal("YP-R1_1.10", info.NewVersion);
            Assert.Equal("1.10", info.DisplayNewVersion);
            Assert.Equal("fixes", info.Description);
            // The escaped &lt;Info/&gt; in the reply comes back unescaped after the XML parse.
            Assert.Equal("<Info/>", info.UpdateInfo);
        }

        [Fact]
        public void NewerFirmwareIsOfferedToAPhone()
        {
            bool result;
            UpdateDeviceInfo info;
            FirmwareUpdateInfo.FirmwareException error;
            Query(Answer("200", Item("LATEST_FW_VERSION", "I9000XXJP2")), out result, out info, out error, "ADGSM", "GT-I9000", "I9000XXJF3");

            Assert.True(result);
            Assert.Equal("I9000XXJP2", info.NewVersion);
        }

        [Fact]
        public void FirmwareNotOlderThanTheServersIsAlreadyUpgraded()
        {
            bool result;
            UpdateDeviceInfo info;
            FirmwareUpdateInfo.FirmwareException error;

            // The server's version equal to the player's gives AlreadyUpgradedVersion, and so does
            // an older one.
            Query(Answer("200", Item("LATEST_FW_VERSION", "YP-R1_1.05")), out result, out info, out error);
            Assert.False(result);
            Assert.Equal(ErrorType.AlreadyUpgradedVersion, error.Error);

            Query(Answer("200", Item("LATEST_FW_VERSION", "YP-R1_1.02")), out result, out info, out error);
            Assert.False(result);
            Assert.Equal(ErrorType.AlreadyUpgradedVersion, error.Error);

            // A server that supports hidden versions offers the same version again.
            Query(Answer("200", Item("LATEST_FW_VERSION", "YP-R1_1.05") + Item("SUPPORT_HIDDEN", "1")), out result, out info, out error);
            Assert.True(result);
        }

        [Fact]
        public void ServerAnswersThatGiveNoUpdate()
        {
            bool result;
            UpdateDeviceInfo info;
            FirmwareUpdateInfo.FirmwareException error;

            // A 404 status in the reply, a truncated document and an empty body each give a
            // different error.
            Query(Answer("404", ""), out result, out info, out error);
            Assert.False(result);
            Assert.Equal(ErrorType.SocketSendError, error.Error);

            Query("<FUSMsg><FUSBody>", out result, out info, out error);
            Assert.False(result);
            Assert.Equal(ErrorType.XmlParseError, error.Error);

            Query("", out result, out info, out error);
            Assert.False(result);
            Assert.Equal(ErrorType.SocketRecvError, error.Error);
        }

        [Fact]
        public void EclairToFroyoUpdateIsToldByTheVersionLetters()
        {
            // For the ADKR platform, DI in the old version and DJ in the new one gives true; the
            // same letters, or another platform, give false.
            Assert.True(FirmwareUpdateInfo.IsFromEclairToFroyoUpdate("SHW-M100S", "ADKR", "SHW-M100SDI01/A/B/C", "SHW-M100SDJ05/A/B/C"));
            Assert.False(FirmwareUpdateInfo.IsFromEclairToFroyoUpdate("SHW-M100S", "ADKR", "SHW-M100SDJ01/A/B/C", "SHW-M100SDJ05/A/B/C"));
            Assert.False(FirmwareUpdateInfo.IsFromEclairToFroyoUpdate("SHW-M100S", "ADGSM", "SHW-M100SDI01/A/B/C", "SHW-M100SDJ05/A/B/C"));
        }
    }
}
