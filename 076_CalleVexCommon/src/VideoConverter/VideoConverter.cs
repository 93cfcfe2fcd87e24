/*
 * Declares P/Invoke entry points into ThdrMCL.dll for reading video file details, converting
 * files, extracting thumbnails, stopping work, and handling codec, header and device settings.
 * Every binding marshals strings as UTF-16, and each bool result arrives as a 4-byte Win32 BOOL.
 * Init, FileToSVI, Stop, ChangeCPU_Priority and SetContentsBaseModel each take a device number, so
 * a caller passes the same number to address one device across them.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CalleVex.Common.VideoConverter
{
    public class VideoConverter
    {
        #region MCL

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_Init(IntPtr mainPtr, string className, int nDeviceNum);

        /// <summary>
        /// The struct goes by ref, so the native side writes into the caller's TagContentProperty
        /// in place.
        /// </summary>
        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_GetVideoFileInfo(string strPath, [MarshalAs(UnmanagedType.Struct)] ref TagContentProperty tagContent);

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_FileToSVI(string srcPath, string strDestPath, string strDevice, DevicePhysicalInfo devInfo, bool bUseSVIName, uint dwPlayTime, int nDeviceNum);

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_ExtractVideoThumbnail(string srcPath, string strDestPath, string strFileName, int dwWidth, int dwHeight, int dwCount);

        /// <summary>
        /// Returns nothing, so the caller gets no result from stopping.
        /// </summary>
        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern void MCL_Stop(int nDeviceNum, bool bTerminate);

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_HaveMyFreeCodec();

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_IsMyfreeCodecLastVersion(double lastMainVersion, int lastVersionYear, int lastVersionDetail);

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_InstallMyfreeCodec(bool isWaitForInstall);

        /// <summary>
        /// The [Out] attribute means the StringBuilder is only copied back, so the caller must give
        /// it enough Capacity beforehand for the name the native code writes.
        /// </summary>
        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_GetModelNameFromSVI(string filePath, [Out]StringBuilder deviceName);

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_ChangeCPU_Priority(int level, int deviceNum);
        #endregion

        #region Manager

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern bool MCL_CreateHeaderInfoFile(string targetPath, string deviceName, int nWidth, int nHeight);

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern int MCL_GetEmptyNumber();

        /// <summary>
        /// A C# long is always 64-bit, so the native function must return a 64-bit integer for this
        /// value to arrive intact.
        /// </summary>
        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern long MCL_GetVoiceMemoPlayLength(string voiceMemoFilePath);

        [DllImport("ThdrMCL.dll", CharSet = CharSet.Unicode)]
        public static extern long MCL_SetContentsBaseModel(int nDeviceNum, string contentsBaseModel);

        #endregion

    }
}
