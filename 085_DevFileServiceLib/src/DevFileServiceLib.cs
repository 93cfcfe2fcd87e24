/*
 * Declares two dual COM interfaces for a component implemented outside this library, so managed
 * code can call it through runtime proxies. IDevFileServicePool handles device file-service
 * lookup, device status and event registration, plus image resizing, file encryption and
 * time-table updates. IFileInfo exposes the attributes of a single file or folder as properties.
 * Every parameter, return and property carries marshaling attributes that fix how values cross the
 * COM boundary.
 */
using System;
using System.Runtime.InteropServices;

namespace DevFileServiceLib
{
    /// <summary>
    /// ComImport means the runtime supplies the implementation by wrapping the COM object, and the
    /// GUID must equal the interface's registered IID. For a dual interface, members bind to vtable
    /// slots in declaration order, so reordering, inserting or removing members breaks early-bound
    /// calls.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("4C120D33-0167-4E59-A2A2-DF1EE624BB50")]
    public interface IDevFileServicePool
    {
        /// <summary>
        /// pProfileInfo is passed as a VARIANT, so the callee receives whatever value is boxed in
        /// the object. The returned interface pointer is wrapped in a managed proxy.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IDevFileService QueryDevFileService(
            [In] uint deviceID,
            [In] uint driveIndex,
            [In] uint connectionModeIndex,
            [In, MarshalAs(UnmanagedType.Struct)] object pProfileInfo);

        /// <summary>
        /// The window handle crosses the boundary as a plain 32-bit unsigned integer, not as a
        /// pointer-sized handle type.
        /// </summary>
        [DispId(2)]
        void RegisterEventHandler([In] uint hWnd);

        /// <summary>
        /// The enum travels as its underlying integer value. ComAliasName only records the
        /// type-library alias name.
        /// </summary>
        [DispId(3)]
        void NotifyDeviceStatus(
            [In] uint deviceID,
            [In] uint driveIndex,
            [In][ComAliasName("DevFileServiceLib.DeviceStatus")] DeviceStatus status);

        /// <summary>
        /// Both strings cross as BSTRs, and the marshaler frees the returned BSTR after copying it
        /// into a managed string.
        /// </summary>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ResizeImageFile(
            [In][MarshalAs(UnmanagedType.BStr)] string lpSrcPath,
            [In] int nDeviceID);

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ResizeAlbumArt(
            [In][MarshalAs(UnmanagedType.BStr)] string lpSrcPath,
            [In] int nWidth,
            [In] int nHeight);

        [DispId(6)]
        void RemoveDevFileService([In] uint deviceID, [In] uint driveIndex);

        // Members that the Kies file service (105) calls, in the forms it calls them.
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IDevFileService QueryDevFileService([In] uint deviceID, [In] uint driveIndex, [In] uint connectionModeIndex);

        /// <summary>
        /// Overloads with the same name remain separate vtable slots and keep distinct DispIds, so
        /// late-bound callers can tell them apart by number.
        /// </summary>
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ResizeImageFile([In, MarshalAs(UnmanagedType.BStr)] string lpSrcPath, [In, MarshalAs(UnmanagedType.BStr)] string targetName, [In] int nWidth, [In] int nHeight);

        [DispId(9)]
        int EncryptionMP3([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In, MarshalAs(UnmanagedType.BStr)] string devicePath, [In, MarshalAs(UnmanagedType.BStr)] string beginTime, [In, MarshalAs(UnmanagedType.BStr)] string expireTime, [In] int type);

        /// <summary>
        /// deviceInfo is passed as a SAFEARRAY of bytes rather than as a raw pointer.
        /// </summary>
        [DispId(10)]
        int EncryptionNetSyncFile([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string targetPath, [In, MarshalAs(UnmanagedType.BStr)] string devicePath, [In, MarshalAs(UnmanagedType.BStr)] string beginTime, [In, MarshalAs(UnmanagedType.BStr)] string expireTime, [In] int type,
            [In, MarshalAs(UnmanagedType.SafeArray)] byte[] deviceInfo, [In, MarshalAs(UnmanagedType.BStr)] string password, [In] int communityUse);

        /// <summary>
        /// long is a signed 64-bit integer, so these time and limit values arrive as 64-bit
        /// integers on the COM side.
        /// </summary>
        [DispId(11)]
        int UpdateTimeTable([In] long currentTime, [In] long startLimit, [In] long limitCount, [In, MarshalAs(UnmanagedType.SafeArray)] byte[] deviceInfo, [In, MarshalAs(UnmanagedType.BStr)] string uid);

        [DispId(12)]
        int UpdateTimeTable2([In] long currentTime, [In] long startLimit, [In] long limitCount, [In, MarshalAs(UnmanagedType.SafeArray)] byte[] deviceInfo, [In, MarshalAs(UnmanagedType.BStr)] string uid, [In, MarshalAs(UnmanagedType.BStr)] string path);

        [DispId(13)]
        void ExecuteBrowser([In, MarshalAs(UnmanagedType.BStr)] string path);

        [DispId(14)]
        void FindWPDDevice([In, MarshalAs(UnmanagedType.BStr)] string hardwareID, [In] int volumeCount);

        [DispId(15)]
        void RegisterFileEvent([In] uint deviceID, [In] uint driveIndex, [In] uint modemIndex);
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("7CF67F52-F5FA-4107-B427-195FDF58650D")]
    public interface IFileInfo
    {
        /// <summary>
        /// Each property maps to a getter slot followed by a setter slot, in declaration order.
        /// </summary>
        [DispId(1)] bool isDirectory { get; [param: In] set; }
        [DispId(2)] bool isReadOnly { get; [param: In] set; }
        [DispId(3)] bool isHidden { get; [param: In] set; }
        [DispId(4)] bool isSystem { get; [param: In] set; }
        [DispId(5)] uint sizeHigh { get; [param: In] set; }
        [DispId(6)] uint sizeLow { get; [param: In] set; }
        /// <summary>
        /// DateTime values are marshaled as OLE Automation DATE values by default.
        /// </summary>
        [DispId(7)] DateTime timeCreation { get; [param: In] set; }
        [DispId(8)] DateTime timeLastAccess { get; [param: In] set; }
        [DispId(9)] DateTime timeLastWrite { get; [param: In] set; }

        [DispId(10)]
        string parent { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] set; }

        [DispId(11)]
        string name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] set; }

        [DispId(12)]
        string fullPath { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] set; }

        /// <summary>
        /// FHidden hides this property from type-library browsers, but callers can still read and
        /// set it.
        /// </summary>
        [DispId(13)]
        string _newName { [TypeLibFunc(TypeLibFuncFlags.FHidden)][return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] [TypeLibFunc(TypeLibFuncFlags.FHidden)] set; }

        /// <summary>
        /// Only a getter is declared, so this property takes a single vtable slot and managed code
        /// cannot assign it.
        /// </summary>
        [DispId(14)]
        string PUOID { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(15)]
        string ObjectID { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
