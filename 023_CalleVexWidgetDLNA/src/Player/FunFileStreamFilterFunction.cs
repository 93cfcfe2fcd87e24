using System.Runtime.InteropServices;

namespace CalleVex.Widget.DLNA.Player
{
    /// <summary>
    /// Dummy File Filter CallBack Function
    /// </summary>
    public class FunFileStreamFilterFunction
    {
        /// <summary>
        /// Holds only delegate types; instances carry no state.
        /// </summary>
        public FunFileStreamFilterFunction()
        {
        }

        /// <summary>
        /// CallBack function - FilterpFileLength
        /// </summary>
        /// <param name="pqwDown">Donwload Length</param>
        /// <param name="pqwTotal">Total Length</param>
        /// <param name="ptr">This pointer</param>
        /// <returns>Return HResult</returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int FUN_FILELENGTH_CALLBACK(ulong pqwDown, ulong pqwTotal, System.IntPtr ptr);

        /// <summary>
        /// Callback signatures use the Cdecl convention, so the delegates must match the native
        /// side exactly and must be kept referenced for as long as native code may call them.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int FUN_SETDOWNPOS_CALLBACK(ulong SeekOffset, System.IntPtr ptr);

        /// <summary>
        /// The available time is returned through the out parameter; the int return is the HRESULT.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int FUN_DURATION_CALLBACK(out long AvailableTime, System.IntPtr ptr);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int FUN_DURATION_CALLBACK2(long AvailableTime1, long AvailableTime2, System.IntPtr ptr);

    }
}
