using System;
using System.Runtime.InteropServices;

namespace CalleVex.Update.Util
{
    /// <summary>
    /// The block that kernel32 GetSystemInfo fills; BackgroundProcess reads the processor
    /// architecture from it (6 and 9: not x86).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEM_INFO
    {
        public PROCESSOR_INFO uProcessorInfo;
        public uint dwPageSize;
        public IntPtr lpMinimumApplicationAddress;
        public IntPtr lpMaximumApplicationAddress;
        public UIntPtr dwActiveProcessorMask;
        public uint dwNumberOfProcessors;
        public uint dwProcessorType;
        public uint dwAllocationGranularity;
        public ushort wProcessorLevel;
        public ushort wProcessorRevision;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PROCESSOR_INFO
    {
        public ushort wProcessorArchitecture;
        public ushort wReserved;
    }
}
