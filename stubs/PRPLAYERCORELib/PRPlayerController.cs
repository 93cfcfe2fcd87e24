// Stand-in for the interop assembly of the native PlayReady player COM server (PRPLAYERCORELib),
// which no registry serves. Written from its callers in Kies.Common.Multimedia: the server is not
// rebuilt; this player takes a file, keeps play, pause and stop state and a position clock, and
// has no protected content to decode, so a file's duration is 0.
using System;
using System.Diagnostics;

namespace PRPLAYERCORELib
{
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
    }
}
