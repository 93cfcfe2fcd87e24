using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using CalleVex.Widget.DLNA;
using Xunit;

namespace CalleVex.Widget.DLNA.Tests
{
    // The DLNA widget's jobs that run without WPF: asking the local media server service (UDP on
    // 127.0.0.1) for its name, the command object made for each device event, and the widget's
    // registry settings. The DIDL reader and the downloaders log through Global on their working
    // paths, and Global's static fields hold WPF controls, so they cannot run under Mono.
    public class DlnaJobTests
    {
        static DlnaJobTests()
        {
            // Mono cannot load Global (its static fields are WPF controls) and says so once; the
            // widget's methods that log through it only on their error paths compile after that.
            try
            {
                Global.DebugLog("tests");
            }
            catch (TypeLoadException)
            {
            }
        }

        [Fact]
        public void TheServerNameIsAskedOfTheLocalMediaServerService()
        {
            using (UdpClient service = new UdpClient(new IPEndPoint(IPAddress.Loopback, Upnp.UPNP_APP_SVC_PORT)))
            {
                int askedCommand = -1;
                bool asked = false;
                // The widget asks up to five times for each reply, so every
                // request that comes in is answered.
                Thread answer = new Thread(() =>
                {
                    while (true)
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] request;
                        try
                        {
                            request = service.Receive(ref from);
                        }
                        catch (SocketException)
                        {
                            if (asked) return;
                            continue;
                        }
                        catch (ObjectDisposedException)
                        {
                            return;
                        }
                        if (request.Length <= 16)
                        {
                            service.Send(request, request.Length, from);
                            continue;
                        }
                        askedCommand = BitConverter.ToInt32(request, 4);
                        // The reply keeps the request's layout: appt, cmmd, errc, leng, then the
                        // name with its terminating NUL counted in leng.
                        byte[] name = Encoding.UTF8.GetBytes("Living room PC");
                        byte[] reply = new byte[request.Length];
                        Buffer.BlockCopy(request, 0, reply, 0, 12);
                        Buffer.BlockCopy(BitConverter.GetBytes(name.Length + 1), 0, reply, 12, 4);
                        Buffer.BlockCopy(name, 0, reply, 16, name.Length);
                        service.Send(reply, reply.Length, from);
                    }
                });
                answer.IsBackground = true;
                answer.Start();

                // One round trip first, so the answering thread is known to run before the widget
                // asks.
                using (UdpClient warmUp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    warmUp.Client.ReceiveTimeout = 5000;
                    byte[] probe = new byte[16];  // answered as it came
                    warmUp.Send(probe, probe.Length, new IPEndPoint(IPAddress.Loopback, Upnp.UPNP_APP_SVC_PORT));
                    IPEndPoint any = new IPEndPoint(IPAddress.Any, 0);
                    warmUp.Receive(ref any);
                }
                DmsManager dms = DmsManager.Instance;

                string serverName = null;
                dms.send_DMS_MSG_CMD_GET_SERVER_NAME(ref serverName);
                asked = true;

