/*
 * Runs an HTTP server on the loopback address for the firmware-update tests and points the
 * KiesServer registry value at it while the server lives. The constructor picks a free port,
 * starts the listener and a background thread, then writes the setting. The thread reads each
 * request body, records its path and body under a lock on Requests, and answers with the text the
 * reply function gives. Dispose deletes the setting and closes the listener, which ends the
 * thread. With test parallelization off for the assembly, tests run one at a time, so only one
 * server holds the setting at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CalleVex.FirmwareUpdate.Tests
{
    /// <summary>
    /// The update server on 127.0.0.1: answers each POST with what the test's reply function
    /// gives for it, keeps the path and body of each, and is the FUS server setting meanwhile.
    /// </summary>
    public sealed class FusServer : IDisposable
    {
        private const string FusKey = @"HKEY_CURRENT_USER\Software\Quavilor\FUS";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<string, string> _reply;
        public readonly List<KeyValuePair<string, string>> Requests = new List<KeyValuePair<string, string>>();
        public readonly string Url;

        public FusServer(Func<string, string> reply)
        {
            // Binding to port 0 lets the system choose a free port; the probe is stopped again so
            // the HttpListener can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Url = "http://127.0.0.1:" + port + "/";
            _reply = reply;
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            Registry.SetValue(FusKey, "KiesServer", Url);
        }

        /// <summary>A reply of the update server holding the given items, with its status.</summary>
        public static string Reply(string status, params string[] items)
        {
            var body = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><FUSMsg><FUSHdr><ProtoVer>1.0</ProtoVer></FUSHdr><FUSBody>");
            body.Append("<Results><Status>" + status + "</Status></Results><Put><CmdID>1</CmdID>");
            // Items come as name/value pairs: ("A","1","B","2") gives
            // <A><Data>1</Data></A><B><Data>2</Data></B>; an odd trailing item is dropped because
            // i + 1 must stay inside the array.
            for (int i = 0; i + 1 < items.Length; i += 2)
                body.Append("<" + items[i] + "><Data>" + items[i + 1] + "</Data></" + items[i] + ">");
            return body.Append("</Put></FUSBody></FUSMsg>").ToString();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // GetContext blocks until a request arrives; once Dispose closes the listener
                    // it throws, and the catch below ends the loop.
                    HttpListenerContext context = _listener.GetContext();
                    string request = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // The list grows on this thread while the test thread reads it, so additions
                    // are made under a lock on the list.
                    lock (Requests)
                        Requests.Add(new KeyValuePair<string, string>(context.Request.Url.AbsolutePath, request));
                    byte[] answer = Encoding.UTF8.GetBytes(_reply(request));
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // The listener was closed.
            }
        }

        public void Dispose()
        {
            // Passing false to DeleteValue means no exception is thrown if the value is already
            // gone.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS", true))
                key.DeleteValue("KiesServer", false);
            _listener.Close();
        }
    }
}
