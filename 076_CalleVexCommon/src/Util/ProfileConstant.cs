/*
 * Maps integer path identifiers to slash-separated profile path strings, picking the table by a
 * profile version string. A static constructor builds three int-to-string tables once per
 * application domain. It fills them through one Init method per category, and the key blocks of
 * these methods do not overlap; after that the tables are only read. GetPath picks a table from
 * the version: "0.9" and "1.0" share the base table, "1.1" looks in an override table first and
 * falls back to the base, and "2.0" has its own table. GetPath turns any lookup failure into a
 * logged null, and GetPathArg builds on it by putting one caller value into a {0} placeholder.
 */
using System;
using System.Collections.Generic;

namespace CalleVex.Common.Util
{
    /// <summary>
    /// The instance methods only read the static tables, so every instance resolves the same
    /// identifier to the same string.
    /// </summary>
    public class ProfileConstant
    {
        /// <summary>
        /// Base table for versions "1.0" and "0.9", and the fallback for "1.1". Every Init method
        /// adds to it.
        /// </summary>
        private static Dictionary<int, string> _dic10;
        /// <summary>
        /// Override table for version "1.1", filled only by InitPhonebookDictionary. A key present
        /// here hides the same key in _dic10 for that version only.
        /// </summary>
        private static Dictionary<int, string> _dic11;
        /// <summary>
        /// Table for version "2.0". None of the Init methods in this class adds to it, so every
        /// "2.0" lookup through GetPath raises KeyNotFoundException, which is logged and turned
        /// into null.
        /// </summary>
        private static Dictionary<int, string> _dic20;

        /// <summary>
        /// Runs once, before the class is first used, and the runtime serializes it so callers on
        /// several threads see fully built tables. Dictionary.Add throws ArgumentException on a
        /// repeated key, and a throw here surfaces as TypeInitializationException on every later
        /// use of ProfileConstant. So a new entry needs a key not yet present in the same table,
        /// though values may repeat.
        /// </summary>
        static ProfileConstant()
        {
            // The tables must exist before any Init method runs, because each Init writes into
            // them directly.
            _dic10 = new Dictionary<int, string>();
            _dic11 = new Dictionary<int, string>();
            _dic20 = new Dictionary<int, string>();

            // The order of these calls does not change the result. Each writes its own numeric key
            // block (device keys 0 to 52, phonebook from 327681, calendar from 589824, and so on),
            // and no block overlaps another.
            InitDeviceDictionary();
            InitContentsDictionary();
            InitPhonebookDictionary();
            InitMessageDictionary();
            InitSIMPhonebookDictionary();
            InitCalendarDictionary();
            InitMemoDictionary();
            InitTimetableDictionary();
            InitMyDiaryDictionary();
        }

        /// <summary>
        /// Resolves ePath for the given version and returns the raw template, which may still hold
        /// {0} or {1}. Version matching uses exact, case-sensitive string equality, so any other
        /// version, null included, matches no branch and returns null without logging. A key absent
        /// from the selected table returns null after logging, so callers must treat null as "no
        /// such path".
        /// </summary>
        public string GetPath(string version, int ePath)
        {
            // Stays null unless a branch assigns it, which yields the null result both for
            // unmatched versions and for caught lookups.
            string path = null;

            try
            {
                // "0.9" is served from the same table as "1.0". The indexer throws
                // KeyNotFoundException for a key not in it, and the catch below handles that.
                if (version == "1.0" || version == "0.9")
                {
                    path = _dic10[ePath];
                }
                else if (version == "1.1")
                {
                    // A key defined in _dic11 wins, otherwise the base entry is used. For example,
                    // 327742 gives "Phonebook/DataField/Notes/Note/Content" for "1.1" but
                    // "Phonebook/DataField/Memo" for "1.0". Key 0 has no override and gives
                    // "Device/ModelName" for both.
                    if (_dic11.ContainsKey(ePath))
                    {
                        path = _dic11[ePath];
                    }
                    else
                    {
                        // A key found in neither table throws here and lands in the catch, as it
                        // does for "1.0".
                        path = _dic10[ePath];
                    }
                }
                else if (version == "2.0")
                {
                    // Indexes _dic20 directly, with no fallback to the base table.
                    path = _dic20[ePath];
                }
            }
            catch (Exception ex)
            {
                // Catches any exception from the lookups, chiefly KeyNotFoundException, logs it
                // and leaves path null, so GetPath itself does not throw for an unknown key.
                OBRARENLogger.Log("[Profile] Invalid Path] : " + ex.ToString());
            }

            return path;
        }

        /// <summary>
        /// Fills the {0} placeholder of the template for ePath with arg. For example,
        /// GetPathArg("1.0", 65556, "JPG") yields "Contents/Image/FileFormat/JPG/MaxFileSize". A
        /// template with no placeholder comes back unchanged, and a null arg formats as an empty
        /// string.
        /// </summary>
        public string GetPathArg(string version, int ePath, string arg)
        {
            // Any version mismatch or key failure has already been logged inside GetPath and shows
            // up here only as a null path.
            string path = GetPath(version, ePath);

            // This call sits outside GetPath's try, so its exceptions reach the caller. A null
            // path makes string.Format throw ArgumentNullException. Templates that also use {1}
            // (device keys 29 to 40, 51 and 52) make it throw FormatException, because only one
            // argument is passed; callers must format those from GetPath's result themselves.
            return string.Format(path, arg);
        }

