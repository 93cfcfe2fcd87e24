/*
 * Wraps a COM class that is created from its Guid. Its members start, pause and stop playback,
 * step or skip through items, and look up audio languages by index. Each member is an extern
 * InternalCall, so the runtime forwards the call to the COM object under the listed dispatch ID.
 * Any failing HRESULT surfaces as a COMException.
 */
namespace P3MPINTERFACECTRLLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [Guid("F39659CF-699B-47EF-BB19-C15A84BBB143")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class controlsClass : IControls, controls {
        
        /// <summary>
        /// The name is passed in as a BSTR, and the int result is whatever the COM object reports
        /// for that name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern int isAvailable([In()] [MarshalAs(UnmanagedType.BStr)] string bstrAvailName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void fastForward();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void fastReverse();
        
        /// <summary>
        /// The language lookups at dispatch IDs 12 to 14 take an index and return their result
        /// through a ref argument rather than a return value. The COM object overwrites that
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void getAudioLanguageDescription(int index, [MarshalAs(UnmanagedType.BStr)] ref string pVal);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void getAudioLanguageID(int index, ref int pVal);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void getLanguageName(int index, [MarshalAs(UnmanagedType.BStr)] ref string pVal);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Next();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void Pause();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void Play();
        
        /// <summary>
        /// varMediaItem is marshaled as a VARIANT, so any object can be passed here. Which kinds
        /// the COM object accepts is decided on its side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern void playItem([MarshalAs(UnmanagedType.Struct)] object varMediaItem);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern void Previous();
        
        /// <summary>
        /// The index is passed unchanged to the COM object, which sets its meaning and its valid
        /// range.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern void step(int index);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        public virtual extern void Stop();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(23)]
        public virtual extern void TenForward();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(24)]
        public virtual extern void TenReverse();
    }
}
