using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace CalleVex.Update.Util.Tests
{
    // The update window (093) runs MainstageUpdateProcess for the mode and folder it is given; here
    // the update server is an HttpListener on 127.0.0.1, named by the ServerUrl value the process reads.
    public class MainstageUpdateTests : IDisposable
    {
        private const string Key = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";
        /// <summary>
        /// A new GUID per instance keeps the tests' folders apart. Dispose deletes the whole tree.
        /// </summary>
        private readonly string _home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MainstageUpdateTest" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// Saved here so Dispose can restore the variable once the constructor has overridden it.
        /// </summary>
        private readonly string _previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _url = "http://127.0.0.1:" + FreePort();
        private readonly string _installDir;

        public MainstageUpdateTests()
        {
            // Mono takes the application data folder (the update's temp folder and log) from XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_home, "config"));
            _installDir = Directory.CreateDirectory(Path.Combine(_home, "Kies")).FullName;
            // A placeholder main executable, so the install folder looks like an installed stage.
            File.WriteAllText(Path.Combine(_installDir, "CalleVex.MainStage.exe"), "stage");
            Registry.SetValue(Key, "ServerUrl", _url);
            Registry.SetValue(Key, "LocalVer", "1.0.0.0");
            Registry.SetValue(Key, "Region", "KR");
            _listener.Prefixes.Add(_url + "/");
            _listener.Start();
        }

        public void Dispose()
        {
            _listener.Close();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _previous);
            Directory.Delete(_home, true);
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick a free port. The probe is stopped at once so the
        /// HttpListener, or nobody, can take the port.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // The version answer offers 1.1.0.0 with its files under filesUrl; the server answers every
        // path it holds and an empty page for the rest, until the test ends.
        private void Serve(string filesUrl, Dictionary<string, byte[]> files)
        {
            files["/SoftwareServlet"] = Encoding.UTF8.GetBytes(
                "<Software><SwHdr><Status>300</Status></SwHdr><SwBody>" +
                "<CommonVersion><Version>1.1.0.0</Version><Url>" + filesUrl + "</Url></CommonVersion>" +
                "<Region><Version>1.1.0.0</Version><Url>" + filesUrl + "</Url></Region></SwBody></Software>");
            // A background thread, so it does not keep the test process alive. GetContext throws
            // once Dispose closes the listener, and the empty catch ends the loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = _listener.GetContext();
                        byte[] body;
                        // An unknown path is still answered, with an empty body rather than an
                        // error status.
                        if (!files.TryGetValue(context.Request.Url.AbsolutePath, out body))
                            body = new byte[0];
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }

        private uint Run(List<string> steps)
        {
            var process = new BackgroundProcess();
            process.UpdateMode = "A";
            process.InstallFolderPath = _installDir;
            // Starts at uint.MaxValue, so a completeEvent that never fires shows as a wrong
            // result. The value is read right after MainstageUpdateProcess returns, so the tests
            // rely on the event firing before that.
            uint result = uint.MaxValue;
            process.completeEvent += (endResult, version, description) => { result = endResult; steps.Add("done " + version); };
            process.cabinetExtractEvent += fileName => steps.Add("extract " + fileName);
            process.installCopyEvent += fileName => steps.Add("copy " + fileName);
            process.MainstageUpdateProcess();
            return result;
        }

        // The update list names one file, the memo widget's cab of cabSize bytes.
        private static byte[] MemoWidgetList(int cabSize)
        {
            // REALSIZE 11 is the length of "memo widget", the text that the installed file holds.
            // CABSIZE is the cab's byte count: 108 for the data cab, and 6 for the six UTF-8 bytes
            // of "broken".
            return Encoding.UTF8.GetBytes(
                "<MS_UPDATE><HEAD><MSVERSION>1.1.0.0</MSVERSION></HEAD><BODY><GROUP NAME='/Kies\\Widget'>" +
                "<ITEM NAME='CalleVex.Widget.Memo.dll.cab' REALNAME='CalleVex.Widget.Memo.dll'><PATH>Widget</PATH>" +
                "<ATTRIBUTE>0381</ATTRIBUTE><REALSIZE>11</REALSIZE><CABSIZE>" + cabSize + "</CABSIZE><CRC>0</CRC></ITEM>" +
                "</GROUP></BODY></MS_UPDATE>");
        }

        [Fact]
        public void UpdateDownloadsExtractsAndInstallsTheListedFile()
        {
            Serve(_url + "/files", new Dictionary<string, byte[]>
            {
                { "/files/MS_Update_Main.xml", MemoWidgetList(108) },
                { "/files/Widget/CalleVex.Widget.Memo.dll.cab", File.ReadAllBytes(Path.Combine("Data", "CalleVex.Widget.Memo.dll.cab")) },
            });
            var steps = new List<string>();

            Assert.Equal((uint)UPDATE_RESULT.MAINSTAGE_DONE, Run(steps));
            // The order matters: extract, then copy, then completion with the new version.
            Assert.Equal(new[] { "extract CalleVex.Widget.Memo.dll", "copy CalleVex.Widget.Memo.dll", "done 1.1.0.0" }, steps);
            Assert.Equal("memo widget", File.ReadAllText(Path.Combine(_installDir, "Widget", "CalleVex.Widget.Memo.dll")));
        }

        [Fact]
        public void UnreachableFileServerEndsWithTheFailureResult()
        {
            // The version answer names a server on a port where nothing listens.
            Serve("http://127.0.0.1:" + FreePort() + "/files", new Dictionary<string, byte[]>());
            var steps = new List<string>();

            Assert.Equal((uint)UPDATE_RESULT.FAIL, Run(steps));
            // Only completion is reported, with an empty version, and no Widget folder is created.
            Assert.Equal(new[] { "done " }, steps);
            Assert.False(Directory.Exists(Path.Combine(_installDir, "Widget")));
        }

        [Fact]
        public void BrokenCabEndsWithTheFailureResult()
        {
            Serve(_url + "/files", new Dictionary<string, byte[]>
            {
                { "/files/MS_Update_Main.xml", MemoWidgetList(6) },
                { "/files/Widget/CalleVex.Widget.Memo.dll.cab", Encoding.UTF8.GetBytes("broken") },
            });

            // The size in the list matches the broken cab, so the failure comes from extraction
            // and nothing is installed.
            Assert.Equal((uint)UPDATE_RESULT.FAIL, Run(new List<string>()));
            Assert.False(File.Exists(Path.Combine(_installDir, "Widget", "CalleVex.Widget.Memo.dll")));
        }
    }
}
