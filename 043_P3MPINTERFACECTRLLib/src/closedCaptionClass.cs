namespace P3MPINTERFACECTRLLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Caption coclass bound by GUID; each getter takes an index and writes its result through a
    /// ref parameter.
    /// </summary>
    [Guid("B359B6EA-E892-4018-8CD2-4ECC9BD477A2")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class closedCaptionClass : IClosedCaption, closedCaption {
        
        /// <summary>
        /// Writes the language ID for the given index into plLCID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void getSAMILangID(int index, ref int plLCID);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void getSAMILangName(int index, [MarshalAs(UnmanagedType.BStr)] ref string pVal);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void getSAMIStyleName(int index, [MarshalAs(UnmanagedType.BStr)] ref string pVal);
    }
}
