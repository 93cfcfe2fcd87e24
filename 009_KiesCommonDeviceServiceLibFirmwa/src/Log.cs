/*
 * Collects a report on a device firmware update and on the host PC, and posts it as an XML
 * document over HTTP. Prepare must run first: it resets the shared LogInformation, fills it from
 * the device info, and builds a text block from registry, WMI, locale and SetupAPI queries.
 * SetStartUpgradeTime, SetWebDownloadingTime and LogStringAppend then add timing and text to that
 * same object. SendSuccess or SendFail records the outcome and has LogInformation build the
 * document. SendLogInformation then posts it and stores the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Management;
using Microsoft.Win32;
using Kies.Interface.Device;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    public class Log : IFUSLog
    {
        /// <summary>
        /// Flag that makes SetupDiGetClassDevs list only devices currently present. The SPDRP
        /// values select which property SetupDiGetDeviceRegistryProperty reads, and only
        /// SPDRP_DEVICEDESC is used below.
        /// </summary>
        private const  short  DIGCF_PRESENT = 0x00000002 ;
        private const short SPDRP_DEVICEDESC = 0x00000000;
        private const short SPDRP_SERVICE = 0x00000004 ;
        private const short SPDRP_FRIENDLYNAME = 0x0000000C ;
        /// <summary>
        /// Device setup class that GetUsbControllerInfomation enumerates; it is public and static,
        /// so assigning it changes every later scan.
        /// </summary>
        public static string UsbGuid = "{36FC9E60-C465-11CF-8056-444553540000}";

        
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetSystemDefaultLCID();

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetLocaleInfoA(int Locale, int LCType, [Out] System.Text.StringBuilder lpLCData, int cchData);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, string Enumerator, int hwndParent, int Flags);

        [DllImport("setupapi.dll")]
        internal static extern bool SetupDiGetClassDescription(ref Guid ClassGuid, System.Text.StringBuilder classDescription, int ClassDescriptionSize, ref int RequiredSize);

        [DllImport("setupapi.dll")]
        internal static extern bool SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, System.Text.StringBuilder DeviceInstanceId, int DeviceInstanceIdSize, ref int RequiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern Boolean SetupDiGetDeviceRegistryProperty(
            IntPtr DeviceInfoSet, 
            ref SP_DEVINFO_DATA DeviceInfoData, 
            int Property, 
            IntPtr PropertyRegDataType, 
            [Out] char[] PropertyBuffer, 
            int PropertyBufferSize, 
            IntPtr RequiredSize 
        );

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern Boolean SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, int MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll")]
        private static extern Int32 SetupDiDestroyDeviceInfoList(IntPtr DeviceInfo);

        /// <summary>
        /// Report shared by the instance methods; Prepare creates it on first use and reuses it
        /// afterwards, with Reset clearing it each time.
        /// </summary>
        private LogInformation _logInfo;

        /// <summary>
        /// Maps an upper-cased platform name to the site code sent as LOG_SITE_CODE; platforms not
        /// listed give an empty string, and buyerCode is not consulted. A site code of "16" also
        /// changes the upload path in SendLogInformation.
        /// </summary>
        private string GetSiteCode(string devicePlatform, string buyerCode)
        {
            string siteCode = "";

            switch (devicePlatform)
            {
                case "BROADCOM3G":
                    siteCode = "1";
                    break;
                case "QUALCOMM_KOREA":
                    siteCode = "15";
                    break;
                case "WINKR":
                    siteCode = "3";
                    break;
                case "WINCE":
                    siteCode = "4";
                    break;
                case "SYMBIAN":
                    siteCode = "5";
                    break;
                case "ADGSM":
                    siteCode = "9";
                    break;
                case "ADKR":
                    siteCode = "10";
                    break;
                case "NORMALCDMA":
                    siteCode = "14";
                    break;
                case "MP3":
                    siteCode = "16";
                    break;
                case "QSCGSM":
                    siteCode = "17";
                    break;
                case "NXP":
                    siteCode = "20";
                    break;
                case "IFN":
                    siteCode = "21";
                    break;
            }

            return siteCode;
        }

        /// <summary>
        /// Posts info.SendDocument and stores the reply body in info.RecvDocument. Returns false if
        /// any step up to the response throws, if reading the body fails, or if the body is empty;
        /// a non-empty reply gives true. SendSuccess and SendFail do not use the result.
        /// </summary>
        private bool SendLogInformation(LogInformation info)
        {
            StreamReader sr;
            Stream respStream;

            try
            {
                string url = "http://fus.logserver.example/MS_TEST/serverlog.php";
                RegistryKey rKey;
                try
                {
                    // If the current user's FUS key exists, its KiesServer value replaces the
                    // default base address, falling back to the default base when the value is
                    // absent. The script path is appended directly, so a stored base must end with
                    // a slash.
                    rKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");
                    if (rKey != null)
                    {
                        url = (string)rKey.GetValue(@"KiesServer", "http://fus.logserver.example/");
                        url += "MS_TEST/serverlog.php";
                    }
                }
                catch (NullReferenceException ex)
                {
                    FirmwareUpdateInfo.WriteTrace(ex.StackTrace);
                }

                HttpWebRequest request = null;

                // Site code "16" switches the script name, e.g. ".../serverlog.php" becomes
                // ".../serverlog_mp3.php".
                if (info.SiteCode == "16")
                {
                    url = url.Replace("serverlog", "serverlog_mp3");
                }

                request = (HttpWebRequest)WebRequest.Create(url);
                FirmwareUpdateInfo.WriteTrace(url);

                request.Timeout = 300000;       // 5 minuts
                request.Method = "POST";
                request.ContentType = "appliction/x-www-form-urlencoded";
                request.UserAgent = "QUAVILOR_KIES";

                // The bytes use the system default ANSI code page, and ContentLength must be this
                // byte count, not the character count.
                byte[] buffer = Encoding.Default.GetBytes(info.SendDocument);

                request.ContentLength = buffer.Length;

                Stream outStream = request.GetRequestStream();

                outStream.Write(buffer, 0, buffer.Length);
                outStream.Close();

                // GetResponse throws for HTTP error statuses as well as for network failures, so
                // both reach the catch below and return false.
                HttpWebResponse resp = (HttpWebResponse)request.GetResponse();

                respStream = resp.GetResponseStream();
                respStream.ReadTimeout = 5000; // 5 secs
                sr = new StreamReader(respStream, Encoding.Default);
            }
            catch (Exception)
            {
                Trace.WriteLine("[FirmwareUpdate] : Error during xml request.");

                return false;
            }

            // A read timeout or network error while reading the body returns false; the reader and
            // stream are closed either way.
            try
            {
                info.RecvDocument = sr.ReadToEnd();
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                sr.Close();
                respStream.Close();
            }

            FirmwareUpdateInfo.WriteTrace(info.SendDocument);

            FirmwareUpdateInfo.WriteTrace(info.RecvDocument);

            return (info.RecvDocument != "") ? true : false;
        }

        /// <summary>
        /// Starts a new report: creates or resets _logInfo, which also restarts the Startdt and
        /// StartdtForUpgarde clocks, then copies the device fields and gathers PC details. If the
        /// argument is not an UpdateDeviceInfo, the method returns right after the reset. That
        /// leaves an empty but non-null report, which SendSuccess or SendFail would still send. The
        /// phone number is copied only when bSavePhoneNumber is true.
        /// </summary>
        public void Prepare(Kies.Interface.Device.IFUSUpdateDeviceInfo _itfUpdateDeviceInfo, bool bSavePhoneNumber)
        {
            UpdateDeviceInfo _updateDeviceInfo = _itfUpdateDeviceInfo as UpdateDeviceInfo;
            if (_logInfo == null)
                _logInfo = new LogInformation();

            _logInfo.Reset();

            if (_updateDeviceInfo == null)
                return;

            _logInfo.ProductNo = _updateDeviceInfo.ProductNumber;
            _logInfo.SiteCode = this.GetSiteCode(_updateDeviceInfo.DevicePlatform.ToUpperInvariant(), _updateDeviceInfo.BuyerCode);
            _logInfo.NationCode = _updateDeviceInfo.BuyerCode;
            _logInfo.DeviceVersion = _updateDeviceInfo.FirmwareVersion;
            _logInfo.ProductCode = _updateDeviceInfo.ProductCode;
            _logInfo.Model = _updateDeviceInfo.ModelName;
            // "0" marks an unfinished report; SendSuccess sets "1" and SendFail sets "2".
            _logInfo.Report = "0";
            if (bSavePhoneNumber == true)
                _logInfo.PhoneNumber = _updateDeviceInfo.PhoneNumber;
            _logInfo.ClassificationCode = _updateDeviceInfo.ClassificationCode;
            _logInfo.UpdateVersion = _updateDeviceInfo.NewVersion;

            if (_updateDeviceInfo.IsBinaryUpdate == true)
            {
                _logInfo.UpdateMode = "0";
            }
            else
            {
                _logInfo.UpdateMode = "1";
            }

            string kiesVer = GetKiesVersion();
            string osVer = GetOsVersion();
            string cpuInfo = GetCPUName();
            string ramSize = GetPhysicalRamSize();

            // Each section is a "[Name]" line followed by its value. GetMainboardInfo supplies its
            // own header and line break, and the RAM figure gets its "GB" suffix here.
            _logInfo.LogString = "[Kies Version]\r\n" + kiesVer + "\r\n[OS Version]\r\n" + osVer + "\r\n[CPU Information]\r\n" + cpuInfo + "\r\n[Memory Capacity]\r\n" + ramSize + "GB\r\n[OS Language]\r\n" + GetOSLanguage() + "\r\n" + GetMainboardInfo() + "[USB]\r\n" + GetUsbControllerInfomation() +"\r\n\r\n";

            _logInfo.IPAddress = PCInfo.GetIPv4();
        }

        /// <summary>
        /// Reads LocalVer from the current user's Kies2.0 key. It returns "" when the key or the
        /// value is missing, and null when the value is not a string.
        /// </summary>
        public string GetKiesVersion()
        {
            string strKey = @"Software\Quavilor\Kies2.0";
            RegistryKey rKey = Registry.CurrentUser.OpenSubKey(strKey);

            if (rKey == null)
            {
                return "";
            }

            string strVersion = Registry.GetValue(rKey.Name, "LocalVer", "") as string;

            rKey.Close();

            return strVersion;
        }

        /// <summary>
        /// Builds "Microsoft &lt;name&gt; &lt;service pack&gt; Build &lt;n&gt; - &lt;bits&gt;bit".
        /// For example, Win32NT 5.1 with "Service Pack 3" and build 2600, in a 32-bit process,
        /// gives "Microsoft Windows XP Service Pack 3 Build 2600 - 32bit". Versions not matched add
        /// no name.
        /// </summary>
        public string GetOsVersion()
        {
            OperatingSystem os = System.Environment.OSVersion;
            string ServiceVersion = "Microsoft ";
            int tempVer;

            switch (os.Platform)
            {
                case PlatformID.Win32Windows:
                    if (os.Version.Major == 4) // Window 95, 98, Me
                    {
                        tempVer = os.Version.Minor;

                        switch (tempVer)
                        {
                            case 0: // Windows 95
                                ServiceVersion += "Windows 95 ";
                                break;
                            case 10: // Windows 98
                                ServiceVersion += "Windows 98 ";
                                break;
                            case 90: // Windows Me
                                ServiceVersion += "Windows Me ";
                                break;
                        }
                    }
                    break;
                case PlatformID.Win32NT:
                    if (os.Version.Major == 4) // Window NT 4.0
                    {
                        ServiceVersion += "window NT 4.0 ";
                    }
                    else if (os.Version.Major == 5) // Window 2000, 2000 Server, XP, 2003 Server
                    {
                        tempVer = os.Version.Minor;

                        switch (tempVer)
                        {
                            case 0: // Windows 2000, Window 2000 Server
                                ServiceVersion += "Windows 2000 ";
                                break;
                            case 1: // Windows XP
                                ServiceVersion += "Windows XP ";
                                break;
                            case 2: // Windows 2003 Server
                                ServiceVersion += "Windows Server 2003 ";
                                break;
                        }
                    }
                    else if (os.Version.Major == 6)
                    {
                        switch (os.Version.Minor)
                        {
                            case 0:	// Windows Vista
                                ServiceVersion += "Windows Vista ";
                                break;
                            case 1:	// Windows 7
                                ServiceVersion += "Windows7";
                                break;
                            default:
                                break;
                        }
                    }
                    break;
            }
            
            ServiceVersion += os.ServicePack + " Build " + os.Version.Build;
            // IntPtr.Size is the pointer size of the running process, so this reports the process
            // bitness: 4 bytes gives "32bit" even on a 64-bit OS.
            ServiceVersion += " - " + Convert.ToString(IntPtr.Size*8) + "bit";
            return ServiceVersion;
        }

        /// <summary>
        /// Returns ProcessorNameString of processor 0 from the local machine hive. A missing key
        /// returns "Unknown" at once; a missing value or an exception leaves "UnKnown".
        /// </summary>
        public String GetCPUName()
        {
            string cpuName = "UnKnown";

            try
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0");

                if (reg != null)
                {
                    cpuName = reg.GetValue("ProcessorNameString", "UnKnown").ToString();
                    reg.Close();
                }
                else
                {
                    return "Unknown";
                }
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTrace("GetPhysicalRamSize Log Error");
                FirmwareUpdateInfo.WriteTrace (e.ToString());
            }

            return cpuName;
        }

        /// <summary>
        /// Queries WMI Win32_ComputerSystem for TotalPhysicalMemory; if several instances come
        /// back, the last one wins. Errors are traced and leave "Unknown".
        /// </summary>
        public static string GetPhysicalRamSize()
        {
            string ramSize = "Unknown";

            try
            {
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    double ramSizeDouble = Convert.ToDouble(mo["TotalPhysicalMemory"]);
                    // Converts to decimal gigabytes, then truncates to two places. For example,
                    // 8,589,934,592 bytes gives 8.589934592, and subtracting 8.589934592 % 0.01
                    // leaves about 8.58. Floating-point remainders can leave extra digits in the
                    // printed text.
                    ramSizeDouble = ramSizeDouble / (1000 * 1000 * 1000);
                    ramSizeDouble -= ramSizeDouble % 0.01;
                    ramSize = ramSizeDouble.ToString();
                }
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTrace("GetPhysicalRamSize Log Error");
                FirmwareUpdateInfo.WriteTrace (e.ToString());
            }
            return ramSize;
        }

        /// <summary>
        /// Reads one string for the system default locale with GetLocaleInfoA. The first call
        /// passes no buffer and size 0, which returns the length needed including the terminating
        /// null. Only if that length is positive is the string read into a 256-character buffer.
        /// Taking bufferSize - 1 characters drops the null, so a returned length of 6 yields 5
        /// characters.
        /// </summary>
        public static string GetOSLanguage()
        {
            int localeID = 0;
            int bufferSize = 0;
            string OSLanguage = "Unknown";

            localeID = GetSystemDefaultLCID();
            bufferSize = GetLocaleInfoA(localeID, 0x00001001, null, bufferSize);

            System.Text.StringBuilder lpLCData = new System.Text.StringBuilder(256);
            
            if(bufferSize > 0)
            {
                bufferSize = GetLocaleInfoA(localeID, 0x00001001, lpLCData, lpLCData.Capacity);
                OSLanguage = lpLCData.ToString().Substring(0, bufferSize - 1);
            }
            
            return OSLanguage;
        }

        /// <summary>
        /// Starts from "Unknown" and appends a header plus manufacturer and serial number for each
        /// Win32_BaseBoard instance. If anything was appended, the text is longer than "Unknown"
        /// and the Replace strips the placeholder. With no instances or a WMI error, a bare
        /// "Unknown" with no header or line break is returned.
        /// </summary>
        public String GetMainboardInfo()
        {
            string mainboardInfo = "Unknown";
            try
            {
                ManagementClass mc = new ManagementClass("Win32_BaseBoard");
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    mainboardInfo += "[Mainboard Information]\r\n" + Convert.ToString(mo["Manufacturer"]);
                    mainboardInfo += " " + Convert.ToString(mo["SerialNumber"]) + "\r\n";
                    // maker + serial number
                }

            }
            catch
            {
                FirmwareUpdateInfo.WriteTrace("[FirmwareUpdate] : WMI Error");
            }

            if (mainboardInfo.Length > "Unknown".Length)
            {
                mainboardInfo = mainboardInfo.Replace("Unknown", "");
            }

            return mainboardInfo;
        }

        /// <summary>
        /// Enumerates present devices of the UsbGuid class and picks a USB host controller by its
        /// description. An "Enhanced" host controller is taken and ends the scan. A "Universal" one
        /// is recorded, but the scan goes on, so a later match overwrites it. The chosen instance
        /// id is cut to its first two '&amp;'-separated fields after the first backslash and joined
        /// with the description.
        /// </summary>
        public static String GetUsbControllerInfomation()
        {
            string usbControllerInfo = "Unknown";

            string driverName = "";

            try
            {
                #region Start

                // 1. Create a GUID object
                Guid g1 = new Guid( UsbGuid );
                
                int intIndex = 0;
                
                // The returned handle is released by SetupDiDestroyDeviceInfoList after the loop.
                IntPtr iRetVal = SetupDiGetClassDevs(ref g1, null, 0, DIGCF_PRESENT);

                if(iRetVal.ToInt32() == IntPtr.Zero.ToInt32() )
                {
                    Console.WriteLine("SetupDiGetClassDevs False"); 	
                    return usbControllerInfo;
                }

                

                #endregion
                // 2. Creates the SP_DEVINFO_DATA structure
                SP_DEVINFO_DATA DeviceInfoData = new SP_DEVINFO_DATA();
                // SetupAPI requires cbSize to hold the marshaled size of the structure before
                // enumeration.
                DeviceInfoData.cbSize = Marshal.SizeOf(DeviceInfoData);

                // SetupDiEnumDeviceInfo returns false once the index passes the last device, which
                // ends the loop.
                while (SetupDiEnumDeviceInfo(iRetVal, intIndex++, ref DeviceInfoData) == true)
                {
                    StringBuilder sbDevicInstanceId = new StringBuilder(256);
                    int iRequiredSize= 0, intSize = 256;
                    char[] cPropBuffer = new Char[intSize];
                    string sbProp = new string(cPropBuffer );

#region SP_DEVINFO_DATA



                    if (SetupDiGetDeviceRegistryProperty(iRetVal,
                                                        ref DeviceInfoData, 
                                                        SPDRP_DEVICEDESC, 
                                                        IntPtr.Zero,
                                                        cPropBuffer, 
                                                        intSize, 
                                                        IntPtr.Zero) == true)
                    {
                        // The string keeps all 256 buffer characters, including the nulls after
                        // the description; Contains still matches, but the nulls stay in
                        // driverName.
                        driverName = new string(cPropBuffer);
                        if (driverName.ToUpperInvariant().Contains("HOST CONTROLLER") && driverName.ToString().ToUpperInvariant().Contains("UNIVERSAL"))
                        {
                            if (SetupDiGetDeviceInstanceId(iRetVal, ref DeviceInfoData, sbDevicInstanceId, sbDevicInstanceId.Capacity, ref iRequiredSize) == true)
                            {
                                usbControllerInfo = sbDevicInstanceId.ToString().Trim() + "\r\n";
                            }
                        }
                        else if (driverName.ToUpperInvariant().Contains("HOST CONTROLLER") && driverName.ToString().ToUpperInvariant().Contains("ENHANCED"))
                        {   				
                            if (!SetupDiGetDeviceInstanceId(iRetVal, ref DeviceInfoData, sbDevicInstanceId, sbDevicInstanceId.Capacity, ref iRequiredSize))
                            {
                                break;
                            }
                            usbControllerInfo = sbDevicInstanceId.ToString().Trim() + "\r\n";
                            break;
                        }                       
                    }                    
#endregion

                }
                SetupDiDestroyDeviceInfoList(iRetVal);
            }
            catch (Exception e)
            {
                

                FirmwareUpdateInfo.WriteTrace(e.Message);
            }
            // Reached only when a controller id was found. Example:
            // "PCI\VEN_1234&DEV_5678&REV_01\3&AB" becomes "VEN_1234&DEV_5678&...", so usbId[0] is
            // "VEN_1234" and usbId[1] is "DEV_5678".
            if (usbControllerInfo.CompareTo("Unknown") != 0)
            {
                int beginOffset = usbControllerInfo.IndexOf('\\');
                
                usbControllerInfo = usbControllerInfo.Substring(beginOffset + 1);

                string[] usbId = usbControllerInfo.Split('&');

                // Cuts the description from the character before its first hyphen, so "USB2
                // Enhanced Host Controller - 5678" becomes "USB2 Enhanced Host Controller". A
                // hyphen at index 0 leaves the text unchanged.
                beginOffset = driverName.IndexOf('-');

                if (beginOffset > 0)
                { 
                    driverName = driverName.Remove(beginOffset - 1);
                }

                // Result is the description, a line break, then "[VEN_1234|DEV_5678]" in the
                // example above.
                usbControllerInfo = driverName + "\r\n[" + usbId[0] + "|" + usbId[1] + "]";
            }
            return usbControllerInfo;
        }

        /// <summary>
        /// Records whole seconds since Prepare's reset, rounded to the nearest second, so 89.6 s
        /// gives "90sec". Prepare must run first, since it creates _logInfo.
        /// </summary>
        public void SetWebDownloadingTime()
        {
            TimeSpan ts = DateTime.UtcNow.ToLocalTime() - _logInfo.Startdt;
            this._logInfo.WebDownloadTime = Convert.ToInt32(ts.TotalSeconds).ToString() + "sec";
        }

        /// <summary>
        /// Restarts the clock that Set measures LOG_UPGRADE_TIME from; without this call, that time
        /// counts from Prepare.
        /// </summary>
        public void SetStartUpgradeTime()
        {
            _logInfo.StartdtForUpgarde = DateTime.UtcNow.ToLocalTime();
        }

        /// <summary>
        /// Text reaches the report only if appended before SendSuccess or SendFail builds the
        /// document.
        /// </summary>
        public void LogStringAppend(string LogString)
        {
            this._logInfo.LogString += LogString;
        }

        /// <summary>
        /// Marks success and posts the report. Set builds a document only once per Reset, so after
        /// either SendSuccess or SendFail has sent, later calls do nothing until Prepare runs
        /// again.
        /// </summary>
        public void SendSuccess()
        {
            if (this._logInfo != null)
            {
                this._logInfo.Report = "1";
                if (this._logInfo.Set() == true)
                    this.SendLogInformation(this._logInfo);
            }
        }

        public void SendFail()
        {

            if (this._logInfo != null)
            {
                this._logInfo.Report = "2";
                if (this._logInfo.Set() == true)
                    this.SendLogInformation(this._logInfo);
            }

        }

        /// <summary>
        /// Managed form of the SetupAPI device record filled by SetupDiEnumDeviceInfo and passed
        /// back to the property and instance-id calls.
        /// </summary>
        public struct SP_DEVINFO_DATA
        {
            public int cbSize;
            public Guid ClassGuid;
            public int DevInst;
            public int Reserved;
        }
    }
}
