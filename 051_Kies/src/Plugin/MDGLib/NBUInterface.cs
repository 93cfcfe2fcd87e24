using System;
using System.Runtime.InteropServices;
namespace Kies.Plugin.MDGLib
{
    /// <summary>
    /// Static P/Invoke declarations for the Nokia (.NBU) side of the native backup conversion
    /// library, beside AppleInterface in the same DLL.
    /// </summary>
    public class NBUInterface
    {
        private const string DefaultDMGDllPath = @"..\..\External\DeviceModules\DCInterfaceMDG.dll";

        [DllImport(DefaultDMGDllPath)]
        public static extern bool NBU_OpenNbuFile([In][MarshalAs(UnmanagedType.LPWStr)] string strNbuFilePath);

        /// <summary>
        /// Model name of the phone the opened file was made from, as a native UTF-16 string.
        /// </summary>
        [DllImport(DefaultDMGDllPath)]
        public static extern IntPtr NBU_GetDeviceName();

        [DllImport(DefaultDMGDllPath)]
        public static extern void NBU_SetProgress(CommonForMDG.PROGRESS_NOTIFY importProgress, CommonForMDG.PROGRESS_NOTIFY exportProgress);

        [DllImport(DefaultDMGDllPath)]
        public static extern int NBU_ImportPhonebooks();

        [DllImport(DefaultDMGDllPath)]
        public static extern int NBU_ImportCalendars();

        [DllImport(DefaultDMGDllPath)]
        public static extern int NBU_ImportMemos();

        [DllImport(DefaultDMGDllPath)]
        public static extern int NBU_ImportSMS();

        [DllImport(DefaultDMGDllPath)]
        public static extern int NBU_ImportFiles();
    }
}
