/*
 * Declares a COM-imported callback interface with six methods and one .NET delegate per method
 * with the same parameters, so handlers for these COM callbacks can be written as delegates.
 */
namespace EvroRia3LibNp {

    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid binds the interface to an existing COM interface rather than
    /// defining a new one, so changing the Guid breaks the binding.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [GuidAttribute("D4F4718E-FF81-4A6C-BACC-C094CADFA0F1")]
    [ComImport()]
    public interface _IFenriliaLinuxNp3GEvents {

        /// <summary>
        /// The runtime supplies each body through COM interop; DispId numbers route calls made by
        /// id, so renumbering them breaks dispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void InitProgress([In()] int iMax);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Progress([In()] int iStep);

        /// <summary>
        /// The message crosses as a COM BSTR and arrives as a .NET string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Trace([In()] int iNum, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrMsg);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void Finished([In()] int iTotal, [In()] int iCurrent);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void Error([In()] [MarshalAs(UnmanagedType.BStr)] string bstrMsg);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void End([In()] int iCount);
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of COM export.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void _IFenriliaLinuxNp3GEvents_EndEventHandler([In()] int iCount);

    [ComVisibleAttribute(false)]
    public delegate void _IFenriliaLinuxNp3GEvents_FinishedEventHandler([In()] int iTotal, [In()] int iCurrent);

    [ComVisibleAttribute(false)]
    public delegate void _IFenriliaLinuxNp3GEvents_InitProgressEventHandler([In()] int iMax);

    [ComVisibleAttribute(false)]
    public delegate void _IFenriliaLinuxNp3GEvents_ProgressEventHandler([In()] int iStep);

    [ComVisibleAttribute(false)]
    public delegate void _IFenriliaLinuxNp3GEvents_TraceEventHandler([In()] int iNum, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrMsg);

    [ComVisibleAttribute(false)]
    public delegate void _IFenriliaLinuxNp3GEvents_ErrorEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string bstrMsg);
}
