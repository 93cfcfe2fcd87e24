/*
 * Turns numeric keys into slash-separated profile path strings, choosing one of four static tables
 * by a profile version string. The static constructor fills the tables once through a series of
 * Init methods, each of which adds the entries for one area, such as device, contents,
 * backup/restore, phonebook, message or calendar, to whichever tables cover that area. GetPath
 * picks the table from the version text; for 1.1 it reads an override table first and then falls
 * back to the 1.0 table, and it returns null when the version is unknown or the key is absent.
 * GetPathArg fills the {0} placeholder of a resolved template with one caller-supplied string.
 * Keys are members of several Constant enums cast to int, so values from different enums share one
 * key space inside each table.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Kies.Interface.Device
{
    /// <summary>
    /// Has no instance fields, so every instance reads the same four static tables and gives the
    /// same answer for a given version and key. The tables are complete once the static constructor
    /// returns, and the code shown only reads them after that. After type initialization the class
    /// therefore behaves as a fixed lookup, whichever instance a caller happens to hold.
    /// </summary>
    public class ProfileConstant
    {
        /// <summary>
        /// Answers versions "1.0" and "0.9", and is also the fallback for "1.1" when _dic11 lacks
        /// the key. Every Init method except InitDeviceInfo2Dictionary and
        /// InitDeviceInfoHDictionary adds to it. Its templates use {0} and, in the device
        /// ConnectModes SupportApp block, {1} as well. Those two-placeholder entries need two
        /// format values, which GetPathArg does not supply.
        /// </summary>
        private static Dictionary<int, string> _dic10 = new Dictionary<int, string>();
        /// <summary>
        /// Holds only overrides for version "1.1", and InitPhonebookDictionary is its only writer.
        /// It contains the phonebook fields whose node layout differs from 1.0 (notes, messenger
        /// IDs, nicknames, organizations and addresses) plus group, photo, relation and event keys
        /// that 1.0 lacks. Because GetPath falls back to _dic10 for any key missing here, a 1.1
        /// lookup of an unrelated key, such as a calendar one, still succeeds.
        /// </summary>
        private static Dictionary<int, string> _dic11 = new Dictionary<int, string>();
        /// <summary>
        /// Answers version "2.0" only, with no fallback to another table. Its paths use different
        /// roots from 1.0, namely "Deviceinfo/", "ServiceCommon/", "OldProfiles/" and
        /// "Applications/". Areas that only _dic10 covers, such as memo, timetable, MyDiary and
        /// TMemo2, have no entry here, so a 2.0 lookup of those keys returns null.
        /// </summary>
        private static Dictionary<int, string> _dic20 = new Dictionary<int, string>();
        /// <summary>
        /// Answers a null or empty version. It holds only the per-application backup/restore
        /// entries from InitBackupRestore and the Devconinfo and DevconinfoH entries. Any device,
        /// contents, phonebook, message or calendar key looked up with an empty version therefore
        /// returns null.
        /// </summary>
        private static Dictionary<int, string> _dic30 = new Dictionary<int, string>();
        /// <summary>
        /// Resolves a key to its path for one version string. Matching uses the string == operator,
        /// which is exact and ordinal, so "2.00", " 2.0" or "2" fall through every branch and
        /// return null, as does any version not listed. The branches handle a missing key
        /// differently: the 1.0/0.9 branch checks ContainsKey, while the 2.0, empty and
        /// 1.1-fallback branches use the indexer. The KeyNotFoundException that the indexer raises
        /// is swallowed by the catch, so each route to a missing key ends in null rather than an
        /// exception.
        /// </summary>
        public string GetPath(string version, int ePath)
        {
            // Stays null unless a branch assigns a found value. An indexer throws before the
            // assignment runs, so a failed lookup never leaves a value behind here.
            string result = null;
            try
            {
                // Versions "1.0" and "0.9" share the 1.0 table. A null version compares unequal
                // here without throwing and goes on to the IsNullOrEmpty branch below. Example:
                // GetPath("0.9", (int)Constant.Device.eModelName) returns "Device/ModelName", the
                // same as for "1.0".
                if (version == "1.0" || version == "0.9")
                {
                    if (_dic10.ContainsKey(ePath))
                    {
                        result = _dic10[ePath];
                    }
                }
                else if (version == "1.1")
                {
                    // For 1.1 the override table wins when it has the key. Example:
                    // eDataField_Notes yields "Phonebook/DataField/Notes/Note" here, whereas
                    // version 1.0 yields "Phonebook/DataField/Memo" for the same key.
                    if (_dic11.ContainsKey(ePath))
                    {
                        result = _dic11[ePath];
                    }
                    else
                    {
                        // Falls back to the 1.0 table without a ContainsKey check. A key found in
                        // neither table raises KeyNotFoundException, which the catch below turns
                        // into a null result.
                        result = _dic10[ePath];
                    }
                }
                else if (version == "2.0" )
                {
                    // The 2.0 table is read directly, with no fallback to 1.0. A Memo or Timetable
                    // key, for instance, throws here, lands in the catch and produces null.
                    result = _dic20[ePath];
                }
                else if (string.IsNullOrEmpty(version))
                {
                    // Reached only for null or "", after the specific version strings have failed
                    // to match, and only _dic30 is consulted. Example: GetPath(null,
                    // (int)Constant.Contents.BnR_Content_Alarm_Version) returns
                    // "Applications/Application:Alarm/Version".
                    result = _dic30[ePath];
                }
            }
            catch (Exception)
            {
            }
            // Null stands for three different cases: an unknown version, a missing key, or an
            // exception caught above. Callers cannot tell these cases apart from the return value
            // alone.
            return result;
        }

        /// <summary>
        /// Looks up a template with GetPath and fills its {0} with arg. Example: GetPathArg("1.0",
        /// (int)Constant.Contents.eImage_FileFormat_MaxWidth, "JPG") returns
        /// "Contents/Image/FileFormat/JPG/MaxWidth". There is no catch here. When GetPath returns
        /// null, string.Format receives a null format and throws ArgumentNullException to the
        /// caller.
        /// </summary>
        public string GetPathArg(string version, int ePath, string arg)
        {
            string result = GetPath(version, ePath);
            // Only one format argument is passed. A template that refers to {1}, such as the
            // device ConnectModes SupportApp entries in the 1.0 table, makes string.Format throw
            // FormatException. A template with no placeholders comes back unchanged and arg is
            // ignored; this is what happens for the flat 2.0 ConnectModes paths.
            return string.Format(result, arg);
        }

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, and fills
        /// all four tables. Dictionary.Add throws ArgumentException on a duplicate key. An
        /// exception escaping a static constructor leaves the type unusable, and every later access
        /// throws TypeInitializationException. So within each table no int may be added twice,
        /// including from members of different Constant enums whose numeric values coincide. The
        /// call order below does not change the final contents, because Add never overwrites an
        /// entry.
        /// </summary>
        static ProfileConstant()
        {
            // Fills both the 1.0 and the 2.0 device tables. Its 2.0 part also uses one
            // Constant.Devconinfo key, which shares the int key space with the Constant.Device
            // keys in _dic20.
            InitDeviceDictionary();
            InitContentsDictionary();
            // The only writer of _dic11, besides adding phonebook entries to _dic10 and _dic20.
            InitPhonebookDictionary();
            InitMessageDictionary();
            InitSIMPhonebookDictionary();
            InitCalendarDictionary();
            // The memo, timetable and MyDiary methods write only to _dic10. Their keys resolve for
            // 1.0, 0.9 and, through the fallback, for 1.1, but not for 2.0 or an empty version.
            InitMemoDictionary();
            InitTimetableDictionary();
            InitMyDiaryDictionary();
            // Apart from the two device-info methods called last, this is the only method that
            // writes to _dic30, and it also writes to _dic10 and _dic20.
            InitBackupRestore();

            // The SNote, SMemo2, TMemo2 and SNote3 folder entries use Constant.Contents keys but
            // are added after InitContentsDictionary. Only the rule that no key repeats within a
            // table matters here, not the position of the call.
            InitSNoteDictionary();
            InitSMemo2Dictionary();
            InitTMemo2Dictionary();

            InitSNote3Dictionary();

            // These last two calls add only to _dic30. They give empty-version lookups their
            // device-information keys.
            InitDeviceInfo2Dictionary();

            InitDeviceInfoHDictionary();
        }
        /// <summary>
        /// Maps Constant.Device keys to nodes under "Device/" for 1.0 and under "Deviceinfo/" for
        /// 2.0. The two halves largely mirror each other, but the 2.0 half renames some nodes
        /// (BaseModelName becomes BaseModel, LCD becomes Display) and flattens the per-connection
        /// SupportApp templates into fixed paths. Keys such as eFriendlyName, eLanguage, ePID,
        /// eVID, eTargetMarket and eLoadingMode exist only in the 1.0 half, so a 2.0 lookup of them
        /// returns null.
        /// </summary>
        private static void InitDeviceDictionary()
        {
            // Plain device properties. Each is a fixed path with no placeholders, so the GetPath
            // result can be used without formatting.
            _dic10.Add((int)Constant.Device.eModelName, "Device/ModelName");
            _dic10.Add((int)Constant.Device.eBasemodelName, "Device/BaseModelName");
            _dic10.Add((int)Constant.Device.eFriendlyName, "Device/FriendlyName");
            _dic10.Add((int)Constant.Device.eProductlineup, "Device/ProductLineup");
            // In 1.0, eOS and ePlatform are separate nodes (Device/OS and Device/Platform). In the
            // 2.0 table both keys resolve to the same Deviceinfo/Platform node.
            _dic10.Add((int)Constant.Device.eOS, "Device/OS");
            _dic10.Add((int)Constant.Device.ePlatform, "Device/Platform");
            _dic10.Add((int)Constant.Device.eLanguage, "Device/Language");
            _dic10.Add((int)Constant.Device.eOperator, "Device/Operator");
            // ePID is mapped to "Device/PID" and eVID to "Device/VID". Swapping these two lines
            // changes which profile value each key returns.
            _dic10.Add((int)Constant.Device.ePID, "Device/PID");
            _dic10.Add((int)Constant.Device.eVID, "Device/VID");
            _dic10.Add((int)Constant.Device.eTargetMarket, "Device/TargetMarket");
            _dic10.Add((int)Constant.Device.eLoadingMode, "Device/LoadingMode");

            // Width and height live under "Device/LCD/" here. The 2.0 table maps the same two keys
            // to "Deviceinfo/Display/".
            _dic10.Add((int)Constant.Device.eLCDSizeWidth, "Device/LCD/Width");
            _dic10.Add((int)Constant.Device.eLCDSizeHeight, "Device/LCD/Height");
            // Points at the ConnectModes container, which is the parent of the USB, Bluetooth and
            // WIFI entries further down.
            _dic10.Add((int)Constant.Device.eSupportConnectMode, "Device/ConnectModes");
            _dic10.Add((int)Constant.Device.eSupportBackupOnly, "Device/ConnectModes/USB/ConnectMode/SupportApp/BackUpOnly");
            // SIM support flags and encoding type. The 2.0 table keeps the same subpaths under
            // "Deviceinfo/SIM/".
            _dic10.Add((int)Constant.Device.eSupportDualSim, "Device/SIM/SupportDualSim");
            _dic10.Add((int)Constant.Device.eSupportTripleSim, "Device/SIM/SupportTripleSim");
            _dic10.Add((int)Constant.Device.eEncodingType, "Device/SIM/EncodingType");
            // eInternetFlag resolves to the TwoNumber node, and the next two keys read its
            // CurrentMode and ServiceOn children. The key name and the node name differ, so when
            // tracing a key to the profile, search by the path text.
            _dic10.Add((int)Constant.Device.eInternetFlag, "Device/TwoNumber");
            _dic10.Add((int)Constant.Device.eCurrentMode, "Device/TwoNumber/CurrentMode");
            _dic10.Add((int)Constant.Device.eTwoNumberServiceOn, "Device/TwoNumber/ServiceOn");
            _dic10.Add((int)Constant.Device.eSupportExternalStorage, "Device/Storage/SupportExternal");
            // Although these keys carry the Profile10_ prefix, they are also registered in the 2.0
            // table. They resolve for 2.0 as well, to "Deviceinfo/TimeCoordinate" and
            // "Deviceinfo/DST".
            _dic10.Add((int)Constant.Device.Profile10_eTimeCoordinate, "Device/TimeCoordinate");
            _dic10.Add((int)Constant.Device.Profile10_eDST, "Device/DST");

            #region Device/ConnectModes
            // Connection-mode nodes for USB. Text after a colon, as in "ConnectMode:PCLink", is
            // part of the stored string and is returned verbatim, because GetPath does no parsing
            // of paths.
            _dic10.Add((int)Constant.Device.eConnectModes_USB, "Device/ConnectModes/USB");
            _dic10.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_PCLink, "Device/ConnectModes/USB/ConnectMode:PCLink");
            _dic10.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_RemovableDisk, "Device/ConnectModes/USB/ConnectMode:RemovableDisk");
            _dic10.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_MediaDevice, "Device/ConnectModes/USB/ConnectMode:MediaDevice");
            _dic10.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_Internet, "Device/ConnectModes/USB/ConnectMode:Internet");

            // A child of the PCLink mode node: it is the path two entries above with "/Browsing"
            // appended.
            _dic10.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_PCLink_Browsing, "Device/ConnectModes/USB/ConnectMode:PCLink/Browsing");

            // From here the SupportApp templates carry two placeholders: {0} sits where the
            // entries above write USB, and {1} sits after "ConnectMode:". They need two values.
            // Example: string.Format(GetPath("1.0", key), "USB", "PCLink") for
            // eConnectMode_MemoApp gives
            // "Device/ConnectModes/USB/ConnectMode:PCLink/SupportApp/Memo". GetPathArg cannot fill
            // {1}.
            _dic10.Add((int)Constant.Device.eConnectMode_MemoApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Memo");
            _dic10.Add((int)Constant.Device.eConnectMode_SMemoApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Smemo");
            _dic10.Add((int)Constant.Device.eConnectMode_SMemo2App, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Smemo2");
            _dic10.Add((int)Constant.Device.eConnectMode_TMemo2App, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/TMemo2");
            _dic10.Add((int)Constant.Device.eConnectMode_SNoteApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/SNote");
            _dic10.Add((int)Constant.Device.eConnectMode_SNote3App, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/SNote3");
            // The eSupport...App keys follow the same two-placeholder pattern as the
            // eConnectMode_... keys above, and the final segment is the app node name. Example:
            // eSupportPhotoApp formatted with "USB" and "MediaDevice" gives
            // "Device/ConnectModes/USB/ConnectMode:MediaDevice/SupportApp/Photo".
            _dic10.Add((int)Constant.Device.eSupportPhonebookApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Phonebook");
            _dic10.Add((int)Constant.Device.eSupportSimPhonebookApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/SIMPhonebook");
            _dic10.Add((int)Constant.Device.eSupportCalendarApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Calendar");
            _dic10.Add((int)Constant.Device.eSupportMemoApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Calendar");
            _dic10.Add((int)Constant.Device.eSupportMessageManagerApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/MessageManager");
            _dic10.Add((int)Constant.Device.eSupportMessageSenderApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/MessageSender");
            _dic10.Add((int)Constant.Device.eSupportTimetableApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/TimeTable");
            _dic10.Add((int)Constant.Device.eSupportMyDiaryApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/MyDiary");
            _dic10.Add((int)Constant.Device.eSupportEmailSyncApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/EmailSync");

            _dic10.Add((int)Constant.Device.eSupportContentsStoreApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/ContentsStore");
            _dic10.Add((int)Constant.Device.eSupportAppStoreApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/AppStore");
            _dic10.Add((int)Constant.Device.eSupportFilemanagementApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/FileManagement");
            _dic10.Add((int)Constant.Device.eSupportInternetConnectorApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/InternetConnector");
            _dic10.Add((int)Constant.Device.eSupportBackupRestoreApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/BackupRestore");
            // A fixed path amid the templated entries, so formatting it with arguments has no
            // effect. eSupportFotaApp further down is the templated SupportApp form that ends in
            // FirmwareUpdate.
            _dic10.Add((int)Constant.Device.eSupportFirmwareUpdateProtocol, "Device/FirmwareUpdate");
            // Node names keep the exact case typed here, for example lower-case podcast and
            // datacast next to capitalised MusicSquare. GetPath returns them unchanged, with no
            // case folding.
            _dic10.Add((int)Constant.Device.eSupportPodcastApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/podcast");
            _dic10.Add((int)Constant.Device.eSupportDatacastApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/datacast");
            _dic10.Add((int)Constant.Device.eSupportMusicSquareApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/MusicSquare");
            _dic10.Add((int)Constant.Device.eSupportPhotoApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Photo");
            _dic10.Add((int)Constant.Device.eSupportVideoApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Video");
            _dic10.Add((int)Constant.Device.eSupportMusicApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Music");
            _dic10.Add((int)Constant.Device.eSupportPlaylistApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Playlist");
            _dic10.Add((int)Constant.Device.eSupportEbookApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Ebook");
            // Bluetooth mirrors the USB pair above but has only a PCLink mode entry.
            _dic10.Add((int)Constant.Device.eConnectModes_Bluetooth, "Device/ConnectModes/Bluetooth");
            _dic10.Add((int)Constant.Device.eConnectModes_Bluetooth_ConnectMode_PCLink, "Device/ConnectModes/Bluetooth/ConnectMode:PCLink");

            // Media sync, privacy lock and firmware version are fixed paths. eCurrentVersion sits
            // under the same FirmwareUpdate node that eSupportFirmwareUpdateProtocol names.
            _dic10.Add((int)Constant.Device.eSupportMediaSync, "Device/MediaSync");
            _dic10.Add((int)Constant.Device.eSupportMediaSyncOption, "Device/MediaSync/Option");
            _dic10.Add((int)Constant.Device.ePrivacyLockApp, "Device/PrivacyLock");
            _dic10.Add((int)Constant.Device.eCurrentVersion, "Device/FirmwareUpdate/CurrentVersion");
            // eModelCodec, eModelData, eSupportPatternLock and eEnableDriveAfterConnection have
            // 1.0 entries only. The 2.0 half of this method does not register them.
            _dic10.Add((int)Constant.Device.eModelCodec, "Device/ModelImage/Codec");
            _dic10.Add((int)Constant.Device.eModelData, "Device/ModelImage/Data");
            _dic10.Add((int)Constant.Device.eSupportPatternLock, "Device/SupportPatternLock");
            _dic10.Add((int)Constant.Device.eEnableDriveAfterConnection, "Device/EnableDriveAfterConnection");
            _dic10.Add((int)Constant.Device.eSupportFotaApp, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/FirmwareUpdate");
            // Stops at SupportApp, the parent of the per-app templates above, and still needs both
            // format values.
            _dic10.Add((int)Constant.Device.eSupportApplicationsOption, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp");
            _dic10.Add((int)Constant.Device.eSimSupportPhonebook, "Device/SIM/SupportPhonebook");

            // Crash locations for platform and apps. Each File entry is the child of the Path
            // entry before it.
            _dic10.Add((int)Constant.Device.eCrashPlatformPath, "Device/Crash/Platform/Path");
            _dic10.Add((int)Constant.Device.eCrashPlatformPathFile, "Device/Crash/Platform/Path/File");
            _dic10.Add((int)Constant.Device.eCrashAppsPath, "Device/Crash/Apps/Path");
            _dic10.Add((int)Constant.Device.eCrashAppsPathFile, "Device/Crash/Apps/Path/File");
            
            // The WIFI entries name the mode node "ConnectMode" without a colon suffix and contain
            // no placeholders, unlike the USB SupportApp templates.
            _dic10.Add((int)Constant.Device.eWIFI_ConnectMode_EncryptConnection, "Device/ConnectModes/WIFI/ConnectMode/EncryptConnection");
            _dic10.Add((int)Constant.Device.eWIFI_ConnectMode_EncryptAllData, "Device/ConnectModes/WIFI/ConnectMode/EncryptAllData");
            #endregion Device/ConnectModes


            // Start of the 2.0 device entries, rooted at "Deviceinfo/". Among the Constant.Device
            // keys, eUserFriendlyDisplayName, ePlatform2 and eSupportAsyncPims2 appear only in
            // this table.
            _dic20.Add((int)Constant.Device.eUserFriendlyDisplayName, "Deviceinfo/UserFriendlyDisplayName");
            _dic20.Add((int)Constant.Device.ePlatform2, "Deviceinfo/Platform");
            // This key comes from Constant.Devconinfo, not Constant.Device, so its int must differ
            // from every Constant.Device value added to _dic20. The same key resolves to
            // "Devconinfo/PlatformVersion" in _dic30, so the result differs between version "2.0"
            // and an empty version.
            _dic20.Add((int)Constant.Devconinfo.eplatformVersion, "Deviceinfo/PlatformVersion");
            _dic20.Add((int)Constant.Device.eSupportAsyncPims2, "Deviceinfo/Support/AsyncPims");
            // In 1.0 the operator sits directly below Device. In 2.0 the same key is nested under
            // "Deviceinfo/QuickFixes/".
            _dic20.Add((int)Constant.Device.eOperator, "Deviceinfo/QuickFixes/Operator");
            _dic20.Add((int)Constant.Device.eModelName, "Deviceinfo/ModelName");
            _dic20.Add((int)Constant.Device.eBasemodelName, "Deviceinfo/BaseModel");
            _dic20.Add((int)Constant.Device.eProductlineup, "Deviceinfo/ProductLineup");
            // ePlatform2, eOS and ePlatform all resolve to "Deviceinfo/Platform" under 2.0, so any
            // of the three keys reads the same node.
            _dic20.Add((int)Constant.Device.eOS, "Deviceinfo/Platform");
            _dic20.Add((int)Constant.Device.ePlatform, "Deviceinfo/Platform");
            // The same keys as the 1.0 LCD entries, but under a Display node.
            _dic20.Add((int)Constant.Device.eLCDSizeWidth, "Deviceinfo/Display/Width");
            _dic20.Add((int)Constant.Device.eLCDSizeHeight, "Deviceinfo/Display/Height");
            _dic20.Add((int)Constant.Device.eSupportConnectMode, "Deviceinfo/ConnectModes");
            _dic20.Add((int)Constant.Device.eSupportDualSim, "Deviceinfo/SIM/SupportDualSim");
            _dic20.Add((int)Constant.Device.eSupportTripleSim, "Deviceinfo/SIM/SupportTripleSim");
            _dic20.Add((int)Constant.Device.eEncodingType, "Deviceinfo/SIM/EncodingType");
            // The TwoNumber entries and their children keep the 1.0 shape with the root renamed to
            // Deviceinfo.
            _dic20.Add((int)Constant.Device.eInternetFlag, "Deviceinfo/TwoNumber");
            _dic20.Add((int)Constant.Device.eCurrentMode, "Deviceinfo/TwoNumber/CurrentMode");
            _dic20.Add((int)Constant.Device.eTwoNumberServiceOn, "Deviceinfo/TwoNumber/ServiceOn");
            _dic20.Add((int)Constant.Device.eSupportExternalStorage, "Deviceinfo/Storage/SupportExternal");
            _dic20.Add((int)Constant.Device.Profile10_eTimeCoordinate, "Deviceinfo/TimeCoordinate");
            _dic20.Add((int)Constant.Device.Profile10_eDST, "Deviceinfo/DST");

            #region Deviceinfo/ConnectModes
            // 2.0 connection-mode nodes. The USB and Bluetooth paths keep the 1.0 form, including
            // the "ConnectMode:" segments, with only the root changed.
            _dic20.Add((int)Constant.Device.eConnectModes_USB, "Deviceinfo/ConnectModes/USB");
            _dic20.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_PCLink, "Deviceinfo/ConnectModes/USB/ConnectMode:PCLink");
            _dic20.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_RemovableDisk, "Deviceinfo/ConnectModes/USB/ConnectMode:RemovableDisk");
            _dic20.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_MediaDevice, "Deviceinfo/ConnectModes/USB/ConnectMode:MediaDevice");
            _dic20.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_Internet, "Deviceinfo/ConnectModes/USB/ConnectMode:Internet");

            _dic20.Add((int)Constant.Device.eConnectModes_USB_ConnectMode_PCLink_Browsing, "Deviceinfo/ConnectModes/USB/ConnectMode:PCLink/Browsing");

            // Unlike 1.0, these 2.0 app entries are flat paths directly under ConnectModes with no
            // placeholders. Code that formats them with two values gets the path back unchanged,
            // so one formatting call works for both tables. Example: eConnectMode_SNoteApp gives
            // "Deviceinfo/ConnectModes/SNote" whatever values are supplied.
            _dic20.Add((int)Constant.Device.eConnectMode_MemoApp, "Deviceinfo/ConnectModes/Memo");
            _dic20.Add((int)Constant.Device.eConnectMode_SMemoApp, "Deviceinfo/ConnectModes/SMemo");
            _dic20.Add((int)Constant.Device.eConnectMode_SMemo2App, "Deviceinfo/ConnectModes/SMemo2");
            _dic20.Add((int)Constant.Device.eConnectMode_TMemo2App, "Deviceinfo/ConnectModes/TMemo2");
            _dic20.Add((int)Constant.Device.eConnectMode_SNoteApp, "Deviceinfo/ConnectModes/SNote");
            _dic20.Add((int)Constant.Device.eConnectMode_SNote3App, "Deviceinfo/ConnectModes/SNote3");
            _dic20.Add((int)Constant.Device.eSupportPhonebookApp, "Deviceinfo/ConnectModes/Phonebook");
            _dic20.Add((int)Constant.Device.eSupportSimPhonebookApp, "Deviceinfo/ConnectModes/SIMPhonebook");
            // eSupportCalendarApp maps to a Splanner node under 2.0, while its 1.0 template ends
            // in Calendar.
            _dic20.Add((int)Constant.Device.eSupportCalendarApp, "Deviceinfo/ConnectModes/Splanner");
            _dic20.Add((int)Constant.Device.eSupportMemoApp, "Deviceinfo/ConnectModes/Splanner");
            // The message manager node is named Message here, while the 1.0 template ends in
            // MessageManager.
            _dic20.Add((int)Constant.Device.eSupportMessageManagerApp, "Deviceinfo/ConnectModes/Message");
            _dic20.Add((int)Constant.Device.eSupportMessageSenderApp, "Deviceinfo/ConnectModes/MessageSender");
            _dic20.Add((int)Constant.Device.eSupportTimetableApp, "Deviceinfo/ConnectModes/TimeTable");
            _dic20.Add((int)Constant.Device.eSupportMyDiaryApp, "Deviceinfo/ConnectModes/MyDiary");
            _dic20.Add((int)Constant.Device.eSupportEmailSyncApp, "Deviceinfo/ConnectModes/EmailSync");

            _dic20.Add((int)Constant.Device.eSupportContentsStoreApp, "Deviceinfo/ConnectModes/ContentsStore");
            _dic20.Add((int)Constant.Device.eSupportAppStoreApp, "Deviceinfo/ConnectModes/AppStore");
            _dic20.Add((int)Constant.Device.eSupportFilemanagementApp, "Deviceinfo/ConnectModes/FileManagement");
            _dic20.Add((int)Constant.Device.eSupportInternetConnectorApp, "Deviceinfo/ConnectModes/InternetConnector");
            _dic20.Add((int)Constant.Device.eSupportBackupRestoreApp, "Deviceinfo/ConnectModes/BackupRestore");
            // Under 2.0, eSupportFirmwareUpdateProtocol and eSupportFotaApp (further down) both
            // resolve to "Deviceinfo/ConnectModes/FirmwareUpdate". In 1.0 they point at different
            // nodes.
            _dic20.Add((int)Constant.Device.eSupportFirmwareUpdateProtocol, "Deviceinfo/ConnectModes/FirmwareUpdate");
            _dic20.Add((int)Constant.Device.eSupportPodcastApp, "Deviceinfo/ConnectModes/podcast");
            _dic20.Add((int)Constant.Device.eSupportDatacastApp, "Deviceinfo/ConnectModes/datacast");
            _dic20.Add((int)Constant.Device.eSupportMusicSquareApp, "Deviceinfo/ConnectModes/MusicSquare");
            _dic20.Add((int)Constant.Device.eSupportPhotoApp, "Deviceinfo/ConnectModes/Photo");
            _dic20.Add((int)Constant.Device.eSupportVideoApp, "Deviceinfo/ConnectModes/Video");
            _dic20.Add((int)Constant.Device.eSupportMusicApp, "Deviceinfo/ConnectModes/Music");
            _dic20.Add((int)Constant.Device.eSupportPlaylistApp, "Deviceinfo/ConnectModes/Playlist");
            _dic20.Add((int)Constant.Device.eSupportEbookApp, "Deviceinfo/ConnectModes/Ebook");
            _dic20.Add((int)Constant.Device.eConnectModes_Bluetooth, "Deviceinfo/ConnectModes/Bluetooth");
            _dic20.Add((int)Constant.Device.eConnectModes_Bluetooth_ConnectMode_PCLink, "Deviceinfo/ConnectModes/Bluetooth/ConnectMode:PCLink");

            _dic20.Add((int)Constant.Device.eSupportMediaSync, "Deviceinfo/MediaSync");
            _dic20.Add((int)Constant.Device.eSupportMediaSyncOption, "Deviceinfo/MediaSync/Option");
            _dic20.Add((int)Constant.Device.ePrivacyLockApp, "Deviceinfo/PrivacyLock");

            // The current firmware version keeps the FirmwareUpdate/CurrentVersion tail of the 1.0
            // path.
            _dic20.Add((int)Constant.Device.eCurrentVersion, "Deviceinfo/FirmwareUpdate/CurrentVersion");
            _dic20.Add((int)Constant.Device.eSupportFotaApp, "Deviceinfo/ConnectModes/FirmwareUpdate");
                        
            // This path ends in a slash and is returned with that slash. It is the 2.0 counterpart
            // of the two-placeholder 1.0 SupportApp parent path.
            _dic20.Add((int)Constant.Device.eSupportApplicationsOption, "Deviceinfo/ConnectModes/");
            _dic20.Add((int)Constant.Device.eSimSupportPhonebook, "Deviceinfo/SIM/SupportPhonebook");
            // The crash and WIFI entries mirror their 1.0 counterparts with "Device" replaced by
            // "Deviceinfo".
            _dic20.Add((int)Constant.Device.eCrashPlatformPath, "Deviceinfo/Crash/Platform/Path");
            _dic20.Add((int)Constant.Device.eCrashPlatformPathFile, "Deviceinfo/Crash/Platform/Path/File");
            _dic20.Add((int)Constant.Device.eCrashAppsPath, "Deviceinfo/Crash/Apps/Path");
            _dic20.Add((int)Constant.Device.eCrashAppsPathFile, "Deviceinfo/Crash/Apps/Path/File");
            
            _dic20.Add((int)Constant.Device.eWIFI_ConnectMode_EncryptConnection, "Deviceinfo/ConnectModes/WIFI/ConnectMode/EncryptConnection");
            _dic20.Add((int)Constant.Device.eWIFI_ConnectMode_EncryptAllData, "Deviceinfo/ConnectModes/WIFI/ConnectMode/EncryptAllData");
            #endregion Deviceinfo/ConnectModes
        }
        /// <summary>
        /// Registers media and storage paths: Image, Music, Movie, DRM, FileSystem, Flash, Text,
        /// AppStore, AllFiles and Ebook under "Contents/" for 1.0, and a subset for 2.0. In 2.0 the
        /// image, music and movie default folders live under "ServiceCommon/Contents/" and most
        /// other entries under "OldProfiles/". AppStore, AllFiles and Ebook keys are not added to
        /// _dic20, so they return null for version "2.0".
        /// </summary>
        private static void InitContentsDictionary()
        {
            #region Image
            // Image folders come in two pairs, DefaultFolder and DefaultFolder2, each with an
            // Internal and an External key, followed by the UseDefaultPath flag. Under 2.0 that
            // flag moves to "OldProfiles/Contents/Image/UseDefaultPath".
            _dic10.Add((int)Constant.Contents.eImage_DefaultFolder_Internal, "Contents/Image/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eImage_DefaultFolder_External, "Contents/Image/DefaultFolder/External");
            _dic10.Add((int)Constant.Contents.eImage_DefaultFolder2_Internal, "Contents/Image/DefaultFolder2/Internal");
            _dic10.Add((int)Constant.Contents.eImage_DefaultFolder2_External, "Contents/Image/DefaultFolder2/External");
            _dic10.Add((int)Constant.Contents.eImage_UseDefaultPath, "Contents/Image/UseDefaultPath");
            _dic10.Add((int)Constant.Contents.eImage_MaxFileCount, "Contents/Image/MaxFileCount");
            // Image transfer settings: the Transfer node, its FileType, Force and RichInfo
            // entries, and the Option node with Width and Height leaves. All are fixed paths.
            _dic10.Add((int)Constant.Contents.eImage_Transfer, "Contents/Image/Transfer");
            _dic10.Add((int)Constant.Contents.eImage_Transfer_FileType, "Contents/Image/Transfer/FileType");
            _dic10.Add((int)Constant.Contents.eImage_Transfer_Option_Force, "Contents/Image/Transfer/Option/Force");
            _dic10.Add((int)Constant.Contents.eImage_Transfer_RichInfo, "Contents/Image/Transfer/RichInfo");
            _dic10.Add((int)Constant.Contents.eImage_Transfer_Option, "Contents/Image/Transfer/Option");
            _dic10.Add((int)Constant.Contents.eImage_Transfer_Option_Width, "Contents/Image/Transfer/Option/Width");
            _dic10.Add((int)Constant.Contents.eImage_Transfer_Option_Height, "Contents/Image/Transfer/Option/Height");
            // One key per image format, each resolving to that format's node. The children of
            // these nodes are reached through the {0} templates below, with the format name as
            // argument.
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_JPG, "Contents/Image/FileFormat/JPG");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_BMP, "Contents/Image/FileFormat/BMP");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_PNG, "Contents/Image/FileFormat/PNG");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_GIF, "Contents/Image/FileFormat/GIF");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_A_GIF, "Contents/Image/FileFormat/A-GIF");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_WBMP, "Contents/Image/FileFormat/WBMP");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_MGI, "Contents/Image/FileFormat/MGI");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat, "Contents/Image/FileFormat");
            // The {0} slot takes a format segment as written in the nodes above. Example:
            // GetPathArg("1.0", (int)Constant.Contents.eImage_FileFormat_MaxFileSize, "PNG") gives
            // "Contents/Image/FileFormat/PNG/MaxFileSize". Passing "A-GIF" keeps the hyphen, since
            // arg is inserted as is.
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_MaxFileSize, "Contents/Image/FileFormat/{0}/MaxFileSize");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_MaxWidth, "Contents/Image/FileFormat/{0}/MaxWidth");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_MaxHeight, "Contents/Image/FileFormat/{0}/MaxHeight");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_ImageSizeTable, "Contents/Image/FileFormat/{0}/ImageSizeTable");
            // Thumbnail limits nest one level deeper under the same format placeholder. Example:
            // with "JPG" the MaxWidth entry becomes
            // "Contents/Image/FileFormat/JPG/Thumbnail/MaxWidth".
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_Thumbnail, "Contents/Image/FileFormat/{0}/Thumbnail");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_Thumbnail_MaxWidth, "Contents/Image/FileFormat/{0}/Thumbnail/MaxWidth");
            _dic10.Add((int)Constant.Contents.eImage_FileFormat_Thumbnail_MaxHeight, "Contents/Image/FileFormat/{0}/Thumbnail/MaxHeight");
            #endregion

            #region Music
            // Music follows the image pattern: fixed nodes first, then per-format {0} templates.
            // eMusic_DefaultFolder_Playlist_Internal is registered with the music keys, but its
            // path lies under "Contents/Playlist/", not under Music.
            _dic10.Add((int)Constant.Contents.eMusic_DefaultFolder_Internal, "Contents/Music/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eMusic_DefaultFolder_External, "Contents/Music/DefaultFolder/External");
            _dic10.Add((int)Constant.Contents.eMusic_DefaultFolder_Playlist_Internal, "Contents/Playlist/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eMusic_MaxFileCount, "Contents/Music/MaxFileCount");
            _dic10.Add((int)Constant.Contents.eMusic_AlbumArt_Option_Width, "Contents/Music/AlbumArt/Option/Width");
            _dic10.Add((int)Constant.Contents.eMusic_AlbumArt_Option_Height, "Contents/Music/AlbumArt/Option/Height");
            _dic10.Add((int)Constant.Contents.eMusic_Moods, "Contents/Music/Moods");
            // Music transfer settings: Transfer with FileType, RichInfo and UseTransferTempFile,
            // and Option with Bitrate and SamplingRate leaves. None of them takes an argument.
            _dic10.Add((int)Constant.Contents.eMusic_Transfer, "Contents/Music/Transfer");
            _dic10.Add((int)Constant.Contents.eMusic_Transfer_FileType, "Contents/Music/Transfer/FileType");
            _dic10.Add((int)Constant.Contents.eMusic_Transfer_RichInfo, "Contents/Music/Transfer/RichInfo");
            _dic10.Add((int)Constant.Contents.eMusic_Transfer_UseTransferTempFile, "Contents/Music/Transfer/UseTransferTempFile");
            _dic10.Add((int)Constant.Contents.eMusic_Transfer_Option, "Contents/Music/Transfer/Option");
            _dic10.Add((int)Constant.Contents.eMusic_Transfer_Option_Bitrate, "Contents/Music/Transfer/Option/Bitrate");
            _dic10.Add((int)Constant.Contents.eMusic_Transfer_Option_SamplingRate, "Contents/Music/Transfer/Option/SamplingRate");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat, "Contents/Music/FileFormat");
            // Per-format music nodes. Their names (MP3, OGG, WMA and so on) are the values that
            // fit the {0} slot of the templates that follow.
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_MP3, "Contents/Music/FileFormat/MP3");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_OGG, "Contents/Music/FileFormat/OGG");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_WMA, "Contents/Music/FileFormat/WMA");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_AAC, "Contents/Music/FileFormat/AAC");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_FLAC, "Contents/Music/FileFormat/FLAC");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_ASF, "Contents/Music/FileFormat/ASF");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_SMP, "Contents/Music/FileFormat/SMP");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_SAP, "Contents/Music/FileFormat/SAP");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_DCF, "Contents/Music/FileFormat/DCF");
            // Example: GetPathArg("1.0", (int)Constant.Contents.eMusic_FileFormat_MaxBitrate,
            // "MP3") returns "Contents/Music/FileFormat/MP3/MaxBitrate".
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_MaxBitrate, "Contents/Music/FileFormat/{0}/MaxBitrate");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_MaxSamplingRate, "Contents/Music/FileFormat/{0}/MaxSamplingRate");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_VBR, "Contents/Music/FileFormat/{0}/VBR");
            // ID3 and lyric settings nest under the same format placeholder. The lyric vendor,
            // version and VBR entries sit one level below a Lyric node of the chosen format.
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_ID3_Version, "Contents/Music/FileFormat/{0}/ID3/Version");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_Lyric_Vendor, "Contents/Music/FileFormat/{0}/Lyric/Vendor");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_Lyric_Version, "Contents/Music/FileFormat/{0}/Lyric/Version");
            _dic10.Add((int)Constant.Contents.eMusic_FileFormat_Lyric_VBR, "Contents/Music/FileFormat/{0}/Lyric/VBR");
            // Here {0} is the last segment, so the argument names a child of Contents/Music/Lyric
            // rather than a file format.
            _dic10.Add((int)Constant.Contents.eMusic_Lyric, "Contents/Music/Lyric/{0}");
            // Playlist file-format entries are fixed paths under "Contents/Playlist/", and only
            // the SPL format is covered.
            _dic10.Add((int)Constant.Contents.eMusic_Playlist_FileFormat_SPL_Version, "Contents/Playlist/FileFormat/SPL/Version");
            _dic10.Add((int)Constant.Contents.eMusic_Playlist_FileFormat_SPL_Encoding, "Contents/Playlist/FileFormat/SPL/Encoding");
            #endregion

            #region Movie
            // Movie entries add a separate Video and Audio level, both under Transfer/Option and
            // under each format node.
            _dic10.Add((int)Constant.Contents.eMovie, "Contents/Movie");
            _dic10.Add((int)Constant.Contents.eMovie_DefaultFolder_Internal, "Contents/Movie/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eMovie_DefaultFolder_External, "Contents/Movie/DefaultFolder/External");
            _dic10.Add((int)Constant.Contents.eMovie_DefaultFolder2_Internal, "Contents/Image/DefaultFolder2/Internal");
            _dic10.Add((int)Constant.Contents.eMovie_DefaultFolder2_External, "Contents/Image/DefaultFolder2/External");
            _dic10.Add((int)Constant.Contents.eMovie_UseDefaultFolder, "Contents/Image/UseDefaultPath");
            // Movie transfer nodes parallel the image ones. The option leaves below all share the
            // "Contents/Movie/Transfer/Option" prefix.
            _dic10.Add((int)Constant.Contents.eMovie_Transfer, "Contents/Movie/Transfer");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_FileType, "Contents/Movie/Transfer/FileType");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Force, "Contents/Movie/Transfer/Option");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_RichInfo, "Contents/Movie/Transfer/RichInfo");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option, "Contents/Movie/Transfer/Option");
            // Video options come first (codec, width, height, frame rate, bitrate) and audio
            // options after them (codec, sampling rate, bitrate, channel). Each leaf is a fixed
            // path.
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_CodecName, "Contents/Movie/Transfer/Option/Video/CodecName");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_Width, "Contents/Movie/Transfer/Option/Video/Width");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_Height, "Contents/Movie/Transfer/Option/Video/Height");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_FrameRate, "Contents/Movie/Transfer/Option/Video/FrameRate");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_Bitrate, "Contents/Movie/Transfer/Option/Video/Bitrate");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Audio_CodecName, "Contents/Movie/Transfer/Option/Audio/CodecName");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Audio_SamplingRate, "Contents/Movie/Transfer/Option/Audio/SamplingRate");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Audio_Bitrate, "Contents/Movie/Transfer/Option/Audio/Bitrate");
            _dic10.Add((int)Constant.Contents.eMovie_Transfer_Option_Audio_Channel, "Contents/Movie/Transfer/Option/Audio/Channel");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat, "Contents/Movie/FileFormat");
            // Movie format nodes: AVI, SVI, MP4, 3GP and WMV. SVI also has a fixed HeaderModelName
            // entry further down that needs no argument.
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_AVI, "Contents/Movie/FileFormat/AVI");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_SVI, "Contents/Movie/FileFormat/SVI");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_MP4, "Contents/Movie/FileFormat/MP4");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_3GP, "Contents/Movie/FileFormat/3GP");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_WMV, "Contents/Movie/FileFormat/WMV");
            // Example: GetPathArg("1.0", (int)Constant.Contents.eMovie_FileFormat_Video_MaxWidth,
            // "MP4") yields "Contents/Movie/FileFormat/MP4/Video/MaxWidth". The keys for the audio
            // limits (eMovie_FileFormat_MaxSamplingRate, _MaxBitrate, _MaxChannel) leave "Audio"
            // out of their names, although their paths run through the Audio node.
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_MaxFileSize, "Contents/Movie/FileFormat/{0}/MaxFileSize");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_Video_Codecs, "Contents/Movie/FileFormat/{0}/Video/Codecs");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_Video_MaxWidth, "Contents/Movie/FileFormat/{0}/Video/MaxWidth");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_Video_MaxHeight, "Contents/Movie/FileFormat/{0}/Video/MaxHeight");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_Video_MaxFrameRate, "Contents/Movie/FileFormat/{0}/Video/MaxFrameRate");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_Video_MaxBitrate, "Contents/Movie/FileFormat/{0}/Video/MaxBitrate");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_Audio_Codecs_Codec, "Contents/Movie/FileFormat/{0}/Audio/Codecs/Codec");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_MaxSamplingRate, "Contents/Movie/FileFormat/{0}/Audio/MaxSamplingRate");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_MaxBitrate, "Contents/Movie/FileFormat/{0}/Audio/MaxBitrate");
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_MaxChannel, "Contents/Movie/FileFormat/{0}/Audio/MaxChannel");
            // The SVI segment is written into this path, so, unlike the neighbouring templates, it
            // takes no argument.
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_SVI_HeaderModelName, "Contents/Movie/FileFormat/SVI/HeaderModelName");
            // VODSizeTable sits under the Video level of the chosen format, next to the other
            // per-format video limits.
            _dic10.Add((int)Constant.Contents.eMovie_FileFormat_VODSizeTable, "Contents/Movie/FileFormat/{0}/Video/VODSizeTable");


            #endregion

            #region DRM
            // DRM entries start with three fixed paths below Contents/DRM, followed by per-scheme
            // templates whose {0} names a child of Contents/DRM. Example: GetPathArg("1.0",
            // (int)Constant.Contents.eDRM_Version, "KTFDRM") gives "Contents/DRM/KTFDRM/Version".
            _dic10.Add((int)Constant.Contents.eDRM, "Contents/DRM");
            _dic10.Add((int)Constant.Contents.eDRM_KTFDRM_DCF, "Contents/DRM/KTFDRM/DCF");
            _dic10.Add((int)Constant.Contents.eDRM_SupportDRM, "Contents/DRM/SupportDRM");
            _dic10.Add((int)Constant.Contents.eDRM_NETSYNC, "Contents/DRM/NETSYNC");
            _dic10.Add((int)Constant.Contents.eDRM_Version, "Contents/DRM/{0}/Version");
            _dic10.Add((int)Constant.Contents.eDRM_EncFlag, "Contents/DRM/{0}/EncFlag");
            _dic10.Add((int)Constant.Contents.eDRM_EncBlock, "Contents/DRM/{0}/EncBlock");
            _dic10.Add((int)Constant.Contents.eDRM_KeyType, "Contents/DRM/{0}/KeyType");
            _dic10.Add((int)Constant.Contents.eDRM_SerialLength, "Contents/DRM/{0}/SerialLength");
            _dic10.Add((int)Constant.Contents.eDRM_Extension, "Contents/DRM/{0}/Extension");
            _dic10.Add((int)Constant.Contents.eDRM_ModelCode, "Contents/DRM/{0}/ModelCode");
            _dic10.Add((int)Constant.Contents.eDRM_DeviceType, "Contents/DRM/{0}/DeviceType");
            _dic10.Add((int)Constant.Contents.eDRM_Subscription, "Contents/DRM/{0}/Subscription");
            _dic10.Add((int)Constant.Contents.eDRM_DefaultFolder_Internal, "Contents/DRM/{0}/DefaultFolder/Internal");
            // SerialNumberRef is a fixed child of Contents/DRM, not a per-scheme template.
            _dic10.Add((int)Constant.Contents.eDRM_SerialNumberRef, "Contents/DRM/SerialNumberRef");
            #endregion

            #region Filesystem
            // FileSystemRights ends in a slash and is returned that way, while the other
            // restriction entries do not. FreeSpace sits one level up, directly under
            // SystemVolume.
            _dic10.Add((int)Constant.Contents.eFileSystem_FileSystemRights, "Contents/FileSystem/SystemVolume/Restrictions/FileSystemRights/");
            _dic10.Add((int)Constant.Contents.eFileSystem_HiddenFiles, "Contents/FileSystem/SystemVolume/Restrictions/HiddenFiles");
            _dic10.Add((int)Constant.Contents.eFileSystem_HiddenFolders, "Contents/FileSystem/SystemVolume/Restrictions/HiddenFolders");
            _dic10.Add((int)Constant.Contents.eFileSystem_FreeSpace, "Contents/FileSystem/SystemVolume/FreeSpace");

            #endregion

            #region Widget
            // This region holds the Flash default folders, one internal and one external.
            _dic10.Add((int)Constant.Contents.eFlash_DefaultFolder_Internal, "Contents/Flash/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eFlash_DefaultFolder_External, "Contents/Flash/DefaultFolder/External");

            #endregion

            #region Text

            // Text, UCI, DNSE and Podcast each have only an internal default folder key.
            _dic10.Add((int)Constant.Contents.eText_DefaultFolder_Internal, "Contents/Text/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eUCI_DefaultFolder_Internal, "Contents/UCI/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eDNSE_DefaultFolder_Internal, "Contents/DNSE/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.ePodcast_DefaultFolder_Internal, "Contents/Podcast/DefaultFolder/Internal");
            #endregion

            #region AppStore
            // AppStore entries exist only in the 1.0 table. Besides Internal and External there is
            // a third default folder, Osp, and there are three install limits by application kind.
            _dic10.Add((int)Constant.Contents.eAStore_DefaultFolder_Internal, "Contents/AStore/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eAStore_DefaultFolder_External, "Contents/AStore/DefaultFolder/External");
            _dic10.Add((int)Constant.Contents.eAStore_MaxInstallCount_NativeApp, "Contents/AStore/MaxInstallCount/NativeApp");
            _dic10.Add((int)Constant.Contents.eAStore_MaxInstallCount_NativeWidget, "Contents/AStore/MaxInstallCount/NativeWidget");
            _dic10.Add((int)Constant.Contents.eAStore_MaxInstallCount_JavaApp, "Contents/AStore/MaxInstallCount/JavaApp");
            _dic10.Add((int)Constant.Contents.eAStore_DefaultFolder_Osp, "Contents/AStore/DefaultFolder/Osp");
            #endregion

            #region AllFiles
            // AllFiles has a single option key, and it is absent from _dic20.
            _dic10.Add((int)Constant.Contents.AllFiles_Option_Disable, "Contents/AllFiles/Option/Disable");
            #endregion

            #region Ebook
            // Ebook default folders and format node. No 2.0 entries exist for them.
            _dic10.Add((int)Constant.Contents.eEbook_DefaultFolder_Internal, "Contents/Ebook/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eEbook_DefaultFolder_External, "Contents/Ebook/DefaultFolder/External");
            _dic10.Add((int)Constant.Contents.eEbook_FileFormat, "Contents/Ebook/FileFormat");
            #endregion

            // Start of the 2.0 contents entries. Image default folders go under
            // "ServiceCommon/Contents/Image/". The other image settings go under "OldProfiles/":
            // UseDefaultPath and MaxFileCount keep a "Contents" segment, while Transfer and
            // FileFormat do not.
            _dic20.Add((int)Constant.Contents.eImage_DefaultFolder_Internal, "ServiceCommon/Contents/Image/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eImage_DefaultFolder_External, "ServiceCommon/Contents/Image/DefaultFolder/External");
            // These two use the keys eImage_DefaultFolder_External2 and _Internal2 and map to
            // DefaultFolder2 nodes. The 1.0 table registers its DefaultFolder2 paths under
            // eImage_DefaultFolder2_Internal and _External instead, so each of these key names
            // resolves for only one of the two versions.
            _dic20.Add((int)Constant.Contents.eImage_DefaultFolder_External2, "ServiceCommon/Contents/Image/DefaultFolder2/External");
            _dic20.Add((int)Constant.Contents.eImage_DefaultFolder_Internal2, "ServiceCommon/Contents/Image/DefaultFolder2/Internal");
            _dic20.Add((int)Constant.Contents.eImage_UseDefaultPath, "OldProfiles/Contents/Image/UseDefaultPath");
            _dic20.Add((int)Constant.Contents.eImage_MaxFileCount, "OldProfiles/Contents/Image/MaxFileCount");
            _dic20.Add((int)Constant.Contents.eImage_Transfer, "OldProfiles/Image/Transfer");
            _dic20.Add((int)Constant.Contents.eImage_Transfer_FileType, "OldProfiles/Image/Transfer/FileType");
            _dic20.Add((int)Constant.Contents.eImage_Transfer_Option_Force, "OldProfiles/Image/Transfer/Option/Force");
            _dic20.Add((int)Constant.Contents.eImage_Transfer_RichInfo, "OldProfiles/Image/Transfer/RichInfo");
            _dic20.Add((int)Constant.Contents.eImage_Transfer_Option, "OldProfiles/Image/Transfer/Option");
            _dic20.Add((int)Constant.Contents.eImage_Transfer_Option_Width, "OldProfiles/Image/Transfer/Option/Width");
            _dic20.Add((int)Constant.Contents.eImage_Transfer_Option_Height, "OldProfiles/Image/Transfer/Option/Height");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_JPG, "OldProfiles/Image/FileFormat/JPG");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_BMP, "OldProfiles/Image/FileFormat/BMP");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_PNG, "OldProfiles/Image/FileFormat/PNG");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_GIF, "OldProfiles/Image/FileFormat/GIF");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_A_GIF, "OldProfiles/Image/FileFormat/A-GIF");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_WBMP, "OldProfiles/Image/FileFormat/WBMP");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_MGI, "OldProfiles/Image/FileFormat/MGI");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat, "OldProfiles/Image/FileFormat");
            // The same {0} format templates as in 1.0, but rooted at "OldProfiles/Image/".
            // Example: GetPathArg("2.0", (int)Constant.Contents.eImage_FileFormat_MaxWidth, "JPG")
            // gives "OldProfiles/Image/FileFormat/JPG/MaxWidth".
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_MaxFileSize, "OldProfiles/Image/FileFormat/{0}/MaxFileSize");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_MaxWidth, "OldProfiles/Image/FileFormat/{0}/MaxWidth");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_MaxHeight, "OldProfiles/Image/FileFormat/{0}/MaxHeight");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_ImageSizeTable, "OldProfiles/Image/FileFormat/{0}/ImageSizeTable");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_Thumbnail, "OldProfiles/Image/FileFormat/{0}/Thumbnail");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_Thumbnail_MaxWidth, "OldProfiles/Image/FileFormat/{0}/Thumbnail/MaxWidth");
            _dic20.Add((int)Constant.Contents.eImage_FileFormat_Thumbnail_MaxHeight, "OldProfiles/Image/FileFormat/{0}/Thumbnail/MaxHeight");

            // The two music default folders are the only music entries under ServiceCommon. The
            // playlist folder and all other music settings move to "OldProfiles/".
            _dic20.Add((int)Constant.Contents.eMusic_DefaultFolder_Internal, "ServiceCommon/Contents/Music/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eMusic_DefaultFolder_External, "ServiceCommon/Contents/Music/DefaultFolder/External");
            _dic20.Add((int)Constant.Contents.eMusic_DefaultFolder_Playlist_Internal, "OldProfiles/Playlist/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eMusic_MaxFileCount, "OldProfiles/Music/MaxFileCount");
            _dic20.Add((int)Constant.Contents.eMusic_AlbumArt_Option_Width, "OldProfiles/Music/AlbumArt/Option/Width");
            _dic20.Add((int)Constant.Contents.eMusic_AlbumArt_Option_Height, "OldProfiles/Music/AlbumArt/Option/Height");
            _dic20.Add((int)Constant.Contents.eMusic_Moods, "OldProfiles/Music/Moods");
            _dic20.Add((int)Constant.Contents.eMusic_Transfer, "OldProfiles/Music/Transfer");
            _dic20.Add((int)Constant.Contents.eMusic_Transfer_FileType, "OldProfiles/Music/Transfer/FileType");
            _dic20.Add((int)Constant.Contents.eMusic_Transfer_RichInfo, "OldProfiles/Music/Transfer/RichInfo");
            _dic20.Add((int)Constant.Contents.eMusic_Transfer_UseTransferTempFile, "OldProfiles/Music/Transfer/UseTransferTempFile");
            _dic20.Add((int)Constant.Contents.eMusic_Transfer_Option, "OldProfiles/Music/Transfer/Option");
            _dic20.Add((int)Constant.Contents.eMusic_Transfer_Option_Bitrate, "OldProfiles/Music/Transfer/Option/Bitrate");
            _dic20.Add((int)Constant.Contents.eMusic_Transfer_Option_SamplingRate, "OldProfiles/Music/Transfer/Option/SamplingRate");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat, "OldProfiles/Music/FileFormat");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_MP3, "OldProfiles/Music/FileFormat/MP3");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_OGG, "OldProfiles/Music/FileFormat/OGG");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_WMA, "OldProfiles/Music/FileFormat/WMA");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_AAC, "OldProfiles/Music/FileFormat/AAC");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_FLAC, "OldProfiles/Music/FileFormat/FLAC");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_ASF, "OldProfiles/Music/FileFormat/ASF");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_SMP, "OldProfiles/Music/FileFormat/SMP");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_SAP, "OldProfiles/Music/FileFormat/SAP");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_DCF, "OldProfiles/Music/FileFormat/DCF");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_MaxBitrate, "OldProfiles/Music/FileFormat/{0}/MaxBitrate");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_MaxSamplingRate, "OldProfiles/Music/FileFormat/{0}/MaxSamplingRate");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_VBR, "OldProfiles/Music/FileFormat/{0}/VBR");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_ID3_Version, "OldProfiles/Music/FileFormat/{0}/ID3/Version");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_Lyric_Vendor, "OldProfiles/Music/FileFormat/{0}/Lyric/Vendor");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_Lyric_Version, "OldProfiles/Music/FileFormat/{0}/Lyric/Version");
            _dic20.Add((int)Constant.Contents.eMusic_FileFormat_Lyric_VBR, "OldProfiles/Music/FileFormat/{0}/Lyric/VBR");
            // Lyric template with the argument in last position, as in 1.0. With "X" it yields
            // "OldProfiles/Music/Lyric/X".
            _dic20.Add((int)Constant.Contents.eMusic_Lyric, "OldProfiles/Music/Lyric/{0}");
            _dic20.Add((int)Constant.Contents.eMusic_Playlist_FileFormat_SPL_Version, "OldProfiles/Playlist/FileFormat/SPL/Version");
            _dic20.Add((int)Constant.Contents.eMusic_Playlist_FileFormat_SPL_Encoding, "OldProfiles/Playlist/FileFormat/SPL/Encoding");

            // eMovie and the movie default folders use the ServiceCommon root. The movie transfer
            // and format entries below use "OldProfiles/Movie/".
            _dic20.Add((int)Constant.Contents.eMovie, "ServiceCommon/Contents/Movie");
            _dic20.Add((int)Constant.Contents.eMovie_DefaultFolder_Internal, "ServiceCommon/Contents/Movie/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eMovie_DefaultFolder_External, "ServiceCommon/Contents/Movie/DefaultFolder/External");
            _dic20.Add((int)Constant.Contents.eMovie_DefaultFolder_External2, "ServiceCommon/Contents/Image/DefaultFolder2/External");
            _dic20.Add((int)Constant.Contents.eMovie_DefaultFolder_Internal2, "ServiceCommon/Contents/Image/DefaultFolder2/Internal");
            _dic20.Add((int)Constant.Contents.eMovie_UseDefaultFolder, "OldProfiles/Contents/Image/UseDefaultPath");
            // The 2.0 movie transfer and format entries follow the 1.0 layout leaf for leaf, so
            // the same format arguments work with both tables.
            _dic20.Add((int)Constant.Contents.eMovie_Transfer, "OldProfiles/Movie/Transfer");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_FileType, "OldProfiles/Movie/Transfer/FileType");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Force, "OldProfiles/Movie/Transfer/Option");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_RichInfo, "OldProfiles/Movie/Transfer/RichInfo");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option, "OldProfiles/Movie/Transfer/Option");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_CodecName, "OldProfiles/Movie/Transfer/Option/Video/CodecName");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_Width, "OldProfiles/Movie/Transfer/Option/Video/Width");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_Height, "OldProfiles/Movie/Transfer/Option/Video/Height");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_FrameRate, "OldProfiles/Movie/Transfer/Option/Video/FrameRate");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Video_Bitrate, "OldProfiles/Movie/Transfer/Option/Video/Bitrate");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Audio_CodecName, "OldProfiles/Movie/Transfer/Option/Audio/CodecName");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Audio_SamplingRate, "OldProfiles/Movie/Transfer/Option/Audio/SamplingRate");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Audio_Bitrate, "OldProfiles/Movie/Transfer/Option/Audio/Bitrate");
            _dic20.Add((int)Constant.Contents.eMovie_Transfer_Option_Audio_Channel, "OldProfiles/Movie/Transfer/Option/Audio/Channel");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat, "OldProfiles/Movie/FileFormat");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_AVI, "OldProfiles/Movie/FileFormat/AVI");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_SVI, "OldProfiles/Movie/FileFormat/SVI");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_MP4, "OldProfiles/Movie/FileFormat/MP4");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_3GP, "OldProfiles/Movie/FileFormat/3GP");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_WMV, "OldProfiles/Movie/FileFormat/WMV");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_MaxFileSize, "OldProfiles/Movie/FileFormat/{0}/MaxFileSize");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_Video_Codecs, "OldProfiles/Movie/FileFormat/{0}/Video/Codecs");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_Video_MaxWidth, "OldProfiles/Movie/FileFormat/{0}/Video/MaxWidth");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_Video_MaxHeight, "OldProfiles/Movie/FileFormat/{0}/Video/MaxHeight");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_Video_MaxFrameRate, "OldProfiles/Movie/FileFormat/{0}/Video/MaxFrameRate");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_Video_MaxBitrate, "OldProfiles/Movie/FileFormat/{0}/Video/MaxBitrate");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_Audio_Codecs_Codec, "OldProfiles/Movie/FileFormat/{0}/Audio/Codecs/Codec");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_MaxSamplingRate, "OldProfiles/Movie/FileFormat/{0}/Audio/MaxSamplingRate");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_MaxBitrate, "OldProfiles/Movie/FileFormat/{0}/Audio/MaxBitrate");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_MaxChannel, "OldProfiles/Movie/FileFormat/{0}/Audio/MaxChannel");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_SVI_HeaderModelName, "OldProfiles/Movie/FileFormat/SVI/HeaderModelName");
            _dic20.Add((int)Constant.Contents.eMovie_FileFormat_VODSizeTable, "OldProfiles/Movie/FileFormat/{0}/Video/VODSizeTable");

            // DRM entries keep a "Contents" segment under OldProfiles, unlike image, music and
            // movie. Example: GetPathArg("2.0", (int)Constant.Contents.eDRM_KeyType, "KTFDRM")
            // gives "OldProfiles/Contents/DRM/KTFDRM/KeyType".
            _dic20.Add((int)Constant.Contents.eDRM, "OldProfiles/Contents/DRM");
            _dic20.Add((int)Constant.Contents.eDRM_KTFDRM_DCF, "OldProfiles/Contents/DRM/KTFDRM/DCF");
            _dic20.Add((int)Constant.Contents.eDRM_SupportDRM, "OldProfiles/Contents/DRM/SupportDRM");
            _dic20.Add((int)Constant.Contents.eDRM_NETSYNC, "OldProfiles/Contents/DRM/NETSYNC");
            _dic20.Add((int)Constant.Contents.eDRM_Version, "OldProfiles/Contents/DRM/{0}/Version");
            _dic20.Add((int)Constant.Contents.eDRM_EncFlag, "OldProfiles/Contents/DRM/{0}/EncFlag");
            _dic20.Add((int)Constant.Contents.eDRM_EncBlock, "OldProfiles/Contents/DRM/{0}/EncBlock");
            _dic20.Add((int)Constant.Contents.eDRM_KeyType, "OldProfiles/Contents/DRM/{0}/KeyType");
            _dic20.Add((int)Constant.Contents.eDRM_SerialLength, "OldProfiles/Contents/DRM/{0}/SerialLength");
            _dic20.Add((int)Constant.Contents.eDRM_Extension, "OldProfiles/Contents/DRM/{0}/Extension");
            _dic20.Add((int)Constant.Contents.eDRM_ModelCode, "OldProfiles/Contents/DRM/{0}/ModelCode");
            _dic20.Add((int)Constant.Contents.eDRM_DeviceType, "OldProfiles/Contents/DRM/{0}/DeviceType");
            _dic20.Add((int)Constant.Contents.eDRM_Subscription, "OldProfiles/Contents/DRM/{0}/Subscription");
            _dic20.Add((int)Constant.Contents.eDRM_DefaultFolder_Internal, "OldProfiles/Contents/DRM/{0}/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eDRM_SerialNumberRef, "OldProfiles/Contents/DRM/SerialNumberRef");

            // File-system restrictions under "OldProfiles/Contents/". FileSystemRights keeps its
            // trailing slash in this table too.
            _dic20.Add((int)Constant.Contents.eFileSystem_FileSystemRights, "OldProfiles/Contents/FileSystem/SystemVolume/Restrictions/FileSystemRights/");
            _dic20.Add((int)Constant.Contents.eFileSystem_HiddenFiles, "OldProfiles/Contents/FileSystem/SystemVolume/Restrictions/HiddenFiles");
            _dic20.Add((int)Constant.Contents.eFileSystem_HiddenFolders, "OldProfiles/Contents/FileSystem/SystemVolume/Restrictions/HiddenFolders");
            _dic20.Add((int)Constant.Contents.eFileSystem_FreeSpace, "OldProfiles/Contents/FileSystem/SystemVolume/FreeSpace");

            // Flash and the text-like folders close the 2.0 contents entries. The SNote, SNote3
            // and SMemo2 folders are added by their own Init methods.
            _dic20.Add((int)Constant.Contents.eFlash_DefaultFolder_Internal, "OldProfiles/Contents/Flash/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eFlash_DefaultFolder_External, "OldProfiles/Contents/Flash/DefaultFolder/External");

            _dic20.Add((int)Constant.Contents.eText_DefaultFolder_Internal, "OldProfiles/Contents/Text/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eUCI_DefaultFolder_Internal, "OldProfiles/Contents/UCI/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eDNSE_DefaultFolder_Internal, "OldProfiles/Contents/DNSE/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.ePodcast_DefaultFolder_Internal, "OldProfiles/Contents/Podcast/DefaultFolder/Internal");
        }

        /***************************************************************************
         * BackupRestore
         ***************************************************************************/
        private static void InitBackupRestore()
        {
            // Registers backup/restore paths in three tables. The 1.0 entries live under
            // "Contents/BackupRestore", with one "Content:<name>" node per data kind and children
            // such as type, version, supportVersion and TargetFilePath. The _dic30 entries use
            // "Applications/Application:<name>/" with BnRFolderPath, Version, SupportVersion and
            // further children. The same per-application entries are repeated in _dic20 for
            // version "2.0".
            _dic10.Add((int)Constant.Contents.BnR, "Contents/BackupRestore");
            // The root-level version is written as ":version" directly after the node name,
            // whereas the child entries below use a "/version" segment.
            _dic10.Add((int)Constant.Contents.BnR_Version, "Contents/BackupRestore:version");
            _dic10.Add((int)Constant.Contents.BnR_MinVersion, "Contents/BackupRestore:version");

            // Phonebook registers type, version and supportVersion only. Most kinds below add a
            // TargetFilePath child as well.
            _dic10.Add((int)Constant.Contents.BnR_Content_Phonebook, "Contents/BackupRestore/Content:Phonebook");
            _dic10.Add((int)Constant.Contents.BnR_Content_Phonebook_Type, "Contents/BackupRestore/Content:Phonebook/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Phonebook_Version, "Contents/BackupRestore/Content:Phonebook/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Phonebook_SupportVersion, "Contents/BackupRestore/Content:Phonebook/supportVersion");

            _dic10.Add((int)Constant.Contents.BnR_Content_Calendar, "Contents/BackupRestore/Content:Calendar");
            _dic10.Add((int)Constant.Contents.BnR_Content_Calendar_Type, "Contents/BackupRestore/Content:Calendar/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Calendar_Version, "Contents/BackupRestore/Content:Calendar/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Calendar_SupportVersion, "Contents/BackupRestore/Content:Calendar/supportVersion");
            // The Calendar _Date key maps to a Detail node, not to a node named Date. The Network
            // and Email _Date keys follow the same naming.
            _dic10.Add((int)Constant.Contents.BnR_Content_Calendar_Date, "Contents/BackupRestore/Content:Calendar/Detail");

            _dic10.Add((int)Constant.Contents.BnR_Content_Memo, "Contents/BackupRestore/Content:Memo");
            _dic10.Add((int)Constant.Contents.BnR_Content_Memo_Type, "Contents/BackupRestore/Content:Memo/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Memo_Version, "Contents/BackupRestore/Content:Memo/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Memo_SupportVersion, "Contents/BackupRestore/Content:Memo/supportVersion");
            // _TargetPath keys resolve to TargetFilePath nodes in this table. In the 2.0 table
            // most of them resolve to BnRFolderPath instead, so the returned leaf name depends on
            // the version.
            _dic10.Add((int)Constant.Contents.BnR_Content_Memo_TargetPath, "Contents/BackupRestore/Content:Memo/TargetFilePath");

            _dic10.Add((int)Constant.Contents.BnR_Content_Task, "Contents/BackupRestore/Content:Task");
            _dic10.Add((int)Constant.Contents.BnR_Content_Task_Type, "Contents/BackupRestore/Content:Task/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Task_Version, "Contents/BackupRestore/Content:Task/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Task_SupportVersion, "Contents/BackupRestore/Content:Task/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Task_TargetPath, "Contents/BackupRestore/Content:Task/TargetFilePath");

            _dic10.Add((int)Constant.Contents.BnR_Content_Configuration, "Contents/BackupRestore/Content:Configuration");
            _dic10.Add((int)Constant.Contents.BnR_Content_Configuration_Type, "Contents/BackupRestore/Content:Configuration/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Configuration_Version, "Contents/BackupRestore/Content:Configuration/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Configuration_SupportVersion, "Contents/BackupRestore/Content:Configuration/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Configuration_TargetPath, "Contents/BackupRestore/Content:Configuration/TargetFilePath");

            // Bookmark registers type, version and TargetFilePath but no supportVersion entry.
            _dic10.Add((int)Constant.Contents.BnR_Content_Bookmark, "Contents/BackupRestore/Content:Bookmark");
            _dic10.Add((int)Constant.Contents.BnR_Content_Bookmark_Type, "Contents/BackupRestore/Content:Bookmark/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Bookmark_Version, "Contents/BackupRestore/Content:Bookmark/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Bookmark_TargetPath, "Contents/BackupRestore/Content:Bookmark/TargetFilePath");

            _dic10.Add((int)Constant.Contents.BnR_Content_Message, "Contents/BackupRestore/Content:Message");
            _dic10.Add((int)Constant.Contents.BnR_Content_Message_Type, "Contents/BackupRestore/Content:Message/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Message_Version, "Contents/BackupRestore/Content:Message/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Message_SupportVersion, "Contents/BackupRestore/Content:Message/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Message_TargetPath, "Contents/BackupRestore/Content:Message/TargetFilePath");

            _dic10.Add((int)Constant.Contents.BnR_Content_MusicSetting, "Contents/BackupRestore/Content:MusicSetting");
            _dic10.Add((int)Constant.Contents.BnR_Content_MusicSetting_Type, "Contents/BackupRestore/Content:MusicSetting/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_MusicSetting_Version, "Contents/BackupRestore/Content:MusicSetting/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_MusicSetting_SupportVersion, "Contents/BackupRestore/Content:MusicSetting/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_MusicSetting_TargetPath, "Contents/BackupRestore/Content:MusicSetting/TargetFilePath");

            _dic10.Add((int)Constant.Contents.BnR_Content_VideoSetting, "Contents/BackupRestore/Content:VideoSetting");
            _dic10.Add((int)Constant.Contents.BnR_Content_VideoSetting_Type, "Contents/BackupRestore/Content:VideoSetting/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_VideoSetting_Version, "Contents/BackupRestore/Content:VideoSetting/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_VideoSetting_SupportVersion, "Contents/BackupRestore/Content:VideoSetting/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_VideoSetting_TargetPath, "Contents/BackupRestore/Content:VideoSetting/TargetFilePath");

            _dic10.Add((int)Constant.Contents.BnR_Content_PhotoSetting, "Contents/BackupRestore/Content:PhotoSetting");
            _dic10.Add((int)Constant.Contents.BnR_Content_PhotoSetting_Type, "Contents/BackupRestore/Content:PhotoSetting/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_PhotoSetting_Version, "Contents/BackupRestore/Content:PhotoSetting/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_PhotoSetting_SupportVersion, "Contents/BackupRestore/Content:PhotoSetting/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_PhotoSetting_TargetPath, "Contents/BackupRestore/Content:PhotoSetting/TargetFilePath");

            _dic10.Add((int)Constant.Contents.BnR_Content_OthersSetting, "Contents/BackupRestore/Content:OthersSetting");
            _dic10.Add((int)Constant.Contents.BnR_Content_OthersSetting_Type, "Contents/BackupRestore/Content:OthersSetting/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_OthersSetting_Version, "Contents/BackupRestore/Content:OthersSetting/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_OthersSetting_SupportVersion, "Contents/BackupRestore/Content:OthersSetting/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_OthersSetting_TargetPath, "Contents/BackupRestore/Content:OthersSetting/TargetFilePath");

            // Media kinds (Music, MusicPlaylist, Video, Photo, Others) differ from the settings
            // kinds. Their _Type key maps to a FileExtension node rather than to type, and they
            // carry ExceptFolderPath instead of version data. MusicPlaylist is the one media kind
            // without ExceptFolderPath.
            _dic10.Add((int)Constant.Contents.BnR_Content_Music, "Contents/BackupRestore/Content:Music");
            _dic10.Add((int)Constant.Contents.BnR_Content_Music_Type, "Contents/BackupRestore/Content:Music/FileExtension");
            _dic10.Add((int)Constant.Contents.BnR_Content_Music_TargetPath, "Contents/BackupRestore/Content:Music/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_Music_ExceptFolderPath, "Contents/BackupRestore/Content:Music/ExceptFolderPath");

            _dic10.Add((int)Constant.Contents.BnR_Content_MusicPlaylist, "Contents/BackupRestore/Content:MusicPlaylist");
            _dic10.Add((int)Constant.Contents.BnR_Content_MusicPlaylist_Type, "Contents/BackupRestore/Content:MusicPlaylist/FileExtension");
            _dic10.Add((int)Constant.Contents.BnR_Content_MusicPlaylist_TargetPath, "Contents/BackupRestore/Content:MusicPlaylist/TargetFilePath");


            _dic10.Add((int)Constant.Contents.BnR_Content_Video, "Contents/BackupRestore/Content:Video");
            _dic10.Add((int)Constant.Contents.BnR_Content_Video_Type, "Contents/BackupRestore/Content:Video/FileExtension");
            _dic10.Add((int)Constant.Contents.BnR_Content_Video_TargetPath, "Contents/BackupRestore/Content:Video/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_Video_ExceptFolderPath, "Contents/BackupRestore/Content:Video/ExceptFolderPath");

            _dic10.Add((int)Constant.Contents.BnR_Content_Photo, "Contents/BackupRestore/Content:Photo");
            _dic10.Add((int)Constant.Contents.BnR_Content_Photo_Type, "Contents/BackupRestore/Content:Photo/FileExtension");
            _dic10.Add((int)Constant.Contents.BnR_Content_Photo_TargetPath, "Contents/BackupRestore/Content:Photo/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_Photo_ExceptFolderPath, "Contents/BackupRestore/Content:Photo/ExceptFolderPath");

            _dic10.Add((int)Constant.Contents.BnR_Content_Others, "Contents/BackupRestore/Content:Others");
            _dic10.Add((int)Constant.Contents.BnR_Content_Others_Type, "Contents/BackupRestore/Content:Others/FileExtension");
            _dic10.Add((int)Constant.Contents.BnR_Content_Others_TargetPath, "Contents/BackupRestore/Content:Others/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_Others_ExceptFolderPath, "Contents/BackupRestore/Content:Others/ExceptFolderPath");

            // Network and Email have the full set of children, including a Detail node for their
            // _Date key.
            _dic10.Add((int)Constant.Contents.BnR_Content_Network, "Contents/BackupRestore/Content:Network");
            _dic10.Add((int)Constant.Contents.BnR_Content_Network_Type, "Contents/BackupRestore/Content:Network/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Network_Version, "Contents/BackupRestore/Content:Network/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Network_SupportVersion, "Contents/BackupRestore/Content:Network/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Network_TargetPath, "Contents/BackupRestore/Content:Network/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_Network_Date, "Contents/BackupRestore/Content:Network/Detail");

            _dic10.Add((int)Constant.Contents.BnR_Content_Email, "Contents/BackupRestore/Content:Email");
            _dic10.Add((int)Constant.Contents.BnR_Content_Email_Type, "Contents/BackupRestore/Content:Email/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Email_Version, "Contents/BackupRestore/Content:Email/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Email_SupportVersion, "Contents/BackupRestore/Content:Email/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Email_TargetPath, "Contents/BackupRestore/Content:Email/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_Email_Date, "Contents/BackupRestore/Content:Email/Detail");

            _dic10.Add((int)Constant.Contents.BnR_Content_Logs, "Contents/BackupRestore/Content:Logs");
            _dic10.Add((int)Constant.Contents.BnR_Content_Logs_Type, "Contents/BackupRestore/Content:Logs/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Logs_Version, "Contents/BackupRestore/Content:Logs/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Logs_SupportVersion, "Contents/BackupRestore/Content:Logs/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Logs_TargetPath, "Contents/BackupRestore/Content:Logs/TargetFilePath");

            // Application, DRM, Java and Widget add a FileExtension entry alongside type.
            // Application, Java and Widget also have RestoreMetaData.
            _dic10.Add((int)Constant.Contents.BnR_Content_Application, "Contents/BackupRestore/Content:Application");
            _dic10.Add((int)Constant.Contents.BnR_Content_Application_Type, "Contents/BackupRestore/Content:Application/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Application_Version, "Contents/BackupRestore/Content:Application/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Application_SupportVersion, "Contents/BackupRestore/Content:Application/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Application_TargetPath, "Contents/BackupRestore/Content:Application/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_Application_FileExtension, "Contents/BackupRestore/Content:Application/FileExtension");
            _dic10.Add((int)Constant.Contents.BnR_Content_Application_RestoreMetaData, "Contents/BackupRestore/Content:Application/RestoreMetaData");

            _dic10.Add((int)Constant.Contents.BnR_Content_DRM, "Contents/BackupRestore/Content:DRM");
            _dic10.Add((int)Constant.Contents.BnR_Content_DRM_Type, "Contents/BackupRestore/Content:DRM/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_DRM_Version, "Contents/BackupRestore/Content:DRM/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_DRM_SupportVersion, "Contents/BackupRestore/Content:DRM/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_DRM_TargetPath, "Contents/BackupRestore/Content:DRM/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_DRM_FileExtension, "Contents/BackupRestore/Content:DRM/FileExtension");

            // SystemSettings points outside the BackupRestore subtree, at
            // "Contents/Configuration". In the 2.0 table it maps to the same path as
            // BnR_Content_Configuration.
            _dic10.Add((int)Constant.Contents.BnR_Content_SystemSettings, "Contents/Configuration");

            // For MyFile contents
            _dic10.Add((int)Constant.Contents.BnR_Content_MYFiles, "Contents/BackupRestore");

            _dic10.Add((int)Constant.Contents.BnR_Content_Java, "Contents/BackupRestore/Content:Java");
            _dic10.Add((int)Constant.Contents.BnR_Content_Java_Type, "Contents/BackupRestore/Content:Java/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Java_Version, "Contents/BackupRestore/Content:Java/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Java_SupportVersion, "Contents/BackupRestore/Content:Java/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Java_TargetPath, "Contents/BackupRestore/Content:Java/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_Java_FileExtension, "Contents/BackupRestore/Content:Java/FileExtension");
            _dic10.Add((int)Constant.Contents.BnR_Content_Java_RestoreMetaData, "Contents/BackupRestore/Content:Java/RestoreMetaData");

            // Navigation has type, the version pair and a target path, but no FileExtension.
            _dic10.Add((int)Constant.Contents.BnR_Content_Navigation, "Contents/BackupRestore/Content:Navigation");
            _dic10.Add((int)Constant.Contents.BnR_Content_Navigation_Type, "Contents/BackupRestore/Content:Navigation/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Navigation_Version, "Contents/BackupRestore/Content:Navigation/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Navigation_SupportVersion, "Contents/BackupRestore/Content:Navigation/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Navigation_TargetPath, "Contents/BackupRestore/Content:Navigation/TargetFilePath");

            _dic10.Add((int)Constant.Contents.BnR_Content_Widget, "Contents/BackupRestore/Content:Widget");
            _dic10.Add((int)Constant.Contents.BnR_Content_Widget_Type, "Contents/BackupRestore/Content:Widget/type");
            _dic10.Add((int)Constant.Contents.BnR_Content_Widget_Version, "Contents/BackupRestore/Content:Widget/version");
            _dic10.Add((int)Constant.Contents.BnR_Content_Widget_SupportVersion, "Contents/BackupRestore/Content:Widget/supportVersion");
            _dic10.Add((int)Constant.Contents.BnR_Content_Widget_TargetPath, "Contents/BackupRestore/Content:Widget/TargetFilePath");
            _dic10.Add((int)Constant.Contents.BnR_Content_Widget_FileExtension, "Contents/BackupRestore/Content:Widget/FileExtension");
            _dic10.Add((int)Constant.Contents.BnR_Content_Widget_RestoreMetaData, "Contents/BackupRestore/Content:Widget/RestoreMetaData");

            // From here each kind has only a top-level Content node, with no children. The names
            // after "Content:" keep the case written here, such as Minidiary and Penmemo.
            _dic10.Add((int)Constant.Contents.BnR_Content_MiniDiary, "Contents/BackupRestore/Content:Minidiary");
            _dic10.Add((int)Constant.Contents.BnR_Content_PenMemo, "Contents/BackupRestore/Content:Penmemo");
            _dic10.Add((int)Constant.Contents.BnR_Content_EBook, "Contents/BackupRestore/Content:EBook");

			_dic10.Add((int)Constant.Contents.BnR_Content_EBookSetting, "Contents/BackupRestore/Content:EBookSetting");

            _dic10.Add((int)Constant.Contents.BnR_Content_SMemo, "Contents/BackupRestore/Content:SMemo");

            _dic10.Add((int)Constant.Contents.BnR_Content_SNote, "Contents/BackupRestore/Content:SNote");

            _dic10.Add((int)Constant.Contents.BnR_Content_SMemo2, "Contents/BackupRestore/Content:SMemo2");
            _dic10.Add((int)Constant.Contents.BnR_Content_TMemo2, "Contents/BackupRestore/Content:TMemo2");
            _dic10.Add((int)Constant.Contents.BnR_Content_RSS, "Contents/BackupRestore/Content:SNote3");


            // Start of the _dic30 block, reached only through GetPath with a null or empty
            // version. Each application here has BnRFolderPath, Version, SupportVersion, Platform
            // and Compatibility entries. Most add EncryptionFile, and some add FileList,
            // BackupType, DefaultXml, Detail or Extension. Calllog has the five common entries
            // only.
            _dic30.Add((int)Constant.Contents.BnR_Content_CallLog_Backup_Folder_Name, "Applications/Application:Calllog/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_CallLog_Version, "Applications/Application:Calllog/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_CallLog_SupportVersion, "Applications/Application:Calllog/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_CallLog_Platform, "Applications/Application:Calllog/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_CallLog_Compatibility, "Applications/Application:Calllog/Compatibility");

            _dic30.Add((int)Constant.Contents.BnR_Content_Wallpaper_Backup_Folder_Name, "Applications/Application:Wallpaper/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_Wallpaper_Version, "Applications/Application:Wallpaper/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_Wallpaper_SupportVersion, "Applications/Application:Wallpaper/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_Wallpaper_Encryptionfile, "Applications/Application:Wallpaper/EncryptionFile");
            _dic30.Add((int)Constant.Contents.BnR_Content_Wallpaper_Platform, "Applications/Application:Wallpaper/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_Wallpaper_Compatibility, "Applications/Application:Wallpaper/Compatibility");

            _dic30.Add((int)Constant.Contents.BnR_Content_Alarm_Backup_Folder_Name, "Applications/Application:Alarm/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_Alarm_Version, "Applications/Application:Alarm/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_Alarm_SupportVersion, "Applications/Application:Alarm/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_Alarm_EncryptionFile, "Applications/Application:Alarm/EncryptionFile");
            _dic30.Add((int)Constant.Contents.BnR_Content_Alarm_Platform, "Applications/Application:Alarm/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_Alarm_Compatibility, "Applications/Application:Alarm/Compatibility");
            // Alarm is the only application with a DefaultXml entry.
            _dic30.Add((int)Constant.Contents.BnR_Content_Alarm_DefaultXml, "Applications/Application:Alarm/DefaultXml");

            _dic30.Add((int)Constant.Contents.BnR_Content_SHealth_Backup_Folder_Name, "Applications/Application:Shealth/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_SHealth_Version, "Applications/Application:Shealth/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_SHealth_SupportVersion, "Applications/Application:Shealth/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_SHealth_EncryptionFile, "Applications/Application:Shealth/EncryptionFile");
            _dic30.Add((int)Constant.Contents.BnR_Content_SHealth_Platform, "Applications/Application:Shealth/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_SHealth_Compatibility, "Applications/Application:Shealth/Compatibility");

            // NMemo has three extra entries (Extension, FileList, AdditionalBnRType) that only
            // _dic30 registers. The _dic20 NMemo block stops at Compatibility, so those three keys
            // return null for version "2.0".
            _dic30.Add((int)Constant.Contents.BnR_Content_NMemo_Backup_Folder_Name, "Applications/Application:NMemo/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_NMemo_Version, "Applications/Application:NMemo/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_NMemo_SupportVersion, "Applications/Application:NMemo/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_NMemo_EncryptionFile, "Applications/Application:NMemo/EncryptionFile");
            _dic30.Add((int)Constant.Contents.BnR_Content_NMemo_Platform, "Applications/Application:NMemo/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_NMemo_Compatibility, "Applications/Application:NMemo/Compatibility");
            _dic30.Add((int)Constant.Contents.BnR_Content_NMemo_Extension, "Applications/Application:NMemo/Extension");
            _dic30.Add((int)Constant.Contents.BnR_Content_NMemo_FileList, "Applications/Application:NMemo/FileList");
            _dic30.Add((int)Constant.Contents.BnR_Content_NMemo_AdditionalBnRType, "Applications/Application:NMemo/AdditionalBnRType");

            // StoryAlbum and Ringtone further down both add FileList and BackupType entries.
            _dic30.Add((int)Constant.Contents.BnR_Content_StoryAlbum_Backup_Folder_Name, "Applications/Application:StoryAlbum/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_StoryAlbum_Version, "Applications/Application:StoryAlbum/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_StoryAlbum_SupportVersion, "Applications/Application:StoryAlbum/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_StoryAlbum_EncryptionFile, "Applications/Application:StoryAlbum/EncryptionFile");
            _dic30.Add((int)Constant.Contents.BnR_Content_StoryAlbum_Platform, "Applications/Application:StoryAlbum/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_StoryAlbum_Compatibility, "Applications/Application:StoryAlbum/Compatibility");
            _dic30.Add((int)Constant.Contents.BnR_Content_StoryAlbum_FileList, "Applications/Application:StoryAlbum/FileList");
            _dic30.Add((int)Constant.Contents.BnR_Content_StoryAlbum_BackupType, "Applications/Application:StoryAlbum/BackupType");

            // LocationServiceGartatra has the five common entries plus EncryptionFile, like
            // LockScreen and Radio.
            _dic30.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_Backup_Folder_Name, "Applications/Application:LocationServiceGartatra/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_Version, "Applications/Application:LocationServiceGartatra/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_SupportVersion, "Applications/Application:LocationServiceGartatra/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_EncryptionFile, "Applications/Application:LocationServiceGartatra/EncryptionFile");
            _dic30.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_Platform, "Applications/Application:LocationServiceGartatra/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_Compatibility, "Applications/Application:LocationServiceGartatra/Compatibility");

            _dic30.Add((int)Constant.Contents.BnR_Content_WIFI_Backup_Folder_Name, "Applications/Application:WIFI/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_WIFI_Version, "Applications/Application:WIFI/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_WIFI_SupportVersion, "Applications/Application:WIFI/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_WIFI_EncryptionFile, "Applications/Application:WIFI/EncryptionFile");
            _dic30.Add((int)Constant.Contents.BnR_Content_WIFI_Platform, "Applications/Application:WIFI/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_WIFI_Compatibility, "Applications/Application:WIFI/Compatibility");
            // WIFI adds a Detail node, comparable to the Network and Email Detail entries in the
            // 1.0 block.
            _dic30.Add((int)Constant.Contents.BnR_Content_WIFI_Detail, "Applications/Application:WIFI/Detail");

            _dic30.Add((int)Constant.Contents.BnR_Content_LockScreen_Backup_Folder_Name, "Applications/Application:LockScreen/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_LockScreen_Version, "Applications/Application:LockScreen/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_LockScreen_SupportVersion, "Applications/Application:LockScreen/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_LockScreen_EncryptionFile, "Applications/Application:LockScreen/EncryptionFile");
            _dic30.Add((int)Constant.Contents.BnR_Content_LockScreen_Platform, "Applications/Application:LockScreen/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_LockScreen_Compatibility, "Applications/Application:LockScreen/Compatibility");

            _dic30.Add((int)Constant.Contents.BnR_Content_Ringtone_Backup_Folder_Name, "Applications/Application:Ringtone/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_Ringtone_Version, "Applications/Application:Ringtone/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_Ringtone_SupportVersion, "Applications/Application:Ringtone/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_Ringtone_EncryptionFile, "Applications/Application:Ringtone/EncryptionFile");
            // BnR_Content_Ringtone_Patform resolves to the Platform node, like the other
            // applications' platform keys.
            _dic30.Add((int)Constant.Contents.BnR_Content_Ringtone_Patform, "Applications/Application:Ringtone/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_Ringtone_Compatibility, "Applications/Application:Ringtone/Compatibility");
            _dic30.Add((int)Constant.Contents.BnR_Content_Ringtone_FileList, "Applications/Application:Ringtone/FileList");
            _dic30.Add((int)Constant.Contents.BnR_Content_Ringtone_BackupType, "Applications/Application:Ringtone/BackupType");

            _dic30.Add((int)Constant.Contents.BnR_Content_Radio_Backup_Folder_Name, "Applications/Application:Radio/BnRFolderPath");
            _dic30.Add((int)Constant.Contents.BnR_Content_Radio_Version, "Applications/Application:Radio/Version");
            _dic30.Add((int)Constant.Contents.BnR_Content_Radio_SupportVersion, "Applications/Application:Radio/SupportVersion");
            _dic30.Add((int)Constant.Contents.BnR_Content_Radio_EncryptionFile, "Applications/Application:Radio/EncryptionFile");
            _dic30.Add((int)Constant.Contents.BnR_Content_Radio_Platform, "Applications/Application:Radio/Platform");
            _dic30.Add((int)Constant.Contents.BnR_Content_Radio_Compatibility, "Applications/Application:Radio/Compatibility");

            // Start of the 2.0 backup/restore entries. Phonebook, Calendar, Memo, Task, Message
            // and the MYFiles root keep an "OldProfiles/BackupRestore" root. The remaining kinds
            // move to "Applications/Application:<name>", where most _TargetPath keys map to
            // BnRFolderPath and media _Type keys map to Extension.
            _dic20.Add((int)Constant.Contents.BnR, "OldProfiles/BackupRestore");
            _dic20.Add((int)Constant.Contents.BnR_Version, "OldProfiles/BackupRestore:version");
            _dic20.Add((int)Constant.Contents.BnR_MinVersion, "OldProfiles/BackupRestore:version");

            _dic20.Add((int)Constant.Contents.BnR_Content_Phonebook, "OldProfiles/BackupRestore/Content:Phonebook");
            _dic20.Add((int)Constant.Contents.BnR_Content_Phonebook_Type, "OldProfiles/BackupRestore/Content:Phonebook/type");
            _dic20.Add((int)Constant.Contents.BnR_Content_Phonebook_Version, "OldProfiles/BackupRestore/Content:Phonebook/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Phonebook_SupportVersion, "OldProfiles/BackupRestore/Content:Phonebook/supportVersion");

            _dic20.Add((int)Constant.Contents.BnR_Content_Calendar, "OldProfiles/BackupRestore/Content:Calendar");
            _dic20.Add((int)Constant.Contents.BnR_Content_Calendar_Type, "OldProfiles/BackupRestore/Content:Calendar/type");
            _dic20.Add((int)Constant.Contents.BnR_Content_Calendar_Version, "OldProfiles/BackupRestore/Content:Calendar/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Calendar_SupportVersion, "OldProfiles/BackupRestore/Content:Calendar/supportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Calendar_Date, "OldProfiles/BackupRestore/Content:Calendar/Detail");

            _dic20.Add((int)Constant.Contents.BnR_Content_Memo, "OldProfiles/BackupRestore/Content:Memo");
            _dic20.Add((int)Constant.Contents.BnR_Content_Memo_Type, "OldProfiles/BackupRestore/Content:Memo/type");
            _dic20.Add((int)Constant.Contents.BnR_Content_Memo_Version, "OldProfiles/BackupRestore/Content:Memo/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Memo_SupportVersion, "OldProfiles/BackupRestore/Content:Memo/supportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Memo_TargetPath, "OldProfiles/BackupRestore/Content:Memo/TargetFilePath");

            _dic20.Add((int)Constant.Contents.BnR_Content_Task, "OldProfiles/BackupRestore/Content:Task");
            _dic20.Add((int)Constant.Contents.BnR_Content_Task_Type, "OldProfiles/BackupRestore/Content:Task/type");
            _dic20.Add((int)Constant.Contents.BnR_Content_Task_Version, "OldProfiles/BackupRestore/Content:Task/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Task_SupportVersion, "OldProfiles/BackupRestore/Content:Task/supportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Task_TargetPath, "OldProfiles/BackupRestore/Content:Task/TargetFilePath");

            _dic20.Add((int)Constant.Contents.BnR_Content_Configuration, "Applications/Application:Configuration");
            _dic20.Add((int)Constant.Contents.BnR_Content_Configuration_Type, "Applications/Application:Configuration:Configuration/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Configuration_Version, "Applications/Application:Configuration:Configuration/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Configuration_SupportVersion, "Applications/Application:Configuration:Configuration/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Configuration_TargetPath, "Applications/Application:Configuration:Configuration/BnRFolderPath");

            _dic20.Add((int)Constant.Contents.BnR_Content_Bookmark, "Applications/Application:Bookmark");
            _dic20.Add((int)Constant.Contents.BnR_Content_Bookmark_Type, "Applications/Application:Bookmark/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Bookmark_Version, "Applications/Application:Bookmark/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Bookmark_TargetPath, "Applications/Application:Bookmark/BnRFolderPath");

            // Message stays under OldProfiles like Phonebook, but its _Type key maps to
            // Compatibility as in the Applications entries.
            _dic20.Add((int)Constant.Contents.BnR_Content_Message, "OldProfiles/BackupRestore/Content:Message");
            _dic20.Add((int)Constant.Contents.BnR_Content_Message_Type, "OldProfiles/BackupRestore/Content:Message/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Message_Version, "OldProfiles/BackupRestore/Content:Message/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Message_SupportVersion, "OldProfiles/BackupRestore/Content:Message/supportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Message_TargetPath, "OldProfiles/BackupRestore/Content:Message/TargetFilePath");

            // The settings kinds map _Type to Compatibility, use lower-case version,
            // SupportVersion, and BnRFolderPath for _TargetPath.
            _dic20.Add((int)Constant.Contents.BnR_Content_MusicSetting, "Applications/Application:MusicSetting");
            _dic20.Add((int)Constant.Contents.BnR_Content_MusicSetting_Type, "Applications/Application:MusicSetting/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_MusicSetting_Version, "Applications/Application:MusicSetting/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_MusicSetting_SupportVersion, "Applications/Application:MusicSetting/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_MusicSetting_TargetPath, "Applications/Application:MusicSetting/BnRFolderPath");

            _dic20.Add((int)Constant.Contents.BnR_Content_VideoSetting, "Applications/Application:VideoSetting");
            _dic20.Add((int)Constant.Contents.BnR_Content_VideoSetting_Type, "Applications/Application:VideoSetting/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_VideoSetting_Version, "Applications/Application:VideoSetting/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_VideoSetting_SupportVersion, "Applications/Application:VideoSetting/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_VideoSetting_TargetPath, "Applications/Application:VideoSetting/BnRFolderPath");

            _dic20.Add((int)Constant.Contents.BnR_Content_PhotoSetting, "Applications/Application:PhotoSetting");
            _dic20.Add((int)Constant.Contents.BnR_Content_PhotoSetting_Type, "Applications/Application:PhotoSetting/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_PhotoSetting_Version, "Applications/Application:PhotoSetting/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_PhotoSetting_SupportVersion, "Applications/Application:PhotoSetting/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_PhotoSetting_TargetPath, "Applications/Application:PhotoSetting/BnRFolderPath");

            _dic20.Add((int)Constant.Contents.BnR_Content_OthersSetting, "Applications/Application:OthersSetting");
            _dic20.Add((int)Constant.Contents.BnR_Content_OthersSetting_Type, "Applications/Application:OthersSetting/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_OthersSetting_Version, "Applications/Application:OthersSetting/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_OthersSetting_SupportVersion, "Applications/Application:OthersSetting/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_OthersSetting_TargetPath, "Applications/Application:OthersSetting/BnRFolderPath");

            // Media kinds map _Type to Extension here, where 1.0 uses FileExtension, and keep
            // ExceptFolderPath unchanged.
            _dic20.Add((int)Constant.Contents.BnR_Content_Music, "Applications/Application:Music");
            _dic20.Add((int)Constant.Contents.BnR_Content_Music_Type, "Applications/Application:Music/Extension");
            _dic20.Add((int)Constant.Contents.BnR_Content_Music_TargetPath, "Applications/Application:Music/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Music_ExceptFolderPath, "Applications/Application:Music/ExceptFolderPath");

            _dic20.Add((int)Constant.Contents.BnR_Content_MusicPlaylist, "Applications/Application:MusicPlaylist");
            _dic20.Add((int)Constant.Contents.BnR_Content_MusicPlaylist_Type, "Applications/Application:MusicPlaylist/Extension");
            _dic20.Add((int)Constant.Contents.BnR_Content_MusicPlaylist_TargetPath, "Applications/Application:MusicPlaylist/BnRFolderPath");


            _dic20.Add((int)Constant.Contents.BnR_Content_Video, "Applications/Application:Video");
            _dic20.Add((int)Constant.Contents.BnR_Content_Video_Type, "Applications/Application:Video/Extension");
            _dic20.Add((int)Constant.Contents.BnR_Content_Video_TargetPath, "Applications/Application:Video/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Video_ExceptFolderPath, "Applications/Application:Video/ExceptFolderPath");

            _dic20.Add((int)Constant.Contents.BnR_Content_Photo, "Applications/Application:Photo");
            _dic20.Add((int)Constant.Contents.BnR_Content_Photo_Type, "Applications/Application:Photo/Extension");
            _dic20.Add((int)Constant.Contents.BnR_Content_Photo_TargetPath, "Applications/Application:Photo/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Photo_ExceptFolderPath, "Applications/Application:Photo/ExceptFolderPath");

            _dic20.Add((int)Constant.Contents.BnR_Content_Others, "Applications/Application:Others");
            _dic20.Add((int)Constant.Contents.BnR_Content_Others_Type, "Applications/Application:Others/Extension");
            _dic20.Add((int)Constant.Contents.BnR_Content_Others_TargetPath, "Applications/Application:Others/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Others_ExceptFolderPath, "Applications/Application:Others/ExceptFolderPath");

            _dic20.Add((int)Constant.Contents.BnR_Content_Network, "Applications/Application:Network");
            _dic20.Add((int)Constant.Contents.BnR_Content_Network_Type, "Applications/Application:Network/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Network_Version, "Applications/Application:Network/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Network_SupportVersion, "Applications/Application:Network/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Network_TargetPath, "Applications/Application:Network/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Network_Date, "Applications/Application:Network/Detail");

            _dic20.Add((int)Constant.Contents.BnR_Content_Email, "Applications/Application:Email");
            _dic20.Add((int)Constant.Contents.BnR_Content_Email_Type, "Applications/Application:Email/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Email_Version, "Applications/Application:Email/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Email_SupportVersion, "Applications/Application:Email/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Email_TargetPath, "Applications/Application:Email/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Email_Date, "Applications/Application:Email/Detail");

            _dic20.Add((int)Constant.Contents.BnR_Content_Logs, "Applications/Application:Logs");
            _dic20.Add((int)Constant.Contents.BnR_Content_Logs_Type, "Applications/Application:Logs/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Logs_Version, "Applications/Application:Logs/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Logs_SupportVersion, "Applications/Application:Logs/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Logs_TargetPath, "Applications/Application:Logs/BnRFolderPath");

            _dic20.Add((int)Constant.Contents.BnR_Content_Application, "Applications/Application:Application");
            _dic20.Add((int)Constant.Contents.BnR_Content_Application_Type, "Applications/Application:Application/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Application_Version, "Applications/Application:Application/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Application_SupportVersion, "Applications/Application:Application/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Application_TargetPath, "Applications/Application:Application/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Application_FileExtension, "Applications/Application:Application/Extension");
            _dic20.Add((int)Constant.Contents.BnR_Content_Application_RestoreMetaData, "Applications/Application:Application/RestoreMetaData");

            _dic20.Add((int)Constant.Contents.BnR_Content_DRM, "Applications/Application:DRM");
            _dic20.Add((int)Constant.Contents.BnR_Content_DRM_Type, "Applications/Application:DRM/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_DRM_Version, "Applications/Application:DRM/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_DRM_SupportVersion, "Applications/Application:DRM/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_DRM_TargetPath, "Applications/Application:DRM/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_DRM_FileExtension, "Applications/Application:DRM/Extension");

            _dic20.Add((int)Constant.Contents.BnR_Content_SystemSettings, "Applications/Application:Configuration");

            // For MyFile contents
            _dic20.Add((int)Constant.Contents.BnR_Content_MYFiles, "OldProfiles/BackupRestore");

            // Java, Navigation and Widget map _Type to Compatibility but keep the 1.0 leaf names
            // supportVersion, TargetFilePath and FileExtension under the new Applications root.
            // The settings kinds above switch to SupportVersion and BnRFolderPath instead.
            _dic20.Add((int)Constant.Contents.BnR_Content_Java, "Applications/Application:Java");
            _dic20.Add((int)Constant.Contents.BnR_Content_Java_Type, "Applications/Application:Java/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Java_Version, "Applications/Application:Java/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Java_SupportVersion, "Applications/Application:Java/supportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Java_TargetPath, "Applications/Application:Java/TargetFilePath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Java_FileExtension, "Applications/Application:Java/FileExtension");
            _dic20.Add((int)Constant.Contents.BnR_Content_Java_RestoreMetaData, "Applications/Application:Java/RestoreMetaData");

            _dic20.Add((int)Constant.Contents.BnR_Content_Navigation, "Applications/Application:Navigation");
            _dic20.Add((int)Constant.Contents.BnR_Content_Navigation_Type, "Applications/Application:Navigation/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Navigation_Version, "Applications/Application:Navigation/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Navigation_SupportVersion, "Applications/Application:Navigation/supportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Navigation_TargetPath, "Applications/Application:Navigation/TargetFilePath");

            _dic20.Add((int)Constant.Contents.BnR_Content_Widget, "Applications/Application:Widget");
            _dic20.Add((int)Constant.Contents.BnR_Content_Widget_Type, "Applications/Application:Widget/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Widget_Version, "Applications/Application:Widget/version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Widget_SupportVersion, "Applications/Application:Widget/supportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Widget_TargetPath, "Applications/Application:Widget/TargetFilePath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Widget_FileExtension, "Applications/Application:Widget/FileExtension");
            _dic20.Add((int)Constant.Contents.BnR_Content_Widget_RestoreMetaData, "Applications/Application:Widget/RestoreMetaData");

            // Single-node kinds, each an Application:<name> path with no children, mirroring the
            // 1.0 single-node block.
            _dic20.Add((int)Constant.Contents.BnR_Content_MiniDiary, "Applications/Application:Minidiary");
            _dic20.Add((int)Constant.Contents.BnR_Content_PenMemo, "Applications/Application:Penmemo");
            _dic20.Add((int)Constant.Contents.BnR_Content_EBook, "Applications/Application:EBook");

			_dic20.Add((int)Constant.Contents.BnR_Content_EBookSetting, "Applications/Application:EBookSetting");

            _dic20.Add((int)Constant.Contents.BnR_Content_SMemo, "Applications/Application:SMemo");

            _dic20.Add((int)Constant.Contents.BnR_Content_SNote, "Applications/Application:SNote");

            _dic20.Add((int)Constant.Contents.BnR_Content_SMemo2, "Applications/Application:SMemo2");
            _dic20.Add((int)Constant.Contents.BnR_Content_TMemo2, "Applications/Application:TMemo2");
            _dic20.Add((int)Constant.Contents.BnR_Content_RSS, "Applications/Application:SNote3");

            // Each per-application entry here repeats the _dic30 path for the same key. These keys
            // therefore give the same result for version "2.0" and for a null or empty version.
            _dic20.Add((int)Constant.Contents.BnR_Content_CallLog_Backup_Folder_Name, "Applications/Application:Calllog/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_CallLog_Version, "Applications/Application:Calllog/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_CallLog_SupportVersion, "Applications/Application:Calllog/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_CallLog_Platform, "Applications/Application:Calllog/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_CallLog_Compatibility, "Applications/Application:Calllog/Compatibility");

            _dic20.Add((int)Constant.Contents.BnR_Content_Wallpaper_Backup_Folder_Name, "Applications/Application:Wallpaper/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Wallpaper_Version, "Applications/Application:Wallpaper/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Wallpaper_SupportVersion, "Applications/Application:Wallpaper/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Wallpaper_Encryptionfile, "Applications/Application:Wallpaper/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_Wallpaper_Platform, "Applications/Application:Wallpaper/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_Wallpaper_Compatibility, "Applications/Application:Wallpaper/Compatibility");

            _dic20.Add((int)Constant.Contents.BnR_Content_Alarm_Backup_Folder_Name, "Applications/Application:Alarm/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Alarm_Version, "Applications/Application:Alarm/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Alarm_SupportVersion, "Applications/Application:Alarm/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Alarm_EncryptionFile, "Applications/Application:Alarm/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_Alarm_Platform, "Applications/Application:Alarm/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_Alarm_Compatibility, "Applications/Application:Alarm/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Alarm_DefaultXml, "Applications/Application:Alarm/DefaultXml");

            _dic20.Add((int)Constant.Contents.BnR_Content_SHealth_Backup_Folder_Name, "Applications/Application:Shealth/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_SHealth_Version, "Applications/Application:Shealth/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_SHealth_SupportVersion, "Applications/Application:Shealth/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_SHealth_EncryptionFile, "Applications/Application:Shealth/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_SHealth_Platform, "Applications/Application:Shealth/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_SHealth_Compatibility, "Applications/Application:Shealth/Compatibility");

            // Six NMemo entries only; the three extra NMemo keys exist in _dic30 alone.
            _dic20.Add((int)Constant.Contents.BnR_Content_NMemo_Backup_Folder_Name, "Applications/Application:NMemo/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_NMemo_Version, "Applications/Application:NMemo/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_NMemo_SupportVersion, "Applications/Application:NMemo/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_NMemo_EncryptionFile, "Applications/Application:NMemo/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_NMemo_Platform, "Applications/Application:NMemo/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_NMemo_Compatibility, "Applications/Application:NMemo/Compatibility");

            _dic20.Add((int)Constant.Contents.BnR_Content_StoryAlbum_Backup_Folder_Name, "Applications/Application:StoryAlbum/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_StoryAlbum_Version, "Applications/Application:StoryAlbum/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_StoryAlbum_SupportVersion, "Applications/Application:StoryAlbum/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_StoryAlbum_EncryptionFile, "Applications/Application:StoryAlbum/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_StoryAlbum_Platform, "Applications/Application:StoryAlbum/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_StoryAlbum_Compatibility, "Applications/Application:StoryAlbum/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_StoryAlbum_FileList, "Applications/Application:StoryAlbum/FileList");
            _dic20.Add((int)Constant.Contents.BnR_Content_StoryAlbum_BackupType, "Applications/Application:StoryAlbum/BackupType");

            _dic20.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_Backup_Folder_Name, "Applications/Application:LocationServiceGartatra/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_Version, "Applications/Application:LocationServiceGartatra/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_SupportVersion, "Applications/Application:LocationServiceGartatra/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_EncryptionFile, "Applications/Application:LocationServiceGartatra/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_Platform, "Applications/Application:LocationServiceGartatra/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_LocationServiceGartatra_Compatibility, "Applications/Application:LocationServiceGartatra/Compatibility");

            _dic20.Add((int)Constant.Contents.BnR_Content_WIFI_Backup_Folder_Name, "Applications/Application:WIFI/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_WIFI_Version, "Applications/Application:WIFI/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_WIFI_SupportVersion, "Applications/Application:WIFI/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_WIFI_EncryptionFile, "Applications/Application:WIFI/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_WIFI_Platform, "Applications/Application:WIFI/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_WIFI_Compatibility, "Applications/Application:WIFI/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_WIFI_Detail, "Applications/Application:WIFI/Detail");

            _dic20.Add((int)Constant.Contents.BnR_Content_LockScreen_Backup_Folder_Name, "Applications/Application:LockScreen/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_LockScreen_Version, "Applications/Application:LockScreen/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_LockScreen_SupportVersion, "Applications/Application:LockScreen/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_LockScreen_EncryptionFile, "Applications/Application:LockScreen/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_LockScreen_Platform, "Applications/Application:LockScreen/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_LockScreen_Compatibility, "Applications/Application:LockScreen/Compatibility");

            _dic20.Add((int)Constant.Contents.BnR_Content_Ringtone_Backup_Folder_Name, "Applications/Application:Ringtone/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Ringtone_Version, "Applications/Application:Ringtone/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Ringtone_SupportVersion, "Applications/Application:Ringtone/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Ringtone_EncryptionFile, "Applications/Application:Ringtone/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_Ringtone_Patform, "Applications/Application:Ringtone/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_Ringtone_Compatibility, "Applications/Application:Ringtone/Compatibility");
            _dic20.Add((int)Constant.Contents.BnR_Content_Ringtone_FileList, "Applications/Application:Ringtone/FileList");
            _dic20.Add((int)Constant.Contents.BnR_Content_Ringtone_BackupType, "Applications/Application:Ringtone/BackupType");

            _dic20.Add((int)Constant.Contents.BnR_Content_Radio_Backup_Folder_Name, "Applications/Application:Radio/BnRFolderPath");
            _dic20.Add((int)Constant.Contents.BnR_Content_Radio_Version, "Applications/Application:Radio/Version");
            _dic20.Add((int)Constant.Contents.BnR_Content_Radio_SupportVersion, "Applications/Application:Radio/SupportVersion");
            _dic20.Add((int)Constant.Contents.BnR_Content_Radio_EncryptionFile, "Applications/Application:Radio/EncryptionFile");
            _dic20.Add((int)Constant.Contents.BnR_Content_Radio_Platform, "Applications/Application:Radio/Platform");
            _dic20.Add((int)Constant.Contents.BnR_Content_Radio_Compatibility, "Applications/Application:Radio/Compatibility");
        }

        /***************************************************************************
         * Phonebook
         ***************************************************************************/
        private static void InitPhonebookDictionary()
        {
            // Fills the phonebook tables for three profile layouts. _dic10 holds the 1.0 layout,
            // and _dic11 holds the entries whose layout changed in 1.1 plus the keys new in 1.1.
            // _dic20 repeats most of 1.0 with the 1.1 layout merged in. Because version 1.1 reads
            // _dic11 first, a key registered in both tables gets the 1.1 path for that version.
            _dic10.Add((int)Constant.Phonebook.eMaxItemCount, "Phonebook/MaxItemCount");
            // eEnums ends in a slash and eEnum ends in "Enum:" with no name, so both read as
            // prefixes. The eEnum_... keys that follow carry a full enum name.
            _dic10.Add((int)Constant.Phonebook.eEnums, "Phonebook/Enums/");
            _dic10.Add((int)Constant.Phonebook.eGUITemplate, "Phonebook/GUITemplate");
            _dic10.Add((int)Constant.Phonebook.eEnum, "Phonebook/Enums/Enum:");
            _dic10.Add((int)Constant.Phonebook.eEnum_TelType, "Phonebook/Enums/Enum:TEL_TYPE");
            _dic10.Add((int)Constant.Phonebook.eEnum_GeneralType, "Phonebook/Enums/Enum:GENERAL_TYPE");
            _dic10.Add((int)Constant.Phonebook.eEnum_AddressType, "Phonebook/Enums/Enum:ADDRESS_TYPE");
            _dic10.Add((int)Constant.Phonebook.eEnum_MessengerType, "Phonebook/Enums/Enum:MESSENGER_TYPE");
            _dic10.Add((int)Constant.Phonebook.eEnum_OrgType, "Phonebook/Enums/Enum:ORG_TYPE");
            _dic10.Add((int)Constant.Phonebook.eDataField_Photo, "Phonebook/DataField/Photo");
            _dic10.Add((int)Constant.Phonebook.eIconPath, "Phonebook/IconPath");
            _dic10.Add((int)Constant.Phonebook.eMaxSpeedDialCount, "Phonebook/MaxSpeedDialCount");
            _dic10.Add((int)Constant.Phonebook.eSpeedDialStartIndex, "Phonebook/SpeedDialStartIndex");
            _dic10.Add((int)Constant.Phonebook.eInvalidSpeedDial, "Phonebook/InvalidSpeedDial");
            _dic10.Add((int)Constant.Phonebook.eDialChar, "Phonebook/DialChar");
            _dic10.Add((int)Constant.Phonebook.eMultipleAccount, "Phonebook/MultipleAccount");
            _dic10.Add((int)Constant.Phonebook.eSupportSync, "Phonebook/SupportSync");
            _dic10.Add((int)Constant.Phonebook.eLunarCalendar, "Phonebook/LunarCalendar");
            _dic10.Add((int)Constant.Phonebook.eTwoPhoneModeBusinessDefaultGroupIndex, "Phonebook/TwoPhoneModeBusinessDefaultGroupIndex");
            // Name parts live under Names/. In 1.0 NickName is one of them, while 1.1 and 2.0 move
            // it to Nicknames/Nickname/Name.
            _dic10.Add((int)Constant.Phonebook.eDataField_TitleName, "Phonebook/DataField/Names/TitleName");
            _dic10.Add((int)Constant.Phonebook.eDataField_FirstName, "Phonebook/DataField/Names/FirstName");
            _dic10.Add((int)Constant.Phonebook.eDataField_MiddleName, "Phonebook/DataField/Names/MiddleName");
            _dic10.Add((int)Constant.Phonebook.eDataField_LastName, "Phonebook/DataField/Names/LastName");
            _dic10.Add((int)Constant.Phonebook.eDataField_SuffixName, "Phonebook/DataField/Names/SuffixName");
            _dic10.Add((int)Constant.Phonebook.eDataField_DisplayName, "Phonebook/DataField/Names/DisplayName");
            _dic10.Add((int)Constant.Phonebook.eDataField_NickName, "Phonebook/DataField/Names/NickName");
            _dic10.Add((int)Constant.Phonebook.eDataField_ReadingFirstName, "Phonebook/DataField/Names/ReadingFirstName");
            _dic10.Add((int)Constant.Phonebook.eDataField_ReadingLastName, "Phonebook/DataField/Names/ReadingLastName");
            _dic10.Add((int)Constant.Phonebook.eDataField_ReadingMiddleName, "Phonebook/DataField/Names/ReadingMiddleName");
            // Telephone numbers: TelNumbers is the list, TelNumber an entry, and TelType, TelNum
            // and SpeedDial its children. These paths are the same in the 1.0 and 2.0 tables, and
            // _dic11 has no override for them.
            _dic10.Add((int)Constant.Phonebook.eDataField_TelNumbers, "Phonebook/DataField/TelNumbers");
            _dic10.Add((int)Constant.Phonebook.eDataField_TelType, "Phonebook/DataField/TelNumbers/TelNumber/TelType");
            _dic10.Add((int)Constant.Phonebook.eDataField_TelNum, "Phonebook/DataField/TelNumbers/TelNumber/TelNum");
            _dic10.Add((int)Constant.Phonebook.eDataField_TelNumber, "Phonebook/DataField/TelNumbers/TelNumber");
            _dic10.Add((int)Constant.Phonebook.eDataField_SpeedDial, "Phonebook/DataField/TelNumbers/TelNumber/SpeedDial");
            _dic10.Add((int)Constant.Phonebook.eDataField_TelNumber2, "Phonebook/DataField/TelNumber2");
            _dic10.Add((int)Constant.Phonebook.eDataField_TelNumber3, "Phonebook/DataField/TelNumber3");
            // Email and URL entries place the address child under Emails/Email and Urls/Url. The
            // matching type children are registered further down.
            _dic10.Add((int)Constant.Phonebook.eDataField_EmailAddr, "Phonebook/DataField/Emails/Email/EmailAddr");
            _dic10.Add((int)Constant.Phonebook.eDataField_Email, "Phonebook/DataField/Emails/Email");
            _dic10.Add((int)Constant.Phonebook.eDataField_UrlAddr, "Phonebook/DataField/Urls/Url/UrlAddr");
            _dic10.Add((int)Constant.Phonebook.eDataField_Url, "Phonebook/DataField/Urls/Url");
            // In 1.0 the messenger address is the InstantMessenger node. For 1.1 and 2.0 it is
            // MessengerIDs/MessengerID/MessengerAddr.
            _dic10.Add((int)Constant.Phonebook.eDataField_MessengerAddr, "Phonebook/DataField/InstantMessenger");
            // Company fields sit under Company/ in 1.0. 1.1 and 2.0 use
            // Organizations/Organization/ and rename Name to Company. CompanyAddress, the
            // assistant entries and Manager keep their 1.0 paths in 2.0.
            _dic10.Add((int)Constant.Phonebook.eDataField_Company, "Phonebook/DataField/Company/Name");
            _dic10.Add((int)Constant.Phonebook.eDataField_Department, "Phonebook/DataField/Company/Department");
            _dic10.Add((int)Constant.Phonebook.eDataField_Position, "Phonebook/DataField/Company/Position");
            _dic10.Add((int)Constant.Phonebook.eDataField_CompanyAddress, "Phonebook/DataField/Company/Address");
            _dic10.Add((int)Constant.Phonebook.eDataField_AssistantName, "Phonebook/DataField/Assistant/Name");
            _dic10.Add((int)Constant.Phonebook.eDataField_AssistantTelNumber, "Phonebook/DataField/Assistant/TelNumber");
            _dic10.Add((int)Constant.Phonebook.eDataField_Manager, "Phonebook/DataField/Manager");
            _dic10.Add((int)Constant.Phonebook.eDataField_Birthday, "Phonebook/DataField/Birthday");
            _dic10.Add((int)Constant.Phonebook.eDataField_Anniversary, "Phonebook/DataField/Anniversary");
            _dic10.Add((int)Constant.Phonebook.eDateSyncType, "Phonebook/DateSyncType");
            _dic10.Add((int)Constant.Phonebook.eDataField_Bloodtype, "Phonebook/DataField/Bloodtype");
            _dic10.Add((int)Constant.Phonebook.eDataField_Hobby, "Phonebook/DataField/Hobby");
            // In 1.0 the note text is the Memo node. In 1.1 and 2.0, eDataField_Memo points to
            // Notes/Note/Content.
            _dic10.Add((int)Constant.Phonebook.eDataField_Memo, "Phonebook/DataField/Memo");
            _dic10.Add((int)Constant.Phonebook.eDataField_TwoPhoneMode, "Phonebook/DataField/TwoPhoneMode");
            _dic10.Add((int)Constant.Phonebook.eDataField_VoiceRecognition, "Phonebook/DataField/VoiceRecognition");
            _dic10.Add((int)Constant.Phonebook.eDataField_GovtID, "Phonebook/DataField/GovtID");
            _dic10.Add((int)Constant.Phonebook.eDataField_CustomerID, "Phonebook/DataField/CustomerID");
            _dic10.Add((int)Constant.Phonebook.eDataField_Account, "Phonebook/DataField/Account");
            _dic10.Add((int)Constant.Phonebook.eDataField_Spouse, "Phonebook/DataField/Family/Spouse");
            _dic10.Add((int)Constant.Phonebook.eDataField_Children, "Phonebook/DataField/Family/Children");
            // In 1.0 the address fields are direct children of a single Address node and carry
            // Addr-prefixed names.
            _dic10.Add((int)Constant.Phonebook.eDataField_Addresses, "Phonebook/DataField/Address");
            _dic10.Add((int)Constant.Phonebook.eDataField_Address, "Phonebook/DataField/Address");
            _dic10.Add((int)Constant.Phonebook.eDataField_AddrCountry, "Phonebook/DataField/Address/AddrCountry");
            _dic10.Add((int)Constant.Phonebook.eDataField_AddrRegion, "Phonebook/DataField/Address/AddrRegion");
            _dic10.Add((int)Constant.Phonebook.eDataField_AddrLocality, "Phonebook/DataField/Address/AddrLocality");
            _dic10.Add((int)Constant.Phonebook.eDataField_AddrStreet, "Phonebook/DataField/Address/AddrStreet");
            _dic10.Add((int)Constant.Phonebook.eDataField_AddrPoBox, "Phonebook/DataField/Address/AddrPoBox");
            // eDataField_AddrNeighborhood resolves to an AddrExtended node in 1.0. 1.1 and 2.0
            // give it a Neighborhood node and add a separate eDataField_AddrExtended key.
            _dic10.Add((int)Constant.Phonebook.eDataField_AddrNeighborhood, "Phonebook/DataField/Address/AddrExtended");
            _dic10.Add((int)Constant.Phonebook.eDataField_AddrPostalCode, "Phonebook/DataField/Address/AddrPostalCode");
            _dic10.Add((int)Constant.Phonebook.eDataField_Nicknames, "Phonebook/DataField/Names/NickName");
            _dic10.Add((int)Constant.Phonebook.eDataField_MessengerID, "Phonebook/DataField/MessengerID");
            _dic10.Add((int)Constant.Phonebook.eDataField_Organizations, "Phonebook/DataField/Company/");
            _dic10.Add((int)Constant.Phonebook.eDataField_Notes, "Phonebook/DataField/Memo");
            // Apart from AddrType, these type entries already use the list layout (MessengerIDs,
            // Organizations, Urls, Emails, Nicknames) and match their 2.0 paths.
            _dic10.Add((int)Constant.Phonebook.eDataField_AddrType, "Phonebook/DataField/Address/AddrType");
            _dic10.Add((int)Constant.Phonebook.eDataField_MessengerType, "Phonebook/DataField/MessengerIDs/MessengerID/MessengerType");
            _dic10.Add((int)Constant.Phonebook.eDataField_OrganizationType, "Phonebook/DataField/Organizations/Organization/OrganizationType");
            _dic10.Add((int)Constant.Phonebook.eDataField_UrlType, "Phonebook/DataField/Urls/Url/UrlType");
            _dic10.Add((int)Constant.Phonebook.eDataField_EmailType, "Phonebook/DataField/Emails/Email/EmailType");
            _dic10.Add((int)Constant.Phonebook.eDataField_NicknameType, "Phonebook/DataField/Nicknames/Nickname/NicknameType");

            // Overrides for version 1.1, which GetPath consults first, so for 1.1 a key here
            // shadows its _dic10 path. Example: eDataField_Company resolves to
            // "Phonebook/DataField/Organizations/Organization/Company" instead of
            // "Phonebook/DataField/Company/Name".
            _dic11.Add((int)Constant.Phonebook.eDataField_Notes, "Phonebook/DataField/Notes/Note");
            _dic11.Add((int)Constant.Phonebook.eDataField_Memo, "Phonebook/DataField/Notes/Note/Content");
            _dic11.Add((int)Constant.Phonebook.eDataField_MessengerAddr, "Phonebook/DataField/MessengerIDs/MessengerID/MessengerAddr");
            _dic11.Add((int)Constant.Phonebook.eDataField_MessengerID, "Phonebook/DataField/MessengerIDs/MessengerID");
            _dic11.Add((int)Constant.Phonebook.eDataField_Nicknames, "Phonebook/DataField/Nicknames/Nickname");
            _dic11.Add((int)Constant.Phonebook.eDataField_NickName, "Phonebook/DataField/Nicknames/Nickname/Name");
            _dic11.Add((int)Constant.Phonebook.eDataField_Organizations, "Phonebook/DataField/Organizations/Organization");
            _dic11.Add((int)Constant.Phonebook.eDataField_Company, "Phonebook/DataField/Organizations/Organization/Company");
            _dic11.Add((int)Constant.Phonebook.eDataField_Department, "Phonebook/DataField/Organizations/Organization/Department");
            _dic11.Add((int)Constant.Phonebook.eDataField_Position, "Phonebook/DataField/Organizations/Organization/Position");
            // The 1.1 address overrides rename the list to Addresses and the leaves to country,
            // state, City, Street, PObox, Neighborhood and PostalCode. GetPath returns them with
            // the mixed initial case written here.
            _dic11.Add((int)Constant.Phonebook.eDataField_Addresses, "Phonebook/DataField/Addresses");
            _dic11.Add((int)Constant.Phonebook.eDataField_Address, "Phonebook/DataField/Addresses/Address");
            _dic11.Add((int)Constant.Phonebook.eDataField_AddrCountry, "Phonebook/DataField/Addresses/Address/country");
            _dic11.Add((int)Constant.Phonebook.eDataField_AddrRegion, "Phonebook/DataField/Addresses/Address/state");
            _dic11.Add((int)Constant.Phonebook.eDataField_AddrLocality, "Phonebook/DataField/Addresses/Address/City");
            _dic11.Add((int)Constant.Phonebook.eDataField_AddrStreet, "Phonebook/DataField/Addresses/Address/Street");
            _dic11.Add((int)Constant.Phonebook.eDataField_AddrPoBox, "Phonebook/DataField/Addresses/Address/PObox");
            _dic11.Add((int)Constant.Phonebook.eDataField_AddrNeighborhood, "Phonebook/DataField/Addresses/Address/Neighborhood");
            _dic11.Add((int)Constant.Phonebook.eDataField_AddrPostalCode, "Phonebook/DataField/Addresses/Address/PostalCode");
            // eDataField_AddrExtended has no 1.0 entry, so versions 1.0 and 0.9 return null for
            // it, while 1.1 and 2.0 resolve it.
            _dic11.Add((int)Constant.Phonebook.eDataField_AddrExtended, "Phonebook/DataField/Addresses/Address/AddrExtended");
            _dic11.Add((int)Constant.Phonebook.eDataField_AddrType, "Phonebook/DataField/Addresses/Address/AddrType");

            // Group settings for 1.0 sit under a top-level "PhonebookGroup/" root. 2.0 nests the
            // same names under "Phonebook/PhonebookGroup/".
            _dic10.Add((int)Constant.Phonebook.eNotSupportTelHotKey, "Phonebook/NotSupportTelHotKey");
            _dic10.Add((int)Constant.Phonebook.eGroup_MaxItemCount, "PhonebookGroup/MaxItemCount");
            _dic10.Add((int)Constant.Phonebook.eGroup_Name, "PhonebookGroup/DataField/Name");
            _dic10.Add((int)Constant.Phonebook.eGroup_GroupPicture, "PhonebookGroup/GroupPicture");
            _dic10.Add((int)Constant.Phonebook.eGroup_GroupIcon, "PhonebookGroup/GroupIcon");
            _dic10.Add((int)Constant.Phonebook.eGroup_MultiGroup, "PhonebookGroup/MultiGroup");
            _dic10.Add((int)Constant.Phonebook.eGroup_MultiGroup_MaxCount, "PhonebookGroup/MultiGroup/MaxCount");

            // These group, photo, template-revision, relation, event, year-range, ASyncObex,
            // full-size-photo and favorite keys are new in 1.1. They exist only in _dic11 and
            // _dic20, so 1.0 and 0.9 lookups of them return null.
            _dic11.Add((int)Constant.Phonebook.eGroup_MultipleAccount, "PhonebookGroup/MultipleAccount");
            _dic11.Add((int)Constant.Phonebook.eGroup_GroupMoveDisabled, "PhonebookGroup/GroupMoveDisabled");
            _dic11.Add((int)Constant.Phonebook.eGroup_IsEditable, "PhonebookGroup/IsEditable");
            _dic11.Add((int)Constant.Phonebook.eGroup_Readonly, "PhonebookGroup/Readonly");
            _dic11.Add((int)Constant.Phonebook.ePhotoSize, "Phonebook/PhotoSize");
            _dic11.Add((int)Constant.Phonebook.eGUITemplate_Revision, "Phonebook/GUITemplate/Revision");
            _dic11.Add((int)Constant.Phonebook.eEnum_RelationType, "Phonebook/Enums/Enum:RELATION_TYPE");
            _dic11.Add((int)Constant.Phonebook.eEnum_EventType, "Phonebook/Enums/Enum:EVENT_TYPE");
            _dic11.Add((int)Constant.Phonebook.eDataField_Anniversarys, "Phonebook/DataField/Anniversarys/Anniversary");
            _dic11.Add((int)Constant.Phonebook.eDataField_AnniversaryDate, "Phonebook/DataField/Anniversarys/Anniversary/AnniversaryDate");
            _dic11.Add((int)Constant.Phonebook.eDataField_Relation, "Phonebook/DataField/Relations/Relation");
            _dic11.Add((int)Constant.Phonebook.eDataField_RelationType, "Phonebook/DataField/Relations/Relation/RelationType");
            _dic11.Add((int)Constant.Phonebook.eDataField_RelationShip, "Phonebook/DataField/Relations/Relation/RelationShip");
            _dic11.Add((int)Constant.Phonebook.eDataField_Event, "Phonebook/DataField/Events/Event");
            _dic11.Add((int)Constant.Phonebook.eDataField_EventType, "Phonebook/DataField/Events/Event/EventType");
            _dic11.Add((int)Constant.Phonebook.eDataField_EventDate, "Phonebook/DataField/Events/Event/EventDate");
            _dic11.Add((int)Constant.Phonebook.eMaximumYear, "Phonebook/MaximumYear");
            _dic11.Add((int)Constant.Phonebook.eMinimumYear, "Phonebook/MinimumYear");
            _dic11.Add((int)Constant.Phonebook.eDataField_IsSupportBirthdayYear, "Phonebook/DataField/Birthday/Birthday/IsSupportBirthdayYear");
            // In 1.1 the phonebook ASyncObex folder is specific to the phonebook. In 2.0 the key
            // maps to the shared "ServiceCommon/ASyncObex/FileFolderPath", which message and
            // calendar also use.
            _dic11.Add((int)Constant.Phonebook.eASyncObex_FileFolderPath, "Phonebook/ASyncObex/FileFolderPath");
            _dic11.Add((int)Constant.Phonebook.eSupportFullSizePhoto, "Phonebook/SupportFullSizePhoto");
            _dic11.Add((int)Constant.Phonebook.eSupportFavorite, "Phonebook/SupportFavorite");

            // Start of the 2.0 phonebook entries: the 1.0 keys again, but with the Notes,
            // MessengerIDs, Nicknames, Organizations and Addresses layout of 1.1, followed by the
            // 1.1-only keys.
            _dic20.Add((int)Constant.Phonebook.eMaxItemCount, "Phonebook/MaxItemCount");
            _dic20.Add((int)Constant.Phonebook.eEnums, "Phonebook/Enums/");
            _dic20.Add((int)Constant.Phonebook.eGUITemplate, "Phonebook/GUITemplate");
            _dic20.Add((int)Constant.Phonebook.eEnum, "Phonebook/Enums/Enum:");
            // The 2.0 TelType enum name is "TelType", not "TEL_TYPE" as in 1.0. A second TelType
            // enum under a "Phonebook_com.google" root exists only in this table.
            _dic20.Add((int)Constant.Phonebook.eEnum_TelType, "Phonebook/Enums/Enum:TelType");
            _dic20.Add((int)Constant.Phonebook.eEnum_TelType_Google, "Phonebook_com.google/Enums/Enum:TelType");
            _dic20.Add((int)Constant.Phonebook.eEnum_GeneralType, "Phonebook/Enums/Enum:GENERAL_TYPE");
            _dic20.Add((int)Constant.Phonebook.eEnum_AddressType, "Phonebook/Enums/Enum:ADDRESS_TYPE");
            _dic20.Add((int)Constant.Phonebook.eEnum_MessengerType, "Phonebook/Enums/Enum:MESSENGER_TYPE");
            _dic20.Add((int)Constant.Phonebook.eEnum_OrgType, "Phonebook/Enums/Enum:ORG_TYPE");
            _dic20.Add((int)Constant.Phonebook.eDataField_Photo, "Phonebook/DataField/Photo");
            _dic20.Add((int)Constant.Phonebook.eIconPath, "Phonebook/IconPath");
            _dic20.Add((int)Constant.Phonebook.eMaxSpeedDialCount, "Phonebook/MaxSpeedDialCount");
            _dic20.Add((int)Constant.Phonebook.eSpeedDialStartIndex, "Phonebook/SpeedDialStartIndex");
            _dic20.Add((int)Constant.Phonebook.eInvalidSpeedDial, "Phonebook/InvalidSpeedDial");
            _dic20.Add((int)Constant.Phonebook.eDialChar, "Phonebook/DialChar");
            _dic20.Add((int)Constant.Phonebook.eMultipleAccount, "Phonebook/MultipleAccount");
            _dic20.Add((int)Constant.Phonebook.eSupportSync, "Phonebook/SupportSync");
            _dic20.Add((int)Constant.Phonebook.eLunarCalendar, "Phonebook/LunarCalendar");
            _dic20.Add((int)Constant.Phonebook.eTwoPhoneModeBusinessDefaultGroupIndex, "Phonebook/TwoPhoneModeBusinessDefaultGroupIndex");
            _dic20.Add((int)Constant.Phonebook.eDataField_TitleName, "Phonebook/DataField/Names/TitleName");
            _dic20.Add((int)Constant.Phonebook.eDataField_FirstName, "Phonebook/DataField/Names/FirstName");
            _dic20.Add((int)Constant.Phonebook.eDataField_MiddleName, "Phonebook/DataField/Names/MiddleName");
            _dic20.Add((int)Constant.Phonebook.eDataField_LastName, "Phonebook/DataField/Names/LastName");
            _dic20.Add((int)Constant.Phonebook.eDataField_SuffixName, "Phonebook/DataField/Names/SuffixName");
            _dic20.Add((int)Constant.Phonebook.eDataField_DisplayName, "Phonebook/DataField/Names/DisplayName");
            _dic20.Add((int)Constant.Phonebook.eDataField_ReadingFirstName, "Phonebook/DataField/Names/ReadingFirstName");
            _dic20.Add((int)Constant.Phonebook.eDataField_ReadingLastName, "Phonebook/DataField/Names/ReadingLastName");
            _dic20.Add((int)Constant.Phonebook.eDataField_ReadingMiddleName, "Phonebook/DataField/Names/ReadingMiddleName");
            _dic20.Add((int)Constant.Phonebook.eDataField_TelNumbers, "Phonebook/DataField/TelNumbers");
            _dic20.Add((int)Constant.Phonebook.eDataField_TelType, "Phonebook/DataField/TelNumbers/TelNumber/TelType");
            _dic20.Add((int)Constant.Phonebook.eDataField_TelNum, "Phonebook/DataField/TelNumbers/TelNumber/TelNum");
            _dic20.Add((int)Constant.Phonebook.eDataField_TelNumber, "Phonebook/DataField/TelNumbers/TelNumber");
            _dic20.Add((int)Constant.Phonebook.eDataField_SpeedDial, "Phonebook/DataField/TelNumbers/TelNumber/SpeedDial");
            _dic20.Add((int)Constant.Phonebook.eDataField_TelNumber2, "Phonebook/DataField/TelNumber2");
            _dic20.Add((int)Constant.Phonebook.eDataField_TelNumber3, "Phonebook/DataField/TelNumber3");
            _dic20.Add((int)Constant.Phonebook.eDataField_EmailAddr, "Phonebook/DataField/Emails/Email/EmailAddr");
            _dic20.Add((int)Constant.Phonebook.eDataField_Email, "Phonebook/DataField/Emails/Email");
            _dic20.Add((int)Constant.Phonebook.eDataField_UrlAddr, "Phonebook/DataField/Urls/Url/UrlAddr");
            _dic20.Add((int)Constant.Phonebook.eDataField_Url, "Phonebook/DataField/Urls/Url");
            _dic20.Add((int)Constant.Phonebook.eDataField_CompanyAddress, "Phonebook/DataField/Company/Address");
            _dic20.Add((int)Constant.Phonebook.eDataField_AssistantName, "Phonebook/DataField/Assistant/Name");
            _dic20.Add((int)Constant.Phonebook.eDataField_AssistantTelNumber, "Phonebook/DataField/Assistant/TelNumber");
            _dic20.Add((int)Constant.Phonebook.eDataField_Manager, "Phonebook/DataField/Manager");
            _dic20.Add((int)Constant.Phonebook.eDataField_Notes, "Phonebook/DataField/Notes/Note");
            _dic20.Add((int)Constant.Phonebook.eDataField_Memo, "Phonebook/DataField/Notes/Note/Content");
            _dic20.Add((int)Constant.Phonebook.eDataField_MessengerAddr, "Phonebook/DataField/MessengerIDs/MessengerID/MessengerAddr");
            _dic20.Add((int)Constant.Phonebook.eDataField_MessengerID, "Phonebook/DataField/MessengerIDs/MessengerID");
            _dic20.Add((int)Constant.Phonebook.eDataField_Nicknames, "Phonebook/DataField/Nicknames/Nickname");
            _dic20.Add((int)Constant.Phonebook.eDataField_NickName, "Phonebook/DataField/Nicknames/Nickname/Name");
            _dic20.Add((int)Constant.Phonebook.eDataField_Organizations, "Phonebook/DataField/Organizations/Organization");
            _dic20.Add((int)Constant.Phonebook.eDataField_Company, "Phonebook/DataField/Organizations/Organization/Company");
            _dic20.Add((int)Constant.Phonebook.eDataField_Department, "Phonebook/DataField/Organizations/Organization/Department");
            _dic20.Add((int)Constant.Phonebook.eDataField_Position, "Phonebook/DataField/Organizations/Organization/Position");
            _dic20.Add((int)Constant.Phonebook.eDataField_Birthday, "Phonebook/DataField/Birthday");
            _dic20.Add((int)Constant.Phonebook.eDataField_Anniversary, "Phonebook/DataField/Anniversary");
            _dic20.Add((int)Constant.Phonebook.eDateSyncType, "Phonebook/DateSyncType");
            _dic20.Add((int)Constant.Phonebook.eDataField_Bloodtype, "Phonebook/DataField/Bloodtype");
            _dic20.Add((int)Constant.Phonebook.eDataField_Hobby, "Phonebook/DataField/Hobby");
            _dic20.Add((int)Constant.Phonebook.eDataField_TwoPhoneMode, "Phonebook/DataField/TwoPhoneMode");
            _dic20.Add((int)Constant.Phonebook.eDataField_VoiceRecognition, "Phonebook/DataField/VoiceRecognition");
            _dic20.Add((int)Constant.Phonebook.eDataField_GovtID, "Phonebook/DataField/GovtID");
            _dic20.Add((int)Constant.Phonebook.eDataField_CustomerID, "Phonebook/DataField/CustomerID");
            _dic20.Add((int)Constant.Phonebook.eDataField_Account, "Phonebook/DataField/Account");
            _dic20.Add((int)Constant.Phonebook.eDataField_Spouse, "Phonebook/DataField/Family/Spouse");
            _dic20.Add((int)Constant.Phonebook.eDataField_Children, "Phonebook/DataField/Family/Children");
            _dic20.Add((int)Constant.Phonebook.eDataField_Addresses, "Phonebook/DataField/Addresses");
            _dic20.Add((int)Constant.Phonebook.eDataField_Address, "Phonebook/DataField/Addresses/Address");
            _dic20.Add((int)Constant.Phonebook.eDataField_AddrCountry, "Phonebook/DataField/Addresses/Address/country");
            _dic20.Add((int)Constant.Phonebook.eDataField_AddrRegion, "Phonebook/DataField/Addresses/Address/state");
            _dic20.Add((int)Constant.Phonebook.eDataField_AddrLocality, "Phonebook/DataField/Addresses/Address/City");
            _dic20.Add((int)Constant.Phonebook.eDataField_AddrStreet, "Phonebook/DataField/Addresses/Address/Street");
            _dic20.Add((int)Constant.Phonebook.eDataField_AddrPoBox, "Phonebook/DataField/Addresses/Address/PObox");
            _dic20.Add((int)Constant.Phonebook.eDataField_AddrNeighborhood, "Phonebook/DataField/Addresses/Address/Neighborhood");
            _dic20.Add((int)Constant.Phonebook.eDataField_AddrPostalCode, "Phonebook/DataField/Addresses/Address/PostalCode");
            _dic20.Add((int)Constant.Phonebook.eDataField_AddrExtended, "Phonebook/DataField/Addresses/Address/AddrExtended");
            _dic20.Add((int)Constant.Phonebook.eDataField_AddrType, "Phonebook/DataField/Addresses/Address/AddrType");
            _dic20.Add((int)Constant.Phonebook.eDataField_MessengerType, "Phonebook/DataField/MessengerIDs/MessengerID/MessengerType");
            _dic20.Add((int)Constant.Phonebook.eDataField_OrganizationType, "Phonebook/DataField/Organizations/Organization/OrganizationType");
            _dic20.Add((int)Constant.Phonebook.eDataField_UrlType, "Phonebook/DataField/Urls/Url/UrlType");
            _dic20.Add((int)Constant.Phonebook.eDataField_EmailType, "Phonebook/DataField/Emails/Email/EmailType");
            _dic20.Add((int)Constant.Phonebook.eDataField_NicknameType, "Phonebook/DataField/Nicknames/Nickname/NicknameType");
            _dic20.Add((int)Constant.Phonebook.eNotSupportTelHotKey, "Phonebook/NotSupportTelHotKey");
            // Group entries nest under Phonebook/ in 2.0, with the same leaf names as the
            // top-level 1.0 PhonebookGroup entries.
            _dic20.Add((int)Constant.Phonebook.eGroup_MaxItemCount, "Phonebook/PhonebookGroup/MaxItemCount");
            _dic20.Add((int)Constant.Phonebook.eGroup_Name, "Phonebook/PhonebookGroup/DataField/Name");
            _dic20.Add((int)Constant.Phonebook.eGroup_GroupPicture, "Phonebook/PhonebookGroup/GroupPicture");
            _dic20.Add((int)Constant.Phonebook.eGroup_GroupIcon, "Phonebook/PhonebookGroup/GroupIcon");
            _dic20.Add((int)Constant.Phonebook.eGroup_MultiGroup, "Phonebook/PhonebookGroup/MultiGroup");
            _dic20.Add((int)Constant.Phonebook.eGroup_MultiGroup_MaxCount, "Phonebook/PhonebookGroup/MultiGroup/MaxCount");
            _dic20.Add((int)Constant.Phonebook.eGroup_MultipleAccount, "Phonebook/PhonebookGroup/MultipleAccount");
            _dic20.Add((int)Constant.Phonebook.eGroup_GroupMoveDisabled, "Phonebook/PhonebookGroup/GroupMoveDisabled");
            _dic20.Add((int)Constant.Phonebook.eGroup_IsEditable, "Phonebook/PhonebookGroup/IsEditable");
            _dic20.Add((int)Constant.Phonebook.eGroup_Readonly, "Phonebook/PhonebookGroup/Readonly");
            _dic20.Add((int)Constant.Phonebook.ePhotoSize, "Phonebook/PhotoSize");
            _dic20.Add((int)Constant.Phonebook.eGUITemplate_Revision, "Phonebook/GUITemplate/Revision");
            _dic20.Add((int)Constant.Phonebook.eEnum_RelationType, "Phonebook/Enums/Enum:RELATION_TYPE");
            _dic20.Add((int)Constant.Phonebook.eEnum_EventType, "Phonebook/Enums/Enum:EVENT_TYPE");
            _dic20.Add((int)Constant.Phonebook.eDataField_Anniversarys, "Phonebook/DataField/Anniversarys/Anniversary");
            _dic20.Add((int)Constant.Phonebook.eDataField_AnniversaryDate, "Phonebook/DataField/Anniversarys/Anniversary/AnniversaryDate");
            _dic20.Add((int)Constant.Phonebook.eDataField_Relation, "Phonebook/DataField/Relations/Relation");
            _dic20.Add((int)Constant.Phonebook.eDataField_RelationType, "Phonebook/DataField/Relations/Relation/RelationType");
            _dic20.Add((int)Constant.Phonebook.eDataField_RelationShip, "Phonebook/DataField/Relations/Relation/RelationShip");
            _dic20.Add((int)Constant.Phonebook.eDataField_Event, "Phonebook/DataField/Events/Event");
            _dic20.Add((int)Constant.Phonebook.eDataField_EventType, "Phonebook/DataField/Events/Event/EventType");
            _dic20.Add((int)Constant.Phonebook.eDataField_EventDate, "Phonebook/DataField/Events/Event/EventDate");
            _dic20.Add((int)Constant.Phonebook.eMaximumYear, "Phonebook/MaximumYear");
            _dic20.Add((int)Constant.Phonebook.eMinimumYear, "Phonebook/MinimumYear");
            _dic20.Add((int)Constant.Phonebook.eDataField_IsSupportBirthdayYear, "Phonebook/DataField/Birthday/Birthday/IsSupportBirthdayYear");
            // The same shared ASyncObex path as Message and Calendar in 2.0, so all three keys
            // resolve to one string for that version.
            _dic20.Add((int)Constant.Phonebook.eASyncObex_FileFolderPath, "ServiceCommon/ASyncObex/FileFolderPath");
            _dic20.Add((int)Constant.Phonebook.eSupportFullSizePhoto, "Phonebook/SupportFullSizePhoto");
            _dic20.Add((int)Constant.Phonebook.eSupportFavorite, "Phonebook/SupportFavorite");
        }

        /***************************************************************************
         * Message
         ***************************************************************************/
        private static void InitMessageDictionary()
        {
            // Message paths are identical in the 1.0 and 2.0 tables, except
            // eASyncObex_FileFolderPath, which moves to the shared ServiceCommon node in 2.0.
            // Message has no _dic11 entries, so version 1.1 resolves these keys through the _dic10
            // fallback.
            _dic10.Add((int)Constant.Message.eSMSSender, "Message/SMSSender");
            _dic10.Add((int)Constant.Message.eMMSSender, "Message/MMSSender");
            _dic10.Add((int)Constant.Message.eSaveToDraft, "Message/SaveToDraft");
            _dic10.Add((int)Constant.Message.eSMSViewer, "Message/SMSViewer");
            _dic10.Add((int)Constant.Message.eMMSViewer, "Message/MMSViewer");
            // SupportBox and its Support...box children list which message boxes exist. Each of
            // those box nodes gets its own MaxCount child below.
            _dic10.Add((int)Constant.Message.eSupportBox, "Message/SupportBox");
            _dic10.Add((int)Constant.Message.eSupportInbox, "Message/SupportBox/SupportInbox");
            _dic10.Add((int)Constant.Message.eSupportOutbox, "Message/SupportBox/SupportOutbox");
            _dic10.Add((int)Constant.Message.eSupportDraftbox, "Message/SupportBox/SupportDraftbox");
            _dic10.Add((int)Constant.Message.eSupportSentbox, "Message/SupportBox/SupportSentbox");
            _dic10.Add((int)Constant.Message.eSupportQueuedbox, "Message/SupportBox/SupportQueuedbox");
            _dic10.Add((int)Constant.Message.eSupportMyFolder, "Message/SupportBox/SupportMyFolder");
            // Per-box capacity paths, each being the box path with "/MaxCount" appended.
            _dic10.Add((int)Constant.Message.eSupportInbox_MaxCount, "Message/SupportBox/SupportInbox/MaxCount");
            _dic10.Add((int)Constant.Message.eSupportOutbox_MaxCount, "Message/SupportBox/SupportOutbox/MaxCount");
            _dic10.Add((int)Constant.Message.eSupportDraftbox_MaxCount, "Message/SupportBox/SupportDraftbox/MaxCount");
            _dic10.Add((int)Constant.Message.eSupportSentbox_MaxCount, "Message/SupportBox/SupportSentbox/MaxCount");
            _dic10.Add((int)Constant.Message.eSupportQueuedbox_MaxCount, "Message/SupportBox/SupportQueuedbox/MaxCount");
            _dic10.Add((int)Constant.Message.eSupportMyFolder_MaxCount, "Message/SupportBox/SupportMyFolder/MaxCount");
            _dic10.Add((int)Constant.Message.eSMSViewer_SupportExport, "Message/SMSViewer/SupportExport");
            _dic10.Add((int)Constant.Message.eMMSViewer_SupportExport, "Message/MMSViewer/SupportExport");
            _dic10.Add((int)Constant.Message.eMMSViewer_SupportHTMLView, "Message/MMSViewer/SupportHTMLView");
            // SMS and MMS subtrees share the same child names: MaxCount, Sender, Recipients,
            // Recipients/Recipient and Content. MMS adds Version and TargetFilePath.
            _dic10.Add((int)Constant.Message.eSMS, "Message/SMS");
            _dic10.Add((int)Constant.Message.eSMS_MaxCount, "Message/SMS/MaxCount");
            _dic10.Add((int)Constant.Message.eSMS_Sender, "Message/SMS/Sender");
            _dic10.Add((int)Constant.Message.eSMS_Recipients, "Message/SMS/Recipients");
            _dic10.Add((int)Constant.Message.eSMS_Recipient, "Message/SMS/Recipients/Recipient");
            _dic10.Add((int)Constant.Message.eSMS_Content, "Message/SMS/Content");
            _dic10.Add((int)Constant.Message.eMMS, "Message/MMS");
            _dic10.Add((int)Constant.Message.eMMS_MaxCount, "Message/MMS/MaxCount");
            _dic10.Add((int)Constant.Message.eMMS_Sender, "Message/MMS/Sender");
            _dic10.Add((int)Constant.Message.eMMS_Recipients, "Message/MMS/Recipients");
            _dic10.Add((int)Constant.Message.eMMS_Recipient, "Message/MMS/Recipients/Recipient");
            _dic10.Add((int)Constant.Message.eMMS_Content, "Message/MMS/Content");
            _dic10.Add((int)Constant.Message.eMMS_Version, "Message/MMS/Version");
            _dic10.Add((int)Constant.Message.eSupportImport, "Message/SupportImport");
            _dic10.Add((int)Constant.Message.eMMS_TargetFilePath, "Message/MMS/TargetFilePath");
            // The message-specific ASyncObex folder for 1.0. Its 2.0 counterpart is the last entry
            // of the 2.0 list.
            _dic10.Add((int)Constant.Message.eASyncObex_FileFolderPath, "Message/ASyncObex/FileFolderPath");

            // 2.0 copy of the message paths, with the same text as 1.0 entry for entry up to the
            // ASyncObex key.
            _dic20.Add((int)Constant.Message.eSMSSender, "Message/SMSSender");
            _dic20.Add((int)Constant.Message.eMMSSender, "Message/MMSSender");
            _dic20.Add((int)Constant.Message.eSaveToDraft, "Message/SaveToDraft");
            _dic20.Add((int)Constant.Message.eSMSViewer, "Message/SMSViewer");
            _dic20.Add((int)Constant.Message.eMMSViewer, "Message/MMSViewer");
            _dic20.Add((int)Constant.Message.eSupportBox, "Message/SupportBox");
            _dic20.Add((int)Constant.Message.eSupportInbox, "Message/SupportBox/SupportInbox");
            _dic20.Add((int)Constant.Message.eSupportOutbox, "Message/SupportBox/SupportOutbox");
            _dic20.Add((int)Constant.Message.eSupportDraftbox, "Message/SupportBox/SupportDraftbox");
            _dic20.Add((int)Constant.Message.eSupportSentbox, "Message/SupportBox/SupportSentbox");
            _dic20.Add((int)Constant.Message.eSupportQueuedbox, "Message/SupportBox/SupportQueuedbox");
            _dic20.Add((int)Constant.Message.eSupportMyFolder, "Message/SupportBox/SupportMyFolder");
            _dic20.Add((int)Constant.Message.eSupportInbox_MaxCount, "Message/SupportBox/SupportInbox/MaxCount");
            _dic20.Add((int)Constant.Message.eSupportOutbox_MaxCount, "Message/SupportBox/SupportOutbox/MaxCount");
            _dic20.Add((int)Constant.Message.eSupportDraftbox_MaxCount, "Message/SupportBox/SupportDraftbox/MaxCount");
            _dic20.Add((int)Constant.Message.eSupportSentbox_MaxCount, "Message/SupportBox/SupportSentbox/MaxCount");
            _dic20.Add((int)Constant.Message.eSupportQueuedbox_MaxCount, "Message/SupportBox/SupportQueuedbox/MaxCount");
            _dic20.Add((int)Constant.Message.eSupportMyFolder_MaxCount, "Message/SupportBox/SupportMyFolder/MaxCount");
            _dic20.Add((int)Constant.Message.eSMSViewer_SupportExport, "Message/SMSViewer/SupportExport");
            _dic20.Add((int)Constant.Message.eMMSViewer_SupportExport, "Message/MMSViewer/SupportExport");
            _dic20.Add((int)Constant.Message.eMMSViewer_SupportHTMLView, "Message/MMSViewer/SupportHTMLView");
            _dic20.Add((int)Constant.Message.eSMS, "Message/SMS");
            _dic20.Add((int)Constant.Message.eSMS_MaxCount, "Message/SMS/MaxCount");
            _dic20.Add((int)Constant.Message.eSMS_Sender, "Message/SMS/Sender");
            _dic20.Add((int)Constant.Message.eSMS_Recipients, "Message/SMS/Recipients");
            _dic20.Add((int)Constant.Message.eSMS_Recipient, "Message/SMS/Recipients/Recipient");
            _dic20.Add((int)Constant.Message.eSMS_Content, "Message/SMS/Content");
            _dic20.Add((int)Constant.Message.eMMS, "Message/MMS");
            _dic20.Add((int)Constant.Message.eMMS_MaxCount, "Message/MMS/MaxCount");
            _dic20.Add((int)Constant.Message.eMMS_Sender, "Message/MMS/Sender");
            _dic20.Add((int)Constant.Message.eMMS_Recipients, "Message/MMS/Recipients");
            _dic20.Add((int)Constant.Message.eMMS_Recipient, "Message/MMS/Recipients/Recipient");
            _dic20.Add((int)Constant.Message.eMMS_Content, "Message/MMS/Content");
            _dic20.Add((int)Constant.Message.eMMS_Version, "Message/MMS/Version");
            _dic20.Add((int)Constant.Message.eSupportImport, "Message/SupportImport");
            _dic20.Add((int)Constant.Message.eMMS_TargetFilePath, "Message/MMS/TargetFilePath");
            _dic20.Add((int)Constant.Message.eASyncObex_FileFolderPath, "ServiceCommon/ASyncObex/FileFolderPath");
        }

        /***************************************************************************
         * SIMPhonebook
         ***************************************************************************/
        private static void InitSIMPhonebookDictionary()
        {
            // SIM phonebook paths. The 1.0 and 2.0 tables receive the same seven strings, so the
            // version only decides which table answers, and 1.1 reaches them through the fallback.
            _dic10.Add((int)Constant.SIMPhonebook.eSIMNumber, "SIMPhonebook/SIMNumber");
            _dic10.Add((int)Constant.SIMPhonebook.eMaxItemCount, "SIMPhonebook/MaxItemCount");
            _dic10.Add((int)Constant.SIMPhonebook.eDataField_DisplayName, "SIMPhonebook/DataField/DisplayName");
            _dic10.Add((int)Constant.SIMPhonebook.eDataField_ReadingName, "SIMPhonebook/DataField/ReadingName");
            _dic10.Add((int)Constant.SIMPhonebook.eDataField_TelNumber, "SIMPhonebook/DataField/TelNumbers/TelNumber");
            _dic10.Add((int)Constant.SIMPhonebook.eDataField_TelNum, "SIMPhonebook/DataField/TelNumbers/TelNumber/TelNum");
            _dic10.Add((int)Constant.SIMPhonebook.eDataField_Email, "SIMPhonebook/DateField/Emails/Email");

            _dic20.Add((int)Constant.SIMPhonebook.eSIMNumber, "SIMPhonebook/SIMNumber");
            _dic20.Add((int)Constant.SIMPhonebook.eMaxItemCount, "SIMPhonebook/MaxItemCount");
            _dic20.Add((int)Constant.SIMPhonebook.eDataField_DisplayName, "SIMPhonebook/DataField/DisplayName");
            _dic20.Add((int)Constant.SIMPhonebook.eDataField_ReadingName, "SIMPhonebook/DataField/ReadingName");
            _dic20.Add((int)Constant.SIMPhonebook.eDataField_TelNumber, "SIMPhonebook/DataField/TelNumbers/TelNumber");
            _dic20.Add((int)Constant.SIMPhonebook.eDataField_TelNum, "SIMPhonebook/DataField/TelNumbers/TelNumber/TelNum");
            _dic20.Add((int)Constant.SIMPhonebook.eDataField_Email, "SIMPhonebook/DateField/Emails/Email");
        }

        /***************************************************************************
         * Calendar
         ***************************************************************************/
        private static void InitCalendarDictionary()
        {
            // Calendar paths, identical in 1.0 and 2.0 except for the ASyncObex entry. Schedule
            // entries come in two forms: fixed count and category nodes, and {0} templates whose
            // argument is a schedule category segment such as Anniversary.
            _dic10.Add((int)Constant.Calendar.eSchedule_MaxItemCount, "Calendar/Schedule/MaxItemCount");
            // Fixed per-category limits. eSchedule_MaxScheduleCount further down is the templated
            // form: GetPathArg("1.0", (int)Constant.Calendar.eSchedule_MaxScheduleCount,
            // "Appointment") yields the same string as this entry.
            _dic10.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Appointment, "Calendar/Schedule/MaxScheduleCount/Appointment");
            _dic10.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Anniversary, "Calendar/Schedule/MaxScheduleCount/Anniversary");
            _dic10.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Holiday, "Calendar/Schedule/MaxScheduleCount/Holiday");
            _dic10.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Important, "Calendar/Schedule/MaxScheduleCount/Important");
            _dic10.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Private, "Calendar/Schedule/MaxScheduleCount/Private");
            _dic10.Add((int)Constant.Calendar.eTodo_MaxItemCount, "Calendar/Todo/MaxItemCount");
            _dic10.Add((int)Constant.Calendar.eDDay_MaxItemCount, "Calendar/DDay/MaxItemCount");
            _dic10.Add((int)Constant.Calendar.eDisplayCalendarName, "Calendar/DisplayCalendarName");
            _dic10.Add((int)Constant.Calendar.eSupportSetForever, "Calendar/SupportSetForever");
            _dic10.Add((int)Constant.Calendar.eNotEncodingDelimeter, "Calendar/NotEncodingDelimeter");
            // {0} selects the schedule category node. Example: GetPathArg("1.0",
            // (int)Constant.Calendar.eSchedule_DataField_Holiday, "Anniversary") gives
            // "Calendar/Schedule/Anniversary/DataField/Holiday", the same path that
            // eCategory_Anniversary_Holiday stores directly.
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_StartDate, "Calendar/Schedule/{0}/DataField/StartDate");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_EndDate, "Calendar/Schedule/{0}/DataField/EndDate");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Recurrence, "Calendar/Schedule/{0}/DataField/Recurrence");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Category, "Calendar/Schedule/{0}/DataField/Category");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Title, "Calendar/Schedule/{0}/DataField/Title");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Location, "Calendar/Schedule/{0}/DataField/Location");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Content, "Calendar/Schedule/{0}/DataField/Content");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_AllDay, "Calendar/Schedule/{0}/DataField/AllDay");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Status, "Calendar/Schedule/{0}/DataField/Status");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Sensitivity, "Calendar/Schedule/{0}/DataField/Sensitivity");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Holiday, "Calendar/Schedule/{0}/DataField/Holiday");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Icon, "Calendar/Schedule/{0}/DataField/Icon");
            // Alarm has four children (AlarmTime, Date, Time, Value). Each repeats the category
            // placeholder, so all five alarm entries take the same argument.
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Alarm, "Calendar/Schedule/{0}/DataField/Alarm");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Alarm_AlarmTime, "Calendar/Schedule/{0}/DataField/Alarm/AlarmTime");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Alarm_Date, "Calendar/Schedule/{0}/DataField/Alarm/Date");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Alarm_Time, "Calendar/Schedule/{0}/DataField/Alarm/Time");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Alarm_Value, "Calendar/Schedule/{0}/DataField/Alarm/Value");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_SupportLunar, "Calendar/Schedule/{0}/DataField/SupportLunar");
            // eSchedule_Support is a template too. It reads the Support child of the category node
            // passed as argument.
            _dic10.Add((int)Constant.Calendar.eSchedule_Support, "Calendar/Schedule/{0}/Support");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Attendees, "Calendar/Schedule/{0}/DataField/Attendees");
            _dic10.Add((int)Constant.Calendar.eSchedule_DataField_Priority, "Calendar/Schedule/{0}/DataField/Priority");
            // The error event flags are fixed paths directly below Calendar.
            _dic10.Add((int)Constant.Calendar.eErrorEvent_CanNotSendToDeviceTypeBasic, "Calendar/ErrorEvent/CanNotSendToDeviceTypeBasic");
            _dic10.Add((int)Constant.Calendar.eErrorEvent_CanNotSendToDeviceTypeLegacy, "Calendar/ErrorEvent/CanNotSendToDeviceTypeLegacy");
            // Category nodes. Each key names one child of Calendar/Schedule, and the same names
            // serve as the argument to the {0} templates above.
            _dic10.Add((int)Constant.Calendar.eCategory_Schedule, "Calendar/Schedule/Schedule");
            _dic10.Add((int)Constant.Calendar.eCategory_Anniversary, "Calendar/Schedule/Anniversary");
            _dic10.Add((int)Constant.Calendar.eCategory_Miscellaneous, "Calendar/Schedule/Miscellaneous");
            _dic10.Add((int)Constant.Calendar.eCategory_Holiday, "Calendar/Schedule/Holiday");
            _dic10.Add((int)Constant.Calendar.eCategory_Anniversary_Holiday, "Calendar/Schedule/Anniversary/DataField/Holiday");
            _dic10.Add((int)Constant.Calendar.eCategory_Appointment, "Calendar/Schedule/Appointment");
            _dic10.Add((int)Constant.Calendar.eCategory_Business, "Calendar/Schedule/Business");
            _dic10.Add((int)Constant.Calendar.eCategory_BussinessTrip, "Calendar/Schedule/BussinessTrip");
            _dic10.Add((int)Constant.Calendar.eCategory_Birthday, "Calendar/Schedule/Birthday");
            _dic10.Add((int)Constant.Calendar.eCategory_Crammer, "Calendar/Schedule/Crammer");
            _dic10.Add((int)Constant.Calendar.eCategory_Circle, "Calendar/Schedule/Circle");
            _dic10.Add((int)Constant.Calendar.eCategory_Club, "Calendar/Schedule/Club");
            _dic10.Add((int)Constant.Calendar.eCategory_Drive, "Calendar/Schedule/Drive");
            _dic10.Add((int)Constant.Calendar.eCategory_Dinner, "Calendar/Schedule/Dinner");
            _dic10.Add((int)Constant.Calendar.eCategory_Education, "Calendar/Schedule/Education");
            _dic10.Add((int)Constant.Calendar.eCategory_Examination, "Calendar/Schedule/Examination");
            _dic10.Add((int)Constant.Calendar.eCategory_Feast, "Calendar/Schedule/Feast");
            _dic10.Add((int)Constant.Calendar.eCategory_Famble, "Calendar/Schedule/Famble");
            _dic10.Add((int)Constant.Calendar.eCategory_Hobby, "Calendar/Schedule/Hobby");
            _dic10.Add((int)Constant.Calendar.eCategory_HairSalon, "Calendar/Schedule/HairSalon");
            _dic10.Add((int)Constant.Calendar.eCategory_Important, "Calendar/Schedule/Important");
            _dic10.Add((int)Constant.Calendar.eCategory_Karaoke, "Calendar/Schedule/Karaoke");
            _dic10.Add((int)Constant.Calendar.eCategory_Lesson, "Calendar/Schedule/Lesson");
            _dic10.Add((int)Constant.Calendar.eCategory_Meeting, "Calendar/Schedule/Meeting");
            _dic10.Add((int)Constant.Calendar.eCategory_Personal, "Calendar/Schedule/Personal");
            _dic10.Add((int)Constant.Calendar.eCategory_Private, "Calendar/Schedule/Private");
            _dic10.Add((int)Constant.Calendar.eCategory_SideJob, "Calendar/Schedule/SideJob");
            _dic10.Add((int)Constant.Calendar.eCategory_Sports, "Calendar/Schedule/Sports");
            _dic10.Add((int)Constant.Calendar.eCategory_Shopping, "Calendar/Schedule/Shopping");
            _dic10.Add((int)Constant.Calendar.eCategory_SickDay, "Calendar/Schedule/SickDay");
            _dic10.Add((int)Constant.Calendar.eCategory_Travel, "Calendar/Schedule/Travel");
            _dic10.Add((int)Constant.Calendar.eCategory_Training, "Calendar/Schedule/Training");
            _dic10.Add((int)Constant.Calendar.eCategory_Viewing, "Calendar/Schedule/Viewing");
            _dic10.Add((int)Constant.Calendar.eCategory_Wedding, "Calendar/Schedule/Wedding");
            _dic10.Add((int)Constant.Calendar.eCategory_Event, "Calendar/Schedule/Event");
            _dic10.Add((int)Constant.Calendar.eCategory_SpecialOccasion, "Calendar/Schedule/SpecialOccasion");
            _dic10.Add((int)Constant.Calendar.eCategory_Memo, "Calendar/Schedule/Memo");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Category, "Calendar/Todo/DataField/Category");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Title, "Calendar/Todo/DataField/Title");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Content, "Calendar/Todo/DataField/Content");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_StartTime, "Calendar/Todo/DataField/StartTime");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_EndTime, "Calendar/Todo/DataField/EndTime");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Priority, "Calendar/Todo/DataField/Priority");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Done, "Calendar/Todo/DataField/Done");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Recurrence, "Calendar/Todo/DataField/Recurrence");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Alarm, "Calendar/Todo/DataField/Alarm");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Sensitivity, "Calendar/Todo/DataField/Sensitivity");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Alarm_AlarmTime, "Calendar/Todo/DataField/Alarm/AlarmTime");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Alarm_Date, "Calendar/Todo/DataField/Alarm/Date");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Alarm_Time, "Calendar/Todo/DataField/Alarm/Time");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_Alarm_Value, "Calendar/Todo/DataField/Alarm/Value");
            _dic10.Add((int)Constant.Calendar.eTodo_DataField_SupportLunar, "Calendar/Todo/DataField/SupportLunar");
            _dic10.Add((int)Constant.Calendar.eDDay_DataField_Content, "Calendar/DDay/DataField/Content");
            // DDay dates sit under a Date node, using BeginDate rather than StartDate.
            _dic10.Add((int)Constant.Calendar.eDDay_DataField_BeginDate, "Calendar/DDay/DataField/Date/BeginDate");
            _dic10.Add((int)Constant.Calendar.eDDay_DataField_EndDate, "Calendar/DDay/DataField/Date/EndDate");
            _dic10.Add((int)Constant.Calendar.eDDay_DataField_Alarm, "Calendar/DDay/DataField/Alarm");
            _dic10.Add((int)Constant.Calendar.eDDay_DataField_Alarm_AlarmTime, "Calendar/DDay/DataField/Alarm/AlarmTime");
            _dic10.Add((int)Constant.Calendar.eDDay_DataField_Alarm_Date, "Calendar/DDay/DataField/Alarm/Date");
            _dic10.Add((int)Constant.Calendar.eDDay_DataField_Alarm_Time, "Calendar/DDay/DataField/Alarm/Time");
            _dic10.Add((int)Constant.Calendar.eDDay_DataField_Alarm_Value, "Calendar/DDay/DataField/Alarm/Value");
            _dic10.Add((int)Constant.Calendar.eDDay_DataField_SupportLunar, "Calendar/DDay/DataField/SupportLunar");
            // Container nodes and feature flags. The three Enums entries end in "Enum:" with no
            // name, as in the phonebook table.
            _dic10.Add((int)Constant.Calendar.eSchedule_SupportLunar, "Calendar/Schedule/SupportLunar");
            _dic10.Add((int)Constant.Calendar.eSchedule_SupportDynamicEndDate, "Calendar/Schedule/SupportDynamicEndDate");
            _dic10.Add((int)Constant.Calendar.eSchedule, "Calendar/Schedule");
            _dic10.Add((int)Constant.Calendar.eDDay, "Calendar/DDay");
            _dic10.Add((int)Constant.Calendar.eTodo, "Calendar/Todo");
            _dic10.Add((int)Constant.Calendar.eSchedule_Enums, "Calendar/Schedule/Enums/Enum:");
            _dic10.Add((int)Constant.Calendar.eTodo_Enums, "Calendar/Todo/Enums/Enum:");
            _dic10.Add((int)Constant.Calendar.eDDay_Enums, "Calendar/DDay/Enums/Enum:");
            _dic10.Add((int)Constant.Calendar.eSupportMultiLocalCalendar, "Calendar/SupportMultiLocalCalendar");
            _dic10.Add((int)Constant.Calendar.eSupportTodoGroup, "Calendar/SupportTodoGroup");
            _dic10.Add((int)Constant.Calendar.eSupportRecurrenceException, "Calendar/SupportRecurrenceException");
            // Image-link support has its own flag node, with internal and external root path
            // children.
            _dic10.Add((int)Constant.Calendar.eImageLinkSupport, "Calendar/ImageLinkSupport");
            _dic10.Add((int)Constant.Calendar.eImageLinkSupport_InternalRootPath, "Calendar/ImageLinkSupport/InternalRootPath");
            _dic10.Add((int)Constant.Calendar.eImageLinkSupport_ExternalRootPath, "Calendar/ImageLinkSupport/ExternalRootPath");
            _dic10.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount, "Calendar/Schedule/MaxScheduleCount/{0}");
            // Specific to the calendar in 1.0. The 2.0 table maps this key to the shared
            // ServiceCommon path.
            _dic10.Add((int)Constant.Calendar.eASyncObex_FileFolderPath, "Calendar/ASyncObex/FileFolderPath");

            // 2.0 calendar paths, textually the same as 1.0 for each key up to ASyncObex.
            _dic20.Add((int)Constant.Calendar.eSchedule_MaxItemCount, "Calendar/Schedule/MaxItemCount");
            _dic20.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Appointment, "Calendar/Schedule/MaxScheduleCount/Appointment");
            _dic20.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Anniversary, "Calendar/Schedule/MaxScheduleCount/Anniversary");
            _dic20.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Holiday, "Calendar/Schedule/MaxScheduleCount/Holiday");
            _dic20.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Important, "Calendar/Schedule/MaxScheduleCount/Important");
            _dic20.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount_Private, "Calendar/Schedule/MaxScheduleCount/Private");
            _dic20.Add((int)Constant.Calendar.eTodo_MaxItemCount, "Calendar/Todo/MaxItemCount");
            _dic20.Add((int)Constant.Calendar.eDDay_MaxItemCount, "Calendar/DDay/MaxItemCount");
            _dic20.Add((int)Constant.Calendar.eDisplayCalendarName, "Calendar/DisplayCalendarName");
            _dic20.Add((int)Constant.Calendar.eSupportSetForever, "Calendar/SupportSetForever");
            _dic20.Add((int)Constant.Calendar.eNotEncodingDelimeter, "Calendar/NotEncodingDelimeter");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_StartDate, "Calendar/Schedule/{0}/DataField/StartDate");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_EndDate, "Calendar/Schedule/{0}/DataField/EndDate");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Recurrence, "Calendar/Schedule/{0}/DataField/Recurrence");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Category, "Calendar/Schedule/{0}/DataField/Category");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Title, "Calendar/Schedule/{0}/DataField/Title");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Location, "Calendar/Schedule/{0}/DataField/Location");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Content, "Calendar/Schedule/{0}/DataField/Content");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_AllDay, "Calendar/Schedule/{0}/DataField/AllDay");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Status, "Calendar/Schedule/{0}/DataField/Status");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Sensitivity, "Calendar/Schedule/{0}/DataField/Sensitivity");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Holiday, "Calendar/Schedule/{0}/DataField/Holiday");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Icon, "Calendar/Schedule/{0}/DataField/Icon");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Alarm, "Calendar/Schedule/{0}/DataField/Alarm");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Alarm_AlarmTime, "Calendar/Schedule/{0}/DataField/Alarm/AlarmTime");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Alarm_Date, "Calendar/Schedule/{0}/DataField/Alarm/Date");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Alarm_Time, "Calendar/Schedule/{0}/DataField/Alarm/Time");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Alarm_Value, "Calendar/Schedule/{0}/DataField/Alarm/Value");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_SupportLunar, "Calendar/Schedule/{0}/DataField/SupportLunar");
            _dic20.Add((int)Constant.Calendar.eSchedule_Support, "Calendar/Schedule/{0}/Support");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Attendees, "Calendar/Schedule/{0}/DataField/Attendees");
            _dic20.Add((int)Constant.Calendar.eSchedule_DataField_Priority, "Calendar/Schedule/{0}/DataField/Priority");
            _dic20.Add((int)Constant.Calendar.eErrorEvent_CanNotSendToDeviceTypeBasic, "Calendar/ErrorEvent/CanNotSendToDeviceTypeBasic");
            _dic20.Add((int)Constant.Calendar.eErrorEvent_CanNotSendToDeviceTypeLegacy, "Calendar/ErrorEvent/CanNotSendToDeviceTypeLegacy");
            _dic20.Add((int)Constant.Calendar.eCategory_Schedule, "Calendar/Schedule/Schedule");
            _dic20.Add((int)Constant.Calendar.eCategory_Anniversary, "Calendar/Schedule/Anniversary");
            _dic20.Add((int)Constant.Calendar.eCategory_Miscellaneous, "Calendar/Schedule/Miscellaneous");
            _dic20.Add((int)Constant.Calendar.eCategory_Holiday, "Calendar/Schedule/Holiday");
            _dic20.Add((int)Constant.Calendar.eCategory_Anniversary_Holiday, "Calendar/Schedule/Anniversary/DataField/Holiday");
            _dic20.Add((int)Constant.Calendar.eCategory_Appointment, "Calendar/Schedule/Appointment");
            _dic20.Add((int)Constant.Calendar.eCategory_Business, "Calendar/Schedule/Business");
            _dic20.Add((int)Constant.Calendar.eCategory_BussinessTrip, "Calendar/Schedule/BussinessTrip");
            _dic20.Add((int)Constant.Calendar.eCategory_Birthday, "Calendar/Schedule/Birthday");
            _dic20.Add((int)Constant.Calendar.eCategory_Crammer, "Calendar/Schedule/Crammer");
            _dic20.Add((int)Constant.Calendar.eCategory_Circle, "Calendar/Schedule/Circle");
            _dic20.Add((int)Constant.Calendar.eCategory_Club, "Calendar/Schedule/Club");
            _dic20.Add((int)Constant.Calendar.eCategory_Drive, "Calendar/Schedule/Drive");
            _dic20.Add((int)Constant.Calendar.eCategory_Dinner, "Calendar/Schedule/Dinner");
            _dic20.Add((int)Constant.Calendar.eCategory_Education, "Calendar/Schedule/Education");
            _dic20.Add((int)Constant.Calendar.eCategory_Examination, "Calendar/Schedule/Examination");
            _dic20.Add((int)Constant.Calendar.eCategory_Feast, "Calendar/Schedule/Feast");
            _dic20.Add((int)Constant.Calendar.eCategory_Famble, "Calendar/Schedule/Famble");
            _dic20.Add((int)Constant.Calendar.eCategory_Hobby, "Calendar/Schedule/Hobby");
            _dic20.Add((int)Constant.Calendar.eCategory_HairSalon, "Calendar/Schedule/HairSalon");
            _dic20.Add((int)Constant.Calendar.eCategory_Important, "Calendar/Schedule/Important");
            _dic20.Add((int)Constant.Calendar.eCategory_Karaoke, "Calendar/Schedule/Karaoke");
            _dic20.Add((int)Constant.Calendar.eCategory_Lesson, "Calendar/Schedule/Lesson");
            _dic20.Add((int)Constant.Calendar.eCategory_Meeting, "Calendar/Schedule/Meeting");
            _dic20.Add((int)Constant.Calendar.eCategory_Personal, "Calendar/Schedule/Personal");
            _dic20.Add((int)Constant.Calendar.eCategory_Private, "Calendar/Schedule/Private");
            _dic20.Add((int)Constant.Calendar.eCategory_SideJob, "Calendar/Schedule/SideJob");
            _dic20.Add((int)Constant.Calendar.eCategory_Sports, "Calendar/Schedule/Sports");
            _dic20.Add((int)Constant.Calendar.eCategory_Shopping, "Calendar/Schedule/Shopping");
            _dic20.Add((int)Constant.Calendar.eCategory_SickDay, "Calendar/Schedule/SickDay");
            _dic20.Add((int)Constant.Calendar.eCategory_Travel, "Calendar/Schedule/Travel");
            _dic20.Add((int)Constant.Calendar.eCategory_Training, "Calendar/Schedule/Training");
            _dic20.Add((int)Constant.Calendar.eCategory_Viewing, "Calendar/Schedule/Viewing");
            _dic20.Add((int)Constant.Calendar.eCategory_Wedding, "Calendar/Schedule/Wedding");
            _dic20.Add((int)Constant.Calendar.eCategory_Event, "Calendar/Schedule/Event");
            _dic20.Add((int)Constant.Calendar.eCategory_SpecialOccasion, "Calendar/Schedule/SpecialOccasion");
            _dic20.Add((int)Constant.Calendar.eCategory_Memo, "Calendar/Schedule/Memo");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Category, "Calendar/Todo/DataField/Category");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Title, "Calendar/Todo/DataField/Title");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Content, "Calendar/Todo/DataField/Content");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_StartTime, "Calendar/Todo/DataField/StartTime");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_EndTime, "Calendar/Todo/DataField/EndTime");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Priority, "Calendar/Todo/DataField/Priority");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Done, "Calendar/Todo/DataField/Done");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Recurrence, "Calendar/Todo/DataField/Recurrence");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Alarm, "Calendar/Todo/DataField/Alarm");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Sensitivity, "Calendar/Todo/DataField/Sensitivity");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Alarm_AlarmTime, "Calendar/Todo/DataField/Alarm/AlarmTime");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Alarm_Date, "Calendar/Todo/DataField/Alarm/Date");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Alarm_Time, "Calendar/Todo/DataField/Alarm/Time");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_Alarm_Value, "Calendar/Todo/DataField/Alarm/Value");
            _dic20.Add((int)Constant.Calendar.eTodo_DataField_SupportLunar, "Calendar/Todo/DataField/SupportLunar");
            _dic20.Add((int)Constant.Calendar.eDDay_DataField_Content, "Calendar/DDay/DataField/Content");
            _dic20.Add((int)Constant.Calendar.eDDay_DataField_BeginDate, "Calendar/DDay/DataField/Date/BeginDate");
            _dic20.Add((int)Constant.Calendar.eDDay_DataField_EndDate, "Calendar/DDay/DataField/Date/EndDate");
            _dic20.Add((int)Constant.Calendar.eDDay_DataField_Alarm, "Calendar/DDay/DataField/Alarm");
            _dic20.Add((int)Constant.Calendar.eDDay_DataField_Alarm_AlarmTime, "Calendar/DDay/DataField/Alarm/AlarmTime");
            _dic20.Add((int)Constant.Calendar.eDDay_DataField_Alarm_Date, "Calendar/DDay/DataField/Alarm/Date");
            _dic20.Add((int)Constant.Calendar.eDDay_DataField_Alarm_Time, "Calendar/DDay/DataField/Alarm/Time");
            _dic20.Add((int)Constant.Calendar.eDDay_DataField_Alarm_Value, "Calendar/DDay/DataField/Alarm/Value");
            _dic20.Add((int)Constant.Calendar.eDDay_DataField_SupportLunar, "Calendar/DDay/DataField/SupportLunar");
            _dic20.Add((int)Constant.Calendar.eSchedule_SupportLunar, "Calendar/Schedule/SupportLunar");
            _dic20.Add((int)Constant.Calendar.eSchedule_SupportDynamicEndDate, "Calendar/Schedule/SupportDynamicEndDate");
            _dic20.Add((int)Constant.Calendar.eSchedule, "Calendar/Schedule");
            _dic20.Add((int)Constant.Calendar.eDDay, "Calendar/DDay");
            _dic20.Add((int)Constant.Calendar.eTodo, "Calendar/Todo");
            _dic20.Add((int)Constant.Calendar.eSchedule_Enums, "Calendar/Schedule/Enums/Enum:");
            _dic20.Add((int)Constant.Calendar.eTodo_Enums, "Calendar/Todo/Enums/Enum:");
            _dic20.Add((int)Constant.Calendar.eDDay_Enums, "Calendar/DDay/Enums/Enum:");
            _dic20.Add((int)Constant.Calendar.eSupportMultiLocalCalendar, "Calendar/SupportMultiLocalCalendar");
            _dic20.Add((int)Constant.Calendar.eSupportTodoGroup, "Calendar/SupportTodoGroup");
            _dic20.Add((int)Constant.Calendar.eSupportRecurrenceException, "Calendar/SupportRecurrenceException");
            _dic20.Add((int)Constant.Calendar.eImageLinkSupport, "Calendar/ImageLinkSupport");
            _dic20.Add((int)Constant.Calendar.eImageLinkSupport_InternalRootPath, "Calendar/ImageLinkSupport/InternalRootPath");
            _dic20.Add((int)Constant.Calendar.eImageLinkSupport_ExternalRootPath, "Calendar/ImageLinkSupport/ExternalRootPath");
            _dic20.Add((int)Constant.Calendar.eSchedule_MaxScheduleCount, "Calendar/Schedule/MaxScheduleCount/{0}");
            _dic20.Add((int)Constant.Calendar.eASyncObex_FileFolderPath, "ServiceCommon/ASyncObex/FileFolderPath");
        }

        /***************************************************************************
         * Memo
         ***************************************************************************/
        private static void InitMemoDictionary()
        {
            // Memo paths are registered only in _dic10. Versions 1.0, 0.9 and 1.1 (by fallback)
            // resolve them, while version 2.0 or an empty version returns null. Unlike message,
            // phonebook and calendar, the memo ASyncObex folder has no 2.0 entry.
            _dic10.Add((int)Constant.Memo.eMaxItemCount, "Memo/MaxItemCount");
            _dic10.Add((int)Constant.Memo.eMaxItemCallingTextCount, "Memo/MaxItemCallingTextCount");
            _dic10.Add((int)Constant.Memo.eMemoItemCountDomesticSub, "Memo/MemoItemCountDomesticSub");
            _dic10.Add((int)Constant.Memo.eDataField_Content, "Memo/DataField/Content");
            _dic10.Add((int)Constant.Memo.eDataField_CreateDate, "Memo/DataField/CreateDate");
            // Memo counts per kind: Text, Voice and Paint.
            _dic10.Add((int)Constant.Memo.eMemoCount_Text, "Memo/MemoCount/Text");
            _dic10.Add((int)Constant.Memo.eMemoCount_Voice, "Memo/MemoCount/Voice");
            _dic10.Add((int)Constant.Memo.eMemoCount_Paint, "Memo/MemoCount/Paint");
            _dic10.Add((int)Constant.Memo.eMemoPhoneinfoVersion, "Memo/MemoPhoneinfoVersion");
            _dic10.Add((int)Constant.Memo.eASyncObex_FileFolderPath, "Memo/ASyncObex/FileFolderPath");
        }

        /***************************************************************************
         * TimeTable
         ***************************************************************************/
        private static void InitTimetableDictionary()
        {
            // Timetable paths exist only in the 1.0 table, under a "TimeTable/" root. GetPath
            // returns the root exactly as stored, with the capital T in the middle.
            _dic10.Add((int)Constant.Timetable.eInstituteTimeTable, "TimeTable/InstituteTimeTable");
            _dic10.Add((int)Constant.Timetable.eStartClass, "TimeTable/StartClass");
            // Length limits for class name, teacher name, content and classroom, each a fixed
            // node.
            _dic10.Add((int)Constant.Timetable.eClassNameLength, "TimeTable/ClassNameLength");
            _dic10.Add((int)Constant.Timetable.eTeacherNameLength, "TimeTable/TeacherNameLength");
            _dic10.Add((int)Constant.Timetable.eContentLength, "TimeTable/ContentLength");
            _dic10.Add((int)Constant.Timetable.eClassRoomLength, "TimeTable/ClassRoomLength");
            _dic10.Add((int)Constant.Timetable.eEndMaxClass, "TimeTable/EndMaxClass");
            _dic10.Add((int)Constant.Timetable.eEndMinClass, "TimeTable/EndMinClass");
            _dic10.Add((int)Constant.Timetable.eMinClassTime, "TimeTable/MinClassTime");
            _dic10.Add((int)Constant.Timetable.eColorTable, "TimeTable/ColorTable");
            _dic10.Add((int)Constant.Timetable.eAlarmType, "TimeTable/AlarmType");
            _dic10.Add((int)Constant.Timetable.eSupport24Hour, "TimeTable/Support24Hour");
            _dic10.Add((int)Constant.Timetable.eDispLunch, "TimeTable/DispLunch");
            _dic10.Add((int)Constant.Timetable.eLunchMaxMinute, "TimeTable/LunchMaxMinute");
            // Like the other Enums entries, this ends in "Enum:", a prefix without an enum name.
            _dic10.Add((int)Constant.Timetable.eEnums, "TimeTable/Enums/Enum:");
        }

        /***************************************************************************
         * MyDiary
         ***************************************************************************/
        private static void InitMyDiaryDictionary()
        {
            // MyDiary paths, 1.0 only. Diary and Mission settings both sit under a DataField node,
            // while the MemoColor entries sit directly below MemoColor.
            _dic10.Add((int)Constant.MyDiary.eDiary_Version, "MyDiary/Diary/DataField/Version");
            _dic10.Add((int)Constant.MyDiary.eDiary_MaxItemCount, "MyDiary/Diary/DataField/MaxItemCount");
            _dic10.Add((int)Constant.MyDiary.eDiary_MaxFileTodayDeco, "MyDiary/Diary/DataField/MaxFileTodayDeco");
            _dic10.Add((int)Constant.MyDiary.eDiary_MaxItemTodayDeco, "MyDiary/Diary/DataField/MaxItemTodayDeco");
            _dic10.Add((int)Constant.MyDiary.eDiary_MaxItemDiaryDeco, "MyDiary/Diary/DataField/MaxItemDiaryDeco");
            _dic10.Add((int)Constant.MyDiary.eDiary_TodayDecoPath, "MyDiary/Diary/DataField/TodayDecoPath");
            _dic10.Add((int)Constant.MyDiary.eDiary_DiaryPath, "MyDiary/Diary/DataField/DiaryPath");
            _dic10.Add((int)Constant.MyDiary.eDiary_AnylongPath, "MyDiary/Diary/DataField/AnylongPath");
            _dic10.Add((int)Constant.MyDiary.eMission_Version, "MyDiary/Mission/DataField/Version");
            _dic10.Add((int)Constant.MyDiary.eMission_MaxItemCount, "MyDiary/Mission/DataField/MaxItemCount");
            // MemoColor has a ColorTable node and a ColorCount node, both direct children.
            _dic10.Add((int)Constant.MyDiary.eMemoColor_ColorTable, "MyDiary/MemoColor/ColorTable");
            _dic10.Add((int)Constant.MyDiary.eMemoColor_ColorCount, "MyDiary/MemoColor/ColorCount");
        }

        /***************************************************************************
         * SNote
         ***************************************************************************/
        private static void InitSNoteDictionary()
        {            
            // SNote default folders: "Contents/SNote/" for 1.0 and "OldProfiles/SNote/" for 2.0.
            // These come from a separate Init method but still use Constant.Contents keys, so
            // their ints must not collide with those InitContentsDictionary adds to the same
            // tables.
            _dic10.Add((int)Constant.Contents.eSNote_DefaultFolder_Internal, "Contents/SNote/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eSNote_DefaultFolder_External, "Contents/SNote/DefaultFolder/External");

            _dic20.Add((int)Constant.Contents.eSNote_DefaultFolder_Internal,  "OldProfiles/SNote/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eSNote_DefaultFolder_External, "OldProfiles/SNote/DefaultFolder/External");

        }

        /***************************************************************************
         * SNote3
         ***************************************************************************/
        private static void InitSNote3Dictionary()
        {
            // SNote3 default folders. The 2.0 root segment is the upper-case "SNOTE3", while 1.0
            // uses "SNote3", and GetPath returns each as stored.
            _dic10.Add((int)Constant.Contents.eSNote3_DefaultFolder_Internal, "Contents/SNote3/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eSNote3_DefaultFolder_External, "Contents/SNote3/DefaultFolder/External");

            _dic20.Add((int)Constant.Contents.eSNote3_DefaultFolder_Internal, "OldProfiles/SNOTE3/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eSNote3_DefaultFolder_External, "OldProfiles/SNOTE3/DefaultFolder/External");

        }


        /***************************************************************************
         * SMemo2
         ***************************************************************************/
        private static void InitSMemo2Dictionary()
        {
            // SMemo2 has a ConvertSmemo1 entry besides its two folders, and all three are
            // registered in both the 1.0 and 2.0 tables.
            _dic10.Add((int)Constant.Contents.eSMemo2_DefaultFolder_Internal, "Contents/SMemo2/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eSMemo2_DefaultFolder_External, "Contents/SMemo2/DefaultFolder/External");
            _dic10.Add((int)Constant.Contents.eSMemo2_ConvertSmemo1, "Contents/SMemo2/ConvertSmemo1");

            _dic20.Add((int)Constant.Contents.eSMemo2_DefaultFolder_Internal, "OldProfiles/SMemo2/DefaultFolder/Internal");
            _dic20.Add((int)Constant.Contents.eSMemo2_DefaultFolder_External, "OldProfiles/SMemo2/DefaultFolder/External");
            _dic20.Add((int)Constant.Contents.eSMemo2_ConvertSmemo1, "OldProfiles/SMemo2/ConvertSmemo1");
        }

        /***************************************************************************
         * TMemo2
         ***************************************************************************/
        private static void InitTMemo2Dictionary()
        {
            // TMemo2 is registered only for 1.0, so a 2.0 lookup of these keys returns null,
            // unlike SMemo2 above.
            _dic10.Add((int)Constant.Contents.eTMemo2_DefaultFolder_Internal, "Contents/TMemo2/DefaultFolder/Internal");
            _dic10.Add((int)Constant.Contents.eTMemo2_DefaultFolder_External, "Contents/TMemo2/DefaultFolder/External");
        }



        /***************************************************************************
         * Device Information 중에서 Device에서 정보를 가져와야 하는 부분 
         ***************************************************************************/
        private static void InitDeviceInfo2Dictionary()
        {
            // Adds four Devconinfo keys to _dic30 under a "Devconinfo/" root. Apart from the
            // backup/restore applications and the single DevconinfoH entry, these are the only
            // _dic30 entries. They are read through GetPath with a null or empty version, e.g.
            // GetPath("", (int)Constant.Devconinfo.ePlatform) gives "Devconinfo/Platform".
            _dic30.Add((int)Constant.Devconinfo.eUserFriendlyDisplayName, "Devconinfo/UserFriendlyDisplayName");
            _dic30.Add((int)Constant.Devconinfo.ePlatform, "Devconinfo/Platform");
            _dic30.Add((int)Constant.Devconinfo.eplatformVersion, "Devconinfo/PlatformVersion");
            _dic30.Add((int)Constant.Devconinfo.eSuportAsyncPims, "Devconinfo/Support/AsyncPims");
        }

        /// <summary>
        /// Registers one DevconinfoH key in _dic30. Its path, "Deviceinfo/Support/AsyncPims", is
        /// the same string that _dic20 stores for Constant.Device.eSupportAsyncPims2. An
        /// empty-version lookup with this key and a 2.0 lookup with that one therefore return the
        /// same path.
        /// </summary>
        private static void InitDeviceInfoHDictionary()
        {
            // DevconinfoH and Devconinfo values share the key space of _dic30. This int must
            // differ from the Devconinfo.eSuportAsyncPims value added just before it, or Add
            // throws during type initialization.
            _dic30.Add((int)Constant.DevconinfoH.eSuportAsyncPims, "Deviceinfo/Support/AsyncPims");
        }
    }
}
