// Stand-in for the interop assembly of the native PlayReady player COM server (PRPLAYERCORELib),
// which no registry serves. Written from its callers in Kies.Common.Multimedia: the server is not
// rebuilt; this player takes a file, keeps play, pause and stop state and a position clock, and
// has no protected content to decode, so a file's duration is 0.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace PRPLAYERCORELib
{
    // Created as "new PRPlayerController()" by the Kies file service (105), as an interop
    // interface is.
    [ComImport, Guid("6F1C2A8E-3B4D-4E5F-9A0B-1C2D3E4F5A6B"), CoClass(typeof(PRPlayerControllerClass))]
    public interface PRPlayerController
    {
        void DoIndividualization(int flags, int timeout);
        void SetFileName(string fileName);
        void Play();
        void Pause();
        void Stop();
        /// <summary>Positions in 100-nanosecond units.</summary>
        void GetCurrentPositions(out long current, out long stop);
        void GetFileDuration(out long duration);
        void TransferFileToDevice(string hardwareID, string targetPath, int timeout);
    }

    public class PRPlayerControllerClass : PRPlayerController
    {
        private string _fileName;
        private readonly Stopwatch _clock = new Stopwatch();

        public void DoIndividualization(int flags, int timeout)
        {
        }

        public void SetFileName(string fileName)
        {
            _fileName = fileName;
            _clock.Reset();
        }

        public void Play()
        {
            _clock.Start();
        }

        public void Pause()
        {
            _clock.Stop();
        }

        public void Stop()
        {
            _clock.Reset();
        }

        public void GetCurrentPositions(out long current, out long stop)
        {
            long duration;
            GetFileDuration(out duration);
            current = Math.Min(_clock.Elapsed.Ticks, duration);
            stop = duration;
        }

        public void GetFileDuration(out long duration)
        {
            duration = 0;
        }

        /// <summary>
        /// No device is connected to take the file.
        /// </summary>
        public void TransferFileToDevice(string hardwareID, string targetPath, int timeout)
        {
            throw new InvalidOperationException("No device is connected.");
        }
    }
}
