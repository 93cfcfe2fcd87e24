using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using Kies.Interface.Framework;
using Xunit;

namespace Kies.Common.Util.Tests
{
    // The live update client against an update server on 127.0.0.1 that this test runs.
    public class LiveUpdaterTests : IDisposable
    {
        // An interface whose properties are read from and written to a dictionary.
        private class PropertyBag<T> : RealProxy
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public PropertyBag() : base(typeof(T)) { }
            public T Object { get { return (T)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                string name = call.MethodName.Substring(4);
                object result = null;
                if (call.MethodName.StartsWith("set_"))
                    Values[name] = call.Args[0];
                else
                    Values.TryGetValue(name, out result);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private readonly HttpListener _server = new HttpListener();
        private readonly Dictionary<string, string> _files = new Dictionary<string, string>();
        private readonly string _serverURL;
        private readonly LiveUpdater _updater;

        public LiveUpdaterTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _serverURL = "http://127.0.0.1:" + port + "/";
            _server.Prefixes.Add(_serverURL);
            _server.Start();
            new Thread(Serve) { IsBackground = true }.Start();

            PropertyBag<IEnvironVar> environVar = new PropertyBag<IEnvironVar>();
            environVar.Values["ServerURL"] = _serverURL;
            environVar.Values["SDKVersion"] = "2.0";
            environVar.Values["LocalVer"] = "2.5.1";
            PropertyBag<IPluginHost> host = new PropertyBag<IPluginHost>();
            host.Values["EnvironVar"] = environVar.Object;
            _updater = new LiveUpdater(host.Object, true);
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = _server.GetContext();
                    string body;
                    byte[] bytes = _files.TryGetValue(context.Request.Url.AbsolutePath, out body) ? Encoding.UTF8.GetBytes(body) : new byte[0];
                    context.Response.StatusCode = body != null ? 200 : 404;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            _server.Close();
        }

        private static string Info(string version, string sdk)
        {
            return "<LiveUpdateInfo><Version>" + version + "</Version><SDKVersion>" + sdk + "</SDKVersion>"
                + "<UpdateURL>http://127.0.0.1/MusicManager.cab</UpdateURL><UpdateDesc>fixes</UpdateDesc></LiveUpdateInfo>";
        }

        private IPluginInfo Plugin(string path, string version)
        {
            PropertyBag<IPluginInfo> plugin = new PropertyBag<IPluginInfo>();
            plugin.Values["ServerURL"] = _serverURL + path;
            plugin.Values["PluginVersion"] = version;
            return plugin.Object;
        }

        [Fact]
        public void NewerPluginOnTheServerIsFoundWithItsDownloadAddress()
        {
            _files["/MusicManager.xml"] = Info("1.10.0", "2.0");
            IPluginInfo plugin = Plugin("MusicManager.xml", "1.9.3");

            Assert.True(_updater.CheckNewPluginVersion(plugin));
            Assert.Equal("http://127.0.0.1/MusicManager.cab", plugin.UpdateFullURL);
            Assert.Equal("fixes", plugin.UpdateDesc);
        }

        [Fact]
        public void SameVersionUpperSdkOrNoServerFileGiveNoUpdate()
        {
            _files["/Same.xml"] = Info("1.9.3", "2.0");
            _files["/UpperSdk.xml"] = Info("1.10.0", "2.1");

            Assert.False(_updater.CheckNewPluginVersion(Plugin("Same.xml", "1.9.3")));
            Assert.False(_updater.CheckNewPluginVersion(Plugin("UpperSdk.xml", "1.9.3")));
            Assert.False(_updater.CheckNewPluginVersion(Plugin("Missing.xml", "1.9.3")));
        }

        [Fact]
        public void HostCheckSetsTheFinishEventThatPluginUpdatesWaitFor()
        {
            _files["/" + LiveUpdater.PluginHostInfoFileName] = Info("2.5.1", "2.0");
            ManualResetEvent finished = new ManualResetEvent(false);
            bool agentChecked = false;

            _updater.StartLiveUpdateService_PluginHost(finished, () => agentChecked = true);

            Assert.True(finished.WaitOne(0));
            Assert.True(agentChecked);
        }
    }
}