        /// <summary>
        /// Device-level paths under "Device/", keys 0 to 52 in the base table. Lookups go by key,
        /// so the insertion order here (8 before 7, 45 among the 20s) has no effect.
        /// </summary>
        private static void InitDeviceDictionary()
        {
            _dic10.Add(0, "Device/ModelName");
            _dic10.Add(1, "Device/BaseModelName");
            _dic10.Add(2, "Device/FriendlyName");
            _dic10.Add(3, "Device/ProductLineup");
            _dic10.Add(4, "Device/Platform");
            _dic10.Add(5, "Device/Language");
            _dic10.Add(6, "Device/Operator");
            _dic10.Add(8, "Device/VID");
            _dic10.Add(7, "Device/PID");
            _dic10.Add(9, "Device/TargetMarket");
            _dic10.Add(10, "Device/EnableDriveAfterConnection");
            _dic10.Add(11, "Device/LCD/Width");
            _dic10.Add(12, "Device/LCD/Height");
            _dic10.Add(13, "Device/ConnectModes");
            // Key 14 spells out a full path with fixed segment values rather than using the
            // two-placeholder form of keys 29 to 40.
            _dic10.Add(14, "Device/ConnectModes/USB/ConnectMode/SupportApp/BackUpOnly");
            _dic10.Add(15, "Device/SIM/SupportDualSim");
            _dic10.Add(16, "Device/TwoNumber");
            _dic10.Add(17, "Device/TwoNumber/CurrentMode");
            _dic10.Add(18, "Device/TwoNumber/ServiceOn");
            _dic10.Add(19, "Device/Storage/SupportExternal");
            _dic10.Add(20, "Device/TimeCoordinate");
            _dic10.Add(21, "Device/DST");
            _dic10.Add(22, "Device/ConnectModes/USB");
            // Segments written as Name:Value, such as "ConnectMode:PCLink", are part of the
            // literal path text, and GetPath returns them as they stand.
            _dic10.Add(23, "Device/ConnectModes/USB/ConnectMode:PCLink");
            _dic10.Add(24, "Device/ConnectModes/USB/ConnectMode:RemovableDisk");
            _dic10.Add(25, "Device/ConnectModes/USB/ConnectMode:MediaDevice");
            _dic10.Add(26, "Device/ConnectModes/USB/ConnectMode:Internet");
            _dic10.Add(45, "Device/ConnectModes/USB/ConnectMode:PCLink/Browsing");
            // Keys 29 to 40, 51 and 52 take two values, {0} and {1}, so they cannot be completed
            // through GetPathArg.
            _dic10.Add(29, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Memo");
            _dic10.Add(30, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Phonebook");
            _dic10.Add(31, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/SIMPhonebook");
            _dic10.Add(32, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/Calendar");
            _dic10.Add(33, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/MessageManager");
            _dic10.Add(34, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/MessageSender");
            _dic10.Add(35, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/TimeTable");
            _dic10.Add(36, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/MyDiary");
            _dic10.Add(37, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/EmailSync");
            _dic10.Add(38, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/ContentsStore");
            _dic10.Add(39, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/AppStore");
            _dic10.Add(40, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/FileManagement");
            _dic10.Add(51, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/InternetConnector");
            _dic10.Add(52, "Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp/BackupRestore");
            _dic10.Add(27, "Device/ConnectModes/Bluetooth");
            _dic10.Add(28, "Device/ConnectModes/Bluetooth/ConnectMode:PCLink");
            _dic10.Add(41, "Device/MediaSync");
            _dic10.Add(42, "Device/MediaSync/Option");
            _dic10.Add(43, "Device/BackupRestore");
            _dic10.Add(44, "Device/PrivacyLock");
            _dic10.Add(46, "Device/FirmwareUpdate");
            _dic10.Add(47, "Device/FirmwareUpdate/CurrentVersion");
            _dic10.Add(48, "Device/ModelImage/Codec");
            _dic10.Add(49, "Device/ModelImage/Data");
            _dic10.Add(50, "Device/SupportPatternLock");
        }

        /// <summary>
        /// Paths under "Contents/", grouped into numeric blocks: images from 65536, music from
        /// 131073, movies from 196608, DRM from 393216 and file-system entries from 1179648. Flash,
        /// backup and app-store entries sit between 77824 and 86021, folder entries from 262144,
        /// and a single entry at 1507328.
        /// </summary>
        private static void InitContentsDictionary()
        {
            _dic10.Add(65536, "Contents/Image/DefaultFolder/Internal");
            _dic10.Add(65537, "Contents/Image/DefaultFolder/External");
            _dic10.Add(65538, "Contents/Image/DefaultFolder2/Internal");
            _dic10.Add(65539, "Contents/Image/DefaultFolder2/External");
            _dic10.Add(65540, "Contents/Image/UseDefaultPath");
            _dic10.Add(65541, "Contents/Image/MaxFileCount");
            _dic10.Add(65542, "Contents/Image/Transfer");
            _dic10.Add(65543, "Contents/Image/Transfer/FileType");
            _dic10.Add(65544, "Contents/Image/Transfer/Option/Force");
            _dic10.Add(65545, "Contents/Image/Transfer/RichInfo");
            _dic10.Add(65546, "Contents/Image/Transfer/Option");
            _dic10.Add(65547, "Contents/Image/Transfer/Option/Width");
            _dic10.Add(65548, "Contents/Image/Transfer/Option/Height");
            _dic10.Add(65549, "Contents/Image/FileFormat/JPG");
            _dic10.Add(65550, "Contents/Image/FileFormat/BMP");
            _dic10.Add(65551, "Contents/Image/FileFormat/PNG");
            _dic10.Add(65552, "Contents/Image/FileFormat/GIF");
            _dic10.Add(65553, "Contents/Image/FileFormat/A-GIF");
            _dic10.Add(65554, "Contents/Image/FileFormat/WBMP");
            _dic10.Add(65555, "Contents/Image/FileFormat/MGI");
            // Keys 65556 to 65562 take one {0} value in the fourth segment. For example,
            // GetPathArg with key 65558 and "PNG" gives "Contents/Image/FileFormat/PNG/MaxHeight".
            _dic10.Add(65556, "Contents/Image/FileFormat/{0}/MaxFileSize");
            _dic10.Add(65557, "Contents/Image/FileFormat/{0}/MaxWidth");
            _dic10.Add(65558, "Contents/Image/FileFormat/{0}/MaxHeight");
            _dic10.Add(65559, "Contents/Image/FileFormat/{0}/ImageSizeTable");
            _dic10.Add(65560, "Contents/Image/FileFormat/{0}/Thumbnail");
            _dic10.Add(65561, "Contents/Image/FileFormat/{0}/Thumbnail/MaxWidth");
            _dic10.Add(65562, "Contents/Image/FileFormat/{0}/Thumbnail/MaxHeight");
            _dic10.Add(65563, "Contents/MyImage/FileFormat/MGI/MaxWidth");
            _dic10.Add(65564, "Contents/MyImage/FileFormat/MGI/MaxHeight");
            // Music keys start at 131073 and run without gaps to 131103. The last of them ends
            // with its {0} placeholder, so the caller's value becomes the final segment.
            _dic10.Add(131073, "Contents/Music/DefaultFolder/Internal");
            _dic10.Add(131074, "Contents/Music/DefaultFolder/External");
            _dic10.Add(131075, "Contents/Playlist/DefaultFolder/Internal");
            _dic10.Add(131076, "Contents/Music/MaxFileCount");
            _dic10.Add(131077, "Contents/Music/AlbumArt/Option/Width");
            _dic10.Add(131078, "Contents/Music/AlbumArt/Option/Height");
            _dic10.Add(131079, "Contents/Music/Moods");
            _dic10.Add(131080, "Contents/Music/Transfer");
            _dic10.Add(131081, "Contents/Music/Transfer/FileType");
            _dic10.Add(131082, "Contents/Music/Transfer/RichInfo");
            _dic10.Add(131083, "Contents/Music/Transfer/UseTransferTempFile");
            _dic10.Add(131084, "Contents/Music/Transfer/Option");
            _dic10.Add(131085, "Contents/Music/Transfer/Option/Bitrate");
            _dic10.Add(131086, "Contents/Music/Transfer/Option/SamplingRate");
            _dic10.Add(131087, "Contents/Music/FileFormat/MP3");
            _dic10.Add(131088, "Contents/Music/FileFormat/OGG");
            _dic10.Add(131089, "Contents/Music/FileFormat/WMA");
            _dic10.Add(131090, "Contents/Music/FileFormat/AAC");
            _dic10.Add(131091, "Contents/Music/FileFormat/FLAC");
            _dic10.Add(131092, "Contents/Music/FileFormat/ASF");
            _dic10.Add(131093, "Contents/Music/FileFormat/SMP");
            _dic10.Add(131094, "Contents/Music/FileFormat/SAP");
            _dic10.Add(131095, "Contents/Music/FileFormat/DCF");
            _dic10.Add(131096, "Contents/Music/FileFormat/{0}/MaxBitrate");
            _dic10.Add(131097, "Contents/Music/FileFormat/{0}/MaxSamplingRate");
            _dic10.Add(131098, "Contents/Music/FileFormat/{0}/VBR");
            _dic10.Add(131099, "Contents/Music/FileFormat/{0}/ID3/Version");
            _dic10.Add(131100, "Contents/Music/FileFormat/{0}/Lyric/Vendor");
            _dic10.Add(131101, "Contents/Music/FileFormat/{0}/Lyric/Version");
            _dic10.Add(131102, "Contents/Music/FileFormat/{0}/Lyric/VBR");
            _dic10.Add(131103, "Contents/Music/Lyric/{0}");
            // The block's base value 196608 maps to the subtree root "Contents/Movie" itself. The
            // image block instead starts its entries at 65536 with a folder path.
            _dic10.Add(196608, "Contents/Movie");
            _dic10.Add(196609, "Contents/Movie/DefaultFolder/Internal");
            _dic10.Add(196610, "Contents/Movie/DefaultFolder/External");
            // Keys 196611 to 196613 return the same strings as 65538 to 65540. Different keys may
            // share a value; only keys must be unique within a table.
            _dic10.Add(196611, "Contents/Image/DefaultFolder2/Internal");
            _dic10.Add(196612, "Contents/Image/DefaultFolder2/External");
            _dic10.Add(196613, "Contents/Image/UseDefaultPath");
            _dic10.Add(196614, "Contents/Movie/Transfer");
            _dic10.Add(196615, "Contents/Movie/Transfer/FileType");
            _dic10.Add(196616, "Contents/Movie/Transfer/Option/Force");
            _dic10.Add(196617, "Contents/Movie/Transfer/RichInfo");
            _dic10.Add(196618, "Contents/Movie/Transfer/Option");
            _dic10.Add(196619, "Contents/Movie/Transfer/Option/Video/CodecName");
            _dic10.Add(196620, "Contents/Movie/Transfer/Option/Video/Width");
            _dic10.Add(196621, "Contents/Movie/Transfer/Option/Video/Height");
            _dic10.Add(196622, "Contents/Movie/Transfer/Option/Video/FrameRate");
            _dic10.Add(196623, "Contents/Movie/Transfer/Option/Video/Bitrate");
            _dic10.Add(196624, "Contents/Movie/Transfer/Option/Audio/CodecName");
            _dic10.Add(196625, "Contents/Movie/Transfer/Option/Audio/SamplingRate");
            _dic10.Add(196626, "Contents/Movie/Transfer/Option/Audio/Bitrate");
            _dic10.Add(196627, "Contents/Movie/Transfer/Option/Audio/Channel");
            _dic10.Add(196628, "Contents/Movie/FileFormat/AVI");
            _dic10.Add(196629, "Contents/Movie/FileFormat/SVI");
            _dic10.Add(196630, "Contents/Movie/FileFormat/MP4");
            _dic10.Add(196631, "Contents/Movie/FileFormat/3GP");
            _dic10.Add(196632, "Contents/Movie/FileFormat/WMV");
            // Keys 196633 to 196642 and 196645 take one {0} value right after "FileFormat/",
            // filled through GetPathArg.
            _dic10.Add(196633, "Contents/Movie/FileFormat/{0}/MaxFileSize");
            _dic10.Add(196634, "Contents/Movie/FileFormat/{0}/Video/Codecs");
            _dic10.Add(196635, "Contents/Movie/FileFormat/{0}/Video/MaxWidth");
            _dic10.Add(196636, "Contents/Movie/FileFormat/{0}/Video/MaxHeight");
            _dic10.Add(196637, "Contents/Movie/FileFormat/{0}/Video/MaxFrameRate");
            _dic10.Add(196638, "Contents/Movie/FileFormat/{0}/Video/MaxBitrate");
            _dic10.Add(196639, "Contents/Movie/FileFormat/{0}/Audio/Codecs");
            _dic10.Add(196640, "Contents/Movie/FileFormat/{0}/Audio/MaxSamplingRate");
            _dic10.Add(196641, "Contents/Movie/FileFormat/{0}/Audio/MaxBitrate");
            _dic10.Add(196642, "Contents/Movie/FileFormat/{0}/Audio/MaxChannel");
            _dic10.Add(196645, "Contents/Movie/FileFormat/{0}/Video/VODSizeTable");
            _dic10.Add(196643, "Contents/Movie/FileFormat/SVI/HeaderModelName");
            _dic10.Add(196644, "Contents/Movie/FileFormat/SVI/ContentsBaseModel");
            // DRM keys 393220 to 393229 take one {0} value ahead of the setting name. The three
            // keys before them are fixed paths.
            _dic10.Add(393216, "Contents/DRM");
            _dic10.Add(393218, "Contents/DRM/KTFDRM/DCF");
            _dic10.Add(393217, "Contents/DRM/SupportDRM");
            _dic10.Add(393219, "Contents/DRM/NETSYNC");
            _dic10.Add(393220, "Contents/DRM/{0}/Version");
            _dic10.Add(393221, "Contents/DRM/{0}/EncFlag");
            _dic10.Add(393222, "Contents/DRM/{0}/EncBlock");
            _dic10.Add(393223, "Contents/DRM/{0}/KeyType");
            _dic10.Add(393224, "Contents/DRM/{0}/SerialLength");
            _dic10.Add(393225, "Contents/DRM/{0}/Extension");
            _dic10.Add(393226, "Contents/DRM/{0}/ModelCode");
            _dic10.Add(393227, "Contents/DRM/{0}/DeviceType");
            _dic10.Add(393228, "Contents/DRM/{0}/Subscription");
            _dic10.Add(393229, "Contents/DRM/{0}/DefaultFolder/Internal");
            // This path ends with a slash, so a caller can append a further segment to GetPath's
            // result; no placeholder is involved.
            _dic10.Add(1179648, "Contents/FileSystem/SystemVolume/Restrictions/FileSystemRights/");
            _dic10.Add(1179649, "Contents/FileSystem/SystemVolume/Restrictions/HiddenFiles");
            _dic10.Add(1179650, "Contents/FileSystem/SystemVolume/Restrictions/HiddenFolders");
            _dic10.Add(1179651, "Contents/FileSystem/SystemVolume/FreeSpace");
            _dic10.Add(77824, "Contents/Flash/DefaultFolder/Internal");
            _dic10.Add(77825, "Contents/Flash/DefaultFolder/External");
            // The backup entries use "Content:Name" segments in the literal path. 81945 returns
            // the same string as 81920.
            _dic10.Add(81920, "Contents/BackupRestore");
            _dic10.Add(81921, "Contents/BackupRestore/Content:Phonebook");
            _dic10.Add(81922, "Contents/BackupRestore/Content:Phonebook/type");
            _dic10.Add(81923, "Contents/BackupRestore/Content:Phonebook/version");
            _dic10.Add(81924, "Contents/BackupRestore/Content:Calendar");
            _dic10.Add(81925, "Contents/BackupRestore/Content:Calendar/type");
            _dic10.Add(81926, "Contents/BackupRestore/Content:Calendar/version");
            _dic10.Add(81927, "Contents/BackupRestore/Content:Configuration");
            _dic10.Add(81928, "Contents/BackupRestore/Content:Configuration/type");
            _dic10.Add(81929, "Contents/BackupRestore/Content:Configuration/version");
            _dic10.Add(81930, "Contents/BackupRestore/Content:Configuration/TargetFilePath");
            _dic10.Add(81931, "Contents/BackupRestore/Content:Bookmark");
            _dic10.Add(81932, "Contents/BackupRestore/Content:Bookmark/type");
            _dic10.Add(81933, "Contents/BackupRestore/Content:Bookmark/version");
            _dic10.Add(81934, "Contents/BackupRestore/Content:Bookmark/TargetFilePath");
            _dic10.Add(81935, "Contents/BackupRestore/Content:Music");
            _dic10.Add(81936, "Contents/BackupRestore/Content:Music/FileExtension");
            _dic10.Add(81937, "Contents/BackupRestore/Content:Music/TargetFilePath");
            _dic10.Add(81938, "Contents/BackupRestore/Content:Video");
            _dic10.Add(81939, "Contents/BackupRestore/Content:Video/FileExtension");
            _dic10.Add(81940, "Contents/BackupRestore/Content:Video/TargetFilePath");
            _dic10.Add(81941, "Contents/BackupRestore/Content:Photo");
            _dic10.Add(81942, "Contents/BackupRestore/Content:Photo/FileExtension");
            _dic10.Add(81943, "Contents/BackupRestore/Content:Photo/TargetFilePath");
            _dic10.Add(81944, "Contents/Configuration");
            _dic10.Add(81945, "Contents/BackupRestore");
            // Keys 262144 to 262148 are added out of numeric order, which has no effect on
            // lookups.
            _dic10.Add(262146, "Contents/Text/DefaultFolder/Internal");
            _dic10.Add(262144, "Contents/UCI/DefaultFolder/Internal");
            _dic10.Add(262145, "Contents/DNSE/DefaultFolder/Internal");
            _dic10.Add(262147, "Contents/DataCast/DefaultFolder/Internal");
            _dic10.Add(262148, "Contents/SMI/DefaultFolder/Internal");
            // App-store entries, keys 86016 to 86021; all are fixed paths.
            _dic10.Add(86016, "Contents/AStore/DefaultFolder/Internal");
            _dic10.Add(86017, "Contents/AStore/DefaultFolder/External");
            _dic10.Add(86018, "Contents/AStore/MaxInstallCount/NativeApp");
            _dic10.Add(86019, "Contents/AStore/MaxInstallCount/NativeWidget");
            _dic10.Add(86020, "Contents/AStore/MaxInstallCount/JavaApp");
            _dic10.Add(86021, "Contents/AStore/DefaultFolder/Osp");
            _dic10.Add(1507328, "Contents/AllFiles/Option/Disable");
        }

        /// <summary>
        /// Phonebook and PhonebookGroup paths, keys 327681 to 327768, and the only method that
        /// fills _dic11. The _dic10 entries give the "1.0"/"0.9" layout. The _dic11 entries restate
        /// some of the same keys in a nested "1.1" layout, for example Addresses/Address/...
        /// instead of Address/..., and GetPath chooses between them by version.
        /// </summary>
        private static void InitPhonebookDictionary()
        {
            _dic10.Add(327689, "Phonebook/MaxItemCount");
            // Entries ending in "/" or "Enum:" are prefixes with no placeholder. GetPathArg
            // returns them unchanged, so any suffix, such as an enum name, is concatenated by the
            // caller; 327684 to 327688 are fixed entries for particular names.
            _dic10.Add(327681, "Phonebook/Enums/");
            _dic10.Add(327682, "Phonebook/GUITemplate");
            _dic10.Add(327683, "Phonebook/Enums/Enum:");
            _dic10.Add(327684, "Phonebook/Enums/Enum:TEL_TYPE");
            _dic10.Add(327685, "Phonebook/Enums/Enum:GENERAL_TYPE");
            _dic10.Add(327686, "Phonebook/Enums/Enum:ADDRESS_TYPE");
            _dic10.Add(327687, "Phonebook/Enums/Enum:MESSENGER_TYPE");
            _dic10.Add(327688, "Phonebook/Enums/Enum:ORG_TYPE");
            _dic10.Add(327690, "Phonebook/DataField/Photo");
            _dic10.Add(327691, "Phonebook/IconPath");
            // Speed-dial keys 327711 to 327714 are spread through this list; their position here
            // does not matter.
            _dic10.Add(327711, "Phonebook/MaxSpeedDialCount");
            _dic10.Add(327712, "Phonebook/SpeedDialStartIndex");
            _dic10.Add(327713, "Phonebook/InvalidSpeedDial");
            _dic10.Add(327692, "Phonebook/DialChar");
            _dic10.Add(327760, "Phonebook/MultipleAccount");
            _dic10.Add(327762, "Phonebook/SupportSync");
            _dic10.Add(327693, "Phonebook/LunarCalendar");
            _dic10.Add(327694, "Phonebook/TwoPhoneModeBusinessDefaultGroupIndex");
            _dic10.Add(327695, "Phonebook/DataField/Names/TitleName");
            _dic10.Add(327696, "Phonebook/DataField/Names/FirstName");
            _dic10.Add(327697, "Phonebook/DataField/Names/MiddleName");
            _dic10.Add(327698, "Phonebook/DataField/Names/LastName");
            _dic10.Add(327699, "Phonebook/DataField/Names/SuffixName");
            _dic10.Add(327700, "Phonebook/DataField/Names/DisplayName");
            _dic10.Add(327701, "Phonebook/DataField/Names/NickName");
            _dic10.Add(327702, "Phonebook/DataField/Names/ReadingFirstName");
            _dic10.Add(327703, "Phonebook/DataField/Names/ReadingLastName");
            _dic10.Add(327704, "Phonebook/DataField/Names/ReadingMiddleName");
            _dic10.Add(327705, "Phonebook/DataField/TelNumbers");
            _dic10.Add(327706, "Phonebook/DataField/TelNumbers/TelNumber/TelType");
            _dic10.Add(327707, "Phonebook/DataField/TelNumbers/TelNumber/TelNum");
            _dic10.Add(327708, "Phonebook/DataField/TelNumbers/TelNumber");
            _dic10.Add(327714, "Phonebook/DataField/TelNumbers/TelNumber/SpeedDial");
            _dic10.Add(327709, "Phonebook/DataField/TelNumber2");
            _dic10.Add(327710, "Phonebook/DataField/TelNumber3");
            _dic10.Add(327715, "Phonebook/DataField/Emails/Email/EmailAddr");
            _dic10.Add(327716, "Phonebook/DataField/Emails/Email");
            _dic10.Add(327717, "Phonebook/DataField/Urls/Url/UrlAddr");
            _dic10.Add(327718, "Phonebook/DataField/Urls/Url");
            _dic10.Add(327719, "Phonebook/DataField/InstantMessenger");
            _dic10.Add(327730, "Phonebook/DataField/Company/Name");
            _dic10.Add(327731, "Phonebook/DataField/Company/Department");
            _dic10.Add(327732, "Phonebook/DataField/Company/Position");
            _dic10.Add(327733, "Phonebook/DataField/Company/Address");
            _dic10.Add(327734, "Phonebook/DataField/Assistant/Name");
            _dic10.Add(327735, "Phonebook/DataField/Assistant/TelNumber");
            _dic10.Add(327736, "Phonebook/DataField/Manager");
            _dic10.Add(327737, "Phonebook/DataField/Birthday");
            _dic10.Add(327738, "Phonebook/DataField/Anniversary");
            _dic10.Add(327739, "Phonebook/DateSyncType");
            _dic10.Add(327740, "Phonebook/DataField/Bloodtype");
            _dic10.Add(327741, "Phonebook/DataField/Hobby");
            _dic10.Add(327742, "Phonebook/DataField/Memo");
            _dic10.Add(327743, "Phonebook/DataField/TwoPhoneMode");
            _dic10.Add(327744, "Phonebook/DataField/VoiceRecognition");
            _dic10.Add(327745, "Phonebook/DataField/GovtID");
            _dic10.Add(327746, "Phonebook/DataField/CustomerID");
            _dic10.Add(327747, "Phonebook/DataField/Account");
            _dic10.Add(327748, "Phonebook/DataField/Family/Spouse");
            _dic10.Add(327749, "Phonebook/DataField/Family/Children");
            // 327721 and 327722 map to the same string in _dic10. They differ only under "1.1",
            // where they become "Phonebook/DataField/Addresses" and
            // "Phonebook/DataField/Addresses/Address".
            _dic10.Add(327721, "Phonebook/DataField/Address");
            _dic10.Add(327722, "Phonebook/DataField/Address");
            _dic10.Add(327728, "Phonebook/DataField/Address/AddrCountry");
            _dic10.Add(327724, "Phonebook/DataField/Address/AddrRegion");
            _dic10.Add(327725, "Phonebook/DataField/Address/AddrLocality");
            _dic10.Add(327726, "Phonebook/DataField/Address/AddrStreet");
            _dic10.Add(327723, "Phonebook/DataField/Address/AddrPoBox");
            _dic10.Add(327727, "Phonebook/DataField/Address/AddrExtended");
            _dic10.Add(327729, "Phonebook/DataField/Address/AddrPostalCode");
            // Here 327757 gives the same string as 327701, and 327756 the same as 327742. The
            // "1.1" overrides split each pair into a container path and a child path.
            _dic10.Add(327757, "Phonebook/DataField/Names/NickName");
            _dic10.Add(327720, "Phonebook/DataField/MessengerID");
            _dic10.Add(327758, "Phonebook/DataField/Company/");
            _dic10.Add(327756, "Phonebook/DataField/Memo");
            _dic10.Add(327750, "Phonebook/DataField/Address/AddrType");
            _dic10.Add(327751, "Phonebook/DataField/MessengerIDs/MessengerID/MessengerType");
            _dic10.Add(327752, "Phonebook/DataField/Organizations/Organization/OrganizationType");
            _dic10.Add(327753, "Phonebook/DataField/Urls/Url/UrlType");
            // Override entries for version "1.1". Every key here except 327761 also exists in
            // _dic10, so these replace base strings rather than add identifiers. Adding a key
            // twice to _dic11 throws during type initialization, just as for _dic10.
            _dic11.Add(327756, "Phonebook/DataField/Notes/Note");
            _dic11.Add(327742, "Phonebook/DataField/Notes/Note/Content");
            _dic11.Add(327719, "Phonebook/DataField/MessengerIDs/MessengerID/MessengerAddr");
            _dic11.Add(327720, "Phonebook/DataField/MessengerIDs/MessengerID");
            _dic11.Add(327757, "Phonebook/DataField/Nicknames/Nickname");
            _dic11.Add(327701, "Phonebook/DataField/Nicknames/Nickname/Name");
            _dic11.Add(327758, "Phonebook/DataField/Organizations/Organization");
            _dic11.Add(327730, "Phonebook/DataField/Organizations/Organization/Company");
            _dic11.Add(327731, "Phonebook/DataField/Organizations/Organization/Department");
            _dic11.Add(327732, "Phonebook/DataField/Organizations/Organization/Position");
            _dic11.Add(327721, "Phonebook/DataField/Addresses");
            _dic11.Add(327722, "Phonebook/DataField/Addresses/Address");
            _dic11.Add(327728, "Phonebook/DataField/Addresses/Address/country");
            _dic11.Add(327724, "Phonebook/DataField/Addresses/Address/state");
            _dic11.Add(327725, "Phonebook/DataField/Addresses/Address/City");
            _dic11.Add(327726, "Phonebook/DataField/Addresses/Address/Street");
            _dic11.Add(327723, "Phonebook/DataField/Addresses/Address/PObox");
            _dic11.Add(327727, "Phonebook/DataField/Addresses/Address/Neighborhood");
            _dic11.Add(327729, "Phonebook/DataField/Addresses/Address/PostalCode");
            _dic11.Add(327750, "Phonebook/DataField/Addresses/Address/AddrType");
            // Additions to _dic10 resume here. Interleaving them with _dic11 additions is harmless
            // because the two tables are independent.
            _dic10.Add(327763, "Phonebook/NotSupportTelHotKey");
            _dic10.Add(327764, "PhonebookGroup/MaxItemCount");
            _dic10.Add(327765, "PhonebookGroup/DataField/Name");
            _dic10.Add(327766, "PhonebookGroup/GroupPicture");
            _dic10.Add(327767, "PhonebookGroup/GroupIcon");
            _dic10.Add(327768, "PhonebookGroup/MultiGroup/MaxCount");
            // 327761 is defined only in _dic11, so GetPath resolves it only for "1.1". For "1.0"
            // or "0.9" the lookup fails and null is returned after logging.
            _dic11.Add(327761, "PhonebookGroup/MultipleAccount");
        }

        /// <summary>
        /// Messaging paths, keys 458752 to 458757, all fixed paths with no placeholders.
        /// </summary>
        private static void InitMessageDictionary()
        {
            _dic10.Add(458752, "Message/SMSSender");
            _dic10.Add(458753, "Message/MMSSender");
            _dic10.Add(458754, "Message/SaveToDraft");
            _dic10.Add(458755, "Message/SMSViewer");
            _dic10.Add(458756, "Message/MMSViewer");
            _dic10.Add(458757, "Message/SupportBox");
        }

        /// <summary>
        /// SIM phonebook paths, keys 524288 to 524294, none with placeholders. Each string is
        /// returned exactly as written.
        /// </summary>
        private static void InitSIMPhonebookDictionary()
        {
            _dic10.Add(524288, "SIMPhonebook/SIMNumber");
            _dic10.Add(524289, "SIMPhonebook/MaxItemCount");
            _dic10.Add(524290, "SIMPhonebook/DataField/DisplayName");
            _dic10.Add(524291, "SIMPhonebook/DataField/ReadingName");
            _dic10.Add(524292, "SIMPhonebook/DataField/TelNumbers/TelNumber");
            _dic10.Add(524293, "SIMPhonebook/DataField/TelNumbers/TelNumber/TelNum");
            _dic10.Add(524294, "SIMPhonebook/DateField/Emails/Email");
        }

        /// <summary>
        /// Calendar paths, keys 589824 to 589923, covering the schedule, to-do and D-day subtrees
        /// in that order of keys.
        /// </summary>
        private static void InitCalendarDictionary()
        {
            _dic10.Add(589824, "Calendar/Schedule/MaxItemCount");
            _dic10.Add(589825, "Calendar/Schedule/MaxScheduleCount/Appointment");
            _dic10.Add(589826, "Calendar/Schedule/MaxScheduleCount/Anniversary");
            _dic10.Add(589827, "Calendar/Schedule/MaxScheduleCount/Holiday");
            _dic10.Add(589828, "Calendar/Schedule/MaxScheduleCount/Important");
            _dic10.Add(589829, "Calendar/Schedule/MaxScheduleCount/Private");
            _dic10.Add(589830, "Calendar/Todo/MaxItemCount");
            _dic10.Add(589831, "Calendar/DDay/MaxItemCount");
            // Keys 589832 to 589853 insert a {0} segment after "Calendar/Schedule/". For example,
            // GetPathArg("1.0", 589837, "A") gives "Calendar/Schedule/A/DataField/Title".
            _dic10.Add(589832, "Calendar/Schedule/{0}/DataField/StartDate");
            _dic10.Add(589833, "Calendar/Schedule/{0}/DataField/EndDate");
            _dic10.Add(589834, "Calendar/Schedule/{0}/DataField/Recurrence");
            _dic10.Add(589835, "Calendar/Schedule/{0}/DataField/RecurrenceUntilDateLunar");
            _dic10.Add(589836, "Calendar/Schedule/{0}/DataField/Category");
            _dic10.Add(589837, "Calendar/Schedule/{0}/DataField/Title");
            _dic10.Add(589838, "Calendar/Schedule/{0}/DataField/Location");
            _dic10.Add(589839, "Calendar/Schedule/{0}/DataField/Content");
            _dic10.Add(589840, "Calendar/Schedule/{0}/DataField/AllDay");
            _dic10.Add(589841, "Calendar/Schedule/{0}/DataField/Status");
            _dic10.Add(589842, "Calendar/Schedule/{0}/DataField/Sensitivity");
            _dic10.Add(589843, "Calendar/Schedule/{0}/DataField/Holiday");
            _dic10.Add(589844, "Calendar/Schedule/{0}/DataField/Icon");
            _dic10.Add(589845, "Calendar/Schedule/{0}/DataField/Alarm");
            _dic10.Add(589846, "Calendar/Schedule/{0}/DataField/Alarm/AlarmTime");
            _dic10.Add(589847, "Calendar/Schedule/{0}/DataField/Alarm/Date");
            _dic10.Add(589848, "Calendar/Schedule/{0}/DataField/Alarm/Time");
            _dic10.Add(589849, "Calendar/Schedule/{0}/DataField/Alarm/Value");
            _dic10.Add(589853, "Calendar/Schedule/{0}/DataField/SupportLunar");
            _dic10.Add(589852, "Calendar/Schedule/{0}/Support");
            _dic10.Add(589850, "Calendar/Schedule/{0}/DataField/Attendees");
            _dic10.Add(589851, "Calendar/Schedule/{0}/DataField/Priority");
            // From 589854 onward the schedule entries are fixed category paths without
            // placeholders.
            _dic10.Add(589854, "Calendar/Schedule/Schedule");
            _dic10.Add(589855, "Calendar/Schedule/Anniversary");
            _dic10.Add(589856, "Calendar/Schedule/Miscellaneous");
            _dic10.Add(589857, "Calendar/Schedule/Holiday");
            _dic10.Add(589858, "Calendar/Schedule/Appointment");
            _dic10.Add(589859, "Calendar/Schedule/Business");
            _dic10.Add(589860, "Calendar/Schedule/BussinessTrip");
            _dic10.Add(589861, "Calendar/Schedule/Birthday");
            _dic10.Add(589862, "Calendar/Schedule/Crammer");
            _dic10.Add(589863, "Calendar/Schedule/Circle");
            _dic10.Add(589864, "Calendar/Schedule/Club");
            _dic10.Add(589865, "Calendar/Schedule/Drive");
            _dic10.Add(589866, "Calendar/Schedule/Dinner");
            _dic10.Add(589867, "Calendar/Schedule/Education");
            _dic10.Add(589868, "Calendar/Schedule/Examination");
            _dic10.Add(589869, "Calendar/Schedule/Feast");
            _dic10.Add(589870, "Calendar/Schedule/Famble");
            _dic10.Add(589871, "Calendar/Schedule/Hobby");
            _dic10.Add(589872, "Calendar/Schedule/HairSalon");
            _dic10.Add(589873, "Calendar/Schedule/Important");
            _dic10.Add(589874, "Calendar/Schedule/Karaoke");
            _dic10.Add(589875, "Calendar/Schedule/Lesson");
            _dic10.Add(589876, "Calendar/Schedule/Meeting");
            _dic10.Add(589877, "Calendar/Schedule/Personal");
            _dic10.Add(589878, "Calendar/Schedule/Private");
            _dic10.Add(589879, "Calendar/Schedule/SideJob");
            _dic10.Add(589880, "Calendar/Schedule/Sports");
            _dic10.Add(589881, "Calendar/Schedule/Shopping");
            _dic10.Add(589882, "Calendar/Schedule/SickDay");
            _dic10.Add(589883, "Calendar/Schedule/Travel");
            _dic10.Add(589884, "Calendar/Schedule/Training");
            _dic10.Add(589885, "Calendar/Schedule/Viewing");
            _dic10.Add(589886, "Calendar/Schedule/Wedding");
            _dic10.Add(589887, "Calendar/Schedule/Event");
            _dic10.Add(589888, "Calendar/Schedule/SpecialOccasion");
            _dic10.Add(589889, "Calendar/Schedule/Memo");
            // To-do and D-day field paths have no {0} segment, unlike the schedule field paths
            // above, so GetPath alone gives the complete path.
            _dic10.Add(589890, "Calendar/Todo/DataField/Category");
            _dic10.Add(589891, "Calendar/Todo/DataField/Title");
            _dic10.Add(589892, "Calendar/Todo/DataField/Content");
            _dic10.Add(589893, "Calendar/Todo/DataField/StartTime");
            _dic10.Add(589894, "Calendar/Todo/DataField/EndTime");
            _dic10.Add(589895, "Calendar/Todo/DataField/Priority");
            _dic10.Add(589896, "Calendar/Todo/DataField/Done");
            _dic10.Add(589897, "Calendar/Todo/DataField/Recurrence");
            _dic10.Add(589898, "Calendar/Todo/DataField/Alarm");
            _dic10.Add(589899, "Calendar/Todo/DataField/Sensitivity");
            _dic10.Add(589900, "Calendar/Todo/DataField/Alarm/AlarmTime");
            _dic10.Add(589901, "Calendar/Todo/DataField/Alarm/Date");
            _dic10.Add(589902, "Calendar/Todo/DataField/Alarm/Time");
            _dic10.Add(589903, "Calendar/Todo/DataField/Alarm/Value");
            _dic10.Add(589904, "Calendar/Todo/DataField/SupportLunar");
            _dic10.Add(589905, "Calendar/DDay/DataField/Content");
            _dic10.Add(589906, "Calendar/DDay/DataField/Date/BeginDate");
            _dic10.Add(589907, "Calendar/DDay/DataField/Date/EndDate");
            _dic10.Add(589908, "Calendar/DDay/DataField/Alarm");
            _dic10.Add(589909, "Calendar/DDay/DataField/Alarm/AlarmTime");
            _dic10.Add(589910, "Calendar/DDay/DataField/Alarm/Date");
            _dic10.Add(589911, "Calendar/DDay/DataField/Alarm/Time");
            _dic10.Add(589912, "Calendar/DDay/DataField/Alarm/Value");
            _dic10.Add(589913, "Calendar/DDay/DataField/SupportLunar");
            _dic10.Add(589914, "Calendar/Schedule/SupportLunar");
            _dic10.Add(589915, "Calendar/Schedule/SupportDynamicEndDate");
            _dic10.Add(589916, "Calendar/Schedule");
            _dic10.Add(589917, "Calendar/DDay");
            _dic10.Add(589918, "Calendar/Todo");
            // The three "Enums/Enum:" entries are prefixes; a caller appends the enum name to
            // GetPath's result.
            _dic10.Add(589919, "Calendar/Schedule/Enums/Enum:");
            _dic10.Add(589920, "Calendar/Todo/Enums/Enum:");
            _dic10.Add(589921, "Calendar/DDay/Enums/Enum:");
            _dic10.Add(589922, "Calendar/Schedule/MultipleAccount");
            // 589923 is the placeholder form of the fixed entries 589825 to 589829. For example,
            // GetPathArg with "Holiday" gives the same string as key 589827.
            _dic10.Add(589923, "Calendar/Schedule/MaxScheduleCount/{0}");
        }

        /// <summary>
        /// Memo paths, keys 1048576 to 1048584, with no placeholders.
        /// </summary>
        private static void InitMemoDictionary()
        {
            _dic10.Add(1048576, "Memo/MaxItemCount");
            _dic10.Add(1048577, "Memo/MaxItemCallingTextCount");
            _dic10.Add(1048578, "Memo/MemoItemCountDomesticSub");
            _dic10.Add(1048579, "Memo/DataField/Content");
            _dic10.Add(1048580, "Memo/DataField/CreateDate");
            _dic10.Add(1048581, "Memo/MemoCount/Text");
            _dic10.Add(1048582, "Memo/MemoCount/Voice");
            _dic10.Add(1048583, "Memo/MemoCount/Paint");
            _dic10.Add(1048584, "Memo/MemoPhoneinfoVersion");
        }

        /// <summary>
        /// Timetable paths, keys 1114112 to 1114126. The last is an "Enum:" prefix completed by the
        /// caller.
        /// </summary>
        private static void InitTimetableDictionary()
        {
            _dic10.Add(1114112, "TimeTable/InstituteTimeTable");
            _dic10.Add(1114113, "TimeTable/StartClass");
            _dic10.Add(1114114, "TimeTable/ClassNameLength");
            _dic10.Add(1114115, "TimeTable/TeacherNameLength");
            _dic10.Add(1114116, "TimeTable/ContentLength");
            _dic10.Add(1114117, "TimeTable/ClassRoomLength");
            _dic10.Add(1114118, "TimeTable/EndMaxClass");
            _dic10.Add(1114119, "TimeTable/EndMinClass");
            _dic10.Add(1114120, "TimeTable/MinClassTime");
            _dic10.Add(1114121, "TimeTable/ColorTable");
            _dic10.Add(1114122, "TimeTable/AlarmType");
            _dic10.Add(1114123, "TimeTable/Support24Hour");
            _dic10.Add(1114124, "TimeTable/DispLunch");
            _dic10.Add(1114125, "TimeTable/LunchMaxMinute");
            _dic10.Add(1114126, "TimeTable/Enums/Enum:");
        }

        /// <summary>
        /// MyDiary paths, keys 1441792 to 1441803, with no placeholders; they sit only in the base
        /// table, so "1.1" resolves them through the fallback.
        /// </summary>
        private static void InitMyDiaryDictionary()
        {
            _dic10.Add(1441792, "MyDiary/Diary/DataField/Version");
            _dic10.Add(1441793, "MyDiary/Diary/DataField/MaxItemCount");
            _dic10.Add(1441794, "MyDiary/Diary/DataField/MaxFileTodayDeco");
            _dic10.Add(1441795, "MyDiary/Diary/DataField/MaxItemTodayDeco");
            _dic10.Add(1441796, "MyDiary/Diary/DataField/MaxItemDiaryDeco");
            _dic10.Add(1441797, "MyDiary/Diary/DataField/TodayDecoPath");
            _dic10.Add(1441798, "MyDiary/Diary/DataField/DiaryPath");
            _dic10.Add(1441799, "MyDiary/Diary/DataField/AnylongPath");
            _dic10.Add(1441800, "MyDiary/Mission/DataField/Version");
            _dic10.Add(1441801, "MyDiary/Mission/DataField/MaxItemCount");
            _dic10.Add(1441802, "MyDiary/MemoColor/ColorTable");
            _dic10.Add(1441803, "MyDiary/MemoColor/ColorCount");
        }
    }
}
