/*
 * Collects details of one device firmware update into a shared LogInformation record and posts it
 * as a report to a server over HTTP. Prepare must run first: it creates or resets the record and
 * fills it from an UpdateDeviceInfo, adding a platform-derived site code, an installed version
 * read from the registry, an OS description and the local IPv4 address. The timing and log-text
 * methods then update that same record. SendSuccess or SendFail sets the report code to "1" or
 * "2", and when LogInformation.Set returns true, posts SendDocument and stores the reply in
 * RecvDocument. Failed posts are ignored by both callers.
 */
namespace CalleVex.FirmwareUpdate.Common
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using Microsoft.Win32;

    public class Log
    {
        /// <summary>
        /// The one record every method works on. It is null until Prepare runs, and later Prepare
        /// calls reuse it after resetting it.
        /// </summary>
        private LogInformation _logInfo;

        /// <summary>
        /// Returns the site code for an upper-cased platform name, or an empty string for any name
        /// not listed. buyerCode is not read. Example: Prepare turns "Symbian" into "SYMBIAN",
        /// which gives "5".
        /// </summary>
        private string GetSiteCode(string devicePlatform, string buyerCode)
        {
            string siteCode = string.Empty;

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
        /// Returns true only when the server answers with a non-empty body. Any exception while
        /// building, sending or reading the request returns false instead of propagating.
        /// </summary>
        private bool SendLogInformation(LogInformation info)
        {
            StreamReader sr;
            Stream resStream;

            try
            {

                // Default endpoint, kept when the per-user registry key does not exist.
                string url = @"http://fus.example/MS_TEST/serverlog.php";
                try
                {
                    
                    RegistryKey keyHKCU = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                                       
                    if (keyHKCU != null)
                    {
                        // The stored value, or the default when the value is absent, is joined
                        // directly to the script path, so it needs a trailing slash. A non-string
                        // value makes the cast throw, and the outer catch then returns false.
                        url = (string)keyHKCU.GetValue("KiesServer", @"http://fus.example/");
                        url += @"MS_TEST/serverlog.php";
                    }
                }
                catch (NullReferenceException nr)
                {
                    // Only null-reference errors from the registry lookup are traced and skipped,
                    // so the URL stays at whatever it held. Other exceptions reach the outer
                    // catch.
                    FirmwareUpdateInfo.WriteTraceNotUseReg(nr.StackTrace);
                }
                
                HttpWebRequest req = null;

                // Site code "16" posts to a different script: "serverlog.php" becomes
                // "serverlog_mp3.php". Replace changes every occurrence in the URL, including any
                // in the base.
                if (info.SiteCode == "16")
                {
                    url = url.Replace("serverlog", "serverlog_mp3");
                }

                req = (HttpWebRequest)WebRequest.Create(url);
                FirmwareUpdateInfo.WriteTrace(url);
                // 300000 ms, or five minutes, bounds GetRequestStream and GetResponse. Reading the
                // body has its own 5000 ms limit set on the response stream.
                req.Timeout = 300000;
                req.Method = "POST";
                req.ContentType = @"appliction/x-www-form-urlencoded";
                req.UserAgent = "QUAVILOR_KIES";

                // ContentLength must be the encoded byte count rather than the character count, so
                // it is taken from the bytes array.
                byte[] bytes = Encoding.Default.GetBytes(info.SendDocument);
                req.ContentLength = bytes.Length;

                // The request stream is closed before GetResponse so the body is complete when the
                // request is sent.
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();

                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                resStream = resp.GetResponseStream();
                resStream.ReadTimeout = 5000;
                sr = new StreamReader(resStream, Encoding.Default);
            }
            catch (Exception)
            {
                return false;
            }
            // The reader is used after the try block, so a failure anywhere in building, posting
            // or reading the response returns false before this point; errors from the read itself
            // also return false, and the reader and stream are closed either way.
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
                resStream.Close();
            }

            // Both documents are traced only after a successful read.
            FirmwareUpdateInfo.WriteTrace(info.SendDocument);
            FirmwareUpdateInfo.WriteTrace(info.RecvDocument);

            if (info.RecvDocument != "")
            {
                return true;
            }
            return false;
        }
                
        /// <summary>
        /// Must be called before any other method that uses _logInfo. Reset clears the previous
        /// update's values. PhoneNumber is copied only when bSavePhoneNumber is true. Report starts
        /// at "0" until a send method changes it.
        /// </summary>
        public void Prepare(UpdateDeviceInfo UpdateInfo, bool bSavePhoneNumber)
        {
            if(_logInfo == null)
                _logInfo=new LogInformation();

            _logInfo.Reset();
            _logInfo.ProductNo = UpdateInfo.ProductNumber;
            // Upper-casing makes the platform match case-insensitive. A null DevicePlatform throws
            // here.
            _logInfo.SiteCode = GetSiteCode(UpdateInfo.DevicePlatform.ToUpper(), UpdateInfo.BuyerCode);
            _logInfo.NationCode = UpdateInfo.BuyerCode;
            _logInfo.DeviceVersion = UpdateInfo.FirmwareVersion;
            _logInfo.ProductCode = UpdateInfo.ProductCode;
            _logInfo.Model = UpdateInfo.ModelName;
            _logInfo.Report = "0";
            if (bSavePhoneNumber)
            {
                _logInfo.PhoneNumber = UpdateInfo.PhoneNumber;
            }
            _logInfo.ClassificationCode = UpdateInfo.ClassificationCode;
            _logInfo.UpdateVersion = UpdateInfo.NewVersion;
            // UpdateMode is "0" for binary updates and "1" otherwise.
            if (UpdateInfo.IsBinaryUpdate)
                _logInfo.UpdateMode = "0";
            else
                _logInfo.UpdateMode = "1";

            string kiesVersion = GetKiesVersion();
            string osVersion = GetOsVersion();
            // LogString starts with two bracketed sections, and LogStringAppend adds text after
            // them.
            _logInfo.LogString = "[Kies Version]\r\n" + kiesVersion + "\r\n[OS Version]\r\n" + osVersion + "\r\n";
            _logInfo.IPAddress = PCInfo.GetIPv4();
        }

        /// <summary>
        /// Opens a key under CurrentUser and returns "" when it is missing. Registry.GetValue
        /// reopens the same key through its full name. It returns "" when LocalVer is absent and
        /// null when the value is not a string.
        /// </summary>
        public string GetKiesVersion()
        {
            string UninstallKey = @"Software\Quavilor\Kies";
            RegistryKey keyHKLM = Registry.CurrentUser.OpenSubKey(UninstallKey);
            if (keyHKLM == null)
                return "";

            string kiesVersion = Registry.GetValue(keyHKLM.Name, "LocalVer", "") as string;

            return kiesVersion;
        }

        /// <summary>
        /// Builds "Microsoft " plus a Windows name, the service pack and the build number. Example:
        /// NT 5.1 with "Service Pack 3", build 2600, gives "Microsoft Windows XP Service Pack 3
        /// Build 2600". Unlisted versions get no name: NT 10.0, build 19045, with no service pack
        /// gives "Microsoft  Build 19045".
        /// </summary>
        public string GetOsVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            string osVersion = "Microsoft ";

            switch (os.Platform)
            {
                case PlatformID.Win32Windows:

                    switch (os.Version.Major)
                    {
                        case 4:
                            switch (os.Version.Minor)
                            {
                                case 0:
                                    osVersion += "Windows 95 ";
                                    break;

                                case 10:
                                    osVersion += "Windows 98 ";
                                    break;

                                case 90:
                                    osVersion += "Windows Me ";
                                    break;
                            }
                            break;
                    }
                    break;

                case PlatformID.Win32NT:

                    switch (os.Version.Major)
                    {
                        case 4:
                            osVersion += "window NT 4.0 ";
                            break;

                        case 5:
                            switch (os.Version.Minor)
                            {
                                case 0:
                                    osVersion += "Windows 2000 ";
                                    break;

                                case 1:
                                    osVersion += "Windows XP ";
                                    break;

                                case 2:
                                    osVersion += "Windows Server 2003 ";
                                    break;
                            }
                            break;

                        case 6:
                            switch (os.Version.Minor)
                            {
                                case 0:
                                    osVersion += "Windows Vista ";
                                    break;

                                case 1:
                                    osVersion += "Windows7";
                                    break;
                            }
                            break;
                    }
                    break;
            }

            osVersion = osVersion + os.ServicePack + " Build " + os.Version.Build;

            return osVersion;
        }

        /// <summary>
        /// Requires Prepare first. Seconds since Startdt are rounded to the nearest whole number,
        /// with ties going to even, by Convert.ToInt32. Example: 90.6 s gives "91sec".
        /// </summary>
        public void SetWebDownloadingTime()
        {
            // Converting UtcNow to local time gives the same clock that Startdt is compared
            // against.
            DateTime endTime = DateTime.UtcNow.ToLocalTime();
            TimeSpan span = (endTime - _logInfo.Startdt);
            _logInfo.WebDownloadTime = Convert.ToInt32(span.TotalSeconds).ToString() + "sec";
        }

        public void SetStartUpgradeTime()
        {
            // Stamps the start of the upgrade phase in local time. Requires Prepare first.
            _logInfo.StartdtForUpgarde = DateTime.UtcNow.ToLocalTime();
        }

        public void LogStringAppend(string LogString)
        {
            // Throws if Prepare has not created the record yet.
            _logInfo.LogString += LogString;
        }

        /// <summary>
        /// Does nothing when Prepare never ran or when Set returns false. The result of the post is
        /// discarded.
        /// </summary>
        public void SendSuccess()
        {
            if(_logInfo != null)
            {
                _logInfo.Report = "1";

                if (_logInfo.Set())
                {
                    SendLogInformation(_logInfo);
                }
            }
        }

        /// <summary>
        /// Same flow as SendSuccess, but with report code "2".
        /// </summary>
        public void SendFail()
        {
            if(_logInfo != null)
            {
                _logInfo.Report = "2";

                if (_logInfo.Set())
                {
                    SendLogInformation(_logInfo);
                }
            }
        }
    }
}
