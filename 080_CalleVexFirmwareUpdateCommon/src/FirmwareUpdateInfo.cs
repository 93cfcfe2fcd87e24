/*
 * Queries a remote update server about a device's firmware and records what it replies.
 * NeedFirmwareUpdate builds an UpdateDeviceInfo from a live connection, and
 * NeedFirmwareUpdateRecovery builds one from per-device registry values. Both pass it to
 * GetUpdateInformation, which posts the FWInformation send document through SendInitInformation,
 * compares the sent and received versions, and copies the received items onto the info object.
 * Failures travel as FirmwareException, either thrown or written into a ref argument.
 * GetMp3Version separately copies a SYSTEM.VER file from the device to the temp folder and splits
 * its first line, and the two trace writers choose plain or encoded output from registry values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Threading;
using System.IO;
using System.Windows;
using System.Diagnostics;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl.CoreWrapper;
using CalleVex.Services.FileServiceImpl;
using Microsoft.Win32;

using CalleVex.Common.Interfaces.DeviceManagement;


namespace CalleVex.FirmwareUpdate.Common
{
	public class FirmwareUpdateInfo
	{
		/// <summary>
		/// Set to true only by NeedFirmwareUpdateRecovery, when a device recorded in emergency mode
		/// gets NOTIFY "1" from the server; nothing in this class resets it.
		/// </summary>
		public static bool EmergencyNoti = false;

		/// <summary>
		/// Polls the job's IsJobDone flag, which fileJob_JobEnd sets, up to 1000 times with a 100
		/// ms sleep per miss, so it gives up after roughly 100 seconds. The argument must be a
		/// concrete FileJob_, because the cast throws for any other IFileJob_.
		/// </summary>
		private static Boolean WaitTransferJob(IFileJob_ fileJob)
		{
			for (int i = 0; i < 1000; i++)
			{
				if (((FileJob_)fileJob).IsJobDone)
				{
					Thread.Sleep(100);
					return true;
				}
				// Invoke is synchronous, and running the sleep at ApplicationIdle priority lets
				// pending higher-priority dispatcher work run first, such as the Normal-priority
				// JobEnd handler that sets the flag.
				DevFileServiceWrapper.EventDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)(() =>
				{
					Thread.Sleep(100);
				}));
			}
			return false;
		}

        /// <summary>
        /// Returns the words of the first line of SYSTEM.VER, or null when no connection yields the
        /// file. If an exception is caught, it returns whatever ver holds at that point, which may
        /// be the initial array of three nulls.
        /// </summary>
        public static string[] GetMp3Version(IDevice device)
		{
			string[] ver = new string[3];
            string path = null;

			// get disk drive 
            try
            {
                // Shared with the dispatcher lambda: false marks a failed Pocket lookup or copy,
                // and it is reset to true at the end of each unsuccessful iteration.
                Boolean ret = true;

                // Connections are tried in list order, and the first one that produces a copied
                // SYSTEM.VER ends the loop through a break.
                foreach (IDeviceConnection con in device.DeviceConnectionList)
                {
                    if (con == null)
                        continue;

                    if (con.ConnectionMode == ConnectionMode.Pocket)
                    {
                        // The whole Pocket lookup and copy runs on the file service dispatcher,
                        // and Invoke blocks until it completes, so ret and path are already set
                        // when they are checked below.
                        DevFileServiceWrapper.EventDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() =>
                        {
                            IFileSystemObject_ fileObj = null;
                            char[] drvTrim = { '(', ')' };
                            // The drive name comes with surrounding parentheses, for example
                            // "(E:)", which the trims reduce to "E:".
                            string drv = FileService_.GetDriveName(con, 0).TrimStart(drvTrim).TrimEnd(drvTrim);
                            string srcPath = drv + @"\system\system.ver";
                            
                            // Looks for the file under the system folder first and falls back to
                            // the drive root; if both lookups return null, the lambda exits with
                            // ret false.
                            fileObj = FileService_.GetFileSystemObject(con, srcPath);
                            if (fileObj == null)
                            {
                                fileObj = FileService_.GetFileSystemObject(con, drv + @"\system.ver");
                            }
                            if (fileObj == null)
                            {
                                ret = false;
                                return;
                            }
                            // The temp path is split into its parent and last folder name for
                            // CreateLocalFolderNode; for example, "C:\Tmp\Work\" gives dstTrim
                            // "C:\Tmp\Work", dstLeft "C:\Tmp" and dstRight "Work".
                            String dstTrim = Path.GetTempPath().TrimEnd('\\');
                            String dstLeft = dstTrim.Substring(0, dstTrim.LastIndexOf('\\'));
                            String dstRight = dstTrim.Substring(dstTrim.LastIndexOf('\\') + 1);
                            LocalFolder_ favFolder = FileService_.CreateLocalFolderNode(dstLeft, dstRight);
                            IFileJob_ fileJob = new FileJob_() as IFileJob_;
                            fileObj.CopyTo(favFolder, ref fileJob);
                            // The JobEnd handler is attached before Begin so that completion sets
                            // IsJobDone; without it, WaitTransferJob would run until its limit and
                            // report failure.
                            fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_JobEnd);
                            fileJob.Begin();
                            if(!WaitTransferJob(fileJob))
                            {
                                ret = false;
                            }
                            if (ret)
                            {
                                // Builds the expected name of the copy in the temp folder; whether
                                // the file really exists is checked after the loop.
                                path = dstTrim + @"\SYSTEM.VER";
                            }
                        }));
                        if (ret)
                            break;
                    }
                    else if (con.ConnectionMode == ConnectionMode.InsideDisk)
                    {
                        bool isReady = false;
                        // Check device is ready.
                        char[] drvTrim = { '(', ')' };
                        // Parentheses are trimmed so that DriveInfo receives a plain drive name;
                        // only a ready drive is probed.
                        string drv = con.Drive;
                        drv = drv.Trim(drvTrim);
                        System.IO.DriveInfo di = new System.IO.DriveInfo(drv);

                        if (di.IsReady)
                        {
                            isReady = true;
                        }

                        if (isReady)
                        {
                            // The DRIVE property is used as a bare letter, since the formats below
                            // add ":\" after it.
                            string driveName = con.GetDeviceDBProperty("DRIVE");
                            DeviceProfileInfo AS70Info = con.GetDeviceProfileInfo() as DeviceProfileInfo;

                            // When a license path is known, SYSTEM.VER is looked for in the same
                            // folder as that file; otherwise the system folder is tried first and
                            // then the drive root.
                            if (AS70Info.devInfo.license_Path != null)
                            {
                                    path = String.Format(@"{0}\SYSTEM.VER", Path.GetDirectoryName(AS70Info.devInfo.license_Path));
                            }
                            else
                            {
                                path = String.Format(@"{0}:\SYSTEM\SYSTEM.VER", driveName);

                                if (!File.Exists(path))
                                    path = String.Format(@"{0}:\SYSTEM.VER", driveName);
                            }

                            if (File.Exists(path))
                            {
                                String dstTrim = Path.GetTempPath().TrimEnd('\\');

                                // The file is copied into the temp folder, overwriting any earlier
                                // copy, so the attribute changes and the read below act on the
                                // copy rather than on the device file.
                                Directory.CreateDirectory(dstTrim); // create 
                                String dest = dstTrim + @"\SYSTEM.VER";
                                File.Copy(path, dest, true);
                                path = dest;
                                break;
                            }
                        }
                    }
                    
                    // Reached only when this connection produced no file; clearing path keeps a
                    // candidate built for a missing file from being used after the loop ends.
                    path = null;
                    ret = true;
                }

				if (path == null)
					return null;
				
				FileInfo fInfo = new FileInfo(path);
				if(fInfo.Exists == false)
					return null;

				// read file
				FileAttributes attributes = File.GetAttributes(path);
				File.SetAttributes(path, FileAttributes.Normal);
				FileStream fs3 = File.Open(path, FileMode.Open);
				StreamReader sr3 = new StreamReader(fs3);
				string sVersion = sr3.ReadLine();
				// Every "VER " is removed before splitting on spaces; for example, "VER A B C"
				// becomes {"A", "B", "C"}, so the array length follows the file, not the initial
				// three slots.
				sVersion = sVersion.Replace("VER ", "");
				ver = sVersion.Split(' ');
				fs3.Close();

				File.SetAttributes(path, attributes);
			}
            catch (Exception ex)
            {
                // Uses the writer that ignores the debug-level key, so the failure is traced even
                // when WriteTrace would print nothing.
                WriteTraceNotUseReg(ex.StackTrace);
            }

			return ver;
		}

		/// <summary>
		/// Marshals to the file service dispatcher at Normal priority, marks the job done and
		/// detaches itself. The removal with a new delegate works because delegates to the same
		/// static method compare equal.
		/// </summary>
		private static void fileJob_JobEnd(object sender, JobEndEventArgs e)
		{
			DevFileServiceWrapper.EventDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
			{
				FileJob_ fileJob = sender as FileJob_;
				if (fileJob != null)
				{
					fileJob.IsJobDone = true;
					fileJob.JobEnd -= new EventHandler<JobEndEventArgs>(fileJob_JobEnd);
				}
			}));
		}

		// FirmwareVersion: PDA/PHONE/CSC/CONTENTS
		// Internal DB has version like below  
		// before GT-i9100 -> E30-7300000/S2_FOO_13_W00H01/S2_FOO_12_K02/      ==> We can use xxx_08/xxx_09/ style 
		// since GT-i9100 -> E31-8300000/S2_FOO_13_W00H01/S2_FOO_12_K02/XEU_K01 needed

		public static string GetDisplayVersion(string FirmwareVersion)
		{
			// Keeps the text before the first underscore of each slash-separated part and rejoins
			// the parts with "/"; for example,
			// "E31-8300000/S2_FOO_13_W00H01/S2_FOO_12_K02/XEU_K01" gives "E31-8300000/S2/S2/XEU".
			// Parts that are empty before the first underscore are dropped, and only part 0 is
			// written without a leading slash.
			string disVersion = "";
			char[] charSeparators = new char[] { '/' };
			char[] charUnderbarSeparator = new char[] { '_' };
			String[] versions = FirmwareVersion.Trim().Split(charSeparators);
			for (int i = 0; i < versions.Length; i++)
			{
				string[] fileNameCSC = versions[i].Split(charUnderbarSeparator);
				if (fileNameCSC[0] != null && fileNameCSC[0] != "")
				{
					if (i == 0)
					{
						disVersion += fileNameCSC[0];
					}
					else
					{
						disVersion += "/" + fileNameCSC[0];
					}
				}
			}
			return disVersion;
		}

		/// <summary>
		/// Writes source to fileName in the temp folder only when the debug key exists and its
		/// Level value reads "3"; in every other case it does nothing.
		/// </summary>
		public static void MakeXMLFile(string source, string fileName)
		{
			RegistryKey curKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies\\Debug");   // Main Registry Key
			if (curKey == null)
			{
				return;
			}
			// A missing Level value defaults to 0, which never matches "3".
			Object levelObj = curKey.GetValue("Level", 0);
			if (levelObj.ToString() == "3")
			{
				//local_mode
				string tempPath = Path.GetTempPath();
				StreamWriter fp = new StreamWriter(tempPath + fileName);
				fp.Write(source);
				fp.Close();
			}
		}

		/// <summary>
		/// Writes a trace line no matter what the debug level is. The text is prefixed, converted
		/// with the system default code page, each byte is rotated left by two bits, and the bytes
		/// are Base64-encoded. The registry's encrypt option then decides whether the plain or the
		/// encoded form is written.
		/// </summary>
		public static void WriteTraceNotUseReg(Object trace)
		{
			String traceString;
			byte[] tempArray;

			traceString = "[FirmwareUpdate] : " + trace;
			tempArray = Encoding.Default.GetBytes(traceString);

			for (int i = 0; i < tempArray.Length; i++)
			{
				// Rotation of one byte: for 0x41, the top two bits (0x40) shift down to 0x01, the
				// byte shifted left becomes 0x04 after truncation, and OR gives 0x05.
				byte temp = Convert.ToByte(tempArray[i] & 0xC0);
				temp >>= 6;
				// A compound shift on a byte includes an implicit narrowing cast, so the bits
				// shifted past bit 7 are dropped instead of the statement failing to compile.
				tempArray[i] <<= 2;
				tempArray[i] |= temp;
			}

			// Sizes the character buffer to the exact Base64 length, 4 × ceil(n/3); for n = 10,
			// 13.33 truncates to 13 and is padded to 16, which is the length ToBase64CharArray
			// needs to avoid throwing.
			long length = (long)(tempArray.Length * 4.0 / 3.0);
			if (length % 4 != 0)
				length += 4 - (length % 4);

			char[] base64CharArray = new Char[length];
			Convert.ToBase64CharArray(tempArray, 0, tempArray.Length, base64CharArray, 0);
			// The Base64 characters are ASCII, so converting them to bytes and back to a string
			// leaves the text unchanged.
			tempArray = Encoding.Default.GetBytes(base64CharArray);

			// Without this key the encoded form is written; with it, only the exact value "true"
			// (also the default when the value is missing) keeps the encoded form, and any other
			// value writes plain text.
			RegistryKey curKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");   // Main Registry Key
			if (curKey == null)
			{
				Trace.WriteLine(Encoding.Default.GetString(tempArray));
				return;
			}

			string encryptOption = (string)curKey.GetValue("KiesEncrypt", "true");

			if (encryptOption != "true")
			{
				Trace.WriteLine(traceString);
			}
			else
			{
				Trace.WriteLine(Encoding.Default.GetString(tempArray));
			}
		}


		/// <summary>
		/// Same output rules as WriteTraceNotUseReg, but it writes only when the debug key exists
		/// and its Level value reads "3"; otherwise the trace is dropped silently.
		/// </summary>
		public static void WriteTrace(Object trace)
		{
			RegistryKey curKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies\\Debug");   // Main Registry Key
			if (curKey == null)
			{
				return;
			}
			Object levelObj = curKey.GetValue("Level", 0);
			if (levelObj.ToString() == "3")
			{
				String traceString;
				byte[] tempArray;

				traceString = "[FirmwareUpdate] : " + trace;
				tempArray = Encoding.Default.GetBytes(traceString);

				for (int i = 0; i < tempArray.Length; i++)
				{
					byte temp = Convert.ToByte(tempArray[i] & 0xC0);
					temp >>= 6;
					tempArray[i] <<= 2;
					tempArray[i] |= temp;
				}

				long length = (long)(tempArray.Length * 4.0 / 3.0);
				if (length % 4 != 0)
					length += 4 - (length % 4);

				char[] base64CharArray = new Char[length];
				Convert.ToBase64CharArray(tempArray, 0, tempArray.Length, base64CharArray, 0);
				tempArray = Encoding.Default.GetBytes(base64CharArray);

				RegistryKey tesCurKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");   // Main Registry Key
				if (tesCurKey == null)
				{
					Trace.WriteLine(Encoding.Default.GetString(tempArray));
					return;
				}

				string encryptOption = (string)tesCurKey.GetValue("KiesEncrypt", "true");

				if (encryptOption != "true")
				{
					Trace.WriteLine(traceString);
				}
				else
				{
					Trace.WriteLine(Encoding.Default.GetString(tempArray));
				}
			}
		}

        /// <summary>
        /// Returns true only when the server lookup succeeds, NOTIFY is "1" and the device reports
        /// a firmware version. Symbian platforms are skipped. lastedVersion receives a formatted
        /// notification message built from the display model name, not a version string, and any
        /// error detail in firmwareException is discarded.
        /// </summary>
        public static bool NeedFirmwareUpdate(IDeviceConnection con, ref string lastedVersion)
        {
            UpdateDeviceInfo info = new UpdateDeviceInfo(con.Parent);
            FirmwareUpdateInfo.FirmwareException firmwareException = new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.NoError, "");

            // ToUpper followed by CompareTo acts as a case-insensitive equality test here and
            // throughout this class.
            if (info.DevicePlatform.ToUpper().CompareTo("SYMBIAN") == 0)
            return false;

            if (GetUpdateInformation(ref info, ref firmwareException))
            {
                Item notifyItem = info.FWInfo.GetItemFromRecv("NOTIFY");
                if (notifyItem != null && notifyItem.Data == "1")
                {
                    if (string.IsNullOrEmpty(info.FirmwareVersion))
                        return false;

                    Item latestItem = info.FWInfo.GetItemFromRecv("LATEST_FW_VERSION");
                    if (latestItem != null || latestItem.Data != null)
                        lastedVersion = string.Format(Res.FWU_Notification_Normal_Device, info.DisplayModelName);

                    return true;
                }
            }
            else
                return false;

            return false;
        }

		/// <summary>
		/// Scans the device registry subkeys for devices whose EmergencyMode reads "true" in any
		/// case, rebuilds their UpdateDeviceInfo from stored values and asks the server about each
		/// one. The first device that gets NOTIFY "1" sets EmergencyNoti and ends the scan with
		/// true.
		/// </summary>
		public static bool NeedFirmwareUpdateRecovery()
		{
			RegistryKey RootKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\DeviceDB");

			if (RootKey == null)
			{
				return false;
			}

			String[] DeviceDBlist = RootKey.GetSubKeyNames();
			foreach (String sDeviceId in DeviceDBlist)
			{
				try
				{
					// Registry.GetValue needs a full key name, so RootKey.Name, which includes the
					// hive, is joined with the subkey.
					string strEmergencyMode = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "EmergencyMode", "false") as string);

					if (strEmergencyMode.ToUpper().CompareTo("TRUE") == 0)
					{
						UpdateDeviceInfo info = new UpdateDeviceInfo();
						info.DeviceID = sDeviceId;

						info.ModelName = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "Model Name", "") as string);
						// HIDSWVER is preferred, and SoftwareRevision is used when HIDSWVER is
						// empty.
						info.FirmwareVersion = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "HIDSWVER", "") as string);
						if (info.FirmwareVersion == "")
						{
							info.FirmwareVersion = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "SoftwareRevision", "") as string);
						}

						info.DevicePlatform = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "DevicePlatform", "") as string);
						// bug fix - ZKSWLS 3643
						if (info.DevicePlatform.ToUpper().CompareTo("QUALCOMM") == 0)
						{
							// QUALCOMM is remapped to BROADCOM3G, so the normalization below also
							// applies to it.
							info.DevicePlatform = "BROADCOM3G";
						}
						if (info.DevicePlatform.ToUpper().CompareTo("BROADCOM3G") == 0 ||
							info.DevicePlatform.ToUpper().CompareTo("QSCGSM") == 0)
						{
							// For these platforms, a lowercase letter just before the first slash
							// and a trailing lowercase letter are removed, then the whole string
							// is uppercased; for example, "ABCa/DEFb" becomes "ABC/DEF". The
							// IndexOf > 0 test keeps the index minus one in range.
							if (info.FirmwareVersion.IndexOf('/') > 0 && char.IsLower(info.FirmwareVersion[info.FirmwareVersion.IndexOf('/') - 1]))
							{
								info.FirmwareVersion = info.FirmwareVersion.Remove(info.FirmwareVersion.IndexOf('/') - 1, 1);
							}
							if (info.FirmwareVersion.Length > 0 && char.IsLower(info.FirmwareVersion[info.FirmwareVersion.Length - 1]))
							{
								info.FirmwareVersion = info.FirmwareVersion.Remove(info.FirmwareVersion.Length - 1, 1);
							}
							info.FirmwareVersion = info.FirmwareVersion.ToUpper();
						}
						info.ProductCode = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "ProductCode", "") as string);
						// CDMA, WIMAX - CSC Code 3자 추출
						if (info.ProductCode != "" && info.ProductCode.Length >= 3)
						{
							// Keeps the last three characters after trimming; for example, "
							// ABCDXEU " gives "XEU".
							info.ProductCode = info.ProductCode.Trim();
							info.ProductCode = info.ProductCode.Substring(info.ProductCode.Length - 3, 3);
						}
						info.BuyerCode = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "BuyerCode", "") as string);
						info.ProductNumber = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "IMEI", "") as string);
						info.PhoneNumber = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "PhoneNumber", "") as string);
						if (info.DevicePlatform.ToUpper().CompareTo("WINCE") == 0 ||
							info.DevicePlatform.ToUpper().CompareTo("WINKR") == 0)
						{
							// Only an exact four-part version fills the PDA, CSC, phone and
							// contents fields; any other count leaves them unset.
							string[] fwVersions = info.FirmwareVersion.Split('/');
							if (fwVersions.Length == 4)
							{
								info.PDAVersion = fwVersions[0];
								info.CSCVersion = fwVersions[1];
								info.PhoneVersion = fwVersions[2];
								info.ContentsVersion = fwVersions[3];
							}
						}
						info.LastUpdate = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "LastUpdate", "") as string);
						info.EmergencyFilePath = (Microsoft.Win32.Registry.GetValue(RootKey.Name + "\\" + sDeviceId, "EmergencyFilePath", "") as string);

						FirmwareUpdateInfo.FirmwareException firmwareException = new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.NoError, "");
						if (GetUpdateInformation(ref info, ref firmwareException))
						{
							Item notifyItem = info.FWInfo.GetItemFromRecv("NOTIFY");
							if (notifyItem != null && notifyItem.Data == "1")
							{
								EmergencyNoti = true;
								return true;
							}
						}
					}
				}
				catch(NullReferenceException ex)
				{
					// A null registry value or a missing reply item surfaces as a
					// NullReferenceException. It is traced, which only happens at debug Level 3,
					// and the scan moves on to the next device.
					WriteTrace(ex.Message);
				}
			}

			return false;
		}

        /// <summary>
        /// Returns true only when the server names a latest version that is not empty and not
        /// "////" and no "already latest" rule fires; the received fields are then copied onto
        /// info. A FirmwareException from SendInitInformation is copied into the ref argument
        /// unless registry LocalTest is "true", in which case the method returns true. Other
        /// exceptions and fall-through cases end with NoValidData.
        /// </summary>
        public static bool GetUpdateInformation(ref UpdateDeviceInfo info, ref FirmwareException firmwareException)
        {
            try
            {
                info.FWInfo = new FWInformation(info);

                if (info.FWInfo.IsFirmwareInfoReady && SendInitInformation(info.FWInfo))
                {
                    Item sendVersionItem = info.FWInfo.GetItemFromSend("DEVICE_FW_VERSION");
                    Item recvVersionItem = info.FWInfo.GetItemFromRecv("LATEST_FW_VERSION");
                    
                    // The sent version is semicolon-separated, and fields from index 2 onward are
                    // joined with "/"; for example, "a;b;c;d;e" becomes "c/d/e". With fewer than
                    // five fields the data is not cleared first, so the joined fields are appended
                    // to the original text.
                    if (info.DevicePlatform.ToUpper().CompareTo("QUALCOMM_KOREA") == 0 && sendVersionItem.Data != null)
                    {
                        char[] charSeparators = new char[] { ';' };

                        string[] _sendVersions = sendVersionItem.Data.Split(charSeparators);

                        if (_sendVersions.Length >= 5)
                        {
                            sendVersionItem.Data = "";
                        }

                        for (int i = 2; i < _sendVersions.Length; i++)
                        {
                            sendVersionItem.Data += _sendVersions[i];
                            if (i != _sendVersions.Length - 1)
                                sendVersionItem.Data += "/";
                        }
                    }

                    RegistryKey curKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");   // Main Registry Key
                    if (curKey != null)
                    {
                        int localTestValue = (int)curKey.GetValue("Setting_1", 0);
                    }

                    // The version comparison below runs only when GSM_SUPPORT_HIDDEN is present
                    // and is not "1".
                    Item gsmSupportItem = info.FWInfo.GetItemFromRecv("GSM_SUPPORT_HIDDEN");
                    bool isOkGsmSupport = false;
                    if (gsmSupportItem != null)
                    {
                        if (gsmSupportItem.Data.Equals("1"))
                        {
                            isOkGsmSupport = true;
                        }

                        // If recived data is same as sended data and support gsm it is latest version.
                        if (!isOkGsmSupport && sendVersionItem.Data != null && sendVersionItem.Data != "")
                        {
                            char[] charSeparators = new char[] { '/' };
                            // Both versions are compared in display form, the prefix before the
                            // underscore of each part, and an equal pair ignoring case means the
                            // device is already current.
                            string displayReceivedver = GetDisplayVersion(recvVersionItem.Data);
                            string displaySendedVer = GetDisplayVersion(sendVersionItem.Data);

                            String[] receivedversion = displayReceivedver.Split(charSeparators);
                            String[] sendedversion = displaySendedVer.Split(charSeparators);

                            if (displaySendedVer.ToUpper().CompareTo(displayReceivedver.ToUpper()) == 0)
                            {
                                Item curDispverItem = null;
                                curDispverItem = info.FWInfo.GetItemFromRecv("CURRENT_DISPLAYVERSION");
                                if (curDispverItem != null && curDispverItem.Data != null)
                                {
                                    info.DisplayFirmwareVersion = curDispverItem.Data;

                                    if (info.DevicePlatform.ToUpper().Contains("AD") ||
                                        info.DevicePlatform.ToUpper().Contains("WIN"))
                                    {

                                        // isCSC is true for any platform containing WIN, and
                                        // otherwise only when the product code is none of LGT,
                                        // RENLENIX or SKT.
                                        bool isCSC = false;
                                        //DPMS 39049 btw WIN type don't display CSC version
                                        if (info.DevicePlatform.ToUpper().Contains("WIN") ||
                                            (info.ProductCode.ToUpper().CompareTo("LGT") != 0 &&
                                            info.ProductCode.ToUpper().CompareTo("RENLENIX") != 0 &&
                                            info.ProductCode.ToUpper().CompareTo("SKT") != 0))
                                        {
                                            isCSC = true;
                                        }

                                        // Each part keeps its last three characters, or four on
                                        // platforms containing KR; for example,
                                        // "AAAK01/BBBK02/CCCK03/DDD" gives "PDA:K01 / PHONE:K03 /
                                        // CSC:K02". Only a four-part display version is
                                        // reformatted.
                                        int length = 3;
                                        if (info.DevicePlatform.ToUpper().Contains("KR"))
                                        {
                                            length = 4;
                                        }

                                        string[] versions = info.DisplayFirmwareVersion.Split('/');

                                        if (versions.Length == 4)
                                        {
                                            string pda = versions[0].Substring(versions[0].Length - length);
                                            string phone = versions[2].Substring(versions[2].Length - length);
                                            info.DisplayFirmwareVersion = String.Format("PDA:{0}", pda);

                                            if (info.ModelName.ToUpper().CompareTo("YP-MB2") != 0)
                                            {
                                                info.DisplayFirmwareVersion += " / PHONE:" + phone;
                                            }

                                            if (isCSC)
                                            {
                                                info.DisplayFirmwareVersion += " / CSC:" + versions[1].Substring(versions[1].Length - length);
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    info.DisplayFirmwareVersion = "";
                                }

                                // DisplayFirmwareVersion is still filled in before the false
                                // return, so the caller can show the current version next to the
                                // latest-version message.
                                firmwareException.SetError(FirmwareException.ErrorType.LatestVersion);
                                firmwareException.SetErrorMessage(Res.FWU_Caution_Latest_Version);
                                return false;
                            }

                            // If recived data isn't same as sended data and this device is not QUALCOMM_KOREA 
                            // it is older version or using different firmware.
                            // So, we have to depend on same firmware installed or not.
                            // This procedure is old and can't be applied QUALCOMM_KOREA device.


                            if (info.DevicePlatform.ToUpper().CompareTo("QUALCOMM_KOREA") != 0)
                            {
                                //Service center display always latest version for re-installing same version if user want. 
                                if (!info.IsServiceCenter || info.DevicePlatform.ToUpper().CompareTo("WINKR") != 0)
                                {
                                    // The suffix check is skipped only for a service center with a
                                    // WINKR device; every other combination compares the versions.
                                    int length = 3;
                                    if (info.DevicePlatform.ToUpper().Contains("KR") || info.DevicePlatform.ToUpper().Contains("CDMA"))
                                    {
                                        length = 4;
                                    }

                                    // Compares the suffixes of matching parts, and the first
                                    // device part that sorts after the server's part counts as
                                    // already latest; for example, sent "ABK05" against received
                                    // "ABK03" compares "K05" with "K03". Despite its name,
                                    // strReceived holds the sent suffix. Parts shorter than the
                                    // suffix length are skipped.
                                    for (int xx = 0; xx < receivedversion.Length && xx < sendedversion.Length; xx++)
                                    {
                                        if (sendedversion[xx].Length < length || receivedversion[xx].Length < length)
                                            continue;
                                        string strReceived = sendedversion[xx].Substring(sendedversion[xx].Length - length);
                                        string strSended = receivedversion[xx].Substring(receivedversion[xx].Length - length);

                                        if (strReceived.CompareTo(strSended) > 0)
                                        {
                                            firmwareException.SetError(FirmwareException.ErrorType.LatestVersion);
                                            firmwareException.SetErrorMessage(Res.FWU_Caution_Latest_Version);
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // MP3 devices count as current only when the sent and received version strings
                    // are exactly equal.
                    if (info.DevicePlatform.ToUpper().CompareTo("MP3") == 0 && sendVersionItem.Data == recvVersionItem.Data)
                    {
                        firmwareException.SetError(FirmwareException.ErrorType.LatestVersion);
                        firmwareException.SetErrorMessage(Res.FWU_Caution_Latest_Version);
                        return false;
                    }
                    // club고려해서 채널변경만 할수있도록...
                    if (sendVersionItem != null && recvVersionItem.Data != null && recvVersionItem.Data != "" && recvVersionItem.Data != "////")
                    {
                        info.NewVersion = (String)recvVersionItem.Data;
                        Item returnVersion = null;
                        // Product and buyer codes are read back from the send document and
                        // overwrite the values on info when present.
                        returnVersion = info.FWInfo.GetItemFromSend("DEVICE_PRODUCT_CODE");
                        if (returnVersion != null && returnVersion.Data != null)
                        {
                            info.ProductCode = returnVersion.Data;
                        }
                        returnVersion = null;
                        returnVersion = info.FWInfo.GetItemFromSend("DEVICE_BUYER_CODE");
                        if (returnVersion != null && returnVersion.Data != null)
                        {
                            info.BuyerCode = returnVersion.Data;
                        }
                        // Six slots: BROADCOM3G reads NORMALGSM_PFS_SIZE and NORMALGSM_PFS_SIZE1
                        // to NORMALGSM_PFS_SIZE5, QSCGSM fills only slot 0, and every other
                        // platform leaves all of them null.
                        Item[] sizeArray = new Item[6];
                        //PSF Block
                        if (info.DevicePlatform.ToUpper().CompareTo("BROADCOM3G") == 0)
                        {
                            string firstTag = "NORMALGSM_PFS_SIZE";
                            for (int psf = 0; psf < 6; psf++)
                            {
                                if (psf != 0)
                                {
                                    firstTag = "NORMALGSM_PFS_SIZE" + psf.ToString();
                                }
                                sizeArray[psf] = info.FWInfo.GetItemFromRecv(firstTag);
                            }
                        }
                        else if (info.DevicePlatform.ToUpper().CompareTo("QSCGSM") == 0)
                        {
                            sizeArray[0] = info.FWInfo.GetItemFromRecv("QSCGSM_PFS_SIZE");
                        }
                        for (int i = 0; i < sizeArray.Length; i++)
                        {
                            if (sizeArray[i] != null && sizeArray[i].Data != null)
                            {
                                // Slot 0 is stored as received, while the other slots are parsed
                                // as hexadecimal and stored in decimal; for example, "1A" becomes
                                // "26". info.PSFMemory must hold at least six entries.
                                if (i != 0)
                                {
                                    ulong pfsSize = Convert.ToUInt64(sizeArray[i].Data, 16);
                                    info.PSFMemory[i] = pfsSize.ToString();
                                }
                                else
                                {
                                    info.PSFMemory[i] = sizeArray[i].Data;
                                }
                            }
                        }
                        //TWO Features
                        Item announceFlagItem = info.FWInfo.GetItemFromRecv("ANNOUNCE"); //ZKSWW 4627
                        if (announceFlagItem != null && announceFlagItem.Data != null)
                        {
                            info.Announce = announceFlagItem.Data;
                            Item annoFeaturesItem = null;
                            annoFeaturesItem = info.FWInfo.GetItemFromRecv("ANNOUNCE_CONTENTS");
                            if (annoFeaturesItem != null && annoFeaturesItem.Data != null)
                            {
                                info.AnnounceContents = annoFeaturesItem.Data;
                            }
                        }

                        Item currentVersionDisplay = null;
                        currentVersionDisplay = info.FWInfo.GetItemFromRecv("CURRENT_DISPLAYVERSION");

                        if (currentVersionDisplay != null && currentVersionDisplay.Data != null)
                        {
                            info.DisplayFirmwareVersion = currentVersionDisplay.Data;
                        }
                        else
                        {
                            info.DisplayFirmwareVersion = "";
                        }

                        Item latestVersionDisplay = null;
                        latestVersionDisplay = info.FWInfo.GetItemFromRecv("LATEST_DISPLAYVERSION");

                        if (latestVersionDisplay != null && latestVersionDisplay.Data != null)
                        {
                            info.DisplayNewVersion = latestVersionDisplay.Data;
                        }
                        else
                        {
                            info.DisplayNewVersion = "";
                        }

                        // A DESCRIPTION_FLAG of "0" blanks the description even when a DESCRIPTION
                        // item is present.
                        bool descFlag = true;
                        // DESCRIPTION_FLAG: if this item is set to "0" informing any descriptions are not included. 
                        Item descFlagItem = null;
                        descFlagItem = info.FWInfo.GetItemFromRecv("DESCRIPTION_FLAG");
                        if (descFlagItem != null && descFlagItem.Data != null && descFlagItem.Data == "0")
                        {
                            descFlag = false;
                        }

                        Item descriptionItem = null;
                        descriptionItem = info.FWInfo.GetItemFromRecv("DESCRIPTION");
                        if (descFlag && descriptionItem != null && descriptionItem.Data != null)
                        {
                            info.Description = descriptionItem.Data;
                        }
                        else
                        {
                            info.Description = "";
                        }

                        Item updateInfoItem = null;
                        updateInfoItem = info.FWInfo.GetItemFromRecv("UPDATE_INFO");
                        if (updateInfoItem != null && updateInfoItem.Data != null)
                        {
                            info.UpdateInfo = updateInfoItem.Data;
                        }
                        else
                        {
                            info.UpdateInfo = "";
                        }

                        Item settingInfoItem = null;
                        settingInfoItem = info.FWInfo.GetItemFromRecv("SETTING_INFO");
                        if (settingInfoItem != null && settingInfoItem.Data != null)
                        {
                            info.SettingInfo = settingInfoItem.Data;
                        }
                        else
                        {
                            info.SettingInfo = "";
                        }

                        return true;
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                // After this trace, control falls through to the NoValidData result at the end of
                // the method.
                WriteTrace(ex.StackTrace);
            }
            catch (FirmwareException ex)
            {
                // A LocalTest value of "true" makes any FirmwareException count as success, and
                // the return leaves firmwareException untouched.
                bool isExcept = false;
                RegistryKey curKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");   // Main Registry Key
                if (curKey != null)
                {
                    string useLocalTest = (string)curKey.GetValue("LocalTest", "false");
                    if (useLocalTest.CompareTo("true") == 0)
                        isExcept = true;
                }
                if (isExcept)
                    return true;

                firmwareException = ex;
                return false;
            }
            catch (Exception ex)
            {
                WriteTrace(ex.StackTrace);
            }

            // Reached when the firmware info is not ready, when no usable latest version was
            // received, or after a caught NullReferenceException or general exception.
            firmwareException.SetError(FirmwareUpdateInfo.FirmwareException.ErrorType.NoValidData);
            firmwareException.SetErrorMessage(Res.FWU_NonUpgradeVersion);
            return false;
        }
		
		/// <summary>
		/// Posts the send document to the update server and stores the reply in RecvDocument. It
		/// either returns true or throws FirmwareException: Internet for any request failure,
		/// EmptyResponse for an empty reply, and NoValidData or IncorrectXML when SetRecvData
		/// reports them.
		/// </summary>
		static private bool SendInitInformation(FWInformation info)
		{
            try
            {
                string URLName = "http://fus.update.example/MS_TEST/msfus.php";

                try
                {
                    RegistryKey curKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");   // Main Registry Key
                    if (curKey != null)
                    {
                        // The registry server base falls back to the default when the value is
                        // missing, and the fixed path is appended directly, so the stored base
                        // must end with "/".
                        URLName = (string)curKey.GetValue("KiesServer", "http://fus.update.example/");
                        URLName += "MS_TEST/msfus.php";
                    }
                }
                catch (NullReferenceException ex)
                {
                    WriteTrace(ex.StackTrace);
                }

                HttpWebRequest webRequest = null;
                WriteTrace(URLName);
                webRequest = (HttpWebRequest)WebRequest.Create(URLName);

                // The request has a 60-second timeout, and reading the response stream is later
                // limited to 5 seconds.
                webRequest.Timeout = 60000;

                webRequest.Method = "POST";
                webRequest.ContentType = "appliction/x-www-form-urlencoded";

                webRequest.UserAgent = "QUAVILOR_KIES";

                HttpWebResponse webResponse;
                byte[] sendData = Encoding.Default.GetBytes(info.SendDocument);
                // ContentLength must be set before GetRequestStream and must match the number of
                // bytes written.
                webRequest.ContentLength = sendData.Length;
                Stream sendStream = webRequest.GetRequestStream();
                sendStream.Write(sendData, 0, sendData.Length);
                sendStream.Close();

                webResponse = (HttpWebResponse)webRequest.GetResponse();
                Stream dataStream = webResponse.GetResponseStream();
                dataStream.ReadTimeout = 5000;
                StreamReader streamReader = new StreamReader(dataStream, Encoding.Default);
                info.RecvDocument = streamReader.ReadToEnd();

                streamReader.Close();
                dataStream.Close();
            }
            catch (Exception ex)
            {
                WriteTraceNotUseReg(ex.Message);
                WriteTraceNotUseReg(ex.StackTrace);
                throw new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.Internet, Res.FWU_Popup16);
            }

			// The documents are traced only at debug Level 3.
			WriteTrace(info.SendDocument);
			WriteTrace(info.RecvDocument);
			if (info.RecvDocument.CompareTo("") != 0)
			{
				// Only the NoValidData and XmlParseError results are rejected; every other result
				// from SetRecvData is treated as success.
				FWInformation.RecvDataError error = info.SetRecvData();
				if (error == FWInformation.RecvDataError.NoValidData)
				{
					throw new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.NoValidData, Res.FWU_NonUpgradeVersion);
				}
				else if (error == FWInformation.RecvDataError.XmlParseError)
				{
					throw new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.IncorrectXML, Res.FWU_Popup7);
				}
				return true;
			}
			else
				throw new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.EmptyResponse, Res.FWU_Popup8);
		}

        /// <summary>
        /// Carries an ErrorType and a message and serves both as a thrown exception and as a result
        /// holder that callers change through SetError and SetErrorMessage. The base constructor is
        /// called without text, so Exception.Message does not carry ErrorMessage.
        /// </summary>
        public class FirmwareException : Exception
        {
            /// <summary>
            /// This class sets NoError, LatestVersion, Internet, IncorrectXML, NoValidData and
            /// EmptyResponse.
            /// </summary>
            public enum ErrorType
            {
                NoError,
                LatestVersion,
                NotSupportFirmware,
                Internet,
                IncorrectXML,
                NoValidData,
                EmptyResponse,
                Etc,
                Unknown,
                UNKNOW_DEVICE,
                PROTOCOLUNDEFINED,
            }

            public FirmwareException(FirmwareException.ErrorType error, String errMsg)
            {
                Error = error;
                ErrorMessage = errMsg;
            }

            public void SetError(FirmwareException.ErrorType error)
            {
                Error = error;
            }

            public FirmwareException.ErrorType Error
            {
                get;
                private set;
            }

            public void SetErrorMessage(String errMsg)
            {
                ErrorMessage = errMsg;
            }

            public String ErrorMessage
            {
                get;
                private set;
            }
        }
	}
}
