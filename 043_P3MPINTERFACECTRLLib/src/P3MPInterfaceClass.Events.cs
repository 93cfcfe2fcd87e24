// The events of the native player control's coclass, moved here from
// _DIP3MPInterfaceEvent_Event.cs. Like P3MPInterfaceClass.cs, this file stays out of the build
// (043_P3MPINTERFACECTRLLib.csproj): the control is not here, and
// stubs/P3MPINTERFACECTRLLib/P3MPInterfaceClass.cs stands in under its name.
namespace P3MPINTERFACECTRLLib
{
    public partial class P3MPInterfaceClass
    {
        public virtual extern event _DIP3MPInterfaceEvent_playStateChangeEventHandler playStateChange;
        public virtual extern event _DIP3MPInterfaceEvent_bufferingEventHandler buffering;
        public virtual extern event _DIP3MPInterfaceEvent_currentItemChangeEventHandler currentItemChange;
        public virtual extern event _DIP3MPInterfaceEvent_currentPlaylistChangeEventHandler currentPlaylistChange;
        public virtual extern event _DIP3MPInterfaceEvent_errorEventHandler error;
        public virtual extern event _DIP3MPInterfaceEvent_modeChangeEventHandler modeChange;
        public virtual extern event _DIP3MPInterfaceEvent_openStateChangeEventHandler openStateChange;
        public virtual extern event _DIP3MPInterfaceEvent_positionChangeEventHandler positionChange;
        public virtual extern event _DIP3MPInterfaceEvent_statusChangeEventHandler statusChange;
        public virtual extern event _DIP3MPInterfaceEvent_playlistChangeEventHandler playlistChange;
        public virtual extern event _DIP3MPInterfaceEvent_NewStreamEventHandler NewStream;
        public virtual extern event _DIP3MPInterfaceEvent_openStateChange64EventHandler openStateChange64;
        public virtual extern event _DIP3MPInterfaceEvent_playStateChange64EventHandler playStateChange64;
        public virtual extern event _DIP3MPInterfaceEvent_EndOfStreamEventHandler EndOfStream;
    }
}
