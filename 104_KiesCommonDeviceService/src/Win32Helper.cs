using System;
using System.Runtime.InteropServices;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// Drive types as GetDriveType returns them.
    /// </summary>
    public enum DriveTypes : uint
    {
        DRIVE_UNKNOWN = 0,
        DRIVE_NO_ROOT_DIR = 1,
        DRIVE_REMOVABLE = 2,
        DRIVE_FIXED = 3,
        DRIVE_REMOTE = 4,
        DRIVE_CDROM = 5,
        DRIVE_RAMDISK = 6
    }

    /// <summary>
    /// One TOC entry: Control holds the low four bits of the second byte, Address1 to Address3
    /// the minute, second and frame of the track start.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TRACK_DATA
    {
        public byte Reserved;
        public byte BitMapped;
        public byte TrackNumber;
        public byte Reserved1;
        public byte Address0;
        public byte Address1;
        public byte Address2;
        public byte Address3;

        public int Control
        {
            get { return BitMapped & 0x0F; }
        }
    }

    /// <summary>
    /// The table of contents that IOCTL_CDROM_READ_TOC fills; TrackData holds the tracks and the
    /// lead-out after the last track.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CDToc
    {
        public ushort Length;
        public byte FirstTrack = 0;
        public byte LastTrack = 0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public TRACK_DATA[] TrackData = new TRACK_DATA[100];
    }

    /// <summary>
    /// The kernel32 calls that open a CD drive, read its TOC and eject it.
    /// </summary>
    public static class Win32Helper
    {
        public const uint GENERIC_READ = 0x80000000;
        public const uint FILE_SHARE_READ = 0x00000001;
        public const uint OPEN_EXISTING = 3;
        public const uint IOCTL_CDROM_READ_TOC = 0x00024000;
        public const uint IOCTL_STORAGE_EJECT_MEDIA = 0x002D4808;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern DriveTypes GetDriveType(string drive);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
                                               uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int DeviceIoControl(IntPtr device, uint ioControlCode, IntPtr inBuffer, uint inBufferSize,
                                                 [Out] CDToc outBuffer, uint outBufferSize, ref uint bytesReturned, IntPtr overlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int DeviceIoControl(IntPtr device, uint ioControlCode, IntPtr inBuffer, uint inBufferSize,
                                                 IntPtr outBuffer, uint outBufferSize, ref uint bytesReturned, IntPtr overlapped);
    }
}
