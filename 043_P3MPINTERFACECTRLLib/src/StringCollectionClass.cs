/*
 * Wraps a COM class that is created from its Guid and exposes an indexed item lookup, which writes
 * its result into a VARIANT that the caller supplies.
 */
namespace P3MPINTERFACECTRLLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [Guid("CBABF241-9875-46C8-BB0B-6F90CC8D12FE")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class StringCollectionClass : IStringCollection, StringCollection {
        
        /// <summary>
        /// Dispatch ID 2 selects this member. The ref VARIANT is written by the COM object, so the
        /// value found at index replaces whatever the variable held before.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void item(int index, [MarshalAs(UnmanagedType.Struct)] ref object pvarString);
    }
}
