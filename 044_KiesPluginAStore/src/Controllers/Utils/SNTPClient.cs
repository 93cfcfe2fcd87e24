using System;
using System.Net.Sockets;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// Asks a time server (SNTP, RFC 2030, UDP port 123) for the current time. AStoreCore reads
    /// ReferenceTimestamp to tell whether the store's emergency period has begun, by the server's
    /// clock and not the PC's.
    /// </summary>
    public class SNTPClient
    {
        private const int SNTPDataLength = 48;
        private const int ReferenceTimestampOffset = 16;
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly string _timeServer;
        private byte[] _sntpData = new byte[SNTPDataLength];

        public SNTPClient(string host)
        {
            _timeServer = host;
        }

        /// <summary>
        /// The time at which the server's clock was last set, as the server answered it (local
        /// time). Before Connect it is 1900-01-01.
        /// </summary>
        public DateTime ReferenceTimestamp
        {
            get { return ComputeDate(ReferenceTimestampOffset).ToLocalTime(); }
        }

        /// <summary>
        /// Sends one client request to the server and keeps its answer. updateSystemTime is not
        /// acted on: the plug-in only reads the server's time.
        /// </summary>
        public void Connect(bool updateSystemTime)
        {
            using (UdpClient client = new UdpClient())
            {
                client.Client.ReceiveTimeout = 5000;
                client.Connect(_timeServer, 123);

                byte[] request = new byte[SNTPDataLength];
                // Leap indicator 0, version 3, mode 3 (client).
                request[0] = 0x1B;
                client.Send(request, request.Length);

                System.Net.IPEndPoint remote = null;
                byte[] answer = client.Receive(ref remote);
                if (answer.Length < SNTPDataLength)
                {
                    throw new InvalidOperationException("The time server's answer is too short.");
                }

                _sntpData = answer;
            }
        }

        private DateTime ComputeDate(int offset)
        {
            ulong seconds = 0;
            for (int i = 0; i < 4; i++)
            {
                seconds = (seconds << 8) | _sntpData[offset + i];
            }

            ulong fraction = 0;
            for (int i = 4; i < 8; i++)
            {
                fraction = (fraction << 8) | _sntpData[offset + i];
            }

            double milliseconds = seconds * 1000.0 + fraction * 1000.0 / 0x100000000L;
            return Epoch.AddMilliseconds(milliseconds);
        }
    }
}
