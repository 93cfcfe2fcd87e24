/*
 * Builds the record for one firmware update target, either as an empty recovery entry or by
 * reading a connected device. The device constructor chooses one connection and reads firmware,
 * product, phone and buyer data through it. The way it reads them depends on the platform string
 * of that connection. Windows-style platforms query the device through the Rapi class, write the
 * results into the per-device registry key, and then read the version back. The constructor then
 * formats FirmwareVersion and ProductCode into DisplayModelName and DisplayFirmwareVersion for
 * each platform, and several early returns leave the later fields unset.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using Microsoft.Win32;
using System.Windows;
using CalleVex.FirmwareUpdate;
using System.ServiceProcess;

namespace CalleVex.FirmwareUpdate.Common
{
    public class UpdateDeviceInfo
    {
        public CalleVex.Common.Interfaces.DeviceManagement.IDevice Device { get; set; }

        // 단말별 플랫폼 구분하는 것.
        public string DevicePlatform { get; set; }
        
        // 모델명.
        public string ModelName { get; set; }
        public string FirmwareVersion { get; set; }
        public string ProductCode { get; set; }
        public string BuyerCode { get; set; }
        public string DeviceID { get; set; }

        public string PDAVersion { get; set; }
        public string CSCVersion { get; set; }
        public string PhoneVersion { get; set; }
        public string ContentsVersion { get; set; }

        public string ModelType { get; set; }
        public string ProductNumber { get; set; }	// 시리얼 NO. MP3: DEVICE_UID, PHONE : IMEI
        public string PhoneNumber { get; set; }

        // FW 경로 정보
        public FWInformation FWInfo { get; set; }
	   
        /// <summary>
        /// Fixed six-slot array that neither constructor reads or writes.
        /// </summary>
        public string[] PSFMemory = new string[6];

        /// <summary>
        /// UpdateTypeString and IsBinaryUpdate are set only by the constructors: "Recovery" and
        /// false without a device, "Upgrade" and true with one.
        /// </summary>
        public string UpdateTypeString { get; private set; }

        public bool IsBinaryUpdate { get; private set; }
        public string UpgradeFilePath { get; set; }
        public string LastUpdate { get; set; }
        public string EmergencyFilePath { get; set; }
        public bool IsServiceCenter { get; set; }

        public string Announce { get; set; }

        public string AnnounceContents { get; set; }

        public string Description { get; set; }        
        public string ClassificationCode { get; set; }

        public string UpdateInfo { get; set; }
        public string SettingInfo { get; set; }

        public string NewVersion { get; set; }
        public string DisplayNewVersion { get; set; }
        
        public string DisplayModelName { get; set; }
        public string DisplayFirmwareVersion { get; set; }
        
        
        /// <summary>
        /// These three hold visibility and enabled states as text ("Visible", "Collapsed", "True").
        /// The device constructor only changes txtCurrentVersioneVisible, so in that path the other
        /// two stay null unless a caller sets them.
        /// </summary>
        public string txtCurrentVersioneVisible { get; set; }
        public string txtLatestVersioneVisible { get; set; }
        public string btnUpgradeEnable { get; set; }

        /// <summary>
        /// Defaults for an entry that has no device attached. Device and FWInfo are null, and
        /// ClassificationCode is empty rather than null.
        /// </summary>
        public UpdateDeviceInfo()
        {
            this.IsBinaryUpdate = false;
            this.UpdateTypeString = "Recovery";
            
            this.Device = null;
            this.FWInfo = null;            
            this.IsServiceCenter = false;

            this.txtCurrentVersioneVisible = "Visible";
            this.txtLatestVersioneVisible = "Visible";
            this.btnUpgradeEnable = "True";
            this.ClassificationCode = "";
        }

        /// <summary>
        /// The device must not be null, because it is dereferenced at once. Each early return below
        /// leaves the fields after it at their defaults.
        /// </summary>
        public UpdateDeviceInfo(CalleVex.Common.Interfaces.DeviceManagement.IDevice device)
        {
            this.IsBinaryUpdate = true;
            this.UpdateTypeString = "Upgrade";
            this.Device = device;
            this.ModelName = device.ModelName;

            IDeviceConnection iConnection = null;
            
            // Takes the first connection whose DevicePlatform is not empty. For a composite
            // QUALCOMM_KOREA device, only a connection in DNSE mode is accepted and the others are
            // skipped. DevicePlatform is rewritten on every pass, so if nothing matches it keeps
            // the last value read.
            foreach (IDeviceConnection connection in device.DeviceConnectionList)
            {
                this.DevicePlatform = connection.GetDeviceDBProperty("DevicePlatform").ToUpper();
                if (this.DevicePlatform != "")
                {
                    if (device.IsCompositeDevice && this.DevicePlatform.ToUpper().CompareTo("QUALCOMM_KOREA") == 0)
			        {
						if (connection.ConnectionMode != ConnectionMode.DNSE)
						{
							continue;
						}
						else
						{
							iConnection = connection;
							break;
						}
			        }
			        else
			        {
    					iConnection = connection;
                    	break;
			        }
                }
            }

			// If no connection was chosen, the device ID, the versions and every display field
			// stay unset.
			if(iConnection != null)
			{
				this.DeviceID = iConnection.DeviceConnectionID.ToString();

				FirmwareUpdateInfo.WriteTrace("DeviceID = " + DeviceID + " DevicePlatform = " + DevicePlatform);

                if (this.DevicePlatform.ToUpper().CompareTo("WINCE") == 0 || this.DevicePlatform.ToUpper().CompareTo("WINKR") == 0)//wince Uses RAPI, win kr uses rapi
				{
					// Blocks the calling thread for three seconds before the device is queried
					// through Rapi.
					System.Threading.Thread.Sleep(3000);
				
					Rapi r = new Rapi();
					// The code uses these slots of objInfo: 2 is the full software revision, 3 is
					// stored as HIDSWVER, 4 is the product code, with the text "false" meaning
					// none, and 5 is the buyer code.
					object[] objInfo = r.GetDeviceInfo();
				
					string subKey = "Software\\Quavilor\\Kies\\DeviceDB\\" + this.DeviceID;
					RegistryKey objRegKIES = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey);

                    // Without the device database key, nothing is written and the constructor ends
                    // with only DeviceID and DevicePlatform set.
                    if (objRegKIES == null)
                    {
                        return;
                    }

					string strFirmwareVersion = (string)objInfo[2];
					string[] arrOneUIVSersion = strFirmwareVersion.Split(new char[]{'/'} );
				
					// OpenSubKey returns a read-only key, so the values are written through
					// Registry.SetValue. That method needs the full key path, root included, which
					// objRegKIES.Name supplies.
					Microsoft.Win32.Registry.SetValue(objRegKIES.Name, "SoftwareRevision", objInfo[2].ToString()); //전체를 저장해둠
					Microsoft.Win32.Registry.SetValue(objRegKIES.Name, "HIDSWVER", objInfo[3].ToString());		   //전체를 저장해둠
					// A revision such as "P1/C1/H1/T1" splits into four parts, stored as the PDA,
					// CSC, Phone and Contents versions. Any other count stores none of them.
					if (arrOneUIVSersion.Length == 4)
					{
						Microsoft.Win32.Registry.SetValue(objRegKIES.Name, "PDAVersion", arrOneUIVSersion[0]);
						Microsoft.Win32.Registry.SetValue(objRegKIES.Name, "CSCVersion", arrOneUIVSersion[1]);
						Microsoft.Win32.Registry.SetValue(objRegKIES.Name, "PhoneVersion", arrOneUIVSersion[2]);
						Microsoft.Win32.Registry.SetValue(objRegKIES.Name, "ContentsVersion", arrOneUIVSersion[3]);
					}
					if (objInfo[4].ToString().ToLower().CompareTo("false") == 0)
					{
						Microsoft.Win32.Registry.SetValue(objRegKIES.Name, "ProductCode", "");
					}
					else
					{
						Microsoft.Win32.Registry.SetValue(objRegKIES.Name, "ProductCode", objInfo[4].ToString());
					}
					Microsoft.Win32.Registry.SetValue(objRegKIES.Name, "BuyerCode", objInfo[5].ToString());

					// Reads HIDSWVER through the connection. If it is empty, the constructor falls
					// back to the SoftwareRevision just written, reading it from a freshly opened
					// key.
					this.FirmwareVersion = iConnection.GetDeviceDBProperty("HIDSWVER");

					if (this.FirmwareVersion == "")
					{
						RegistryKey objRegKIESNew = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies\\DeviceDB\\" + this.DeviceID);

						if (objRegKIESNew != null)
						{
							this.FirmwareVersion = objRegKIESNew.GetValue("SoftwareRevision", "") as string;
						}
					}
                }
                else if (this.DevicePlatform.ToUpper().CompareTo("MP3") == 0)
                {
                    // The array holds the version in slot 0, the buyer code in slot 1 and an
                    // optional classification code in slot 2. A null version shows the model name
                    // and a resource string, then returns before ProductNumber and the later
                    // fields are set.
                    string[] arrFirmware = FirmwareUpdateInfo.GetMp3Version(device);

                    if (arrFirmware[0] == null)
                    {
                        this.DisplayModelName = this.ModelName;
                        this.DisplayFirmwareVersion = CalleVex.Common.Resources.Res.CDR_DEFAULT_ARTIST;

                        return;
                    }

                    this.FirmwareVersion = arrFirmware[0];
                    this.BuyerCode = arrFirmware[1];

                    // Only a two-character third entry is kept. For example, ["1.2","XX","5"]
                    // gives the classification "00".
                    if (arrFirmware.Length == 3 && arrFirmware[2].Length == 2)
                    {
                        this.ClassificationCode = arrFirmware[2];
                    }
                    else
                    {
                        this.ClassificationCode = "00";
                    }
				}
				else
				{
					// Uses the HIDSWVER property, or the device's binary full version if that
					// property is empty.
					this.FirmwareVersion = iConnection.GetDeviceDBProperty("HIDSWVER");
                    
                    if (this.FirmwareVersion == "")
					{
						this.FirmwareVersion = device.DeviceBinaryFullVersion;
					}

					// Renaming QUALCOMM to BROADCOM3G sends it through the same cleanup here and
					// the same display path later.
					if (this.DevicePlatform.ToUpper().CompareTo("QUALCOMM") == 0)
				    {
				       this.DevicePlatform = "BROADCOM3G";
				    }

				    // Worked example: "x1a/y2b" loses the 'a' before the slash to become "x1/y2b".
				    // It then loses the trailing 'b' to become "x1/y2", and upper-casing gives
				    // "X1/Y2".
				    if (this.DevicePlatform.ToUpper().CompareTo("BROADCOM3G") == 0 || this.DevicePlatform.ToUpper().CompareTo("QSCGSM") == 0)
				    {
						// '/' 앞과 맨 끝의 영문 소문자를 없애다. 그리고 영문자는 대문자 변경
					    if (Char.IsLower(this.FirmwareVersion[this.FirmwareVersion.IndexOf('/') - 1]))
						{
					       this.FirmwareVersion = this.FirmwareVersion.Remove(this.FirmwareVersion.IndexOf('/') - 1, 1);
						}
						
						if (Char.IsLower(this.FirmwareVersion[this.FirmwareVersion.Length - 1]))
						{
					       this.FirmwareVersion = this.FirmwareVersion.Remove(this.FirmwareVersion.Length - 1, 1);
						}

				        this.FirmwareVersion = this.FirmwareVersion.ToUpper();
				    }
				}
				
				// The serial number is the IMEI on every platform except MP3, where DEVICE_UID
				// replaces it.
				this.ProductNumber = iConnection.GetDeviceDBProperty("IMEI");

                if (this.DevicePlatform.ToUpper().CompareTo("MP3") == 0)
                {
                    this.ProductNumber = iConnection.GetDeviceDBProperty("DEVICE_UID");
                }

                this.PhoneNumber = iConnection.GetDeviceDBProperty("PhoneNumber");
                this.ProductCode = iConnection.GetDeviceDBProperty("ProductCode");
                
                // The product code is cut to its last three characters after trimming. Example: "
                // XYZKTF" becomes "RENLENIX". The length check is done before trimming, so surrounding
                // spaces can leave fewer than three characters and make Substring throw.
                if (this.ProductCode != "" && this.ProductCode.Length >= 3)
				{
				    this.ProductCode = this.ProductCode.Trim();
				    this.ProductCode = this.ProductCode.Substring(this.ProductCode.Length - 3, 3);
				}
				
				// A missing settings key, or no Setting_1 value, leaves iTest at 0. The cast to
				// int expects the stored value to be a DWORD.
				int iTest = 0;
				RegistryKey objRegOEM = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");
				if (objRegOEM != null)
				{
					iTest = (int) objRegOEM.GetValue("Setting_1", 0);
				}

				// Only this exact value enables the overrides. In that case non-empty test_version
				// and test_productcode properties replace the firmware version and the product
				// code.
				if (iTest == 91929394)
				{
					string subKeyTest = "Software\\Quavilor\\Kies\\DeviceDB\\" + this.DeviceID;
					RegistryKey objRegKIESTest = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKeyTest);
					// When this branch is taken and the device key is missing, the constructor
					// returns before any display text is built.
					if (objRegKIESTest == null)
					{
						return;
					}

					string test_version = iConnection.GetDeviceDBProperty("test_version");
					string test_productcode = iConnection.GetDeviceDBProperty("test_productcode");

					if(test_version != "")
					{
						this.FirmwareVersion = test_version;
					}
					if(test_productcode != "")
					{
						this.ProductCode = test_productcode;
					}
				}


                //ModelName
                try
                {
                    // DNSE connections and Windows platforms take the display name from the first
                    // property of the "Device" profile. Any exception is only logged, so the name
                    // can stay null.
                    if (iConnection.ConnectionMode == ConnectionMode.DNSE || this.DevicePlatform.ToUpper().CompareTo("WINCE") == 0 || this.DevicePlatform.ToUpper().CompareTo("WINKR") == 0)
                    {
                        ProfileAccessor profileAccessor = new ProfileAccessor(iConnection);
                        IDeviceProfile deviceProfile = profileAccessor.GetDeviceProfile("Device");

                        string strModelName = deviceProfile.GetPropertyValue(0);

                        if (strModelName != null && strModelName.Length > 0)
                        {
                            this.DisplayModelName = strModelName;
                        }
                        else
                        {
                            this.DisplayModelName = this.ModelName;     
                        }

   
                    }

                    // Other platforms, and empty profile values, fall back to the plain ModelName.
                    if (this.DisplayModelName == null || this.DisplayModelName == "")
                    {
                        this.DisplayModelName = this.ModelName;
                    }
                }
                catch (Exception e)
                {	        
	                FirmwareUpdateInfo.WriteTraceNotUseReg(e.Message);
                    FirmwareUpdateInfo.WriteTraceNotUseReg(e.StackTrace);
                }
                
                // 한국향 Feature Phone인 경우 DisplayModelName에 휴대전화번호를 추가하여 재정의
				if (this.DevicePlatform.ToUpper().CompareTo("QUALCOMM_KOREA") == 0)
				{
					// Worked example for the version below: "a;b;c;d;NONE;" becomes "a;b;c;d;",
					// then "a;b;c;d". It splits into four parts and displays as "c/d". An empty
					// version collapses the current-version text and shows a fixed text instead.
					this.DisplayModelName = this.DisplayModelName + " (" + this.PhoneNumber + ")";
					this.DisplayFirmwareVersion = this.FirmwareVersion;
					
					if (this.DisplayFirmwareVersion == "")
					{
					    this.txtCurrentVersioneVisible = "Collapsed";
					    this.DisplayFirmwareVersion = "알수 없음";
						return;
					}	
					
					this.DisplayFirmwareVersion = this.DisplayFirmwareVersion.Replace(";NONE", "");
					
					if (this.DisplayFirmwareVersion[this.DisplayFirmwareVersion.Length - 1] == ';')
					{
					    this.DisplayFirmwareVersion = this.DisplayFirmwareVersion.Substring(0, this.DisplayFirmwareVersion.Length - 1);
					}
					
					char[] tokText = { ';' };
					string[] arrText = this.DisplayFirmwareVersion.Split(tokText);
					// Only when there are four or more parts is the text cleared, so that parts
					// from the third on can be joined with '/'.
					if (arrText.Length >= 4)
					{
					    this.DisplayFirmwareVersion = "";
					}
					
					for (int i = 2; i < arrText.Length; ++i)
					{
					    this.DisplayFirmwareVersion += arrText[i];
					    if (i != arrText.Length - 1)
						{
					        this.DisplayFirmwareVersion += "/";
						}
					}
					// Korean feature phones end here and skip the generic display formatting
					// below.
					return;
				}
				
				// Android and Windows platforms show trimmed PDA, PHONE and CSC parts, and only
				// when the version has exactly four '/'-separated parts. Otherwise the raw version
				// is shown.
				if (this.DevicePlatform.ToUpper().CompareTo("ADGSM") == 0 || this.DevicePlatform.ToUpper().CompareTo("ADKR") == 0 || this.DevicePlatform.ToUpper().CompareTo("WINKR")==0 || this.DevicePlatform.ToUpper().CompareTo("WINCE")==0)
				{
					this.DisplayFirmwareVersion = this.FirmwareVersion;
                    
                    bool IsCheckCSC = false;

                    // Windows platforms always show CSC. Android only shows it when the product
                    // code is not LGT, RENLENIX or SKT.
                    if (this.DevicePlatform.ToUpper().Contains("WIN"))
                    {
                        //Windows는 CSCVersion 포함하여 표시
                        IsCheckCSC = true;
                    }
                    else
                    {
                        if (this.ProductCode.ToUpper().CompareTo("LGT") != 0 &&
                            this.ProductCode.ToUpper().CompareTo("RENLENIX") != 0 &&
                            this.ProductCode.ToUpper().CompareTo("SKT") != 0)
                        {                            
                            IsCheckCSC = true;
                        }
                    }

					// This is the number of trailing characters kept from each part: 3 by default
					// and 4 for ADKR and WINKR.
					int i = 3;
					//Android Korea용은 Display에서 버전 명시 숫자를 4자리로 한다  
					if (this.DevicePlatform.ToUpper().CompareTo("ADKR") == 0 || this.DevicePlatform.ToUpper().CompareTo("WINKR") == 0)
					{
						i = 4;
					}
					// Worked example: "ABC123/DEF456/GHI789/JKL000" with i = 3 gives "PDA:123 /
					// PHONE:789 / CSC:456". The PHONE value comes from the third part and CSC from
					// the second. Model YP-MB2 omits the PHONE part.
					string[] strSplitVersion = this.DisplayFirmwareVersion.Split(new char[]{'/'});
					if (strSplitVersion.Length == 4)
					{
						string strPDAVersion = strSplitVersion[0].Substring(strSplitVersion[0].Length - i);
						string strCSCVersion = strSplitVersion[2].Substring(strSplitVersion[2].Length - i);
						this.DisplayFirmwareVersion = string.Format("PDA:{0}", strPDAVersion);

						if(ModelName.ToUpper().CompareTo("YP-MB2")!=0)
						{
							this.DisplayFirmwareVersion = this.DisplayFirmwareVersion + " / PHONE:" + strCSCVersion;
						}
                        if (IsCheckCSC)
						{
							this.DisplayFirmwareVersion = this.DisplayFirmwareVersion + " / CSC:" + strSplitVersion[1].Substring(strSplitVersion[1].Length - i);
						}
					}
				}
				else
				{
					// Every remaining platform hands the formatting of the display version to
					// FirmwareUpdateInfo.GetDisplayVersion.
					this.DisplayFirmwareVersion = FirmwareUpdateInfo.GetDisplayVersion(this.FirmwareVersion);
				}
			}
        }
    }
}
