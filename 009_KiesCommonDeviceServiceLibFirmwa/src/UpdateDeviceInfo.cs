/*
 * Collects a connected device's identity and firmware details into one object that the firmware
 * update flow reads, and formats some of them for display. Each data-filling constructor first
 * picks one connection from the device's connection list and records the platform string on the
 * connections it visits. It then reads the version, product code, IMEI and phone number from the
 * device, the per-device registry key and the device DB, and writes several values back to that
 * key along with AES-encrypted copies. The one-argument constructor handles many platforms and
 * builds DisplayFirmwareVersion per platform; the two-argument one adds an MP3 path through a
 * device helper taken from the device center. GetDownloadFileName reads the binary URI once FWInfo
 * has been assigned, and WriteTrace writes encoded debug lines gated by registry settings.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Management;

using Microsoft.Win32;

using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    /// <summary>
    /// Most members are plain auto-properties filled by the constructors below; callers read them
    /// after construction, and FWInfo must be assigned before GetDownloadFileName returns anything
    /// but an empty string.
    /// </summary>
    public class UpdateDeviceInfo : IFUSUpdateDeviceInfo
    {
        /// <summary>
        /// Set only by the two-argument constructor, from the device center; the default
        /// constructor clears it and the one-argument constructor leaves it unset.
        /// </summary>
        public IDeviceHelper _deviceHelper { get; set; }
        /// <summary>
        /// The device object the data-filling constructors read from; it is cast to IDevice
        /// whenever an AT command, a connection property or the profile is needed.
        /// </summary>
        public IDeviceInfo _deviceInfo { get; set; }
        /// <summary>
        /// 디바이스 타입 (브로드컴,퀄컴.. 등)
        /// </summary>
        public String DevicePlatform { get; set; }
        /// <summary>
        /// 디바이스 모델명
        /// </summary>
        public String ModelName { get; set; }
        /// <summary>
        /// 현재 단말기의 펌웨어 버젼
        /// </summary>
        public String FirmwareVersion { get; set; }
        /// <summary>
        /// 현재 단말기의 프로덕트 코드 (간략표기)
        /// </summary>
        public String ProductCode { get; set; }
        /// <summary>
        /// 현재 단말기의 프로덕트 코드 (전체표기)
        /// </summary>
        public String BuyerCode { get; set; }
        /// <summary>
        /// 현재 단말기의 아이디
        /// </summary>
        public String DeviceID { get; set; }
        /// <summary>
        /// 디바이스의 타입 ( PMP,MP3,폰)
        /// </summary>
        public DeviceType TypeOfDevice { get; set; }
        /// <summary>
        /// PDA 버젼
        /// </summary>
        public String PDAVersion { get; set; }
        /// <summary>
        /// CSC 버젼
        /// </summary>
        public String CSCVersion { get; set; }
        /// <summary>
        /// 폰 버젼
        /// </summary>
        public String PhoneVersion { get; set; }
        /// <summary>
        /// Contets 버젼
        /// </summary>
        public String ContentsVersion { get; set; }
        /// <summary>
        /// ModelType is not assigned anywhere in this class, so it keeps its default unless a
        /// caller sets it.
        /// </summary>
        public String ModelType { get; set; }
        /// <summary>
        /// Holds the device DB IMEI value, or DEVICE_UID when the platform is MP3.
        /// </summary>
        public String ProductNumber { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Allocated with six null entries at construction and not filled by any code in this
        /// class.
        /// </summary>
        public string[] PSFMemory = new string[6] ;
        /// <summary>
        /// 일치되는 펌웨어 정보
        /// </summary>
        public FWInformation FWInfo { get; set; }
        /// <summary>
        /// 디바이스의 Update가 Binary일때
        /// Binary URI를 요청하지 않고 만들어진 것을
        /// 그대로 사용하기 위한 Flag
        /// </summary>
        public Boolean IsBinaryUpdate { get; set; }
        /// <summary>
        /// Binary 가 있을 때 Binary PATH
        /// </summary>
        public String UpgradeFilePath { get; set; }
        /// <summary>
        /// Update Type String
        /// </summary>
        public String UpdateTypeString { get; private set; }
        /// <summary>
        /// LastUpdate 정보
        /// </summary>
        public String LastUpdate { get; set; }
        /// <summary>
        /// Emergency 파일의 경로 저장
        /// </summary>
        public String EmergencyFilePath { get; set; }
        /// <summary>
        /// 서비스센터 Upgrade 여부
        /// </summary>
        public Boolean IsServiceCenter { get; set; }
        /// <summary>
        /// 공지사항 Link
        /// </summary>
        public String Announce { get; set; }
        /// <summary>
        /// 공지사항 내용
        /// </summary>
        public String AnnounceContents { get; set; }
        /// <summary>
        /// 업데이트 정보 XML 파일의 Description 정보
        /// </summary>
        public String Description { get; set; }
        /// <summary>
        /// 분류 코드
        /// </summary>
        public String ClassificationCode { get; set; }
        /// <summary>
        /// 우편번호 등의 정보를 담고 있는 XML
        /// </summary>
        public String UpdateInfo { get; set; }
        /// <summary>
        /// 펌웨어 업데이트에 필요한 Setting 정보를 담은 XML
        /// </summary>
        public String SettingInfo { get; set; }
        /// <summary>
        /// NewVersion and DisplayNewVersion are not assigned here, so they stay null until a caller
        /// sets them.
        /// </summary>
        public String NewVersion { get; set; }
        public String DisplayNewVersion { get; set; }
        /// <summary>
        /// Device Model Name for Display
        /// </summary>
        public String DisplayModelName { get; set; }
        /// <summary>
        /// Device Firmware Version for Display
        /// </summary>
        public String DisplayFirmwareVersion { get; set; }
        /// <summary>
        /// Device Firmware Version for Hidden Items
        /// </summary>
        public String HiddenFirmwareVersion { get; set; }

        /// <summary>
        /// These hold UI state as strings rather than enums or bools: "Visible" or "Collapsed" for
        /// the version texts and "True" for the button. Only the "QUALCOMM_KOREA" path with an
        /// empty version switches the current-version text to "Collapsed".
        /// </summary>
        public String txtCurrentVersioneVisible { get; set; }
        public String txtLatestVersioneVisible { get; set; }
        public String btnUpgradeEnable { get; set; }
        /// <summary>
        /// Not written by any constructor, so it starts as false.
        /// </summary>
        public bool isforgedDeivceDB { get; set; }

        /// <summary>
        /// Both are filled only by the DEVCONINFO parse in the one-argument constructor; every
        /// constructor sets them to an empty string first, so readers never see null from here.
        /// </summary>
        public String GALSAREN_Num { get; set; }
        public String MNC_Num { get; set; }

        /// <summary>
        /// Builds a "Recovery" record with no device data: there is no binary update and no helper
        /// or FWInfo, and the UI visibility strings are in their shown or enabled state. Only the
        /// UpdateTypeString setter is private, so this and the other constructors are the only
        /// places it is decided.
        /// </summary>
        public UpdateDeviceInfo()
        {
            IsBinaryUpdate = false;
            UpdateTypeString = "Recovery";
            _deviceHelper = null;
            FWInfo = null;
            IsServiceCenter = false;
            txtCurrentVersioneVisible = "Visible";
            txtLatestVersioneVisible = "Visible";
            btnUpgradeEnable = "True";
			ClassificationCode  = "";
			GALSAREN_Num = "";
            MNC_Num = "";
        }

        /// <summary>
        /// Takes the platform from the device info's FirmwareType as is, so the result does not
        /// depend on which connection is being looked at.
        /// </summary>
        private String GetDevicePlatform(IDeviceInfo deviceInfo)
        {
            return deviceInfo.FirmwareType;
        }

        /// <summary>
        /// Returns the Data of the received "BINARY_URI" item, or an empty string when FWInfo is
        /// null or that item is missing. The item is looked up twice, once to test and once to
        /// read.
        /// </summary>
        public String GetDownloadFileName()
        {
            if(FWInfo != null)
            {
                if (FWInfo.GetItemFromRecv("BINARY_URI") != null)
                {
                    return FWInfo.GetItemFromRecv("BINARY_URI").Data;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
            
        }
        /// <summary>
        /// Returns the value between '(' and the next ')' for the first ')'-separated segment that
        /// contains strKey, or an empty string when no segment contains it. The length works out
        /// when one separator character comes before the key: in "MN(X);VER(ABC);" the segment
        /// ";VER(ABC" has length 8, and with key "VER(" of length 4 the value starts after '(' at
        /// index 5 and takes 8 - 4 - 1 = 3 characters, giving "ABC".
        /// </summary>
        public string QueryDevInfo(string DevConInfo, string strKey)
        {
            string strValue = "";
            // Splitting on ')' ends each "KEY(value" pair, so every segment after the first starts
            // with whatever separator followed the previous ')'.
            string[] Values = DevConInfo.Split(new char[] { ')' });
            for (int i = 0; i < Values.Length; i++)
            {
                if (Values[i].Contains(strKey))
                {
                    // The first matching segment wins and the loop stops there; a match only needs
                    // Contains, not a match at the start of the segment.
                    strValue = Values[i].Substring(Values[i].IndexOf('(') + 1, Values[i].Length - strKey.Length - 1);
                    break;
                }
            }
            return strValue;
        }
        /// <summary>
        /// Upgrade 용으로 데이터 할당
        /// </summary>
        /// <param name="deviceInfo">Platform 등의 정보를 가지고 있는 Device 정보 객체</param>
        public UpdateDeviceInfo(IDeviceInfo deviceInfo)
        {
            MNC_Num = "";
            GALSAREN_Num = "";
            IsBinaryUpdate = true;
            UpdateTypeString = "Upgrade";

            _deviceInfo = deviceInfo;
            ModelName = _deviceInfo.ModelName;
            ProductCode = "";
            IDeviceConnectionInfo deviceConnectionInfo = null;

            // DevicePlatform is recomputed on every pass but comes from the device rather than
            // from con, so a null or "null" platform skips every connection and leaves
            // deviceConnectionInfo null. In that case no further field is filled.
            foreach (IDeviceConnectionInfo con in _deviceInfo.DeviceConnectionList)
            {
                DevicePlatform = GetDevicePlatform(_deviceInfo);
                if (DevicePlatform != null && !DevicePlatform.Equals("null"))
                {
                    // The platform is written to every connection visited, including composite
                    // non-UMS connections that the loop then skips.
                    WriteDevicePlatformToReg(con, DevicePlatform);
                    // A composite device whose platform is "QUALCOMM_KOREA" takes only its first
                    // UMS connection. Any other device takes the first connection in the list.
                    if (_deviceInfo.IsCompositeDevice &&
                        DevicePlatform.ToUpperInvariant().CompareTo("QUALCOMM_KOREA") == 0)
                    {
                        if (con.ConnectionMode != ConnectionMode.UMS)
                        {
                            continue;
                        }
                        deviceConnectionInfo = con;
                        break;
                    }
                    else
                    {
                        deviceConnectionInfo = con;
                        break;
                    }
                }
                else
                {
                    continue;
                }

            }

            // Everything below needs a chosen connection; without one, only ModelName, ProductCode
            // (empty), the update type and the platform are set.
            if (deviceConnectionInfo != null)
            {
                bool IsDownloadAvailable = true;
                bool IsDeviceVersion = true;
                RegistryKey Debuglog = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\Debug");
                if (Debuglog != null)
                {
                    object dobj = Debuglog.GetValue("Level2", 0);
                    if (dobj.ToString() == "3")
                    {
                        IsDownloadAvailable = true; //Alwasy Encrypt
                    }
                }
                // DeviceID is the connection ID as text and names the per-device registry key
                // opened below.
                DeviceID = deviceConnectionInfo.DeviceConnectionID.ToString();
                FirmwareUpdateInfo.WriteTrace("DeviceID = " + DeviceID + " DevicePlatform = " + DevicePlatform);
                // Any device DB TYPE other than "MP3", including an empty value, is treated as a
                // phone.
                string DevType = deviceConnectionInfo.GetDeviceDBProperty("TYPE");

                switch (DevType)
                {
                    case "MP3":
                        TypeOfDevice = DeviceType.MP3;
                        break;
                    default:
                        TypeOfDevice = DeviceType.Phone;
                        break;
                }
                string DeviceDBPath = @"Software\Quavilor\Kies\DeviceDB\" + DeviceID;
                // Registry.SetValue below is given devicedb.Name, the full path including the
                // current-user root, so this key must already exist or reading its Name fails.
                RegistryKey devicedb = Registry.CurrentUser.OpenSubKey(DeviceDBPath);
                AES aes = new AES();

                // The "WINCE" and "WINKR" platforms read their data through Rapi instead of
                // DEVCONINFO. This branch does not reach the early return for a missing version
                // further down.
                if (DevicePlatform.ToUpperInvariant().CompareTo("WINCE") == 0 ||
                    DevicePlatform.ToUpperInvariant().CompareTo("WINKR") == 0)
                {
                    //== WINCE / WINKR
                    System.Threading.Thread.Sleep(3000);
                    // GetDeviceInfo's array is read by position: entry 2 is the software revision,
                    // entry 3 the hidden version, entry 4 the product code (the text "false" means
                    // none) and entry 5 the buyer code.
                    Rapi rapi = new Rapi();
                    Object[] obj = rapi.GetDeviceInfo();
                    string swd = (string)obj[2];
                    Microsoft.Win32.Registry.SetValue(devicedb.Name, "SoftwareRevision", obj[2].ToString());
                    Microsoft.Win32.Registry.SetValue(devicedb.Name, "HIDSWVER", obj[3].ToString());
                    HiddenFirmwareVersion = obj[3].ToString();
                    // A product code reported as "false" in any letter case is stored as an empty
                    // string, and ProductCode keeps the empty value set earlier.
                    if (obj[4].ToString().ToLowerInvariant().CompareTo("false") == 0)
                    {
                        Microsoft.Win32.Registry.SetValue(devicedb.Name, "ProductCode", "");
                    }
                    else
                    {
                        Microsoft.Win32.Registry.SetValue(devicedb.Name, "ProductCode", obj[4].ToString());
                        ProductCode = obj[4].ToString();  //+++ ITS 162631_Firmware encrypt
                    }
                    Microsoft.Win32.Registry.SetValue(devicedb.Name, "BuyerCode", obj[5].ToString());  //+ 2.2.3.3
                    BuyerCode = obj[5].ToString();  //+++ ITS 162631_Firmware encrypt

                    if (IsDownloadAvailable)
                    {
                        AES sha = new AES();
                        // Each DATA value is EncryptString applied to the default key followed by
                        // the plain value, with that same key: DATAB holds the software revision,
                        // DATAC the hidden version and DATAA the product code.
                        Microsoft.Win32.Registry.SetValue(devicedb.Name, "DATAB", sha.EncryptString(sha._strDefaultKey + obj[2].ToString(), sha._strDefaultKey));
                        Microsoft.Win32.Registry.SetValue(devicedb.Name, "DATAC", sha.EncryptString(sha._strDefaultKey + obj[3].ToString(), sha._strDefaultKey));
                        if (obj[4].ToString().ToLowerInvariant().CompareTo("false") == 0)
                        {
                            // When no product code is reported, DATAA gets a fixed placeholder
                            // instead of an encrypted value.
                            Microsoft.Win32.Registry.SetValue(devicedb.Name, "DATAA", "XXX");
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue(devicedb.Name, "DATAA", sha.EncryptString(sha._strDefaultKey + obj[4].ToString(), sha._strDefaultKey));
                        }
                        // The hidden version is preferred; when it is empty, the software revision
                        // is used instead.
                        FirmwareVersion = obj[3].ToString();
                        if (String.IsNullOrEmpty(FirmwareVersion))
                            FirmwareVersion = obj[2].ToString();

                        if (string.IsNullOrEmpty(FirmwareVersion.Trim()))
                        {
                            IsDeviceVersion = false;
                            Trace.WriteLine("[FUS] WINCE/WINKR - Can't Get Device Version Info!!! -1 ");
                        }
                    }
                    else
                    {
                        // Without the download flag, the version comes from the device DB's
                        // HIDSWVER, or from the stored SoftwareRevision when that is empty.
                        FirmwareVersion = deviceConnectionInfo.GetDeviceDBProperty("HIDSWVER");
                        if (FirmwareVersion == "")
                            FirmwareVersion = Microsoft.Win32.Registry.GetValue(devicedb.Name, "SoftwareRevision", "") as string;

                        if (string.IsNullOrEmpty(FirmwareVersion.Trim()))
                        {
                            IsDeviceVersion = false;
                            Trace.WriteLine("[FUS] WINCE/WINKR - Can't Get Device Version Info!!! -2 ");
                        }
                    }
                }
                else
                {

                    if (IsDownloadAvailable)
                    {
                        AES aes_2 = new AES();
                        string ver = "";
                        // Only a non-composite "QUALCOMM_KOREA" device reads its version this way:
                        // over an AT command when connected as UMS, or from the stored
                        // SoftwareRevision otherwise.
                        if (DevicePlatform.ToUpperInvariant().CompareTo("QUALCOMM_KOREA") == 0
                            && deviceInfo.IsCompositeDevice == false)
                        {
                            if (deviceConnectionInfo.ConnectionMode == ConnectionMode.UMS)
                            {
                                (_deviceInfo as IDevice).Parent.RunATCommand(deviceConnectionInfo.DeviceConnectionID, "AT#UMVERSION?\r\n", out ver);

                                // Keeps the text after the first ':' and then strips the echo, the
                                // OK, the prefixes and the line breaks. For example,
                                // "AT#UMVERSION?\r\n#UMVERSION: V1.0\r\nOK" becomes " V1.0\r\nOK",
                                // and removing OK and trimming leaves "V1.0".
                                ver = ver.Substring(ver.IndexOf(':') + 1);
                                ver = ver.Replace("OK", "");
                                ver = ver.Trim();
                                ver = ver.Replace("AT#UMVERSION?", "");
                                ver = ver.Replace("#UMVERSION: ", "");
                                ver = ver.Replace("#UMVERSION ", "");
                                ver = ver.Replace("#UMVERSION= ", "");
                                ver = ver.Replace("\n", "");
                                ver = ver.Replace("\r", "");
                                ver = ver.Replace("OK", "");

                                // The parsed version is stored as SoftwareRevision and, encrypted,
                                // as DATAB before FirmwareVersion is set from it.
                                Microsoft.Win32.Registry.SetValue(devicedb.Name, "SoftwareRevision", ver);
                                Microsoft.Win32.Registry.SetValue(devicedb.Name, "DATAB", aes_2.EncryptString(aes_2._strDefaultKey + ver, aes_2._strDefaultKey));
                                FirmwareVersion = ver;

                                if (string.IsNullOrEmpty(FirmwareVersion.Trim()))
                                {
                                    IsDeviceVersion = false;
                                    Trace.WriteLine("[FUS] QUALCOMM_KOREA/IsCompositeDevice,False/Modem - Can't Get Device Version Info!!! ");
                                }
                            }
                            else
                            {
                                // A non-UMS connection sends no AT command and reuses the
                                // SoftwareRevision already stored for this device, re-encrypting
                                // it into DATAB.
                                string tver = Microsoft.Win32.Registry.GetValue(devicedb.Name, "SoftwareRevision", "") as string;
                                Microsoft.Win32.Registry.SetValue(devicedb.Name, "DATAB", aes_2.EncryptString(aes_2._strDefaultKey + tver, aes_2._strDefaultKey));
                                FirmwareVersion = tver;

                                if (string.IsNullOrEmpty(FirmwareVersion.Trim()))
                                {
                                    IsDeviceVersion = false;
                                    Trace.WriteLine("[FUS] QUALCOMM_KOREA/IsCompositeDevice,False - Can't Get Device Version Info!!! ");
                                }
                            }
                        }
                        else
                        {
                            // Connection ID 0 is passed unless the chosen connection is UMS, in
                            // which case its own ID is used to read DEVCONINFO.
                            uint connID = 0;

                            if (deviceConnectionInfo.ConnectionMode == ConnectionMode.UMS)
                            {
                                connID = (uint)deviceConnectionInfo.DeviceConnectionID;
                            }
                            ver = (_deviceInfo as IDevice).Parent.GetConnectionProperty(connID, "DEVCONINFO");

                            // An empty DEVCONINFO only marks the version as missing; the parse
                            // below still runs and every lookup then returns an empty string.
                            if (string.IsNullOrEmpty(ver.Trim()))
                            {
                                IsDeviceVersion = false;
                                Trace.WriteLine("[FUS] Devconinfo - Can't Get Device Version Info!!! -1");
                            }
                            // The order of this array decides the case numbers in the switch
                            // below: 1 = HIDVER, 2 = VER, 5 = PRD, 6 = MNC, 7 = GALSAREN. Entries 0, 3
                            // and 4 are parsed but not stored. Reordering the array changes which
                            // value goes where.
                            string[] Infos = new string[] { "MN(", "HIDVER(", "VER(", "IMEI(", "PN(", "PRD(", "MNC(", "GALSAREN(" };
                            // Because HIDVER comes before VER, the hidden version becomes
                            // FirmwareVersion when it exists, and VER fills FirmwareVersion only
                            // when HIDVER gave nothing. Both values are still written to the
                            // registry.
                            for (int j = 0; j < Infos.Length; j++)
                            {
                                string strValue = QueryDevInfo(ver, Infos[j]);
                                switch (j)
                                {
                                    case 1:
                                        // Empty values are skipped, so registry entries left from
                                        // an earlier connection of this device stay unchanged.
                                        if (strValue != "")
                                        {
                                            Microsoft.Win32.Registry.SetValue(devicedb.Name, "HIDSWVER", strValue);
                                            Microsoft.Win32.Registry.SetValue(devicedb.Name, "DATAC", aes_2.EncryptString(aes_2._strDefaultKey + strValue, aes_2._strDefaultKey));
                                            FirmwareVersion = strValue;
                                        }
                                        break;
                                    case 0:
                                        break;
                                    case 2:
                                        if (strValue != "")
                                        {
                                            Microsoft.Win32.Registry.SetValue(devicedb.Name, "SoftwareRevision", strValue);
                                            Microsoft.Win32.Registry.SetValue(devicedb.Name, "DATAB", aes_2.EncryptString(aes_2._strDefaultKey + strValue, aes_2._strDefaultKey));
                                            if (!String.IsNullOrEmpty(FirmwareVersion))
                                                break;
                                            FirmwareVersion = strValue;
                                        }
                                        break;
                                    // PRD is stored in full here; it is cut to its last three
                                    // characters further down.
                                    case 5:
                                        if (strValue != "")
                                        {
                                            Microsoft.Win32.Registry.SetValue(devicedb.Name, "ProductCode", strValue);
                                            Microsoft.Win32.Registry.SetValue(devicedb.Name, "DATAA", aes_2.EncryptString(aes_2._strDefaultKey + strValue, aes_2._strDefaultKey));
                                            ProductCode = strValue;       //++++ ITS 162631_Firmware encrypt
                                        }
                                        break;
                                    case 6:
                                        if (!String.IsNullOrEmpty(strValue))
                                            MNC_Num = strValue;
                                        break;
                                    case 7:
                                        if (!String.IsNullOrEmpty(strValue))
                                            GALSAREN_Num = strValue;
                                        break;
                                    default:
                                        break;

                                }
                            }
                        }
                    }
                    else
                    {
                        FirmwareVersion = deviceConnectionInfo.GetDeviceDBProperty("HIDSWVER");
                        if (FirmwareVersion == "")
                            FirmwareVersion = _deviceInfo.FirmwareVersion;

                        if (string.IsNullOrEmpty(FirmwareVersion.Trim()))
                        {
                            IsDeviceVersion = false;
                            Trace.WriteLine("[FUS] Devconinfo - Can't Get Device Version Info!!! -2");
                        }
                    }
                    // On the non-WIN path a missing version clears the version and product fields
                    // and ends construction, leaving the display model name, product number and
                    // phone number unset.
                    if (!IsDeviceVersion)  // 단말 버젼정보가 없는 경우.
                    {
                        FirmwareVersion = "";
                        DisplayFirmwareVersion = "";
                        ProductCode = "";
                        Trace.WriteLine("[FUS] HaveDeviceVersion false => Can't Get Device Version Info!!! ");
                        return;
                    }
                    // A "QUALCOMM" platform is renamed to "BROADCOM3G" so that it gets the same
                    // version cleanup, and all later platform checks see the new name.
                    if (DevicePlatform.ToUpperInvariant().CompareTo("QUALCOMM") == 0)
                    {
                        DevicePlatform = "BROADCOM3G";
                    }
                    if (DevicePlatform.ToUpperInvariant().CompareTo("BROADCOM3G") == 0
                        || DevicePlatform.ToUpperInvariant().CompareTo("QSCGSM") == 0)
                    {
                        // Drops one lowercase character just before the first '/', then a
                        // lowercase last character, then uppercases the rest: "ABC1a/DEF2b"
                        // becomes "ABC1/DEF2b", then "ABC1/DEF2", then "ABC1/DEF2" in upper case.
                        if (Char.IsLower(FirmwareVersion[FirmwareVersion.IndexOf('/') - 1]))
                            FirmwareVersion = FirmwareVersion.Remove(FirmwareVersion.IndexOf('/') - 1, 1);
                        if (Char.IsLower(FirmwareVersion[FirmwareVersion.Length - 1]))
                            FirmwareVersion = FirmwareVersion.Remove(FirmwareVersion.Length - 1, 1);
                        FirmwareVersion = FirmwareVersion.ToUpperInvariant();
                    }
                }
                if (IsDownloadAvailable)
                {
                    // For "QUALCOMM_KOREA", an empty product code is taken from the operator in
                    // the model name and the buyer code is always "KR". For "MP3" the product code
                    // is left as read. Other platforms keep only the last three characters.
                    if (DevicePlatform.ToUpperInvariant().CompareTo("QUALCOMM_KOREA") == 0)
                    {
                        if (String.IsNullOrEmpty(ProductCode))
                        {
                            ProductCode = ModeManager.GetOperatorFromModelName(ModelName);
                        }
                        BuyerCode = "KR";
                    }
                    else
                    {
                        if (DevicePlatform.ToUpperInvariant().CompareTo("MP3") == 0)
                        {
                        }
                        else
                        {
                            // Product codes are cut to their last three characters: "ABCXYZ"
                            // becomes "XYZ". A code shorter than three characters is replaced by
                            // the device DB's ProductCode, which is cut the same way when it is
                            // long enough.
                            if (ProductCode != "" && ProductCode.Length >= 3)
                            {
                                ProductCode = ProductCode.Trim();
                                ProductCode = ProductCode.Substring(ProductCode.Length - 3, 3);
                            }
                            else if (String.IsNullOrEmpty(ProductCode) || ProductCode.Length < 3)
                            {
                                ProductCode = deviceConnectionInfo.GetDeviceDBProperty("ProductCode");
                                if (ProductCode != "" && ProductCode.Length >= 3)
                                {
                                    ProductCode = ProductCode.Trim();
                                    ProductCode = ProductCode.Substring(ProductCode.Length - 3, 3);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without the download flag the device DB's ProductCode is used directly, cut
                    // to three characters when it is long enough.
                    ProductCode = deviceConnectionInfo.GetDeviceDBProperty("ProductCode");
                    if (ProductCode != "" && ProductCode.Length >= 3)
                    {
                        ProductCode = ProductCode.Trim();
                        ProductCode = ProductCode.Substring(ProductCode.Length - 3, 3);
                    }
                }
                // MP3 devices have no IMEI here, so their product number becomes the device DB
                // DEVICE_UID.
                ProductNumber = deviceConnectionInfo.GetDeviceDBProperty("IMEI");
                if (DevicePlatform.ToUpperInvariant().CompareTo("MP3") == 0)
                    ProductNumber = deviceConnectionInfo.GetDeviceDBProperty("DEVICE_UID");
                PhoneNumber = deviceConnectionInfo.GetDeviceDBProperty("PhoneNumber");
                int Setting_value = 0;
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                if (key != null)
                    Setting_value = (int)key.GetValue("Setting_1", 0);
                // Only when the registry setting equals this exact number do the device DB
                // test_version and test_productcode override the values read above, and only when
                // they are non-empty.
                if (Setting_value == 91929394)
                {
                    String test_version = deviceConnectionInfo.GetDeviceDBProperty("test_version");
                    String test_productcode = deviceConnectionInfo.GetDeviceDBProperty("test_productcode");
                    if (test_version != "")
                        FirmwareVersion = test_version;
                    if (test_productcode != "")
                        ProductCode = test_productcode;
                }
                //#21886 Phone Model name이 변경된 경우 Server 측으로 보내는 정보가 변경 되는 문제점 수정 (2.0.0.0에서부터 발생한 문제)
                try
                {
                    // The profile model name is used only for UMS connections or WIN platforms;
                    // otherwise, and whenever the profile name is empty, the display name falls
                    // back to ModelName. An exception here is logged and does not stop
                    // construction.
                    if (deviceConnectionInfo.ConnectionMode == ConnectionMode.UMS
                        || DevicePlatform.ToUpperInvariant().CompareTo("WINCE") == 0
                        || DevicePlatform.ToUpperInvariant().CompareTo("WINKR") == 0)
                    {
                        ProfileAccessor profileAccessor = new ProfileAccessor(_deviceInfo as IDevice);
                        IDeviceProfile deviceProfile = profileAccessor.GetDeviceProfile("Device");
                        String ModelNameInProfile = deviceProfile.GetPropertyValue(0);
                        if (ModelNameInProfile != null && ModelNameInProfile.Length > 0)
                        {
                            DisplayModelName = ModelNameInProfile;
                        }
                        else
                        {
                            DisplayModelName = ModelName;
                        }
                    }
                    if (DisplayModelName == null || DisplayModelName == "")
                    {
                        DisplayModelName = ModelName;
                    }
                }
                catch (Exception e)
                {
                    FirmwareUpdateInfo.WriteTrace(e.Message);
                    FirmwareUpdateInfo.WriteTrace(e.StackTrace);
                }
                if (DevicePlatform.ToUpperInvariant().CompareTo("QUALCOMM_KOREA") == 0)
                {
                    // The phone number is appended in parentheses to the display model name, for
                    // example "Name (0100000000)".
                    DisplayModelName = DisplayModelName + " (" + PhoneNumber + ")";
                    DisplayFirmwareVersion = FirmwareVersion;

                    // An empty version hides the current-version text and shows the localized
                    // unknown-info string instead.
                    if (DisplayFirmwareVersion == "")
                    {
                        txtCurrentVersioneVisible = "Collapsed";
                        DisplayFirmwareVersion = Res.MNU_UnknownInfo;
                    }
                    else
                    {
                        // Removes ";NONE" and one trailing ';', then splits on ';'. With four or
                        // more parts, the display becomes the parts from index 2 onward joined by
                        // '/': "A;B;C;D" becomes "C/D".
                        DisplayFirmwareVersion = DisplayFirmwareVersion.Replace(";NONE", "");
                        if (DisplayFirmwareVersion[DisplayFirmwareVersion.Length - 1] == ';')
                        {
                            DisplayFirmwareVersion = DisplayFirmwareVersion.Substring(0, DisplayFirmwareVersion.Length - 1);
                        }
                        char[] separator = { ';' };
                        string[] fwVersion = DisplayFirmwareVersion.Split(separator);
                        if (fwVersion.Length >= 4)
                        {
                            DisplayFirmwareVersion = "";
                        }
                        for (int i = 2; i < fwVersion.Length; i++)
                        {
                            DisplayFirmwareVersion += fwVersion[i];
                            if (i != fwVersion.Length - 1)
                                DisplayFirmwareVersion += "/";
                        }
                    }
                }
                else if ((DevicePlatform.ToUpperInvariant().CompareTo("ADGSM") == 0)
                    || (DevicePlatform.ToUpperInvariant().CompareTo("ADKR") == 0)
                    || (DevicePlatform.ToUpperInvariant().CompareTo("WINKR") == 0)
                    || (DevicePlatform.ToUpperInvariant().CompareTo("WINCE") == 0))
                {
                    // For these four platforms the version is expected as four '/'-separated
                    // parts; any other part count leaves the display version equal to
                    // FirmwareVersion.
                    DisplayFirmwareVersion = FirmwareVersion;
                    bool IsDisplayCSC = false;
                    // The CSC part is shown for WIN platforms and for any product code other than
                    // LGT, RENLENIX or SKT.
                    if (DevicePlatform.ToUpperInvariant().Contains("WIN")
                        || ((ProductCode.ToUpperInvariant().CompareTo("LGT") != 0)
                            && (ProductCode.ToUpperInvariant().CompareTo("RENLENIX") != 0)
                            && (ProductCode.ToUpperInvariant().CompareTo("SKT") != 0)
                            )
                        )
                    {
                        IsDisplayCSC = true;
                    }
                    // Each part shown keeps only its last version_digit characters: three by
                    // default, four for "ADKR" and "WINKR".
                    int version_digit = 3;
                    if (DevicePlatform.ToUpperInvariant().CompareTo("ADKR") == 0
                        || DevicePlatform.ToUpperInvariant().CompareTo("WINKR") == 0
                        )
                    {
                        version_digit = 4;
                    }

                    string[] Versions = DisplayFirmwareVersion.Split('/');
                    if (Versions.Length == 4)
                    {
                        // Part 0 gives the PDA value, part 2 the phone value and part 1 the CSC
                        // value. With three digits, "XXAB123/XXCD456/XXEF789/XXEF789" displays as
                        // "PDA:123 / PHONE:789 / CSC:456".
                        string pda_version = Versions[0].Substring(Versions[0].Length - version_digit);
                        string phone_version = Versions[2].Substring(Versions[2].Length - version_digit);

                        DisplayFirmwareVersion = String.Format("PDA:{0}", pda_version);
                        // The PHONE part is added only for phone-type devices whose model name is
                        // none of the three listed.
                        if (TypeOfDevice == DeviceType.Phone //Phone 
                            && (
                            ModelName.ToUpperInvariant().CompareTo("SHW-M180W") != 0
                            && ModelName.ToUpperInvariant().CompareTo("SHW-M180K") != 0
                            && ModelName.ToUpperInvariant().CompareTo("GT-P1010") != 0)
                            )
                        {
                            DisplayFirmwareVersion = DisplayFirmwareVersion + " / PHONE:" + phone_version;
                        }

                        if (IsDisplayCSC)
                        {
                            // An empty CSC part is left out even when CSC display is enabled.
                            if (!String.IsNullOrEmpty(Versions[1]))
                            {
                                DisplayFirmwareVersion = DisplayFirmwareVersion + " / CSC:" + Versions[1].Substring(Versions[1].Length - version_digit);
                            }

                        }
                    }
                }
                else 
                {
                    // All other platforms, including "BROADCOM3G" and "MP3", get their display
                    // text from FirmwareUpdateInfo.GetDisplayVersion.
                    DisplayFirmwareVersion = FirmwareUpdateInfo.GetDisplayVersion(FirmwareVersion);
                }
            }
        }

        /// <summary>
        /// Recovery or EMERGENCY 용으로 데이터 할당
        /// </summary>
        /// <param name="deviceInfo">Platform 등의 정보를 가지고 있는 Device 정보 객체</param>
        /// <param name="deviceCenter">MP3 Version 정보를 요청할 DeviceCenter</param>
        public UpdateDeviceInfo(IDeviceInfo deviceInfo, IDeviceCenter deviceCenter)
        {
            MNC_Num = "";
            GALSAREN_Num = "";
            // Unlike the one-argument constructor, this one needs a device center, so that it can
            // get the helper used to read an MP3 version.
            _deviceHelper = deviceCenter.GetDeviceHelper(deviceInfo);
            IsBinaryUpdate = true;
            // UpdateTypeString is set to "Upgrade" here too, the same as in the one-argument
            // constructor.
            UpdateTypeString = "Upgrade";

            _deviceInfo = deviceInfo;
            ModelName = _deviceInfo.ModelName;

            IDeviceConnectionInfo deviceConnectionInfo = null;
            // The first connection is taken as soon as the platform is usable, with no special
            // case for composite or UMS devices.
            foreach (IDeviceConnectionInfo con in _deviceInfo.DeviceConnectionList)
            {
                DevicePlatform = GetDevicePlatform(_deviceInfo);
                if (DevicePlatform != null && !DevicePlatform.Equals("null"))
                {
                    WriteDevicePlatformToReg(con, DevicePlatform);
                    deviceConnectionInfo = con;
                    break;
                }
                else
                {
                    continue;
                }

            }

            if (deviceConnectionInfo != null)
            {
                bool IsDownloadAvailable = true;
                RegistryKey Debuglog = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\Debug");
                if (Debuglog != null)
                {
                    object dobj = Debuglog.GetValue("Level2", 0);
                    if (dobj.ToString() == "3")
                    {
                        IsDownloadAvailable = true; //Alwasy Encrypt
                    }
                }
                DeviceID = deviceConnectionInfo.DeviceConnectionID.ToString();
                FirmwareUpdateInfo.WriteTrace("DeviceID = " + DeviceID + " DevicePlatform = " + DevicePlatform);
                string DevType = deviceConnectionInfo.GetDeviceDBProperty("TYPE");

                switch (DevType)
                {
                    case "MP3":
                        TypeOfDevice = DeviceType.MP3;
                        break;
                    default:
                        TypeOfDevice = DeviceType.Phone;
                        break;
                }
                string DeviceDBPath = @"Software\Quavilor\Kies\DeviceDB\" + DeviceID;
                RegistryKey devicedb = Registry.CurrentUser.OpenSubKey(DeviceDBPath);
                AES aes = new AES();

                // Only the "MP3" platform reads a version in this constructor; for other platforms
                // FirmwareVersion stays unset unless the test override below fills it.
                if (DevicePlatform.ToUpperInvariant().CompareTo("MP3") == 0)
                {
                    //== MP3
                    FirmwareUpdateInfo firmwareUpdateInfo = new FirmwareUpdateInfo();
                    String[] Version = firmwareUpdateInfo.GetMp3Version(_deviceInfo, _deviceHelper);

                    // A null result ends construction before the product number, phone number and
                    // display fields are set.
                    if (Version == null)
                    {
                        Trace.WriteLine("[FUS] MP3 'System.ver' 파일 복사 실패 - MTP");
                        return;
                    }
                    // An empty version still sets a display model name and a fixed "Unknown
                    // Version" text before ending construction.
                    if (String.IsNullOrEmpty(Version[0]))
                    {
                        DisplayModelName = ModelName;
                        DisplayFirmwareVersion = "Unknown Version";
                        return;
                    }
                    FirmwareVersion = Version[0];
                    // Entry 1 is the buyer code. A third entry of exactly two characters becomes
                    // the classification code; anything else gives "00".
                    BuyerCode = Version[1];
                    if (Version.Length == 3
                        && (Version[2].Length == 2))
                        ClassificationCode = Version[2];
                    else
                        ClassificationCode = "00";
                }

                // ProductCode is read from the device DB and cut to its last three characters only
                // when the download flag is false.
                if (!IsDownloadAvailable)
                {
                    ProductCode = deviceConnectionInfo.GetDeviceDBProperty("ProductCode");
                    if (ProductCode != "" && ProductCode.Length >= 3)
                    {
                        ProductCode = ProductCode.Trim();
                        ProductCode = ProductCode.Substring(ProductCode.Length - 3, 3);
                    }
                }

                ProductNumber = deviceConnectionInfo.GetDeviceDBProperty("IMEI");
                if (DevicePlatform.ToUpperInvariant().CompareTo("MP3") == 0)
                    ProductNumber = deviceConnectionInfo.GetDeviceDBProperty("DEVICE_UID");
                PhoneNumber = deviceConnectionInfo.GetDeviceDBProperty("PhoneNumber");

                int Setting_value = 0;
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                if (key != null)
                    Setting_value = (int)key.GetValue("Setting_1", 0);

                if (Setting_value == 91929394)
                {
                    String test_version = deviceConnectionInfo.GetDeviceDBProperty("test_version");
                    String test_productcode = deviceConnectionInfo.GetDeviceDBProperty("test_productcode");
                    if (test_version != "")
                        FirmwareVersion = test_version;
                    if (test_productcode != "")
                        ProductCode = test_productcode;
                }

                //#21886 Phone Model name이 변경된 경우 Server 측으로 보내는 정보가 변경 되는 문제점 수정 (2.0.0.0에서부터 발생한 문제)
                try
                {
                    if (deviceConnectionInfo.ConnectionMode == ConnectionMode.UMS
                        || DevicePlatform.ToUpperInvariant().CompareTo("WINCE") == 0
                        || DevicePlatform.ToUpperInvariant().CompareTo("WINKR") == 0
                        )
                    {
                        ProfileAccessor profileAccessor = new ProfileAccessor(_deviceInfo as IDevice);
                        IDeviceProfile deviceProfile = profileAccessor.GetDeviceProfile("Device");
                        String ModelNameInProfile = deviceProfile.GetPropertyValue(0);
                        if (ModelNameInProfile != null && ModelNameInProfile.Length > 0)
                        {
                            DisplayModelName = ModelNameInProfile;
                        }
                        else
                        {
                            DisplayModelName = ModelName;
                        }
                    }
                    if (DisplayModelName == null || DisplayModelName == "")
                    {
                        DisplayModelName = ModelName;
                    }
                }
                catch (Exception e)
                {
                    FirmwareUpdateInfo.WriteTrace(e.Message);
                    FirmwareUpdateInfo.WriteTrace(e.StackTrace);
                }

                // The display version is always built by GetDisplayVersion here, with no
                // platform-specific formatting.
                DisplayFirmwareVersion = FirmwareUpdateInfo.GetDisplayVersion(FirmwareVersion);
            }

        }

        /// <summary>
        /// DevicePlatform 정보를 DeviceDB에 기록
        /// </summary>
        /// <param name="con">디바이스 정보가 있는 DeviceConnectionInfo 객체</param>
        /// <param name="devicePlatform">분석된 DevicePlatform</param>
        private void WriteDevicePlatformToReg(IDeviceConnectionInfo con, String devicePlatform)
        {
            // Records the platform under the "DevicePlatform" device DB property of the given
            // connection.
            con.SetDeviceDBProperty("DevicePlatform", devicePlatform);
        }

        /// <summary>
        /// Writes nothing unless the debug registry key exists and its "Level" value reads "3".
        /// </summary>
        public void WriteTrace(object trace)
        {
            RegistryKey rkLogLevel = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\Debug");

            if (rkLogLevel == null)
            {
                return;
            }
            Object oLogLevel = rkLogLevel.GetValue("Level", 0);

            if (oLogLevel.ToString() == "3")
            {
                String tmp_trace = "[FirmwareUpdate] : " + trace;
                byte[] bt_trace = System.Text.Encoding.Default.GetBytes(tmp_trace);
                for (int i = 0; i < bt_trace.Length; i++)
                {
                    // Rotates each byte left by two bits, moving the top two bits to the bottom:
                    // 'A' (0x41, binary 01000001) has top bits 01 and becomes 00000100 | 1 = 0x05.
                    byte bTemp = System.Convert.ToByte(bt_trace[i] & 0xC0);
                    bTemp = (byte)(bTemp >> 6);
                    bt_trace[i] = (byte)(bt_trace[i] << 2);
                    bt_trace[i] = (byte)(bt_trace[i] | bTemp);
                }

                // Sizes the Base64 buffer as 4n/3 rounded up to a multiple of four: 10 bytes give
                // 13, padded to 16 characters, which is exactly what 10 bytes encode to.
                long lEncodedLen = (long)(4.0 * bt_trace.Length / 3.0);
                if (lEncodedLen % 4 != 0)
                {
                    lEncodedLen = lEncodedLen + (4 - (lEncodedLen % 4));
                }

                char[] cArrayEncoded = new char[lEncodedLen];
                Convert.ToBase64CharArray(bt_trace, 0, bt_trace.Length, cArrayEncoded, 0);
                bt_trace = System.Text.Encoding.Default.GetBytes(cArrayEncoded);

                // When the FUS key is missing, the encoded form is written. When it exists, its
                // encrypt flag, read as a string and defaulting to "true", chooses the encoded
                // text for "true" and the plain text for any other value.
                RegistryKey rkFUS = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                if (rkFUS == null)
                {
                    System.Diagnostics.Trace.WriteLine(System.Text.Encoding.Default.GetString(bt_trace));
                }
                else
                {
                    string strKiesEncrypt = ((string)rkFUS.GetValue("KiesEncrypt", "true"));
                    if (strKiesEncrypt != "true")
                    {
                        System.Diagnostics.Trace.WriteLine(tmp_trace);
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine(System.Text.Encoding.Default.GetString(bt_trace));
                    }
                }
            }

        }
    }
}
