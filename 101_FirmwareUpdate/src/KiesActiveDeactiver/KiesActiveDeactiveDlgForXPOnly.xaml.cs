using System;
using System.Windows;
using System.Net.Sockets;
using System.Net;
using System.Diagnostics;
using System.Windows.Controls;
using System.Text;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Runtime.Remoting.Messaging;
using System.Threading;

namespace KiesActiveDeactiver
{
    /// <summary>
    /// Interaction logic for KiesActiveDeactiveDlgForXPOnly.xaml
    /// </summary>
    public partial class KiesActiveDeactiveDlgForXPOnly : Window
    {
        private delegate void UDPSignalReceiverDelegate();
        private Socket udpSocket;

        /// <summary>
        /// Construtor of Kies Active Deactive Window for Windows XP.
        /// </summary>
        public KiesActiveDeactiveDlgForXPOnly()
        {
            InitializeComponent();
            this.Loaded += KiesActiveDeactiveDlgForXPOnly_Loaded;
        }

        /// <summary>
        /// Destructor of Kies Active Deactive Window for Windows XP.
        /// </summary>
        ~KiesActiveDeactiveDlgForXPOnly()
        {
            // remove the port number from the registry
            try
            {
                // Runs on the finalizer thread at an unpredictable time; the value is deleted so a
                // stale port is not left for the companion app. DeleteValue throws if the value is
                // missing, which the catch absorbs.
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies2.0\\FUS", true);
                if (key != null)
                {
                    key.DeleteValue("PortForKiesActiveDeactive");
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("NativeFUS(FirmwareUpdateAgent) ~KiesActiveDeactiveDlgForXPOnly Exception.");
            }
        }

        /// <summary>
        /// Window Loaded Event of Kies Active Deactive Window.
        /// Register Call back function of Kies Active Deactive Window.
        /// </summary>
        /// <param name="sender">object - e.g. button</param>
        /// <param name="e">EventArgs</param>
        private void KiesActiveDeactiveDlgForXPOnly_Loaded(object sender, RoutedEventArgs e)
        {
            // Start UDP Receiver Thread
            UDPSignalReceiverDelegate UDPSignalReceiverDele = new UDPSignalReceiverDelegate(UDPSignalReceiver);
            // The receiver blocks forever, so it runs on a thread pool thread through the
            // delegate's BeginInvoke instead of on the UI thread.
            UDPSignalReceiverDele.BeginInvoke(new AsyncCallback(UDPSignalReceiverCallBack), null);
        }

        /// <summary>
        /// UDP Signal Receiver Call Back funcution
        /// </summary>
        /// <param name="itfAR">IASyncResult</param>
        public static void UDPSignalReceiverCallBack(IAsyncResult itfAR)
        {
            // EndInvoke must be called for every BeginInvoke; it also rethrows any exception that
            // escaped the receiver.
            AsyncResult ar = (AsyncResult)itfAR;
            UDPSignalReceiverDelegate UDPSignalReceiverDele = (UDPSignalReceiverDelegate)ar.AsyncDelegate;
            UDPSignalReceiverDele.EndInvoke(itfAR);
        }

        /// <summary>
        /// UDP Signal Receiver which receives active and deactive message .
        /// </summary>
        private void UDPSignalReceiver()
        {
            try
            {
                // Create Socket
                udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Port 0 asks the OS for any free port on the loopback address, so only processes
                // on this machine can send here; the real port is known only after Bind.
                EndPoint sendEndPoint = new IPEndPoint(IPAddress.Loopback, 0);

                // Bind
                udpSocket.Bind(sendEndPoint);
                string socketLocalAddress = udpSocket.LocalEndPoint.ToString();

                // save opened portNum
                char[] splitSeparator = { ':' };
                string[] splitedText = socketLocalAddress.Split(splitSeparator);
                int portNum = int.Parse(splitedText[1]);
                System.Diagnostics.Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), Allocated UDP Port=" + portNum);

                // set UDP socket port number to registry
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies2.0\\FUS", true);
                if (key != null)
                {
                    // The companion app reads this value to learn where to send; if the FUS key
                    // does not exist the port is never published and no message can arrive.
                    key.SetValue("PortForKiesActiveDeactive", portNum);
                }

                // create endpoint
                EndPoint receiveEndPoint = new IPEndPoint(IPAddress.Loopback, portNum);

                // buffer for receive
                byte[] receive_buf = new byte[1024];

                // wait for recv from udp
                System.Diagnostics.Trace.WriteLine("NativeFUS(FirmwareUpdateAgent): Start UDP Receiver For Kies Active or Deactive");
                // The loop never exits on its own; only an exception from ReceiveFrom or elsewhere
                // ends it, after which the finally block closes the socket.
                while (true)
                {
                    // recv message, blocked
                    int receivePacketBytes = udpSocket.ReceiveFrom(receive_buf, ref receiveEndPoint);
                    // Each datagram is decoded on its own; anything beyond the 1024-byte buffer
                    // makes ReceiveFrom throw, which ends the receiver.
                    string receiveMessage = Encoding.UTF8.GetString(receive_buf, 0, receivePacketBytes);
                    System.Diagnostics.Trace.WriteLine("NativeFUS(FirmwareUpdateAgent), receive message= " + receiveMessage);

                    // Kies Active - For Setting
                    if (receiveMessage.CompareTo("ACTIVATE_KIES_WINDOW") == 0)
                    {
                        // active Kies and FUSLauncherDlg
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            // Owner is touched only on the UI thread through the dispatcher,
                            // because WPF objects throw when accessed from this pool thread. Owner
                            // must be set by whoever shows this window.
                            this.Owner.IsEnabled = true;
                        }));
                    }
                    // Kies deactive
                    else if (receiveMessage.CompareTo("DEACTIVATE_KIES_WINDOW") == 0)
                    {
                        // deactive Kies and FUSLauncherDlg
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            this.Owner.IsEnabled = false;
                        }));
                    }
                }
            }
            catch (SocketException se)
            {
                System.Diagnostics.Trace.WriteLine("NativeFUS(FirmwareUpdateAgent): Socket Error = " + se.Message);
                System.Diagnostics.Trace.WriteLine("NativeFUS(FirmwareUpdateAgent): Socket Error = " + se.StackTrace);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("NativeFUS(FirmwareUpdateAgent): Exception arrise = " + ex.Message);
                System.Diagnostics.Trace.WriteLine("NativeFUS(FirmwareUpdateAgent): Exception arrise = " + ex.StackTrace);
            }
            finally
            {
                udpSocket.Close();
            }
        }

        /// <summary>
        /// Event Handler of Kies Active Button
        /// </summary>
        /// <param name="sender">object - e.g. Kies Active Button</param>
        /// <param name="e">EventArgs</param>
        private void ActiveMainWindow_Clicked(object sender, RoutedEventArgs e)
        {
            // Same effect as the ACTIVATE_KIES_WINDOW message, for manual use.
            this.Owner.IsEnabled = true;
        }

        /// <summary>
        /// Event Handler of Kies Deactive Button
        /// </summary>
        /// <param name="sender">object - e.g. Kies Deactive Button</param>
        /// <param name="e">EventArgs</param>
        private void DeactiveMainWindow_Clicked(object sender, RoutedEventArgs e)
        {
            this.Owner.IsEnabled = false;
        }
    }
}