                Assert.Equal(13, askedCommand);
                Assert.Equal("Living room PC", serverName);
            }
        }

        // The service answers every try with an empty datagram, so no reply comes: the request's own
        // bytes (the list type where the reply's count stands) are not read back as a device list.
        [Fact]
        public void NoDeviceIsListedWhenTheServiceGivesNoReply()
        {
            using (UdpClient service = new UdpClient(new IPEndPoint(IPAddress.Loopback, Upnp.UPNP_APP_SVC_PORT)))
            {
                Thread answer = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                            service.Receive(ref from);
                            service.Send(new byte[0], 0, from);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
                answer.IsBackground = true;
                answer.Start();

                DeviceList devices = new DeviceList();
                DmsManager.Instance.send_DMS_MSG_CMD_GET_DEVICE_LIST(devices, upnp_acl_t.UPNP_ACL_D);
                Assert.Empty(devices);
            }
        }

        // The widget starts the control point and asks for the media servers as InitializeWidget and
        // getDmsList do (getDmsList itself logs through Global); no DLNA server is on the network here.
        [Fact]
        public void TheMediaServerListIsEmpty()
        {
            DAPI dapi = DmcManager.Instance.getDAPI();
            Assert.Equal(dapi_err_code.DERR_NO_ERROR, dapi.DAPI_INIT());
            Assert.Equal(0, dapi.DAPI_REGISTER_CALLBACK(DmcManager.callbackDmcEvent));

            DEVICE_ARG_T[] servers = new DEVICE_ARG_T[30];
            int count;
            Assert.Equal(dapi_err_code.DERR_NO_ERROR, dapi.DAPI_GET_DMS_LIST(0, out count, ref servers));
            Assert.Equal(0, count);
        }

        // The widget's renderer is set up as SetDMRState does it (with DmrManager's DRAPI, which
        // Mono can't hold: its command bindings are WPF); nothing here can offer a renderer to the
        // network, so the start answers that it can't.
        [Fact]
        public void TheRendererIsSetUpAndAnswersThatItCannotStart()
        {
            DRAPI renderer = new DRAPI();
            Assert.Equal(derr.DRERR_NO_ERROR, renderer.DMR_INIT("Kies AllShare"));
            Assert.Equal(derr.DRERR_NO_ERROR, DRAPICallBacks.registerCallbackFunctions(renderer));
            Assert.Equal(derr.DRERR_ERROR, renderer.DMR_START());
        }

        [Fact]
        public void EachDeviceEventGetsItsCommand()
        {
            Assert.IsType<CalleVex.Widget.DLNA.DMC.DmcDMSAddedMsgExe>(CalleVex.Widget.DLNA.DMC.IDmcMsgExe.Create((int)dapi_event_t.DAPI_DMS_ADDED));
            Assert.IsType<CalleVex.Widget.DLNA.DMC.DmcDMRPausedPlaybackMsgExe>(CalleVex.Widget.DLNA.DMC.IDmcMsgExe.Create((int)dapi_event_t.DAPI_DMR_PAUSED_PLAYBACK));
            Assert.IsType<CalleVex.Widget.DLNA.DMC.DmcUploadFailedMsgExe>(CalleVex.Widget.DLNA.DMC.IDmcMsgExe.Create((int)dapi_event_t.DAPI_UPLOAD_FAILED));
            // Events with no command of their own, and codes outside the list, get the one that
            // does nothing.
            Assert.IsType<CalleVex.Widget.DLNA.DMC.DmcUnknownMsgExe>(CalleVex.Widget.DLNA.DMC.IDmcMsgExe.Create((int)dapi_event_t.DAPI_NIC_CHANGED));
            Assert.IsType<CalleVex.Widget.DLNA.DMC.DmcUnknownMsgExe>(CalleVex.Widget.DLNA.DMC.IDmcMsgExe.Create(999));
        }

        [Fact]
        public void SettingsKeepTheDefaultFoldersAndServiceStates()
        {
            Type settings = typeof(DmsManager).Assembly.GetType("CalleVex.Widget.DLNA.DLNARegistryManager");
            string folder = Path.Combine(Path.GetTempPath(), "dlna-music-" + Guid.NewGuid().ToString("N"));
            string state = "DMS_STATE_TEST_" + Guid.NewGuid().ToString("N");

            Call(settings, "SetDLNADefaultFolder", "DLNA_DefaultAudioFolder", folder);
            Assert.Equal(folder, Call(settings, "GetDLNADefaultFolder", "DLNA_DefaultAudioFolder"));

            // A state never written is on when its default is 1, off when it is 0.
            Assert.Equal(true, Call(settings, "GetServiceState", state, 1));
            Assert.Equal(false, Call(settings, "GetServiceState", state, 0));
            Call(settings, "SetServiceState", state, false);
            Assert.Equal(false, Call(settings, "GetServiceState", state, 1));

            Call(settings, "SetWizardCompleted", true);
            Assert.Equal(true, Call(settings, "IsWizardCompleted"));
        }

        private static object Call(Type type, string method, params object[] args)
        {
            return type.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }
    }
}
