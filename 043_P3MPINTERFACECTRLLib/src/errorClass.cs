/*
 * Wraps a COM class, created from its Guid, that manages a queue of errors: it can clear the
 * queue, read one entry by index, or open help.
 */
namespace P3MPINTERFACECTRLLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [Guid("5E395EC3-30F4-4A0E-A7F6-8878C60E8EB1")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class errorClass : IError, error {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void clearErrorQueue();
        
        /// <summary>
        /// Returns the entry at lErrorIndex as a VARIANT converted to object, so the caller must
        /// cast the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object item([In()] int lErrorIndex);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void webHelp();
    }
}
