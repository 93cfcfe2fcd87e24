/*
 * Describes a COM job object from the device file service: callers read its ID, state, progress,
 * description and error fields, can cancel it with a timeout, and get it back as the first
 * argument of each service event. The interface has no InterfaceType attribute, so .NET treats it
 * as dual. Early-bound calls therefore use vtable slots in declaration order, late-bound calls use
 * DispIds, and here the two orders differ. Members marked TypeLibFunc 0x40 are hidden from
 * type-library browsers but can still be called.
 */
namespace DevFileServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Do not reorder or insert members: every later declaration would shift to another vtable
    /// slot, and early-bound calls would reach the wrong native method.
    /// </summary>
    [ComImport, TypeLibType((short) 0x10c0), Guid("4C120D33-0167-4E59-A2A2-DF1EE624BB52")]
    public interface IJob
    {
        [DispId(1)]
        int ID { [DispId(1)]get; }
        [DispId(2), ComAliasName("DevFileServiceLib.JobState")]
        JobState State { [return: ComAliasName("DevFileServiceLib.JobState")][DispId(2)]get; }
        [DispId(3)]
        double ProgressMax { [DispId(3)]get; [param: In][DispId(3), TypeLibFunc((short) 0x40)]set; }
        [DispId(4)]
        double ProgressCurrent { [DispId(4)]get; [param: In][DispId(4), TypeLibFunc((short) 0x40)]set; }
        [DispId(5)]
        string Description { [return: MarshalAs(UnmanagedType.BStr)][DispId(5)]get; [param: MarshalAs(UnmanagedType.BStr), In][DispId(5)]set; }
        [DispId(6), ComAliasName("DevFileServiceLib.JobError")]
        JobError Error { [return: ComAliasName("DevFileServiceLib.JobError")][DispId(6)]get; }
        [DispId(7)]
        string ErrorMessage { [return: MarshalAs(UnmanagedType.BStr)][DispId(7)]get; }
        [DispId(8)]
        IDevFileService Owner { [return: MarshalAs(UnmanagedType.Interface)][DispId(8)]get; }
        [DispId(9)]
        bool CancelFlag { [DispId(9)]get; }
        [return: ComAliasName("DevFileServiceLib.JobState")]
        [DispId(10)]
        JobState Cancel([In] int timeout);
        /// <summary>
        /// DispId 110 is decimal while the next two are hex 0x6f and 0x70, that is 111 and 112, so
        /// the three form one consecutive run.
        /// </summary>
        [DispId(110)]
        IFileInfo TransferFileInfo { [param: MarshalAs(UnmanagedType.Interface), In][DispId(110), TypeLibFunc((short) 0x40)]set; }
        [DispId(0x6f)]
        double TransferRate { [DispId(0x6f)]get; [param: In][DispId(0x6f), TypeLibFunc((short) 0x40)]set; }
        [DispId(0x70)]
        string filename { [return: MarshalAs(UnmanagedType.BStr)][DispId(0x70)]get; [param: MarshalAs(UnmanagedType.BStr), In][DispId(0x70), TypeLibFunc((short) 0x40)]set; }
        [DispId(100)]
        void Dispose();
        [DispId(0x65), TypeLibFunc((short) 0x40)]
        void _InvokeEvent([In, ComAliasName("DevFileServiceLib.EventType")] EventType tEvent, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo pFileInfo);
        [DispId(0x66), TypeLibFunc((short) 0x40)]
        void _TransferMelody([MarshalAs(UnmanagedType.BStr), In] string sourcePath, [MarshalAs(UnmanagedType.BStr), In] string targetDrive);
        // The CRM error that the Kies file service (105) reports with each job event.
        [DispId(0x71)]
        uint CRMError { [DispId(0x71)]get; }
        [DispId(0x72)]
        string CRMErrorMessage { [return: MarshalAs(UnmanagedType.BStr)][DispId(0x72)]get; }
    }
}
