/*
 * Declares the outgoing event set of a COM control, plus delegate types that let managed code
 * handle each event. The control raises an event by calling Invoke on a connected sink with a
 * dispatch ID from 1 to 14. The runtime routes that call to the member with the matching DispId.
 * The fourteen delegates mirror the fourteen members one for one, with the same parameters and
 * marshaling.
 */
namespace P3MPINTERFACECTRLLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The interface is dispatch-only, so a sink receives events through IDispatch Invoke. The
    /// DispId values, not the order of the members, must match what the control sends.
    /// </summary>
    [ComImport()]
    [Guid("777421F7-878B-426E-B7F7-593CBE6B543F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface _DIP3MPInterfaceEvent {
        
        /// <summary>
        /// PreserveSig keeps each member's signature exactly as declared, so the marshaler
        /// translates no HRESULT into an exception for these calls. The In attribute marks NewState
        /// as passed into the handler only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [PreserveSig()]
        void playStateChange([In()] int NewState);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [PreserveSig()]
        void buffering(int Start);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [PreserveSig()]
        void currentItemChange();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [PreserveSig()]
        void currentPlaylistChange(int change);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [PreserveSig()]
        void error();
        
        /// <summary>
        /// ModeName arrives as a BSTR and is converted to a managed string before the handler runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        [PreserveSig()]
        void modeChange([MarshalAs(UnmanagedType.BStr)] string ModeName, int NewValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [PreserveSig()]
        void openStateChange(int NewState);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        [PreserveSig()]
        void positionChange(double oldPosition, double newPosition);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [PreserveSig()]
        void statusChange();
        
        /// <summary>
        /// Playlist is marshaled as a VARIANT, so the handler receives a plain object and must cast
        /// it to the type it needs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [PreserveSig()]
        void playlistChange([MarshalAs(UnmanagedType.Struct)] object Playlist, int change);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [PreserveSig()]
        void NewStream();
        
        /// <summary>
        /// Unlike openStateChange, this event carries both the old and the new state, so a handler
        /// sees the whole transition in one call without tracking the previous value itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        [PreserveSig()]
        void openStateChange64(int lOldState, int lNewState);
        
        /// <summary>
        /// This is the two-state counterpart of playStateChange and delivers lOldState and
        /// lNewState together.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        [PreserveSig()]
        void playStateChange64(int lOldState, int lNewState);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        [PreserveSig()]
        void EndOfStream(int lState);
    }
    
    /// <summary>
    /// ComVisible(false) hides these delegates from COM, so only managed code uses them. Each
    /// delegate matches the parameters of the interface member named inside it.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_playStateChangeEventHandler([In()] int NewState);
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_bufferingEventHandler(int Start);
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_currentItemChangeEventHandler();
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_currentPlaylistChangeEventHandler(int change);
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_errorEventHandler();
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_modeChangeEventHandler([MarshalAs(UnmanagedType.BStr)] string ModeName, int NewValue);
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_openStateChangeEventHandler(int NewState);
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_positionChangeEventHandler(double oldPosition, double newPosition);
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_statusChangeEventHandler();
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_playlistChangeEventHandler([MarshalAs(UnmanagedType.Struct)] object Playlist, int change);
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_NewStreamEventHandler();
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_openStateChange64EventHandler(int lOldState, int lNewState);
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_playStateChange64EventHandler(int lOldState, int lNewState);
    
    [ComVisible(false)]
    public delegate void _DIP3MPInterfaceEvent_EndOfStreamEventHandler(int lState);
}
