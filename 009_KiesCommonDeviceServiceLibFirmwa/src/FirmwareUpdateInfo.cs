/*
 * Decides whether a connected or previously recorded device has a firmware update, and prepares
 * the version and announcement data shown for it. GetUpdateInformation is the hub: it builds an
 * FWInformation request from an UpdateDeviceInfo and has SendInitInformation fetch and parse the
 * server reply. That reply comes through the host-supplied native delegate when both agent DLLs
 * exist, and by HTTP POST otherwise. GetUpdateInformation then compares the current and latest
 * versions and copies reply items into the info object. NeedFirmwareUpdate starts from a live
 * connection, NeedFirmwareUpdateRecovery rebuilds device info from registry records flagged as
 * emergency mode, and GetMp3Version copies a version file from the device by pairing TransCallback
 * with WaitTransferJob through the instance field IsCopyComplete. Failures travel as
 * FirmwareException, either thrown or written into a caller-supplied instance, and WriteTrace logs
 * diagnostics only when a registry debug level enables it.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Management;
using System.Diagnostics;

using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.Common.DeviceServiceLib.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    /// <summary>
    /// Only the file-transfer members (IsCopyComplete, WaitTransferJob, TransCallback,
    /// GetMp3Version) are instance members; everything else here is static and shares no
    /// per-instance data.
    /// </summary>
    public class FirmwareUpdateInfo : IFUSFirmwareUpdateInfo
    {
        /// <summary>
        /// Error carrier used in two ways: SendInitInformation throws it, and callers pre-create
        /// one with GeneralError and pass it by ref so GetUpdateInformation can fill it in through
        /// SetError and SetErrorMessage. The text lives only in ErrorMessage, because the
        /// constructors do not pass it to the base Exception, so Exception.Message does not carry
        /// it.
        /// </summary>
        public class FirmwareException : Exception, IFUSFirmwareException
        {
            public ErrorType Error
            {
                get;
                set;
            }
            public string ErrorMessage
            {
                get;
                set;
            }
            public FirmwareException(ErrorType error, string errMsg)
            {
                Error = error;
                ErrorMessage = errMsg;
            }
            /// <summary>
            /// Empty message, used where the ErrorType alone identifies the failure, as with
            /// XmlParseError and SocketRecvError.
            /// </summary>
            public FirmwareException(ErrorType error)
                : this(error, "")
            {
            }
            /// <summary>
            /// These setters let GetUpdateInformation change the instance the caller passed in, so
            /// the caller sees the new error without anything being thrown.
            /// </summary>
            public void SetError(ErrorType error)
            {
                Error = error;
            }
            public void SetErrorMessage(string errMsg)
            {
                ErrorMessage = errMsg;
            }
        }

        /// <summary>
        /// Set to true by NeedFirmwareUpdateRecovery when a recorded emergency-mode device gets an
        /// update notice; nothing in this class sets it back to false.
        /// </summary>
        public static bool EmergencyNoti;

        /// <summary>
        /// Transfer state shared between TransCallback, which writes it, and WaitTransferJob, which
        /// reads it: 0 means pending, 1 means finished without error and -1 means cancelled. Only
        /// the constructor sets it to 0.
        /// </summary>
        private int IsCopyComplete { get; set; }

        /// <summary>
        /// Host-supplied hook for querying the server natively; SendInitInformation uses it only
        /// when it is non-null and IsRunningNativeFUSOrNot finds both agent DLLs, and otherwise
        /// sends the request over HTTP.
        /// </summary>
        public static QueryMP3PVersionFromServer_Delegator_ForNative G_QueryMP3PVersionFromServerDelegator;

        public FirmwareUpdateInfo()
        {
            IsCopyComplete = 0;
        }

        /// <summary>
        /// Polls IsCopyComplete up to 1000 times with a 100 ms wait each, so it gives up with false
        /// after roughly 100 seconds. A completed transfer returns true and a cancelled one returns
        /// false, each after one further 100 ms pause.
        /// </summary>
        public bool WaitTransferJob()
        {
            for (int j = 0; j < 1000; j++)
            {
                if (IsCopyComplete == 1)
                {
                    Thread.Sleep(100);
                    return true;
                }
                else if (IsCopyComplete == -1)
                {
                    Thread.Sleep(100);
                    return false;
                }
                else
                {
                    // The wait runs inside a call on the current dispatcher at ApplicationIdle
                    // priority rather than as a plain sleep, so other queued dispatcher work can
                    // be processed between polls.
                    Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.ApplicationIdle, (Action)delegate()
                    {
                        Thread.Sleep(100);
                    });
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false without parsing for the two excluded SCH models and for any platform other
        /// than ADKR. Otherwise both version strings must split on '/' into exactly four fields,
        /// the model name is removed from each field, and the first two characters of field 0 are
        /// compared with a threshold: the first character case-insensitively, the second as it is.
        /// </summary>
        public static bool IsFromEclairToFroyoUpdate(string ModelName, string DevicePlatform, string FirmwareVersion, string NewVersion)
        {
            bool isFromE2Fupdate = false;
            if (!ModelName.ToUpperInvariant().Contains("SCH-W899") && !ModelName.ToUpperInvariant().Contains("SCH-I909")
                 && DevicePlatform.ToUpperInvariant().CompareTo("ADKR") == 0)
            {
                // For SHW-M100S the threshold is "DJ": the old field 0 must sort below it and the
                // new one at or above it. Old "DI..." with new "DJ..." gives true, while an old
                // "DJ..." gives false whatever the new version is.
                if (ModelName.Contains("SHW-M100S"))
                {
                    string[] oldversion = FirmwareVersion.Split('/');
                    for (int i_oldversion = 0; i_oldversion < oldversion.Length; i_oldversion++)
                        oldversion[i_oldversion] = oldversion[i_oldversion].Replace(ModelName, "");
                    if (oldversion.Length == 4 && (char.ToUpperInvariant(oldversion[0][0]) < 'D'
                        || char.ToUpperInvariant(oldversion[0][0]) == 'D' && oldversion[0][1] < 'J'))
                    {
                        string[] newversion = NewVersion.Split('/');
                        for (int i_newversion = 0; i_newversion < newversion.Length; i_newversion++)
                            newversion[i_newversion] = newversion[i_newversion].Replace(ModelName, "");
                        if (newversion.Length == 4 && (char.ToUpperInvariant(newversion[0][0]) > 'D'
                            || char.ToUpperInvariant(newversion[0][0]) == 'D' && newversion[0][1] >= 'J'))
                            isFromE2Fupdate = true;
                    }

                }
                else if (ModelName.Contains("SHW-M110S") || ModelName.Contains("SHW-M130L"))
                {
                    // For SHW-M110S and SHW-M130L the same old-below, new-at-or-above test uses
                    // the threshold "SK". For example, old "SJ..." to new "TA..." gives true
                    // because 'T' sorts after 'S'.
                    string[] oldversion = FirmwareVersion.Split('/');
                    for (int i_oldversion = 0; i_oldversion < oldversion.Length; i_oldversion++)
                        oldversion[i_oldversion] = oldversion[i_oldversion].Replace(ModelName, "");
                    if (oldversion.Length == 4)
                    {
                        if (char.ToUpperInvariant(oldversion[0][0]) < 'S'
                            || char.ToUpperInvariant(oldversion[0][0]) == 'S' && oldversion[0][1] < 'K')
                        {
                            string[] newversion = NewVersion.Split('/');
                            for (int i_newversion = 0; i_newversion < newversion.Length; i_newversion++)
                                newversion[i_newversion] = newversion[i_newversion].Replace(ModelName, "");
                            if (newversion.Length == 4)
                            {
                                if (char.ToUpperInvariant(newversion[0][0]) > 'S'
                                    || char.ToUpperInvariant(newversion[0][0]) == 'S' && newversion[0][1] >= 'K')
                                    isFromE2Fupdate = true;
                            }
                        }
                    }
                }
            }
            return isFromE2Fupdate;
        }


        /// <summary>
        /// Reads SYSTEM.VER through the first connection that can supply it and returns the tokens
        /// of its first line, split on spaces after "VER " is removed. A first line "VER 1.02 X"
        /// yields {"1.02", "X"}. Returns null when no connection produced a readable file. If
        /// anything throws, the stack trace is logged and the initial three-element array of nulls
        /// is returned.
        /// </summary>
        public string[] GetMp3Version(IDeviceInfo DeviceInfo, IDeviceHelper deviceHelper)
        {
            string[] version = new string[3];
            try
            {
                string src = null;
                bool ret = false;
                // Connections are tried in list order; a successful one breaks out of the loop
                // with src pointing to a copy in the temp folder.
                foreach (IDeviceConnectionInfo con in DeviceInfo.DeviceConnectionList)
                {
                    if (con != null)
                    {
                        if (con.ConnectionMode == ConnectionMode.WiFi)
                        {
                            // WiFi: the file is pulled from the device into the temp folder. A
                            // leftover SYSTEM.VER there is first made writable and deleted, so it
                            // cannot be read as this transfer's result.
                            string tempFolderPath = Path.GetTempPath().TrimEnd('\\');
                            string drive_name = tempFolderPath.Substring(0, tempFolderPath.LastIndexOf('\\'));
                            string UserName = tempFolderPath.Substring(tempFolderPath.LastIndexOf('\\') + 1);
                            // The copy and the wait run inside one dispatcher call at SystemIdle
                            // priority. ret carries the outcome out of the delegate, and a failed
                            // or timed-out wait moves on to the next connection.
                            Dispatcher.CurrentDispatcher.Invoke((Action)delegate()
                            {
                                if (File.Exists(tempFolderPath + "\\SYSTEM.VER"))
                                {
                                    FileInfo fileInfo = new FileInfo(tempFolderPath + "\\SYSTEM.VER");
                                    if (fileInfo.Exists)
                                        File.SetAttributes(tempFolderPath + "\\SYSTEM.VER", FileAttributes.Normal);

                                    File.Delete(tempFolderPath + "\\SYSTEM.VER");
                                }
                                string[] source = new string[] { @"\system\system.ver" };
                                // TransCallback records the outcome in IsCopyComplete, which
                                // WaitTransferJob then polls.
                                deviceHelper.TransferToPC(con, source, 0, tempFolderPath, new ExecCallback(TransCallback), TransferPCFlag.Unknown);

                                if (!WaitTransferJob())
                                {
                                    WriteTrace("[FUS] MP3 Version 정보 획득 : 실패");
                                    ret = false;
                                    return;
                                }

                                WriteTrace("[FUS] MP3 Version 정보 획득 : 성공");
                                ret = true;
                            }, DispatcherPriority.SystemIdle);
                            if (!ret)
                                continue;

                            src = tempFolderPath + "\\SYSTEM.VER";
                            break;
                        }
                        else if (con.ConnectionMode == ConnectionMode.USBMSC)
                        {
                            // USB mass storage: the drive string has its surrounding parentheses
                            // stripped before DriveInfo checks readiness, while the untrimmed
                            // string is still used as the path prefix.
                            bool isReady = false;
                            char[] digits = { '(', ')' };
                            string driveName = con.Drive;
                            driveName = driveName.Trim(digits);
                            DriveInfo drive = new DriveInfo(driveName);

                            if (drive.IsReady)
                                isReady = true;

                            if (isReady)
                            {
                                string dest = con.Drive;
                                // Looks for SYSTEM\SYSTEM.VER first and then SYSTEM.VER at the
                                // drive root. The file found is copied to the temp folder, so the
                                // attribute changes and reads below touch only the copy.
                                src = string.Format(@"{0}SYSTEM\SYSTEM.VER", dest);

                                if (!File.Exists(src))
                                    src = string.Format(@"{0}SYSTEM.VER", dest);

                                if (File.Exists(src))
                                {
                                    string desttempFolderPath = Path.GetTempPath().TrimEnd('\\');
                                    Directory.CreateDirectory(desttempFolderPath);
                                    string desttempSourcePath = desttempFolderPath + "\\SYSTEM.VER";
                                    if (File.Exists(desttempSourcePath))
                                    {
                                        FileInfo fileInfo = new FileInfo(desttempSourcePath);
                                        if (fileInfo.Exists)
                                        {
                                            File.SetAttributes(desttempSourcePath, FileAttributes.Normal);
                                        }
                                        File.Delete(desttempSourcePath);
                                    }
                                    File.Copy(src, desttempSourcePath, true);

                                    src = desttempSourcePath;
                                    break;
                                }
                            }
                        }
                    }
                    // Reached only when this connection did not break out, since a WiFi failure
                    // skips this line through continue. A path left by an unsuccessful USB probe
                    // is therefore discarded before the next connection is tried.
                    src = null;
                    ret = true;
                }

                if (src == null)
                    return null;

                FileInfo fi = new FileInfo(src);
                if (!fi.Exists)
                    return null;

                // The file's attributes are saved, cleared to Normal so the file can be opened,
                // and put back after reading; only the first line is used.
                FileAttributes attr = File.GetAttributes(src);
                File.SetAttributes(src, FileAttributes.Normal);
                FileStream fsr = File.Open(src, FileMode.Open);
                StreamReader streamReader = new StreamReader(fsr);

                string line;
                line = streamReader.ReadLine();
                // An empty file gives a null line; Replace then throws, and the method returns the
                // initial array through the catch.
                line = line.Replace("VER ", "");
                version = line.Split(' ');

                fsr.Close();
                File.SetAttributes(src, attr);
            }
            catch (Exception e)
            {
                WriteTrace(e.StackTrace);
            }

            return version;
        }

        /*
        * Response
        */
        bool TransCallback(CallbackInfo info)
        {
            // Turns transfer progress into IsCopyComplete: Completed with no error gives 1, and
            // CancelCompleted with a Cancel error gives -1. Every other status and error pairing
            // leaves the value unchanged, so WaitTransferJob keeps polling until its limit. It
            // always returns true to whoever invokes the callback.
            if (info.Status == CallStatus.Completed)
            {
                if (info.Error == CallError.None)
                {
                    IsCopyComplete = 1;
                }
            }
            else if (info.Status == CallStatus.Canceling)
            {
            }
            else if (info.Status == CallStatus.CancelCompleted)
            {
                if (info.Error == CallError.Cancel)
                {
                    IsCopyComplete = -1;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a display string by keeping, from each '/'-separated field, the text before its
        /// first '_' and rejoining the non-empty results with '/'. " P1_a/C2_b//M3 " is trimmed to
        /// "P1_a/C2_b//M3" and becomes "P1/C2/M3", with the empty third field dropped.
        /// </summary>
        public static string GetDisplayVersion(string FirmwareVersion)
        {
            string displayVersion = "";
            char[] delimStr = { '/' };
            char[] delimStr2 = { '_' };

            string[] _FWParser = FirmwareVersion.Trim().Split(delimStr);

            for (int i = 0; i < _FWParser.Length; i++)
            {
                string[] _displayTempParser = _FWParser[i].Split(delimStr2);
                if (_displayTempParser[0] != null && _displayTempParser[0] != "")
                {
                    if (i == 0)
                        displayVersion += _displayTempParser[0];
                    else
                        displayVersion += "/" + _displayTempParser[0];
                }
            }

            return displayVersion;
        }

        /// <summary>
        /// Writes the document to the temp folder under fileName, but only when the update settings
        /// key exists and its trace flag is the string "true"; otherwise it does nothing. An
        /// existing file of that name is overwritten.
        /// </summary>
        public static void MakeXMLFile(string source, string fileName)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS", false);
            if (rk == null) return;

            string value1 = (string)rk.GetValue("KiesTrace", "false");

            if (value1 == "true")
            {
                string tempFolderPath = System.IO.Path.GetTempPath();
                StreamWriter xmlFile = new StreamWriter(tempFolderPath + fileName);
                xmlFile.Write(source);
                xmlFile.Close();
            }
        }

        /// <summary>
        /// Writes to the Trace listeners only when the debug key exists and its Level value reads
        /// as "3". The prefixed message is scrambled byte by byte and Base64-encoded. It is written
        /// in that form unless the update settings key exists with its encryption flag set to
        /// something other than "true"; in that case the plain text is written instead.
        /// </summary>
        public static void WriteTrace(System.Object trace)
        {
            RegistryKey debugrk = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies\\Debug", false);
            if (debugrk == null) return;

            System.Object debugLevel = debugrk.GetValue("Level", 0);

            if (debugLevel.ToString() == "3")
            {
                string traceMsg = "[FirmwareUpdate] : " + trace;

                byte[] arrayData = System.Text.Encoding.Default.GetBytes(traceMsg);

                // Each byte is rotated left by two bits, so its top two bits move to the bottom.
                // 0x41 (0100 0001) has top bits 01 and shifts to 0000 0100, and the two combine
                // into 0x05.
                for (int i = 0; i < arrayData.Length; i++)
                {
                    byte shiftedBits = System.Convert.ToByte(arrayData[i] & 0xC0);
                    shiftedBits >>= 6;
                    arrayData[i] <<= 2;
                    arrayData[i] |= shiftedBits;
                }

                // Length of the Base64 output: four thirds of the byte count, rounded up to a
                // multiple of 4. For 10 bytes that is 13.33, truncated to 13 and padded to 16,
                // which is exactly what ToBase64CharArray writes for 10 bytes.
                long base64array_length = (long)(((double)arrayData.Length * 4) / 3);
                if (base64array_length % 4 != 0)
                    base64array_length = base64array_length + (4 - (base64array_length % 4));

                char[] charBase64Data = new char[base64array_length];

                System.Convert.ToBase64CharArray(arrayData, 0, arrayData.Length, charBase64Data, 0);
                arrayData = System.Text.Encoding.Default.GetBytes(charBase64Data);

                // A missing settings key means encoded output, and a missing flag value defaults
                // to "true", which also means encoded output.
                RegistryKey encrk = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS", false);
                if (encrk == null)
                {
                    Trace.WriteLine(System.Text.Encoding.Default.GetString(arrayData));
                    return;
                }
                string readValue = (string)encrk.GetValue("KiesEncrypt", "true");

                if (readValue != "true")
                {
                    Trace.WriteLine(traceMsg);
                    return;
                }

                Trace.WriteLine(System.Text.Encoding.Default.GetString(arrayData));
            }
        }

        /// <summary>
        /// Asks the server about a live connection's device. Returns true only when
        /// GetUpdateInformation succeeds, including its version comparisons, the NOTIFY item equals
        /// "1" and the device's firmware version is known. SYMBIAN devices return false before any
        /// request is sent.
        /// </summary>
        public static bool NeedFirmwareUpdate(IDeviceConnectionInfo con, ref string lastedVersion)
        {
            UpdateDeviceInfo UpdateInfo = new UpdateDeviceInfo(con.Parent);
            // Pre-created so GetUpdateInformation has an instance to record its error in; this
            // method looks only at the boolean result.
            FirmwareException exception = new FirmwareException(ErrorType.GeneralError, "");

            if (UpdateInfo.DevicePlatform.ToUpperInvariant().CompareTo("SYMBIAN") == 0)
                return false;

            if (GetUpdateInformation(ref UpdateInfo, ref exception))
            {
                
                Item item = UpdateInfo.FWInfo.GetItemFromRecv("NOTIFY");
                if (item != null && item.Data == "1")
                {
                    if (UpdateInfo.FirmwareVersion == "" || UpdateInfo.FirmwareVersion == null)
                        return false;

                    Item latestfirmware = UpdateInfo.FWInfo.GetItemFromRecv("LATEST_FW_VERSION");

                    return true;
                }
            }
            else
                return false;

            return false;
        }

        
        /// <summary>
        /// Scans the device records under the registry device database. For the first record marked
        /// EmergencyMode "TRUE" whose rebuilt device info gets a NOTIFY of "1" from the server, it
        /// sets EmergencyNoti and returns true. A record that raises a NullReferenceException is
        /// traced and skipped. False means that no record qualified or that the database key is
        /// missing.
        /// </summary>
        public static bool NeedFirmwareUpdateRecovery()
        {
           #region RegistryRead  
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies\\DeviceDB");
            if (rk == null)
                return false;

            // Each subkey is one device record, and its name becomes that device's DeviceID.
            string[] search = rk.GetSubKeyNames();

            foreach (string subkeyname in search)
            {
                try
                {
                    // Registry.GetValue takes the full key name, which rk.Name supplies including
                    // the hive prefix; a missing value defaults to "false".
                    string deviceMode = Registry.GetValue(rk.Name + @"\" + subkeyname, "EmergencyMode", "false") as string;
                    if (deviceMode.ToUpperInvariant().CompareTo("TRUE") == 0)
                    {
                        UpdateDeviceInfo UpdateInfo = new UpdateDeviceInfo();
                        UpdateInfo.DeviceID = subkeyname;
                        // Only "MP3" maps to the MP3 device type; any other TYPE, or none, is
                        // treated as a phone.
                        string type = Registry.GetValue(rk.Name + @"\" + subkeyname, "TYPE", "PHONE") as string;
                        switch (type)
                        {
                            case "MP3":
                                UpdateInfo.TypeOfDevice = DeviceType.MP3;
                                break;
                            default:
                                UpdateInfo.TypeOfDevice = DeviceType.Phone;
                                break;
                        }

                        // Model name and platform default to empty strings when missing, so the
                        // platform comparisons below do not get null from an absent value.
                        UpdateInfo.ModelName = Registry.GetValue(rk.Name + @"\" + subkeyname, "Model Name", "") as string;
                        UpdateInfo.DevicePlatform = Registry.GetValue(rk.Name + @"\" + subkeyname, "DevicePlatform", "") as string;

                        string sub = @"Software\Quavilor\Kies\DeviceDB" + @"\" + subkeyname;
                        RegistryKey DeviceSubKey = Registry.CurrentUser.OpenSubKey(sub);
                        byte[] abc = null;
                        AES aes = new AES();

                        #region Self Check Trace

                        bool aesUsed = true;
                        RegistryKey debugrk = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies\\Debug", false);
                        if (debugrk != null)
                        {
                            System.Object debugLevel2 = debugrk.GetValue("Level2", 0);

                            if (debugLevel2.ToString() == "3")
                            {
                                aesUsed = true;
                            }
                        }
                        #endregion

                        if (aesUsed)
                        {
                            // The firmware version comes from the encrypted value DATAC, falling
                            // back to DATAB when DATAC is absent, empty or decrypts to an empty
                            // string. The decrypted text is expected to contain the default key
                            // string, which is removed when present.
                            abc = DeviceSubKey.GetValue("DATAC") as byte[];
                            if (abc != null && abc.Length > 0)
                            {
                                UpdateInfo.FirmwareVersion = aes.DecryptString(abc, aes._strDefaultKey);
                            }
                            else
                                UpdateInfo.FirmwareVersion = "";

                            if (UpdateInfo.FirmwareVersion == "")
                            {
                                abc = DeviceSubKey.GetValue("DATAB") as byte[];
                                if (abc != null && abc.Length > 0)
                                {
                                    UpdateInfo.FirmwareVersion = aes.DecryptString(abc, aes._strDefaultKey);
                                }
                            }

                            if (UpdateInfo.FirmwareVersion.Contains(aes._strDefaultKey) == true)
                            {
                                UpdateInfo.FirmwareVersion = UpdateInfo.FirmwareVersion.Replace(aes._strDefaultKey, "");
                            }
                            else     //아이템이 없을 때 또는 조작된 DB일때. 
                            {
                                UpdateInfo.isforgedDeivceDB = true;
                            }
                        }
                        else
                        {
                            UpdateInfo.FirmwareVersion = Registry.GetValue(rk.Name + @"\" + subkeyname, "HIDSWVER", "") as string;
                            if (UpdateInfo.FirmwareVersion == "")
                            {
                                UpdateInfo.FirmwareVersion = Registry.GetValue(rk.Name + @"\" + subkeyname, "SoftwareRevision", "") as string;
                            }

                        }

                    
                        if (aesUsed)
                        {
                            // QUALCOMM_KOREA skips the product code entirely. For other platforms
                            // it is decrypted from DATAA, and a non-empty result that lacks the
                            // key string marks the record as forged, while an empty one does not.
                            if (UpdateInfo.DevicePlatform.ToUpperInvariant().CompareTo("QUALCOMM_KOREA") != 0)
                            {
                                abc = DeviceSubKey.GetValue("DATAA") as byte[];

                                if (abc != null && abc.Length > 0)
                                {
                                    UpdateInfo.ProductCode = aes.DecryptString(abc, aes._strDefaultKey);
                                }
                                else
                                    UpdateInfo.ProductCode = "";

                                if (UpdateInfo.ProductCode.Contains(aes._strDefaultKey) == true)
                                {
                                    UpdateInfo.ProductCode = UpdateInfo.ProductCode.Replace(aes._strDefaultKey, "");
                                }
                                else if (UpdateInfo.ProductCode != "")
                                {
                                    UpdateInfo.isforgedDeivceDB = true;
                                }

                                // Only the last three characters, taken after trimming, are kept:
                                // "ABCXYZ" becomes "XYZ". Codes shorter than three characters are
                                // kept as they are.
                                if (UpdateInfo.ProductCode != "" && UpdateInfo.ProductCode.Length >= 3)
                                {
                                    UpdateInfo.ProductCode = UpdateInfo.ProductCode.Trim();
                                    UpdateInfo.ProductCode = UpdateInfo.ProductCode.Substring(UpdateInfo.ProductCode.Length - 3, 3);
                                }
                            }
                        }
                        else
                        {
                            UpdateInfo.ProductCode = Registry.GetValue(rk.Name + @"\" + subkeyname, "ProductCode", "") as string;
                            if (UpdateInfo.ProductCode != "" && UpdateInfo.ProductCode.Length >= 3)
                            {
                                UpdateInfo.ProductCode = UpdateInfo.ProductCode.Trim();
                                UpdateInfo.ProductCode = UpdateInfo.ProductCode.Substring(UpdateInfo.ProductCode.Length - 3, 3);
                            }
                        }

                        // QUALCOMM records are treated as BROADCOM3G from here on, so they also
                        // get the version clean-up below and, later, the BROADCOM3G size items.
                        if (UpdateInfo.DevicePlatform.ToUpperInvariant().CompareTo("QUALCOMM") == 0)
                        {
                            UpdateInfo.DevicePlatform = "BROADCOM3G";
                        }

                        if (UpdateInfo.DevicePlatform.ToUpperInvariant().CompareTo("BROADCOM3G") == 0 ||
                            UpdateInfo.DevicePlatform.ToUpperInvariant().CompareTo("QSCGSM") == 0)
                        {
                            // Drops one lowercase character just before the first '/' and one at
                            // the very end, then uppercases. "abcDe/XYZf" loses 'e' and 'f' and
                            // becomes "ABCD/XYZ".
                            if (UpdateInfo.FirmwareVersion.IndexOf('/') > 0 && Char.IsLower(UpdateInfo.FirmwareVersion[UpdateInfo.FirmwareVersion.IndexOf('/') - 1]))
                            {
                                UpdateInfo.FirmwareVersion = UpdateInfo.FirmwareVersion.Remove(UpdateInfo.FirmwareVersion.IndexOf('/') - 1, 1);
                            }

                            if (UpdateInfo.FirmwareVersion.Length > 0 && Char.IsLower(UpdateInfo.FirmwareVersion[UpdateInfo.FirmwareVersion.Length - 1]))
                            {
                                UpdateInfo.FirmwareVersion = UpdateInfo.FirmwareVersion.Remove(UpdateInfo.FirmwareVersion.Length - 1, 1);
                            }
                            UpdateInfo.FirmwareVersion = UpdateInfo.FirmwareVersion.ToUpperInvariant();
                        }

                        UpdateInfo.BuyerCode = Registry.GetValue(rk.Name + @"\" + subkeyname, "BuyerCode", "") as string;
                        string keyDe = rk.Name + @"\" + subkeyname;
                        // OpenSubKey on CurrentUser needs a path relative to the hive, so the
                        // prefix is removed; the opened key is needed for GetValueKind.
                        RegistryKey SubKey = Registry.CurrentUser.OpenSubKey(keyDe.Replace(@"HKEY_CURRENT_USER\", string.Empty));

                        // IMEI and PhoneNumber may be stored either as binary, which is decrypted
                        // with the AES helper, or as plain strings. The "Not Exist" default tells
                        // an absent value apart before its kind is checked.
                        if (Registry.GetValue(keyDe, "IMEI", "Not Exist").ToString() != "Not Exist" && SubKey.GetValueKind("IMEI") == RegistryValueKind.Binary)
                        {
                            UpdateInfo.ProductNumber = aes.Decrypt((byte[])Registry.GetValue(keyDe, "IMEI", ""));
                        }
                        else
                        {
                            UpdateInfo.ProductNumber = (string)Registry.GetValue(keyDe, "IMEI", "");
                        }

                        if (Registry.GetValue(keyDe, "PhoneNumber", "Not Exist").ToString() != "Not Exist" && SubKey.GetValueKind("PhoneNumber") == RegistryValueKind.Binary)
                        {
                            UpdateInfo.PhoneNumber = aes.Decrypt((byte[])Registry.GetValue(keyDe, "PhoneNumber", ""));
                        }
                        else
                        {
                            UpdateInfo.PhoneNumber = (string)Registry.GetValue(keyDe, "PhoneNumber", "");
                        }

                        // For WINCE and WINKR, a four-field version is also split into PDA, CSC,
                        // phone and contents parts, in that order; any other field count leaves
                        // those parts unset.
                        if (UpdateInfo.DevicePlatform.ToUpperInvariant().CompareTo("WINCE") == 0
                        || UpdateInfo.DevicePlatform.ToUpperInvariant().CompareTo("WINKR") == 0)
                        {
                            string[] split = UpdateInfo.FirmwareVersion.Split('/');
                            if (split.Length == 4)
                            {
                                UpdateInfo.PDAVersion = split[0];
                                UpdateInfo.CSCVersion = split[1];
                                UpdateInfo.PhoneVersion = split[2];
                                UpdateInfo.ContentsVersion = split[3];
                            }
                        }
                        // LastUpdate and EmergencyFilePath are copied as stored and are empty when
                        // missing.
                        UpdateInfo.LastUpdate = Registry.GetValue(rk.Name + @"\" + subkeyname, "LastUpdate", "") as string;

                        UpdateInfo.EmergencyFilePath = Registry.GetValue(rk.Name + @"\" + subkeyname, "EmergencyFilePath", "") as string;


                        #region Registry Update For Test
                        // When the update settings key holds this exact constant in Setting_1, the
                        // per-device test_version and test_productcode values replace the version
                        // and product code derived above, but only if they are non-empty.
                        int emergencyflag = 0;
                        RegistryKey firmwarerk = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");
                        if (firmwarerk != null)
                        {
                            emergencyflag = (int)firmwarerk.GetValue("Setting_1", 0);
                        }

                        if (emergencyflag == 91929394)
                        {
                            string testversion = Registry.GetValue(rk.Name + @"\" + subkeyname, "test_version", "") as string;
                            string testProductCode = Registry.GetValue(rk.Name + @"\" + subkeyname, "test_productcode", "") as string;

                            if (testversion != "")
                                UpdateInfo.FirmwareVersion = testversion;
                            if (testProductCode != "")
                                UpdateInfo.ProductCode = testProductCode;
                        }
                        #endregion

                        // The server query is the last step. A record that fails
                        // GetUpdateInformation or lacks NOTIFY "1" just lets the loop move on to
                        // the next record.
                        FirmwareException exception = new FirmwareException(ErrorType.GeneralError, "");
                        if (GetUpdateInformation(ref UpdateInfo, ref exception))
                        {
                            Item item = UpdateInfo.FWInfo.GetItemFromRecv("NOTIFY");
                            if (item != null)
                            {
                                if (item.Data == "1")
                                {
                                    EmergencyNoti = true;
                                    return true;
                                }
                            }
                        }
                    }
                }
                catch (NullReferenceException e)
                {
                    WriteTrace(e.Message);
                }
            }
            #endregion

            return false;
        }

        /// <summary>
        /// Reports native mode: true only when the working folder named in the registry holds both
        /// Agent.dll and AgentModule.dll under External\FirmwareUpdate. A trailing backslash is
        /// added when missing so the relative paths join correctly. Nothing is cached, so the file
        /// system is checked on every call.
        /// </summary>
        private static bool IsRunningNativeFUSOrNot()
        {
            
            RegistryKey r = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies2.0", false);
            if (r != null)
            {
                string iGoniPath = r.GetValue("WorkingFolder", "false") as string;
                if (!iGoniPath.EndsWith(@"\"))
                    iGoniPath += @"\";

                string f1 = iGoniPath + @"External\FirmwareUpdate\Agent.dll";
                string f2 = iGoniPath + @"External\FirmwareUpdate\AgentModule.dll";

                if (File.Exists(f1) && File.Exists(f2))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs one server query for info and interprets the reply. Returns true when the latest
        /// version item is usable and the reply fields have been copied into info, or when a
        /// FirmwareException occurs under the local-test flag. On failure it returns false and sets
        /// firmwareException: to AlreadyUpgradedVersion when the device is not older than the
        /// server version, to the thrown exception when SendInitInformation fails, and to
        /// SocketSendError in the remaining cases. A null platform is the exception: it returns
        /// false and leaves firmwareException untouched.
        /// </summary>
        public static bool GetUpdateInformation(ref UpdateDeviceInfo info, ref FirmwareUpdateInfo.FirmwareException firmwareException)
        {
            if (info.DevicePlatform == null)
                return false;

            try
            {
                // FWInformation builds the request from info. When it reports that it is not
                // ready, nothing is sent and the method ends with SocketSendError.
                info.FWInfo = new FWInformation(info);
                if (info.FWInfo.IsFirmwareInfoReady == true)
                {
                    // SendInitInformation fills FWInfo's received items or throws a
                    // FirmwareException, which the catch below handles.
                    if (SendInitInformation(info))
                    {
                        // Native mode reads both display versions from the reply. Otherwise the
                        // current version is the one sent in the request, and the latest is
                        // LATEST_FW_VERSION.
                        Item item_CURRENT_DISPLAY_VERSION, item_LATEST_DISPLAY_VERSION;
                        //using DeviceDB with NativeFUS............
                        if (IsRunningNativeFUSOrNot())
                        {
                            item_CURRENT_DISPLAY_VERSION = info.FWInfo.GetItemFromRecv("CURRENT_DISPLAY_VERSION");
                            item_LATEST_DISPLAY_VERSION = info.FWInfo.GetItemFromRecv("LATEST_DISPLAY_VERSION");
                        }
                        else
                        {
                            item_CURRENT_DISPLAY_VERSION = info.FWInfo.GetItemFromSend("DEVICE_FW_VERSION");
                            item_LATEST_DISPLAY_VERSION = info.FWInfo.GetItemFromRecv("LATEST_FW_VERSION");
                        }

                        // For QUALCOMM_KOREA the current version arrives as ';'-separated fields.
                        // With five or more fields it is rebuilt from the third field onward,
                        // joined by '/': "a;b;c;d;e" becomes "c/d/e".
                        if (info.DevicePlatform.ToUpperInvariant() == "QUALCOMM_KOREA" && item_CURRENT_DISPLAY_VERSION.Data != null)
                        {
                            char[] delimStr = { ';' };
                            string[] displayfw = item_CURRENT_DISPLAY_VERSION.Data.Split(delimStr);
                            if (displayfw.Length >= 5)
                            {
                                item_CURRENT_DISPLAY_VERSION.Data = "";
                            }
                            for (int lpCount = 2; lpCount < displayfw.Length; lpCount++)
                            {
                                item_CURRENT_DISPLAY_VERSION.Data += displayfw[lpCount];
                                if (lpCount != displayfw.Length - 1)
                                    item_CURRENT_DISPLAY_VERSION.Data += "/";
                            }
                        }
                       
                        //create to test option to Regitister
                        RegistryKey firmwarerk = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");
                        if (firmwarerk != null)
                        {
                            int setting = (int)firmwarerk.GetValue("setting_1", 0);
                        }

                        // The display-version comparison runs only when GSM_SUPPORT_HIDDEN is
                        // present, is not "1" and a current version is known. A value of "1" skips
                        // the comparison, so an equal or older server version passes this check.
                        Item item = info.FWInfo.GetItemFromRecv("GSM_SUPPORT_HIDDEN");
                        bool bComaparisonVer = false;

                        if (item != null)
                        {
                            if (item.Data.Equals("1"))
                            {
                                bComaparisonVer = true;
                            }

                            if (!bComaparisonVer && item_CURRENT_DISPLAY_VERSION.Data != null && item_CURRENT_DISPLAY_VERSION.Data != "")
                            {
                                char[] delimStr = { '/' };

                                // Both sides are reduced with GetDisplayVersion before comparing,
                                // so any text after '_' in a field is ignored; the equality test
                                // ignores case.
                                string str_display_latest = GetDisplayVersion(item_LATEST_DISPLAY_VERSION.Data);
                                string str_display_current = GetDisplayVersion(item_CURRENT_DISPLAY_VERSION.Data);

                                var fn_display_latest = str_display_latest.Split(delimStr);
                                var fn_display_current = str_display_current.Split(delimStr);

                                // Equal display versions mean the device is already current. The
                                // reply's CURRENT_DISPLAYVERSION is reformatted for display, and
                                // the method returns false with AlreadyUpgradedVersion.
                                if (str_display_current.ToUpperInvariant().CompareTo(str_display_latest.ToUpperInvariant()) == 0)
                                {
                                    Item updatingItem = null;

                                    updatingItem = info.FWInfo.GetItemFromRecv("CURRENT_DISPLAYVERSION");

                                    if (updatingItem != null && updatingItem.Data != null)
                                    {
                                        info.DisplayFirmwareVersion = updatingItem.Data;
                                        // For AD and WIN platforms a four-field version is
                                        // shortened to the last 3 characters of each field shown,
                                        // or 4 when the platform contains KR. For WINKR,
                                        // "ABCD1234/EFGH5678/IJKL9012/M" gives "PDA:1234 /
                                        // PHONE:9012 / CSC:5678". The PHONE part appears only for
                                        // phones other than the three listed models, and CSC only
                                        // for WIN platforms.
                                        if (info.DevicePlatform.ToUpperInvariant().Contains("AD") || info.DevicePlatform.ToUpperInvariant().Contains("WIN"))
                                        {
                                            bool bCSCdiplay = false;
                                            if (info.DevicePlatform.ToUpperInvariant().Contains("WIN"))
                                                bCSCdiplay = true;

                                            int cutCount = 3;
                                            if (info.DevicePlatform.ToUpperInvariant().Contains("KR"))
                                                cutCount = 4;

                                            string[] fn = info.DisplayFirmwareVersion.Split('/');
                                            if (fn.Length == 4)
                                            {
                                                string temp = fn[0].Substring(fn[0].Length - cutCount);
                                                string temp2 = fn[2].Substring(fn[2].Length - cutCount);
                                                info.DisplayFirmwareVersion = string.Format("PDA:{0}", temp);

                                                if (info.TypeOfDevice == DeviceType.Phone && info.ModelName.ToUpperInvariant().CompareTo("SHW-M180W") != 0 && info.ModelName.ToUpperInvariant().CompareTo("SHW-M180K") != 0 && info.ModelName.ToUpperInvariant().CompareTo("GT-P1010") != 0) // tablet에서 PHONE 버전 지움
                                                    info.DisplayFirmwareVersion = info.DisplayFirmwareVersion + " / " + "PHONE:" + temp2;

                                                if (bCSCdiplay && !string.IsNullOrEmpty(fn[1]))
                                                {
                                                    info.DisplayFirmwareVersion = info.DisplayFirmwareVersion + " / " + "CSC:" + fn[1].Substring(fn[1].Length - cutCount);
                                                }
                                            }
                                        }
                                    }
                                    else
                                        info.DisplayFirmwareVersion = "";

                                    firmwareException.SetError(ErrorType.AlreadyUpgradedVersion);
                                    firmwareException.SetErrorMessage(Res.MSG_FWU_Caution_Latest_Version_Ex);

                                    return false;
                                }
                                else if (info.DevicePlatform.ToUpperInvariant() != "QUALCOMM_KOREA")
                                {
                                    // Versions that differ are compared field by field, except on
                                    // QUALCOMM_KOREA and on WINKR at a service center, which skip
                                    // this check.
                                    if (!info.IsServiceCenter || info.DevicePlatform.ToUpperInvariant() != "WINKR")
                                    {
                                        {
                                            int cutCount = 3;
                                            if (info.DevicePlatform.ToUpperInvariant().Contains("KR") || info.DevicePlatform.ToUpperInvariant().Contains("CDMA"))
                                                cutCount = 4;

                                            for (int loop_count = 0; loop_count < fn_display_latest.Length; loop_count++)
                                            {
                                                // Compares the last 3 characters of each field, or 4
                                                // on KR or CDMA platforms. Here
                                                // f_serverDisplayVersion holds the current value and
                                                // f_clientDisplayVersion the latest one. A current
                                                // tail "120" against a latest "119" sorts after it,
                                                // so the device counts as already upgraded; equal
                                                // tails move on to the next field.
                                                string f_serverDisplayVersion = fn_display_current[loop_count].Substring(fn_display_current[loop_count].Length - cutCount);
                                                string f_clientDisplayVersion = fn_display_latest[loop_count].Substring(fn_display_latest[loop_count].Length - cutCount);

                                                if (f_serverDisplayVersion.CompareTo(f_clientDisplayVersion) > 0)
                                                {
                                                    firmwareException.SetError(ErrorType.AlreadyUpgradedVersion);
                                                    firmwareException.SetErrorMessage(Res.MSG_FWU_Caution_Latest_Version_Ex);
                                                    return false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //MP3 
                        if (info.DevicePlatform.ToUpperInvariant().CompareTo("MP3") == 0)
                        {
                            // MP3 devices compare the sent DEVICE_FW_VERSION with
                            // LATEST_FW_VERSION, using the numbers after the last '_', parsed with
                            // the current culture. "X_1.05" against "X_1.10" gives 1.05 < 1.10,
                            // which means an update. Equal numbers are rejected unless
                            // SUPPORT_HIDDEN is "1", in which case only a strictly newer device
                            // version is rejected.
                            item_CURRENT_DISPLAY_VERSION = info.FWInfo.GetItemFromSend("DEVICE_FW_VERSION");
                            item_LATEST_DISPLAY_VERSION = info.FWInfo.GetItemFromRecv("LATEST_FW_VERSION");

                            int idxUnderbar = item_CURRENT_DISPLAY_VERSION.Data.LastIndexOf('_');
                            string current_version = item_CURRENT_DISPLAY_VERSION.Data.Substring(idxUnderbar + 1);

                            idxUnderbar = item_LATEST_DISPLAY_VERSION.Data.LastIndexOf('_');
                            string new_version = item_LATEST_DISPLAY_VERSION.Data.Substring(idxUnderbar + 1);

                            double dbl_current_version = Convert.ToDouble(current_version);
                            double dbl_new_version = Convert.ToDouble(new_version);

                            Item item_IsSupportHidden = info.FWInfo.GetItemFromRecv("SUPPORT_HIDDEN");
                            bool isHiddenSupport = (item_IsSupportHidden != null && item_IsSupportHidden.Data.CompareTo("1") == 0) ? true : false;

                            if (isHiddenSupport)
                            {
                                if (dbl_current_version > dbl_new_version)
                                {
                                    firmwareException.SetError(ErrorType.AlreadyUpgradedVersion);
                                    firmwareException.SetErrorMessage(Res.MSG_FWU_Caution_Latest_Version_Ex);
                                    return false;
                                }
                            }
                            else
                            {
                                if (dbl_current_version >= dbl_new_version)
                                {
                                    firmwareException.SetError(ErrorType.AlreadyUpgradedVersion);
                                    firmwareException.SetErrorMessage(Res.MSG_FWU_Caution_Latest_Version_Ex);
                                    return false;
                                }
                            }
                        }

                        // The latest version must be present and must not be the bare separator
                        // string "////"; otherwise the method ends with SocketSendError.
                        if (item_CURRENT_DISPLAY_VERSION != null &&
                            item_LATEST_DISPLAY_VERSION.Data != null &&
                            item_LATEST_DISPLAY_VERSION.Data != "" &&
                            item_LATEST_DISPLAY_VERSION.Data != "////")
                        {
                            #region information from server
                            info.NewVersion = item_LATEST_DISPLAY_VERSION.Data;

                            Item item_ProductCode = null;

                            // The product and buyer codes are overwritten with the values that
                            // went out in the request, when those are present.
                            item_ProductCode = info.FWInfo.GetItemFromSend("DEVICE_PRODUCT_CODE");
                            if (item_ProductCode != null && item_ProductCode.Data != null)
                            {
                                info.ProductCode = item_ProductCode.Data;
                            }

                            Item item_buyerCode = null;

                            item_buyerCode = info.FWInfo.GetItemFromSend("DEVICE_BUYER_CODE");
                            if (item_buyerCode != null && item_buyerCode.Data != null)
                            {
                                info.BuyerCode = item_buyerCode.Data;
                            }

                            // Up to six size items: BROADCOM3G reads NORMALGSM_PFS_SIZE and
                            // NORMALGSM_PFS_SIZE1 to 5, QSCGSM reads only its single item into
                            // slot 0, and other platforms read none.
                            Item[] item_psf_size = new Item[6];

                            if (info.DevicePlatform.ToUpperInvariant() == "BROADCOM3G")
                            {
                                string strName = "NORMALGSM_PFS_SIZE";
                                for (int i = 0; i < 6; i++)
                                {
                                    if (i != 0)
                                        strName = "NORMALGSM_PFS_SIZE" + i.ToString();

                                    item_psf_size[i] = info.FWInfo.GetItemFromRecv(strName);
                                }
                            }
                            else if (info.DevicePlatform.ToUpperInvariant() == "QSCGSM")
                            {
                                item_psf_size[0] = info.FWInfo.GetItemFromRecv("QSCGSM_PFS_SIZE");
                            }

                            // Slot 0 is copied as text, while slots 1 to 5 are parsed as
                            // hexadecimal and stored in decimal, so "1A" becomes "26". A non-hex
                            // value throws and ends in the general catch with SocketSendError.
                            for (int i = 0; i < item_psf_size.Length; i++)
                            {
                                if (item_psf_size[i] != null && item_psf_size[i].Data != null)
                                {
                                    if (i != 0)
                                    {
                                        ulong hexSize = Convert.ToUInt64(item_psf_size[i].Data, 16);
                                        info.PSFMemory[i] = hexSize.ToString();
                                    }
                                    else
                                        info.PSFMemory[i] = item_psf_size[i].Data;
                                }
                            }

                            // The announcement fields use different item names per mode: native
                            // reads ANNOUNCE_FLAG and ANNOUNCE, HTTP reads ANNOUNCE and
                            // ANNOUNCE_CONTENTS. In both modes the contents are read only when the
                            // first item is present.
                            if (IsRunningNativeFUSOrNot())
                            {
                                Item itemAnnounceFlag = info.FWInfo.GetItemFromRecv("ANNOUNCE_FLAG");
                                if (itemAnnounceFlag != null && itemAnnounceFlag.Data != null)
                                {
                                    info.Announce = itemAnnounceFlag.Data;

                                    Item itemAnnounce = null;

                                    itemAnnounce = info.FWInfo.GetItemFromRecv("ANNOUNCE");
                                    if (itemAnnounce != null && itemAnnounce.Data != null)
                                    {
                                        info.AnnounceContents = itemAnnounce.Data;
                                    }
                                }
                            }
                            else
                            {
                                Item itemAnnounce = info.FWInfo.GetItemFromRecv("ANNOUNCE");
                                if (itemAnnounce != null && itemAnnounce.Data != null)
                                {
                                    info.Announce = itemAnnounce.Data;
                                    Item itemAnnounceConstents = null;

                                    itemAnnounceConstents = info.FWInfo.GetItemFromRecv("ANNOUNCE_CONTENTS");
                                    if (itemAnnounceConstents != null && itemAnnounceConstents.Data != null)
                                    {
                                        info.AnnounceContents = itemAnnounceConstents.Data;
                                    }
                                }
                            }

                            Item itemVersion = null;
                            // In native mode the current display version is cut down to the text
                            // after its last '_', and the cut text is written back into the
                            // received item's Data.
                            if (IsRunningNativeFUSOrNot())
                            {
                                itemVersion = info.FWInfo.GetItemFromRecv("CURRENT_DISPLAY_VERSION");
                                int idxUnderbar = itemVersion.Data.LastIndexOf('_');
                                itemVersion.Data = itemVersion.Data.Substring(idxUnderbar + 1);
                            }
                            else
                            {
                                itemVersion = info.FWInfo.GetItemFromRecv("CURRENT_DISPLAYVERSION");
                            }

                            if (itemVersion != null && itemVersion.Data != null)
                            {
                                info.DisplayFirmwareVersion = itemVersion.Data;
                            }
                            else
                            {
                                info.DisplayFirmwareVersion = "";
                            }

                            Item itemLatestDisplayVersion = null;
                            if (IsRunningNativeFUSOrNot())
                            {
                                itemLatestDisplayVersion = info.FWInfo.GetItemFromRecv("LATEST_DISPLAY_VERSION");
                            }
                            else
                            {
                                itemLatestDisplayVersion = info.FWInfo.GetItemFromRecv("LATEST_DISPLAYVERSION");
                            }

                            if (itemLatestDisplayVersion != null && itemLatestDisplayVersion.Data != null)
                            {
                                info.DisplayNewVersion = itemLatestDisplayVersion.Data;
                            }
                            else
                            {
                                info.DisplayNewVersion = "";
                            }

                            // description flag : 0=disable, 1=enable
                            bool bEnable = true;
                            // The description is cleared only when the flag is "0"; a missing flag
                            // leaves it enabled.
                            Item itemDescriptionFlag = info.FWInfo.GetItemFromRecv("DESCRIPTION_FLAG");
                            if (itemDescriptionFlag != null && itemDescriptionFlag.Data != null)
                            {
                                if (itemDescriptionFlag.Data == "0")
                                    bEnable = false;
                            }

                            Item itemDescription = info.FWInfo.GetItemFromRecv("DESCRIPTION");
                            if (bEnable && itemDescription != null && itemDescription.Data != null)
                            {
                                info.Description = itemDescription.Data;
                            }
                            else
                            {
                                info.Description = "";
                            }

                            // UpdateInfo comes from DESCRIPTION in native mode, so there it
                            // ignores DESCRIPTION_FLAG, and from UPDATE_INFO otherwise.
                            Item itemUpdateInfo = null;
                            if (IsRunningNativeFUSOrNot())
                                itemUpdateInfo = info.FWInfo.GetItemFromRecv("DESCRIPTION");
                            else
                                itemUpdateInfo = info.FWInfo.GetItemFromRecv("UPDATE_INFO");

                            if (itemUpdateInfo != null && itemUpdateInfo.Data != null)
                            {
                                info.UpdateInfo = itemUpdateInfo.Data;
                            }
                            else
                            {
                                info.UpdateInfo = "";
                            }

                            Item itemSettingInfo = null;
                            itemSettingInfo = info.FWInfo.GetItemFromRecv("SETTING_INFO");
                            if (itemSettingInfo != null && itemSettingInfo.Data != null)
                            {
                                info.SettingInfo = itemSettingInfo.Data;
                            }
                            else
                            {
                                info.SettingInfo = "";
                            }
                            #endregion
                            return true;
                        }
                    }
                }
            }
            catch (NullReferenceException e)
            {
                // A null item anywhere above is traced and falls through to the SocketSendError
                // result.
                WriteTrace(e.StackTrace);
            }
            catch (FirmwareException e)
            {
                // When the LocalTest flag in the update settings key is "true", a
                // FirmwareException is swallowed and reported as success, even though info may be
                // only partly filled. Otherwise the thrown exception replaces the caller's
                // instance.
                bool isLocalTest = false;

                RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");
                if (rk != null)
                {
                    string value1 = (string)rk.GetValue("LocalTest", "false");
                    if (value1.CompareTo("true") == 0)
                        isLocalTest = true;
                }

                if (isLocalTest)
                    return true;
                firmwareException = e;
                return false;
            }
            catch (Exception e)
            {
                WriteTrace(e.StackTrace);
            }

            // Shared failure result for a FirmwareInformation that is not ready, an unusable
            // latest version and any caught exception other than FirmwareException.
            firmwareException.SetError(ErrorType.SocketSendError);
            firmwareException.SetErrorMessage(Res.MSG_FWU_NonUpgradeVersion);
            return false;
        }

        /// <summary>
        /// Sends the request document and loads the reply into FWInfo, returning true once the
        /// reply parses and throwing FirmwareException otherwise. ConnectionFail is thrown when the
        /// native query or the HTTP exchange fails, SocketRecvError for an empty reply,
        /// SocketSendError when SetRecvData finds no valid data, and XmlParseError when SetRecvData
        /// cannot parse the reply.
        /// </summary>
        private static bool SendInitInformation(UpdateDeviceInfo UpdateInfo) 
        {
            if(IsRunningNativeFUSOrNot() && G_QueryMP3PVersionFromServerDelegator != null)
            {
                string reply = "";
                bool bResultValue = G_QueryMP3PVersionFromServerDelegator.Invoke((IFUSUpdateDeviceInfo) UpdateInfo, out reply);

                if (!bResultValue)
                    throw new FirmwareException(ErrorType.ConnectionFail, Res.MSG_WebSyncLoginConnectFailRetry);
                else
                {
                    // In native mode the delegate's reply string takes the place of the HTTP
                    // response and goes through the same SetRecvData checks.
                    UpdateInfo.FWInfo.RecvDocument = reply;

                    if (UpdateInfo.FWInfo.RecvDocument != "")
                    {
                        FWInformation.RecvDataError recvChecker = UpdateInfo.FWInfo.SetRecvData();
                        if (recvChecker == FWInformation.RecvDataError.NoValidData)
                        {
                            throw new FirmwareException(ErrorType.SocketSendError, Res.MSG_FWU_NonUpgradeVersion);
                        }
                        else if (recvChecker == FWInformation.RecvDataError.XmlParseError)
                        {
                            throw new FirmwareException(ErrorType.XmlParseError, "");
                        }
                        return true;
                    }
                    else
                    {
                        throw new FirmwareException(ErrorType.SocketRecvError, "");
                    }
                }
            }
            else
            {
                try
                {
                    StreamReader readStream;
                    Stream recvStream;
                    // Default endpoint. When the update settings key exists, its server value, or
                    // a built-in default base, replaces it and the fixed script path is appended,
                    // so the registry value must end with '/'.
                    string serverURL = "http://fus.example/MS_TEST/msfus.php";

                    #region connect to Kies Server
                    try
                    {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");
                    if (rk != null)
                    {
                        serverURL = (string)rk.GetValue("KiesServer", "http://fus.example/");
                        serverURL += "MS_TEST/msfus.php";
                    }
                    }
                    catch (NullReferenceException e)
                    {
                        WriteTrace(e.StackTrace);
                    }
                    System.Net.HttpWebRequest httpWebRequest = null;
                    WriteTrace(serverURL);
            
                        // POST with a 60-second request timeout. The body is SendDocument in the
                        // system default encoding, and the reply is read in the same encoding with
                        // a 5-second read timeout.
                        httpWebRequest = (HttpWebRequest)WebRequest.Create(serverURL);
                        httpWebRequest.Timeout = 60000;
                        httpWebRequest.Method = "POST";
                        httpWebRequest.ContentType = "appliction/x-www-form-urlencoded";
                        httpWebRequest.UserAgent = "QUAVILOR_KIES";

                        byte[] sendByteData = Encoding.Default.GetBytes(UpdateInfo.FWInfo.SendDocument);
                        httpWebRequest.ContentLength = sendByteData.Length;

                        Stream sendStream = httpWebRequest.GetRequestStream();
                        sendStream.Write(sendByteData, 0, sendByteData.Length);
                        sendStream.Close();

                        HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                        recvStream = httpWebResponse.GetResponseStream();
                        recvStream.ReadTimeout = 5000;

                        readStream = new StreamReader(recvStream, Encoding.Default);
                        UpdateInfo.FWInfo.RecvDocument = readStream.ReadToEnd();
                        readStream.Close();
                        recvStream.Close();
                    #endregion
                }
                catch (Exception)
                {
                    // Any failure during the exchange, including the request setup, becomes
                    // ConnectionFail with the retry message.
                    throw new FirmwareException(ErrorType.ConnectionFail, Res.MSG_WebSyncLoginConnectFailRetry);
                }

                // Both documents are dumped and traced before the reply is checked, so a bad reply
                // is still recorded when tracing is on.
                MakeXMLFile(UpdateInfo.FWInfo.SendDocument, "Send.xml");
                MakeXMLFile(UpdateInfo.FWInfo.RecvDocument, "Recv.xml");
                WriteTrace(UpdateInfo.FWInfo.SendDocument);
                WriteTrace(UpdateInfo.FWInfo.RecvDocument);
                if (UpdateInfo.FWInfo.RecvDocument != "")
                {
                    FWInformation.RecvDataError recvChecker = UpdateInfo.FWInfo.SetRecvData();
                    if (recvChecker == FWInformation.RecvDataError.NoValidData)
                    {
                        throw new FirmwareException(ErrorType.SocketSendError, Res.MSG_FWU_NonUpgradeVersion);
                    }
                    else if (recvChecker == FWInformation.RecvDataError.XmlParseError)
                    {
                        throw new FirmwareException(ErrorType.XmlParseError, "");
                    }
                    return true;
                }
                else
                {
                    throw new FirmwareException(ErrorType.SocketRecvError, "");
                }
            }
        }
    }
}
