using System;
using System.Runtime.InteropServices;
using Kies.Common.Metadata;

namespace Kies.Common.MediaPlay
{
    /// <summary>
    /// The native video converter (ThdrMCL.dll): declarations only. MCL_ConvertVideo converts one
    /// file for the device and reports its progress to the window given to MCL_Init.
    /// </summary>
    public class VideoConverter
    {
        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_Init(IntPtr mainPtr, string className, int nDeviceNum);

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_ConvertVideo(string srcPath, string strDestPath, string strDevice, uint dwPlayTime, int nDeviceNum, DevicePhysicalInfo devInfo);

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern void MCL_Stop(int nDeviceNum, bool bTerminate);
    }
}
