/*
 * Wraps a COM class, created from its Guid, with two parameterless calls that switch between the
 * control and the player application.
 */
namespace P3MPINTERFACECTRLLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [Guid("E8CD244F-1836-4FFE-AF58-1776580D1622")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class playerApplicationClass : IPlayerApplication, playerApplication {
        
        /// <summary>
        /// The switch calls return nothing, so a failing HRESULT, raised as a COMException, is the
        /// only sign that a switch failed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void switchToControl();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void switchToPlayerApplication();
    }
}
