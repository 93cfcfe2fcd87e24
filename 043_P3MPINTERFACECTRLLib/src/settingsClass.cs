/*
 * Wraps a COM class, created from its Guid, that reports whether a named feature is available,
 * reads and writes named modes, and requests media access rights.
 */
namespace P3MPINTERFACECTRLLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [Guid("0D37433C-8C73-458E-A7D6-15DE1CEC0F91")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class settingsClass : ISettings, settings {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern int isAvailable([In()] [MarshalAs(UnmanagedType.BStr)] string bstrAvailName);
        
        /// <summary>
        /// getMode and setMode address a mode by the same BSTR name, and the mode's state is an int
        /// in both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern int getMode([In()] [MarshalAs(UnmanagedType.BStr)] string bstrMode);
        
        /// <summary>
        /// access is passed in as a BSTR, and the outcome comes back through the ref int, which the
        /// COM object overwrites.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void requestMediaAccessRights([MarshalAs(UnmanagedType.BStr)] string access, ref int pVal);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void setMode([In()] [MarshalAs(UnmanagedType.BStr)] string bstrMode, int bState);
    }
}
