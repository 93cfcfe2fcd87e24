/*
 * Runs the CRM manager against a real database manager in a temporary application data folder. A
 * RealProxy stands in for the plug-in host and its environment. Actions are counted, the counts
 * survive a new manager on the same file, and the send is captured by a local HTTP listener that
 * the default web proxy points to. Registry values the test changes are restored on Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Xml;
using Kies.Common.Util;
using Kies.Interface.Database;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.CRMManager.Tests
{
    /// <summary>
    /// The plug-in host as far as the CRM manager uses it: its database manager and its
    /// environment; every other member answers null.
    /// </summary>
    class Host : RealProxy
    {
        /// <summary>
        /// Return value for each member, keyed by method name. Property getters appear as get_Name.
        /// </summary>
        private readonly Dictionary<string, object> _answers;

        public Host(Type type, Dictionary<string, object> answers) : base(type) { _answers = answers; }

        /// <summary>
        /// Answers every interface call from _answers. A name that is missing leaves result at its
        /// default, null.
        /// </summary>
        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object result;
            _answers.TryGetValue(call.MethodName, out result);
            // Sends back only a return value, with no out arguments.
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }

    public class CRMManagerTests : IDisposable
    {
        private readonly string _home;
        private readonly string _previous;
        /// <summary>
        /// Registry values as they were before the test. Null means the value was absent, so
        /// Dispose deletes it instead of writing it.
        /// </summary>
        private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

        public CRMManagerTests()
        {
            // Mono takes the application data folder, where MSDB.db goes, from XDG_CONFIG_HOME.
            _home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CRMManagerTest" + Guid.NewGuid().ToString("N"))).FullName;
            _previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_home, "config"));

            // The logger writes through OutputDebugString in kernel32, which Mono lacks: its level,
            // read once from the registry, is FATAL for this run. The settings the test changes
            // are put back as they were.
            foreach (string name in new[] { "LogLevel", "CRMURL", "CRM-Sent-Date" })
                _settings[name] = Registry.GetValue(RegistryManager.Root, name, null);
            // Sets FATAL before the first Log call, so the level the logger reads is FATAL.
            Registry.SetValue(RegistryManager.Root, "LogLevel", (int)LOG_LEVEL.FATAL);
            // This first call makes the logger read its level while FATAL is set.
            OBRARENLogger.Log(string.Empty, LOG_LEVEL.DEBUG);
        }

        public void Dispose()
        {
            foreach (KeyValuePair<string, object> s in _settings)
            {
                // Puts back a value that existed, or deletes one the test created.
                if (s.Value != null)
                    Registry.SetValue(RegistryManager.Root, s.Key, s.Value);
                else
                    Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0", true).DeleteValue(s.Key, false);
            }
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _previous);
            Directory.Delete(_home, true);
        }

        [Fact]
        public void ActionsAreCountedInTheDatabaseAndSentZippedToTheServer()
        {
            // Opens MSDB.db under the temporary XDG_CONFIG_HOME set in the constructor.
            var db = new Kies.Common.DBManager.DBManager();
            // LocalVer 2.0.1 comes back in the survey as modelVer.
            var environ = new Host(typeof(IEnvironVar), new Dictionary<string, object> { { "get_Locale", "en-GB" }, { "get_LocalVer", "2.0.1" } });
            // The host hands out the database manager and the environment proxy. Any other host
            // member returns null.
            var host = new Host(typeof(IPluginHost), new Dictionary<string, object> { { "get_CoreDBManager", db }, { "get_EnvironVar", environ.GetTransparentProxy() } });
            var crm = new CRMManager((IPluginHost)host.GetTransparentProxy());

            // Two successes and one failure for the same category, action and parameter give two
            // rows, one per IsSuccess value. The success row's Count is 2.
            Assert.True(crm.AddAction(CRM_Category.PC_Music, PCMusicAction.PlayMusic, "mp3", true));
            Assert.True(crm.AddAction(CRM_Category.PC_Music, PCMusicAction.PlayMusic, "mp3", true));
            Assert.True(crm.AddAction(CRM_Category.PC_Music, PCMusicAction.PlayMusic, "mp3", false));
            Assert.Equal(2, crm.CRMDataTable.Rows.Count);
            Assert.Equal(2L, Convert.ToInt64(db.CommandExecuteScalar("select Count from CRMData where IsSuccess=1")));

            // After a restart the table is found in the database and the counts go on.
            var reopened = new Kies.Common.DBManager.DBManager();
            // A new host and CRM manager on a reopened database manager. The success count goes on
            // from 2 to 3.
            host = new Host(typeof(IPluginHost), new Dictionary<string, object> { { "get_CoreDBManager", reopened }, { "get_EnvironVar", environ.GetTransparentProxy() } });
            crm = new CRMManager((IPluginHost)host.GetTransparentProxy());
            Assert.True(crm.AddAction(CRM_Category.PC_Music, PCMusicAction.PlayMusic, "mp3", true));
            Assert.Equal(3L, Convert.ToInt64(reopened.CommandExecuteScalar("select Count from CRMData where IsSuccess=1")));
            // The parameter holds quotes and a backslash, which the JSON check below looks for
            // escaped.
            Assert.True(crm.AddAction(CRM_Category.MainFrame, MainAction.ErrorLog, "C:\\no \"disk\"", false));

            // Every request goes through a proxy on this machine, which answers them all.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            // Binding to port 0 lets the system pick a free port. The probe is stopped so that
            // HttpListener can take that port.
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener server = new HttpListener();
            // The wildcard host accepts proxied requests whatever host their URL names.
            server.Prefixes.Add("http://*:" + port + "/");
            server.Start();
            var bodies = new List<byte[]>();
            var urls = new List<string>();
            // Records each request's body and URL and answers 200. When server.Close makes
            // GetContext throw, the loop ends through the empty catch.
            Thread answer = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = server.GetContext();
                        MemoryStream ms = new MemoryStream();
                        c.Request.InputStream.CopyTo(ms);
                        lock (bodies) { bodies.Add(ms.ToArray()); urls.Add(c.Request.Url.ToString()); }
                        c.Response.StatusCode = 200;
                        c.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            // A background thread does not keep the test process alive if the loop never ends.
            answer.IsBackground = true;
            answer.Start();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // The CRM URL below goes through this proxy, so the listener receives it with its
            // absolute URL.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                // The send reads the server address from this registry value. Dispose puts it
                // back.
                Registry.SetValue(RegistryManager.Root, "CRMURL", "http://crm.test.invalid/gather");
                crm.SendCRMDataToServer();
            }
            finally
            {
                // The default proxy is restored even if the send throws.
                WebRequest.DefaultWebProxy = proxy;
                server.Close();
            }

            // Two requests: first the zipped report, then the survey.
            Assert.Equal(2, bodies.Count);
            Assert.Contains("crm.test.invalid", urls[0]);
            // The report is a whole zip (its directory written) holding the counts.
            byte[] zip = bodies[0];
            using (ZipArchive archive = new ZipArchive(new MemoryStream(zip, 0, zip.Length - 1)))
            {
                XmlDocument report = new XmlDocument();
                report.Load(archive.GetEntry("KiesCRMData.xml").Open());
                // Selects the PlayMusic action with parameter mp3 in the PC_Music category.
                XmlNode music = report.SelectSingleNode("/KiesCRMData/Category[@Name='PC_Music']/Action[@Name='PlayMusic']/ActionParam[@Name='mp3']");
                // 3 successes (2 before the reopen and 1 after) and 1 failure.
                Assert.Equal("3", music.SelectSingleNode("IsSuccess[@Value='true']/Count").InnerText);
                Assert.Equal("1", music.SelectSingleNode("IsSuccess[@Value='false']/Count").InnerText);
            }
            // The survey body is read as UTF-8 text.
            string survey = System.Text.Encoding.UTF8.GetString(bodies[1]);
            // A multipart form field named modelVer holds the environment's LocalVer.
            Assert.Contains("name=\"modelVer\";\r\n\r\n2.0.1", survey);
            Assert.Contains("PlayMusicCount", survey);
            // Quotes and backslashes of a parameter are escaped in the survey's JSON.
            Assert.Contains(@"""ErrorMsg"":""C:\\no \""disk\""""", survey);
            // After a send the counts start again.
            Assert.Equal(0L, Convert.ToInt64(reopened.CommandExecuteScalar("select count(*) from CRMData")));
        }
    }
}
