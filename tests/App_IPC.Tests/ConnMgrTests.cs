/*
 * Exercises the IPC client over real loopback sockets. Each socket test points the static
 * REQUEST_PORT at a local listener, subscribes a delegate to the static RespDispatcher.Response
 * event, and calls Conn_Mgr.Connect with a message built by NewRequest. Serve plays the service on
 * a background thread: it reads the framed request, then writes a framed reply to the port named
 * inside that request, and the dispatcher hands the reply to the delegate. Because the port and
 * the event are static, every test restores them in finally blocks.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using App_IPC;
using Xunit;

namespace App_IPC.Tests
{
    public class ConnMgrTests
    {
        /// <summary>
        /// Builds a request whose Root holds the version, app id, the given request id, the class
        /// and the method. AddNodeAsChild steps into Root's level, the later siblings stay at that
        /// level, and ExitToPrevLevel leaves it before WriteEnd.
        /// </summary>
        private static IPC_Message NewRequest(int reqId)
        {
            IPC_Message req = new IPC_Message();
            req.Clean();
            req.WriteStart();
            req.AddNodeAsSibling(IPC_Constants.XML_ROOT);
            req.AddNodeAsChild(IPC_Constants.XML_ASF_VER, "0.1");
            req.AddNodeAsSibling(IPC_Constants.XML_APP_ID, "7");
            req.AddNodeAsSibling(IPC_Constants.XML_REQ_ID, reqId.ToString());
            req.AddNodeAsSibling(IPC_Constants.XML_CLASS_NAME, "FSConnector");
            req.AddNodeAsSibling(IPC_Constants.XML_METHOD_NAME, "connect");
            req.ExitToPrevLevel();
            req.WriteEnd();
            return req;
        }

        /// <summary>
        /// Walks every node between ReadStart and ReadEnd and keeps the value of the last start
        /// node with the given name, so it returns null when that name never appears.
        /// </summary>
        private static string ValueOf(IPC_Message msg, string name)
        {
            string value = null;
            msg.ReadStart();
            while (msg.Read())
            {
                // Only start nodes are compared, so the closing marker of a node with the same
                // name does not overwrite the value.
                if (IPC_Message.LEVEL.LEVEL_START == msg.level && name == msg.GetName())
                {
                    value = msg.GetValue();
                }
            }
            msg.ReadEnd();
            return value;
        }

        // The service side: reads the framed request, answers on the port it names.
        private static string Serve(TcpListener service, string error, string extra = "")
        {
            using (Socket soc = service.AcceptSocket())
            using (NetworkStream ns = new NetworkStream(soc))
            {
                string text = "";
                byte[] buf = new byte[1000];
                // Reads until the closing root tag has arrived or the peer closes (Read returns
                // 0), so a request split over several reads is gathered whole.
                while (!text.Contains("</Root>"))
                {
                    int n = ns.Read(buf, 0, buf.Length);
                    if (n == 0) break;
                    text += Encoding.UTF8.GetString(buf, 0, n);
                }
                // Takes the digits between <Port> and </Port>: with "<Port>5001</Port>" found at
                // index 10, start is 16, "</Port>" is at 20, and the length taken is 4.
                int start = text.IndexOf("<Port>") + "<Port>".Length;
                int port = Convert.ToInt32(text.Substring(start, text.IndexOf("</Port>") - start));

                string body = "<Root><ASFVersion>0.1</ASFVersion><AppID>7</AppID><ReqID>41</ReqID>" +
                    "<ClassName>FSConnector</ClassName><MethodName>connect</MethodName><ERROR>" + error + "</ERROR>" + extra + "</Root>";
                // The length in the header counts UTF-8 bytes, not characters: "Télé" is 4
                // characters but 6 bytes.
                byte[] resp = Encoding.UTF8.GetBytes(IPC_Constants.XML_HEADER_PART + Encoding.UTF8.GetBytes(body).Length +
                    IPC_Constants.XML_HEADER_END + body);
                using (TcpClient back = new TcpClient(IPC_Constants.LOCAL_IP, port))
                {
                    back.GetStream().Write(resp, 0, resp.Length);
                    // Holds the connection open for half a second before disposing closes it.
                    Thread.Sleep(500);
                }
                return text;
            }
        }

        [Fact]
        public void ConnectSendsFramedRequestAndDispatchesTheServiceResponse()
        {
            Environment.CurrentDirectory = Path.GetTempPath();
            TcpListener service = new TcpListener(IPAddress.Parse(IPC_Constants.LOCAL_IP), 0);
            service.Start();
            // Port 0 lets the system pick a free port, and writing it to the static REQUEST_PORT
            // is what points Conn_Mgr at this listener.
            IPC_Constants.REQUEST_PORT = ((IPEndPoint)service.LocalEndpoint).Port;

            string error = null;
            int reqId = -1;
            // The delegate runs on another thread, so the test waits on this event rather than
            // reading the captured fields straight away.
            ManualResetEvent got = new ManualResetEvent(false);
            RespDispatcher.RespEventListener listener = delegate(IPC_Message rsp)
            {
                reqId = rsp.GetRequestID();
                error = ValueOf(rsp, IPC_Constants.XML_ERROR);
                got.Set();
            };
            RespDispatcher.Response += listener;
            Conn_Mgr conn = new Conn_Mgr();
            try
            {
                string request = null;
                Thread serviceThread = new Thread(() => request = Serve(service, "SUCCESS"));
                serviceThread.Start();

                Assert.True(conn.Connect(NewRequest(41)));
                Assert.True(serviceThread.Join(10000));
                Assert.True(got.WaitOne(10000));

                string xml = request.Substring(request.IndexOf(IPC_Constants.XML_HEADER_END) + IPC_Constants.XML_HEADER_END.Length);
                // The number after XML_HEADER_PART must equal the UTF-8 byte count of everything
                // after the header end.
                Assert.StartsWith(IPC_Constants.XML_HEADER_PART + Encoding.UTF8.GetBytes(xml).Length + "\r\n\r\n<Root>", request);
                Assert.Contains("<ReqID>41</ReqID><ClassName>FSConnector</ClassName><MethodName>connect</MethodName><Argument><Port>", xml);
                Assert.Equal(41, reqId);
                Assert.Equal("SUCCESS", error);
            }
            finally
            {
                // The event is static, so the listener is removed here or it would still fire
                // during later tests.
                RespDispatcher.Response -= listener;
                conn.Close();
                service.Stop();
            }
        }

        // A response that names a device in accented text and spans more than one socket read.
        [Fact]
        public void AResponseWithNonAsciiTextIsDispatchedWhole()
        {
            Environment.CurrentDirectory = Path.GetTempPath();
            TcpListener service = new TcpListener(IPAddress.Parse(IPC_Constants.LOCAL_IP), 0);
            service.Start();
            IPC_Constants.REQUEST_PORT = ((IPEndPoint)service.LocalEndpoint).Port;

            string name = "";
            // 40 copies of a 20-character phrase make 800 characters but 880 UTF-8 bytes, since
            // each é takes two bytes.
            for (int i = 0; i < 40; i++) name += "T\u00e9l\u00e9viseur du salon ";
            string got = null;
            ManualResetEvent done = new ManualResetEvent(false);
            RespDispatcher.RespEventListener listener = delegate(IPC_Message rsp) { got = ValueOf(rsp, IPC_Constants.XML_NAME); done.Set(); };
            RespDispatcher.Response += listener;
            Conn_Mgr conn = new Conn_Mgr();
            try
            {
                new Thread(() => Serve(service, "SUCCESS", "<Name>" + name + "</Name>")).Start();
                Assert.True(conn.Connect(NewRequest(43)));
                Assert.True(done.WaitOne(10000));
                Assert.Equal(name, got);
            }
            finally
            {
                RespDispatcher.Response -= listener;
                conn.Close();
                service.Stop();
            }
        }

        // A request whose file path argument makes the framed XML longer than 1000 characters.
        [Fact]
        public void ARequestWithALongFilePathIsFramed()
        {
            string path = "C:\\Users\\Public\\Music";
            // The base path has 21 characters and the 80 segments add 1110 more (12 each plus 150
            // digit characters), giving 1131 characters.
            for (int i = 0; i < 80; i++) path += "\\Collection " + i;
            IPC_Message req = new IPC_Message();
            req.Clean();
            req.WriteStart();
            req.AddNodeAsSibling(IPC_Constants.XML_ROOT);
            req.AddNodeAsChild(IPC_Constants.XML_REQ_ID, "44");
            req.AddNodeAsSibling(IPC_Constants.XML_ARGUMENT);
            req.AddNodeAsChild(IPC_Constants.XML_ARGUMENT_CONTENT_FILE_PATH, path);
            req.ExitToPrevLevel();
            // Two exits are needed: the first leaves Argument's level and the second leaves
            // Root's.
            req.ExitToPrevLevel();
            req.WriteEnd();

            Assert.Contains("<contentFilePath>" + path + "</contentFilePath>", new MsgHdler().FrameRequestMsg(req, -1));
        }

        [Fact]
        public void ConnectWithoutServiceReportsServiceNotConnected()
        {
            Environment.CurrentDirectory = Path.GetTempPath();
            // Starting and then stopping a listener yields a port that was just free and now has
            // nothing listening on it.
            TcpListener unused = new TcpListener(IPAddress.Parse(IPC_Constants.LOCAL_IP), 0);
            unused.Start();
            IPC_Constants.REQUEST_PORT = ((IPEndPoint)unused.LocalEndpoint).Port;
            unused.Stop();

            string error = null;
            RespDispatcher.RespEventListener listener = delegate(IPC_Message rsp) { error = ValueOf(rsp, IPC_Constants.XML_ERROR); };
            RespDispatcher.Response += listener;
            try
            {
                Assert.False(new Conn_Mgr().Connect(NewRequest(42)));
                // This is checked without waiting, so the error response is expected to be
                // dispatched before Connect returns.
                Assert.Equal("SERVICE NOT CONNECTED", error);
            }
            finally
            {
                RespDispatcher.Response -= listener;
                // No Conn_Mgr is kept here to close, so the static receiver and dispatcher are
                // torn down directly.
                RespReceiver.DeinitReceiver();
                RespDispatcher.DeinitDispatcher();
            }
        }
    }
}
