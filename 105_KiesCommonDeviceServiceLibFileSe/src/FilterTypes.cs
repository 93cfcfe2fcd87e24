// Types of the file service's conversion chain that no file held: the tag of a filter parameter,
// the call a last filter makes to hand its file on (FileService_.DoTransfer), and the record that
// the ACEDB transfer serializes for the device (FileService_.GetMetaDataForACEDB), and the memory
// block of a buffer transfer.
using System.Runtime.InteropServices;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public enum ParamType
    {
        eMp3File,
        eMovieFile,
        eImageFile,
        eEbookFile,
        eSyteBexFile,
        eNetSyncFile,
        eDRMDecodingFile,
    }

    public delegate void DoTransferFile(FileJob_ fileJob, string convertedPath);

    // A block of memory handed to the device file service (FileService_ TransferToDevice2).
    [StructLayout(LayoutKind.Sequential)]
    public struct MembufferInfo
    {
        public System.IntPtr pBuffer;
        public uint nLength;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DBFileCommon
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string filePath;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string fileName;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DBFileMusic
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string title;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string album;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string artist;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string genre;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string composer;
        public int nTrackNo;
        public int nYear;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DBFile
    {
        public uint dwMediaType;
        public DBFileCommon iCommon;
        public DBFileMusic iMusic;
    }
}
