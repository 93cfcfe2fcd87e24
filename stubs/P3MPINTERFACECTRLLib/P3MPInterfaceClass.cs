// Stand-in for P3MPInterfaceClass, the coclass of the native media player control (a renderer)
// that P3MPINTERFACECTRLLib (043) imports; 043's project compiles this file in place of the
// [ComImport] class. It has no decoder and no sound output: it keeps the URL, position and
// volume it is given, decodes nothing (a medium's duration is 0, so the position stays 0), plays
// nothing, and raises no event.
using System;

namespace P3MPINTERFACECTRLLib
{
    public class P3MPInterfaceClass : IP3MPInterface, P3MPInterface, _DIP3MPInterfaceEvent_Event
    {
        private double _position;

        public virtual event _DIP3MPInterfaceEvent_playStateChangeEventHandler playStateChange;
        public virtual event _DIP3MPInterfaceEvent_bufferingEventHandler buffering;
        public virtual event _DIP3MPInterfaceEvent_currentItemChangeEventHandler currentItemChange;
        public virtual event _DIP3MPInterfaceEvent_currentPlaylistChangeEventHandler currentPlaylistChange;
        public virtual event _DIP3MPInterfaceEvent_errorEventHandler error;
        public virtual event _DIP3MPInterfaceEvent_modeChangeEventHandler modeChange;
        public virtual event _DIP3MPInterfaceEvent_openStateChangeEventHandler openStateChange;
        public virtual event _DIP3MPInterfaceEvent_positionChangeEventHandler positionChange;
        public virtual event _DIP3MPInterfaceEvent_statusChangeEventHandler statusChange;
        public virtual event _DIP3MPInterfaceEvent_playlistChangeEventHandler playlistChange;
        public virtual event _DIP3MPInterfaceEvent_NewStreamEventHandler NewStream;
        public virtual event _DIP3MPInterfaceEvent_openStateChange64EventHandler openStateChange64;
        public virtual event _DIP3MPInterfaceEvent_playStateChange64EventHandler playStateChange64;
        public virtual event _DIP3MPInterfaceEvent_EndOfStreamEventHandler EndOfStream;

        public virtual string URL { get; set; }
        public virtual int Volume { get; set; }
        public virtual double Duration { get { return 0; } }

        /// <summary>Seconds into the medium, kept within 0 and Duration.</summary>
        public virtual double CurrentPosition
        {
            get { return _position; }
            set { _position = Math.Max(0, Math.Min(value, Duration)); }
        }

        public virtual void Open(string sTitleName) { }
        public virtual void Play() { }
        public virtual void Pause() { }
        public virtual void Stop() { _position = 0; }
        public virtual void Next() { }
        public virtual void Previous() { }
        public virtual void TenForward() { CurrentPosition += 10; }
        public virtual void TenReverse() { CurrentPosition -= 10; }
        public virtual void close() { URL = null; _position = 0; }
        public virtual void launchURL(string newVal) { }
        public virtual object newMedia(string newVal) { return null; }
        public virtual void newPlaylist(string newVal, string newURL, ref object pvarList) { }
        public virtual void openPlayer(string newVal) { }
        public virtual void updateList() { }

        /// <summary>Nothing sounds, so every band of the spectrum is 0.</summary>
        public virtual void SampleSpectrum() { }
        public virtual int sp_val(int idx) { return 0; }
        public virtual void eq_setgain(int band, float val) { }
        public virtual void eq_setpreamp(float val) { }
    }
}
