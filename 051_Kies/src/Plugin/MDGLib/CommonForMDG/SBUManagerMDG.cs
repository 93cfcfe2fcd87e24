/*
 * Reads a backup file through the native SBUInterface library into managed fields, and writes
 * those fields back out as a new backup file. Each content category has an SBUTYPE selector. For
 * contacts, calendar, SMS, MMS and memos, eTypeA carries the data as typed record lists taken from
 * list loaders for the source backup type, and otherwise as an opaque ContentBlock. The other
 * categories exist only as blocks, and files always travel as a list. Reading runs Open (or
 * Open_header), then Parse, then Close; writing runs Save, which rebuilds the native data set and
 * builds the file. Parse decides on block payloads from data types that Open records.
 */
using System;
using System.Collections.Generic;
namespace Kies.Plugin.MDGLib.CommonForMDG
{
    /// <summary>
    /// Holds one backup's state: header, 23 selectors, seven record lists and 23 raw blocks. The
    /// parse path comes from TargetFilePath, while Open, Open_header and Save take their paths as
    /// arguments.
    /// </summary>
    public class SBUManagerMDG
    {
        /// <summary>
        /// Path handed to SBU_ParseSBU by Parse and to SBU_ParseSBU_AddInfo by Open. Clear resets
        /// it to a fixed default. Open's header step, Open_header and Save ignore it and use their
        /// own path arguments.
        /// </summary>
        string m_targetFilePath;
        /// <summary>
        /// Flag word passed unchanged, together with m_targetFilePath, to both native parse calls.
        /// Clear sets it to 7, and FileFlag lets a caller change it before parsing.
        /// </summary>
        uint m_fFileFlag;

        /// <summary>
        /// One selector per category, 23 in all. Clear sets every one to eTypeA. Open and
        /// Open_header overwrite all of them through one positional SBU_GetAllContentType call, and
        /// Save sends them back through SBU_SetAllContentType in the same order, so both argument
        /// lists must stay aligned field for field.
        /// </summary>
        SBUTYPE m_eTypeContact;
        SBUTYPE m_eTypeCalendar;
        SBUTYPE m_eTypeSMS;
        SBUTYPE m_eTypeMMS;
        SBUTYPE m_eTypeMemo;
        /// <summary>
        /// Selectors from here down have no list form. SetContainer, SetContainer_versionlonly and
        /// Save act on these blocks only when the selector is eTypeB, so any other value leaves the
        /// category out of both reading and writing.
        /// </summary>
        SBUTYPE m_eTypeSystem;
        SBUTYPE m_eTypeEMail;
        SBUTYPE m_eTypeBookmark;
        SBUTYPE m_eTypeEtc;
        SBUTYPE m_eTypeContGroup;
        SBUTYPE m_eTypeTask;
        SBUTYPE m_eTypeMessage;
        SBUTYPE m_eTypeAccount;
        SBUTYPE m_eTypeNetWork;
        SBUTYPE m_eTypeCall;
        SBUTYPE m_eTypeMusicSetting;
        SBUTYPE m_eTypePhotoSetting;
        SBUTYPE m_eTypeVideoSetting;
        SBUTYPE m_eTypeMiniDiary;
        SBUTYPE m_eTypePenMemo;
        SBUTYPE m_eTypeEbookSetting;
        /// <summary>
        /// The add-info selector is read in Open and Save but not in SetContainer, so its block is
        /// loaded while the header is opened rather than during Parse.
        /// </summary>
        SBUTYPE m_eTypeAddInfo;
        SBUTYPE m_eTypeSmemo;

        /// <summary>
        /// Header counts and device strings of the last opened file. Open and Open_header copy them
        /// from the native header, and Clear zeroes them. Save never sends this struct; it takes a
        /// separate BackupInfo instead.
        /// </summary>
        SBUHeader m_header;

        /// <summary>
        /// Record lists are used only when the matching selector is eTypeA. Clear empties them in
        /// place, but SetContainer reassigns the fields to whatever the list loaders return. A list
        /// reference taken from a property before Parse may therefore no longer be the one Save
        /// writes.
        /// </summary>
        List<SBUContact> m_contactList;
        List<SBUCalendar> m_calendarList;
        /// <summary>
        /// Group records ride with contacts: SetContainer loads them and Save writes them only
        /// inside the contact eTypeA branch, not according to m_eTypeContGroup.
        /// </summary>
        List<SBUContGroup> m_contGroupList;
        /// <summary>
        /// The file list ignores every selector. SetContainer always reloads it from
        /// sourceBackupType, and Save always writes every entry in it.
        /// </summary>
        List<SBUFile> m_fileList;
        List<SBUSMS> m_smsList;
        List<SBUMMS> m_mmsList;
        List<SBUMemo> m_memoList;

        /// <summary>
        /// Each block carries a path, a size, a title, a version, a data type and the payload
        /// bytes. SetContainer_versionlonly fills title, version and data type; SetContainer fills
        /// path, size and payload. Save sends the block descriptor and then, when present, the
        /// payload.
        /// </summary>
        ContentBlock m_BlockContact;
        ContentBlock m_BlockCalendar;
        ContentBlock m_BlockSMS;
        ContentBlock m_BlockMMS;
        ContentBlock m_BlockMemo;
        ContentBlock m_BlockSystem;
        ContentBlock m_BlockEMail;
        ContentBlock m_BlockBookmark;
        ContentBlock m_BlockEtc;
        ContentBlock m_BlockContGroup;
        ContentBlock m_BlockTask;
        ContentBlock m_BlockMessage;
        ContentBlock m_BlockAccount;
        ContentBlock m_BlockNetWork;
        ContentBlock m_BlockCall;
        ContentBlock m_BlockMusicSetting;
        ContentBlock m_BlockPhotoSetting;
        ContentBlock m_BlockVideoSetting;
        ContentBlock m_BlockMiniDiary;
        ContentBlock m_BlockPenMemo;
        ContentBlock m_BlockEbookSetting;
        /// <summary>
        /// This is the only block whose path, size and payload are read in Open; SetContainer never
        /// reads it.
        /// </summary>
        ContentBlock m_BlockAddInfo;
        ContentBlock m_BlockSmemo;

        /// <summary>
        /// Fixed at construction and passed to every list loader in SetContainer. It alone picks
        /// where the record lists come from, and Clear leaves it unchanged.
        /// </summary>
        BackupType sourceBackupType;

        /// <summary>
        /// Last non-null callbacks handed to the native side, one for parsing and one for building.
        /// A successful Set call replaces the stored callback; a null argument leaves it unchanged.
        /// </summary>
        PROGRESS_NOTIFY m_progress;
        PROGRESS_NOTIFY m_exportProgress;

        ///////////////////////////////////////////////////////////////
        //                                                           //
        //  Constructor and Destructor								 //
        //                                                           //
        ///////////////////////////////////////////////////////////////

        public SBUManagerMDG(BackupType backupType)
        {
            // Clear runs first, so every list exists and every selector is eTypeA before the
            // native interface is initialised.
            Clear();
            sourceBackupType = backupType;
            // Paired with SBU_DeleteInterface in the finalizer. This class has no Dispose, so the
            // delete happens only when the garbage collector finalizes the object, at a time the
            // caller does not control.
            SBUInterface.SBU_InitInterface();
        }

        /// <summary>
        /// Runs on the finalizer thread at an unspecified time after the last reference is gone,
        /// not when Close is called.
        /// </summary>
        ~SBUManagerMDG()
        {
            SBUInterface.SBU_DeleteInterface();
        }

        ///////////////////////////////////////////////////////////////
        //                                                           //
        //  Public methods											 //
        //                                                           //
        ///////////////////////////////////////////////////////////////

        public void Clear()
        {
            // Restores the defaults a new manager starts with: flag 7, the default path, zero
            // counts, empty strings, eTypeA selectors, initialised blocks and empty lists. It
            // makes no native call, so the native data set keeps whatever it holds until Open,
            // Open_header or Save clears it.
            m_fFileFlag = 7u;
            m_targetFilePath = "c:\\SBU";
            // All counts are zeroed, including nSnoteCnt. Open_header also forces nSnoteCnt to 0,
            // while Open leaves whatever value is here.
            m_header.nAudioCnt = 0;
            m_header.nCalendarCnt = 0;
            m_header.nFileSize = 0;
            m_header.nImageCnt = 0;
            m_header.nMemoCnt = 0;
            m_header.nMMSCnt = 0;
            m_header.nSMSCnt = 0;
            m_header.nVideoCnt = 0;

            m_header.nPhonebookCnt = 0;
            m_header.nPhonebookGroupCnt = 0;
            m_header.nOtherCnt = 0;
            m_header.nApplicationCnt = 0;
            m_header.nDRMCnt = 0;
            m_header.nMusicPlaylistCnt = 0;
            m_header.nNavigationCnt = 0;
            m_header.nJAVACnt = 0;
            m_header.nWidgetCnt = 0;
            m_header.nEbookCnt = 0;
            m_header.nSnoteCnt = 0;

            m_header.strHWName = "";
            m_header.strModelName = "";
            m_header.strSerial = "";
            m_header.strSWVersion = "";
            m_header.strUserdLanguage = "";

            // With every selector at eTypeA, a Save right after Clear writes each record category
            // from its list and the file list, and skips every block-only category, the add-info
            // block included.
            m_eTypeContact = SBUTYPE.eTypeA;
            m_eTypeCalendar = SBUTYPE.eTypeA;
            m_eTypeSMS = SBUTYPE.eTypeA;
            m_eTypeMMS = SBUTYPE.eTypeA;
            m_eTypeMemo = SBUTYPE.eTypeA;
            m_eTypeSystem = SBUTYPE.eTypeA;
            m_eTypeEMail = SBUTYPE.eTypeA;
            m_eTypeBookmark = SBUTYPE.eTypeA;
            m_eTypeEtc = SBUTYPE.eTypeA;
            m_eTypeContGroup = SBUTYPE.eTypeA;
            m_eTypeTask = SBUTYPE.eTypeA;
            m_eTypeMessage = SBUTYPE.eTypeA;
            m_eTypeAccount = SBUTYPE.eTypeA;
            m_eTypeNetWork = SBUTYPE.eTypeA;
            m_eTypeCall = SBUTYPE.eTypeA;
            m_eTypeMusicSetting = SBUTYPE.eTypeA;
            m_eTypePhotoSetting = SBUTYPE.eTypeA;
            m_eTypeVideoSetting = SBUTYPE.eTypeA;
            m_eTypeMiniDiary = SBUTYPE.eTypeA;
            m_eTypePenMemo = SBUTYPE.eTypeA;
            m_eTypeEbookSetting = SBUTYPE.eTypeA;
            m_eTypeAddInfo = SBUTYPE.eTypeA;
            m_eTypeSmemo = SBUTYPE.eTypeA;


            // Init runs on all 23 blocks. The eDataType that SetContainer later tests therefore
            // starts from Init's value, not from an earlier file, until Open replaces it.
            m_BlockContact.Init();
            m_BlockCalendar.Init();
            m_BlockSMS.Init();
            m_BlockMMS.Init();
            m_BlockMemo.Init();
            m_BlockSystem.Init();
            m_BlockEMail.Init();
            m_BlockBookmark.Init();
            m_BlockEtc.Init();
            m_BlockContGroup.Init();
            m_BlockTask.Init();
            m_BlockMessage.Init();
            m_BlockAccount.Init();
            m_BlockNetWork.Init();
            m_BlockCall.Init();
            m_BlockMusicSetting.Init();
            m_BlockPhotoSetting.Init();
            m_BlockVideoSetting.Init();
            m_BlockMiniDiary.Init();
            m_BlockPenMemo.Init();
            m_BlockEbookSetting.Init();
            m_BlockAddInfo.Init();
            m_BlockSmemo.Init();


            // Lists are emptied in place when they exist and created only when null. After Clear
            // none of the seven is null, and a caller still holding one of these lists sees it
            // emptied rather than detached.
            if (m_contactList != null)
            {
                m_contactList.Clear();
            }
            else
            {
                m_contactList = new List<SBUContact>();
            }

            if (m_contGroupList != null)
            {
                m_contGroupList.Clear();
            }
            else
            {
                m_contGroupList = new List<SBUContGroup>();
            }

            if (m_calendarList != null)
            {
                m_calendarList.Clear();
            }
            else
            {
                m_calendarList = new List<SBUCalendar>();
            }

            if (m_smsList != null)
            {
                m_smsList.Clear();
            }
            else
            {
                m_smsList = new List<SBUSMS>();
            }

            if (m_mmsList != null)
            {
                m_mmsList.Clear();
            }
            else
            {
                m_mmsList = new List<SBUMMS>();
            }

            if (m_fileList != null)
            {
                m_fileList.Clear();
            }
            else
            {
                m_fileList = new List<SBUFile>();
            }

            if (m_memoList != null)
            {
                m_memoList.Clear();
            }
            else
            {
                m_memoList = new List<SBUMemo>();
            }
        }

        /// <summary>
        /// Reads only the header and the 23 selectors. It skips the add-info block and the block
        /// descriptors, so it leaves nothing for Parse's payload decisions. Returns the first
        /// nonzero code from clearing or header parsing, or 0.
        /// </summary>
        public uint Open_header(string sbuFilePath)
        {
            // The native data set is cleared first, so leftovers from an earlier Open or Save do
            // not mix with this file. A nonzero code returns at once, leaving m_header and the
            // selectors as they were.
            uint ret = SBUInterface.SBU_ClearDataManger();

            if (ret != 0)
            {
                return ret;
            }

            // Receives raw header values. Its string fields are converted to managed strings
            // through SBUInterface.PtrToStringUni below.
            SBUHeader_Import header_import = new SBUHeader_Import();

            ret = SBUInterface.SBU_ParseSBUHeader(sbuFilePath, ref header_import);

            // On a nonzero parse code the header and selectors keep their earlier values, and that
            // code is returned unchanged.
            if (ret == 0)
            {
                m_header.nPhonebookCnt = header_import.nPhonebookCnt;
                m_header.nPhonebookGroupCnt = header_import.nPhonebookGroupCnt;
                m_header.nCalendarCnt = header_import.nCalendarCnt;
                m_header.nSMSCnt = header_import.nSMSCnt;
                m_header.nMMSCnt = header_import.nMMSCnt;
                m_header.nMemoCnt = header_import.nMemoCnt;
                m_header.nImageCnt = header_import.nImageCnt;
                m_header.nVideoCnt = header_import.nVideoCnt;
                m_header.nAudioCnt = header_import.nAudioCnt;
                m_header.nOtherCnt = header_import.nOtherCnt;
                m_header.nApplicationCnt = header_import.nApplicationCnt;
                m_header.nDRMCnt = header_import.nDRMCnt;
                m_header.nMusicPlaylistCnt = header_import.nMusicPlaylistCnt;  
                m_header.nNavigationCnt = header_import.nNavigationCnt;            
                m_header.nJAVACnt = header_import.nJAVACnt;
                m_header.nFileSize = header_import.nFileSize;                        
                m_header.nWidgetCnt = header_import.nWidgetCnt;
                m_header.nEbookCnt = header_import.nEbookCnt;
                // Set to 0 rather than copied, so in this path the count never comes from the
                // file.
                m_header.nSnoteCnt = 0;

                m_header.strSWVersion = SBUInterface.PtrToStringUni(header_import.strSWVersion);
                m_header.strSerial = SBUInterface.PtrToStringUni(header_import.strSerial);
                m_header.strModelName = SBUInterface.PtrToStringUni(header_import.strModelName);
                m_header.strUserdLanguage = SBUInterface.PtrToStringUni(header_import.strUserdLanguage);
                m_header.strHWName = SBUInterface.PtrToStringUni(header_import.strHWName);

                // Versioning
                SBUInterface.SBU_GetAllContentType(ref m_eTypeContact, ref m_eTypeCalendar, ref m_eTypeSMS, ref m_eTypeMMS, ref m_eTypeMemo,
                                                    ref m_eTypeSystem, ref m_eTypeEMail, ref m_eTypeBookmark, ref m_eTypeEtc, ref m_eTypeContGroup,
                                                    ref m_eTypeTask, ref m_eTypeMessage, ref m_eTypeAccount, ref m_eTypeNetWork, ref m_eTypeCall,
                                                    ref m_eTypeMusicSetting, ref m_eTypePhotoSetting, ref m_eTypeVideoSetting, ref m_eTypeMiniDiary, ref m_eTypePenMemo,
                                                    ref m_eTypeEbookSetting, ref m_eTypeAddInfo, ref m_eTypeSmemo);
            }

            return ret;
        }

        /// <summary>
        /// Works like Open_header except that nSnoteCnt is not touched. It then loads the add-info
        /// block when its selector is eTypeB, and records title, version and data type for every
        /// other eTypeB block. The returned code is the header result; a failing add-info parse is
        /// not reported and leaves m_BlockAddInfo as it was.
        /// </summary>
        public uint Open(string sbuFilePath)
        {
            uint ret = SBUInterface.SBU_ClearDataManger();

            if (ret != 0)
            {
                return ret;
            }

            SBUHeader_Import header_import = new SBUHeader_Import();

            ret = SBUInterface.SBU_ParseSBUHeader(sbuFilePath, ref header_import);

            // The add-info and descriptor steps after this block run whatever ret is, using the
            // selectors as they stand at that point.
            if (ret == 0)
            {
                m_header.nPhonebookCnt = header_import.nPhonebookCnt;
                m_header.nPhonebookGroupCnt = header_import.nPhonebookGroupCnt;
                m_header.nCalendarCnt = header_import.nCalendarCnt;
                m_header.nSMSCnt = header_import.nSMSCnt;
                m_header.nMMSCnt = header_import.nMMSCnt;
                m_header.nMemoCnt = header_import.nMemoCnt;
                m_header.nImageCnt = header_import.nImageCnt;
                m_header.nVideoCnt = header_import.nVideoCnt;
                m_header.nAudioCnt = header_import.nAudioCnt;
                m_header.nOtherCnt = header_import.nOtherCnt;
                m_header.nApplicationCnt = header_import.nApplicationCnt;
                m_header.nDRMCnt = header_import.nDRMCnt;
                m_header.nMusicPlaylistCnt = header_import.nMusicPlaylistCnt;              
                m_header.nNavigationCnt = header_import.nNavigationCnt;
                m_header.nJAVACnt = header_import.nJAVACnt;
                m_header.nFileSize = header_import.nFileSize;
                m_header.nWidgetCnt = header_import.nWidgetCnt;
                m_header.nEbookCnt = header_import.nEbookCnt;            
                m_header.strSWVersion = SBUInterface.PtrToStringUni(header_import.strSWVersion);
                m_header.strSerial = SBUInterface.PtrToStringUni(header_import.strSerial);
                m_header.strModelName = SBUInterface.PtrToStringUni(header_import.strModelName);
                m_header.strUserdLanguage = SBUInterface.PtrToStringUni(header_import.strUserdLanguage);
                m_header.strHWName = SBUInterface.PtrToStringUni(header_import.strHWName);

                // Versioning
                SBUInterface.SBU_GetAllContentType(ref m_eTypeContact, ref m_eTypeCalendar, ref m_eTypeSMS, ref m_eTypeMMS, ref m_eTypeMemo,
                                                    ref m_eTypeSystem, ref m_eTypeEMail, ref m_eTypeBookmark, ref m_eTypeEtc, ref m_eTypeContGroup,
                                                    ref m_eTypeTask, ref m_eTypeMessage, ref m_eTypeAccount, ref m_eTypeNetWork, ref m_eTypeCall,
                                                    ref m_eTypeMusicSetting, ref m_eTypePhotoSetting, ref m_eTypeVideoSetting, ref m_eTypeMiniDiary, ref m_eTypePenMemo,
                                                    ref m_eTypeEbookSetting, ref m_eTypeAddInfo, ref m_eTypeSmemo);
            }

            // The add-info parse reads from m_targetFilePath with m_fFileFlag, not from
            // sbuFilePath. The block therefore comes from whatever file TargetFilePath names when
            // Open runs.
            if (m_eTypeAddInfo == SBUTYPE.eTypeB)
            {
                uint nret = SBUInterface.SBU_ParseSBU_AddInfo(m_targetFilePath, m_fFileFlag);

                if (nret == 0)
                {
                    ContentBlock_Import contentBlock_import = new ContentBlock_Import();
                    // Both copy helpers run here. Unlike the other blocks, add-info gets its path,
                    // size and data type at once, so the eDataType test below sees this file's own
                    // value.
                    SBUInterface.SBU_GetAddInfoBlock(ref contentBlock_import);

                    SetBlockToImportBlock(ref m_BlockAddInfo, ref contentBlock_import);
                    SetBlockToImportBlock_version(ref m_BlockAddInfo, ref contentBlock_import);

                    // As with every other block, the add-info payload is copied only when its data
                    // type is eTypeBuffer. The buffer is sized from ulBlockSize,
                    // and the same size is passed to the native copy. A block of size 0 keeps a
                    // null byContentBlock, and Save then skips its binary.
                    if (m_BlockAddInfo.eDataType == DATATYPE.eTypeBuffer && m_BlockAddInfo.ulBlockSize > 0)
                    {
                        m_BlockAddInfo.byContentBlock = new byte[m_BlockAddInfo.ulBlockSize];
                        SBUInterface.SBU_GetAddInfoBlockBinary(m_BlockAddInfo.byContentBlock, m_BlockAddInfo.ulBlockSize);
                    }
                }
            }

            // Records descriptors of the other eTypeB blocks now. Parse later tests their
            // eDataType to decide whether to copy payloads, so a Parse without a preceding Open
            // works from the values Init left.
            SetContainer_versionlonly(); 
            
            return ret;
        }

        /// <summary>
        /// Ends the native parse session only. The managed lists, blocks and header keep their
        /// contents, so Save can still use them afterwards.
        /// </summary>
        public void Close()
        {
            SBUInterface.SBU_ParseSBUClose();
        }

        /// <summary>
        /// Copies only path and size. Title, version and eDataType stay as
        /// SetContainer_versionlonly set them, so Parse adds location data without erasing Open's
        /// descriptors.
        /// </summary>
        private void SetBlockToImportBlock(ref ContentBlock block, ref ContentBlock_Import import)
        {
            block.strBlockPath = SBUInterface.PtrToStringUni(import.strBlockPath);
            block.ulBlockSize = import.ulBlockSize;
        }

        /// <summary>
        /// Copies only title, version and data type, leaving path and size for
        /// SetBlockToImportBlock. The split lets Open record descriptors first and Parse fill in
        /// location and size later.
        /// </summary>
        private void SetBlockToImportBlock_version(ref ContentBlock block, ref ContentBlock_Import import)
        {
            block.strTitle = SBUInterface.PtrToStringUni(import.strTitle);
            block.strVersion = SBUInterface.PtrToStringUni(import.strVersion);
            block.eDataType = import.eDataType;
        }

        /// <summary>
        /// Loads data after a successful SBU_ParseSBU. Each record category takes its list from the
        /// loader when eTypeA; each block takes path, size and, when eDataType is eTypeBuffer and
        /// size is above 0, its payload. For example, an SMS block of size 2048 gives a new
        /// byte[2048], passed with 2048 to SBU_GetSMSBlockBinary. A list category leaves its block
        /// alone, and a block category leaves its list alone.
        /// </summary>
        public void SetContainer()
        {
            // CT 컨테이너 SETTING
            if (m_eTypeContact == SBUTYPE.eTypeA)
            {
                // With contacts as eTypeA the group list is loaded too, so group records follow
                // the contact selector. Under any other contact selector m_contGroupList keeps its
                // earlier content.
                m_contactList = SBUContactList.GetContactList(sourceBackupType);
                m_contGroupList = SBUContGroupList.GetContGroupList(sourceBackupType);
            }
            else
            {
                // For the five record categories this else covers every value other than eTypeA,
                // whereas the descriptor step in SetContainer_versionlonly tests for eTypeB
                // exactly.
                ContentBlock_Import contentblock_contact = new ContentBlock_Import();
                SBUInterface.SBU_GetContactBlock(ref contentblock_contact);

                SetBlockToImportBlock(ref m_BlockContact, ref contentblock_contact);

                // eDataType here was set by SetContainer_versionlonly during Open, since
                // SetBlockToImportBlock just above copies only path and size. Only eTypeBuffer
                // blocks of nonzero size get a payload array.
                if (m_BlockContact.eDataType == DATATYPE.eTypeBuffer && m_BlockContact.ulBlockSize > 0)
                {
                    m_BlockContact.byContentBlock = new byte[m_BlockContact.ulBlockSize];
                    SBUInterface.SBU_GetContactBlockBinary(m_BlockContact.byContentBlock, m_BlockContact.ulBlockSize);
                }
            }

            // CL 컨테이너 SETTING
            if (m_eTypeCalendar == SBUTYPE.eTypeA)
            {
                // Calendar has no companion list, unlike contacts, which also carry groups.
                m_calendarList = SBUCalendarList.GetCalendarList(sourceBackupType);
            }
            else
            {
                ContentBlock_Import contentblock_calendar = new ContentBlock_Import();
                SBUInterface.SBU_GetCalendarBlock(ref contentblock_calendar);

                SetBlockToImportBlock(ref m_BlockCalendar, ref contentblock_calendar);

                if (m_BlockCalendar.eDataType == DATATYPE.eTypeBuffer && m_BlockCalendar.ulBlockSize > 0)
                {
                    m_BlockCalendar.byContentBlock = new byte[m_BlockCalendar.ulBlockSize];
                    SBUInterface.SBU_GetCalendarBlockBinary(m_BlockCalendar.byContentBlock, m_BlockCalendar.ulBlockSize);
                }
            }

            // SM 컨테이너 SETTING
            if (m_eTypeSMS == SBUTYPE.eTypeA)
            {
                // The SMS and MMS branches below follow the same pattern, each with its own list
                // loader and native block calls.
                m_smsList = SBUSMSList.GetSMSList(sourceBackupType);
            }
            else
            {
                ContentBlock_Import contentblock_sms = new ContentBlock_Import();
                SBUInterface.SBU_GetSMSBlock(ref contentblock_sms);

                SetBlockToImportBlock(ref m_BlockSMS, ref contentblock_sms);

                if (m_BlockSMS.eDataType == DATATYPE.eTypeBuffer && m_BlockSMS.ulBlockSize > 0)
                {
                    m_BlockSMS.byContentBlock = new byte[m_BlockSMS.ulBlockSize];
                    SBUInterface.SBU_GetSMSBlockBinary(m_BlockSMS.byContentBlock, m_BlockSMS.ulBlockSize);
                }
            }

            // MM 컨테이너 SETTING
            if (m_eTypeMMS == SBUTYPE.eTypeA)
            {
                m_mmsList = SBUMMSList.GetMMSList(sourceBackupType);
            }
            else
            {
                ContentBlock_Import contentblock_mms = new ContentBlock_Import();
                SBUInterface.SBU_GetMMSBlock(ref contentblock_mms);

                SetBlockToImportBlock(ref m_BlockMMS, ref contentblock_mms);

                if (m_BlockMMS.eDataType == DATATYPE.eTypeBuffer && m_BlockMMS.ulBlockSize > 0)
                {
                    m_BlockMMS.byContentBlock = new byte[m_BlockMMS.ulBlockSize];
                    SBUInterface.SBU_GetMMSBlockBinary(m_BlockMMS.byContentBlock, m_BlockMMS.ulBlockSize);
                }
            }

            // MO 컨테이너 SETTING
            if (m_eTypeMemo == SBUTYPE.eTypeA)
            {
                // Memo is the last category with a list form; everything after this is either
                // block-only or the file list.
                m_memoList = SBUMemoList.GetMemoList(sourceBackupType);
            }
            else
            {
                ContentBlock_Import contentblock_memo = new ContentBlock_Import();
                SBUInterface.SBU_GetMemoBlock(ref contentblock_memo);

                SetBlockToImportBlock(ref m_BlockMemo, ref contentblock_memo);

                if (m_BlockMemo.eDataType == DATATYPE.eTypeBuffer && m_BlockMemo.ulBlockSize > 0)
                {
                    m_BlockMemo.byContentBlock = new byte[m_BlockMemo.ulBlockSize];
                    SBUInterface.SBU_GetMemoBlockBinary(m_BlockMemo.byContentBlock, m_BlockMemo.ulBlockSize);
                }
            }

            // Versioning 컨테이너 SETTING
            if (m_eTypeSystem == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_system = new ContentBlock_Import();
                SBUInterface.SBU_GetSystemBlock(ref contentblock_system);

                SetBlockToImportBlock(ref m_BlockSystem, ref contentblock_system);

                if (m_BlockSystem.eDataType == DATATYPE.eTypeBuffer && m_BlockSystem.ulBlockSize > 0)
                {
                    m_BlockSystem.byContentBlock = new byte[m_BlockSystem.ulBlockSize];
                    SBUInterface.SBU_GetSystemBlockBinary(m_BlockSystem.byContentBlock, m_BlockSystem.ulBlockSize);
                }
            }

            if (m_eTypeEMail == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_email = new ContentBlock_Import();
                SBUInterface.SBU_GetEMailBlock(ref contentblock_email);

                SetBlockToImportBlock(ref m_BlockEMail, ref contentblock_email);

                if (m_BlockEMail.eDataType == DATATYPE.eTypeBuffer && m_BlockEMail.ulBlockSize > 0)
                {
                    m_BlockEMail.byContentBlock = new byte[m_BlockEMail.ulBlockSize];
                    SBUInterface.SBU_GetEMailBlockBinary(m_BlockEMail.byContentBlock, m_BlockEMail.ulBlockSize);
                }
            }

            if (m_eTypeBookmark == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_Bookmark = new ContentBlock_Import();
                SBUInterface.SBU_GetBookmarkBlock(ref contentblock_Bookmark);

                SetBlockToImportBlock(ref m_BlockBookmark, ref contentblock_Bookmark);

                if (m_BlockBookmark.eDataType == DATATYPE.eTypeBuffer && m_BlockBookmark.ulBlockSize > 0)
                {
                    m_BlockBookmark.byContentBlock = new byte[m_BlockBookmark.ulBlockSize];
                    SBUInterface.SBU_GetBookmarkBlockBinary(m_BlockBookmark.byContentBlock, m_BlockBookmark.ulBlockSize);
                }
            }

            if (m_eTypeEtc == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_Etc = new ContentBlock_Import();
                SBUInterface.SBU_GetEtcBlock(ref contentblock_Etc);

                SetBlockToImportBlock(ref m_BlockEtc, ref contentblock_Etc);

                if (m_BlockEtc.eDataType == DATATYPE.eTypeBuffer && m_BlockEtc.ulBlockSize > 0)
                {
                    m_BlockEtc.byContentBlock = new byte[m_BlockEtc.ulBlockSize];
                    SBUInterface.SBU_GetEtcBlockBinary(m_BlockEtc.byContentBlock, m_BlockEtc.ulBlockSize);
                }
            }

            // This group block is independent of the group list loaded with contacts. With
            // contacts at eTypeA and groups at eTypeB, both the list and this block are loaded,
            // and Save later sends both.
            if (m_eTypeContGroup == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_contgroup = new ContentBlock_Import();
                SBUInterface.SBU_GetContGroupBlock(ref contentblock_contgroup);

                SetBlockToImportBlock(ref m_BlockContGroup, ref contentblock_contgroup);

                if (m_BlockContGroup.eDataType == DATATYPE.eTypeBuffer && m_BlockContGroup.ulBlockSize > 0)
                {
                    m_BlockContGroup.byContentBlock = new byte[m_BlockContGroup.ulBlockSize];
                    SBUInterface.SBU_GetContGroupBlockBinary(m_BlockContGroup.byContentBlock, m_BlockContGroup.ulBlockSize);
                }
            }

            // MF(File) 컨테이너 SETTING
            m_fileList = SBUFileList.GetFileList(sourceBackupType);

            // Task and the categories after it repeat the eTypeB block pattern: descriptor, path
            // and size, then a payload only for eTypeBuffer blocks of nonzero size.
            if (m_eTypeTask == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_task = new ContentBlock_Import();
                SBUInterface.SBU_GetTaskBlock(ref contentblock_task);

                SetBlockToImportBlock(ref m_BlockTask, ref contentblock_task);

                if (m_BlockTask.eDataType == DATATYPE.eTypeBuffer && m_BlockTask.ulBlockSize > 0)
                {
                    m_BlockTask.byContentBlock = new byte[m_BlockTask.ulBlockSize];
                    SBUInterface.SBU_GetTaskBlockBinary(m_BlockTask.byContentBlock, m_BlockTask.ulBlockSize);
                }
            }

            if (m_eTypeMessage == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_message = new ContentBlock_Import();
                SBUInterface.SBU_GetMessageBlock(ref contentblock_message);

                SetBlockToImportBlock(ref m_BlockMessage, ref contentblock_message);

                if (m_BlockMessage.eDataType == DATATYPE.eTypeBuffer && m_BlockMessage.ulBlockSize > 0)
                {
                    m_BlockMessage.byContentBlock = new byte[m_BlockMessage.ulBlockSize];
                    SBUInterface.SBU_GetMessageBlockBinary(m_BlockMessage.byContentBlock, m_BlockMessage.ulBlockSize);
                }
            }

            if (m_eTypeAccount == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_account = new ContentBlock_Import();
                SBUInterface.SBU_GetAccountBlock(ref contentblock_account);

                SetBlockToImportBlock(ref m_BlockAccount, ref contentblock_account);

                if (m_BlockAccount.eDataType == DATATYPE.eTypeBuffer && m_BlockAccount.ulBlockSize > 0)
                {
                    m_BlockAccount.byContentBlock = new byte[m_BlockAccount.ulBlockSize];
                    SBUInterface.SBU_GetAccountBlockBinary(m_BlockAccount.byContentBlock, m_BlockAccount.ulBlockSize);
                }
            }

            if (m_eTypeNetWork == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_networkinfosetting = new ContentBlock_Import();
                SBUInterface.SBU_GetNetWorkBlock(ref contentblock_networkinfosetting);

                SetBlockToImportBlock(ref m_BlockNetWork, ref contentblock_networkinfosetting);

                if (m_BlockNetWork.eDataType == DATATYPE.eTypeBuffer && m_BlockNetWork.ulBlockSize > 0)
                {
                    m_BlockNetWork.byContentBlock = new byte[m_BlockNetWork.ulBlockSize];
                    SBUInterface.SBU_GetNetWorkBlockBinary(m_BlockNetWork.byContentBlock, m_BlockNetWork.ulBlockSize);
                }
            }

            if (m_eTypeCall == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_call = new ContentBlock_Import();
                SBUInterface.SBU_GetCallBlock(ref contentblock_call);

                SetBlockToImportBlock(ref m_BlockCall, ref contentblock_call);

                if (m_BlockCall.eDataType == DATATYPE.eTypeBuffer && m_BlockCall.ulBlockSize > 0)
                {
                    m_BlockCall.byContentBlock = new byte[m_BlockCall.ulBlockSize];
                    SBUInterface.SBU_GetCallBlockBinary(m_BlockCall.byContentBlock, m_BlockCall.ulBlockSize);
                }
            }

            if (m_eTypeMusicSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_musicsetting = new ContentBlock_Import();
                SBUInterface.SBU_GetMusicSettingBlock(ref contentblock_musicsetting);

                SetBlockToImportBlock(ref m_BlockMusicSetting, ref contentblock_musicsetting);

                if (m_BlockMusicSetting.eDataType == DATATYPE.eTypeBuffer && m_BlockMusicSetting.ulBlockSize > 0)
                {
                    m_BlockMusicSetting.byContentBlock = new byte[m_BlockMusicSetting.ulBlockSize];
                    SBUInterface.SBU_GetMusicSettingBlockBinary(m_BlockMusicSetting.byContentBlock, m_BlockMusicSetting.ulBlockSize);
                }
            }

            if (m_eTypePhotoSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_photosetting = new ContentBlock_Import();
                SBUInterface.SBU_GetPhotoSettingBlock(ref contentblock_photosetting);

                SetBlockToImportBlock(ref m_BlockPhotoSetting, ref contentblock_photosetting);

                if (m_BlockPhotoSetting.eDataType == DATATYPE.eTypeBuffer && m_BlockPhotoSetting.ulBlockSize > 0)
                {
                    m_BlockPhotoSetting.byContentBlock = new byte[m_BlockPhotoSetting.ulBlockSize];
                    SBUInterface.SBU_GetPhotoSettingBlockBinary(m_BlockPhotoSetting.byContentBlock, m_BlockPhotoSetting.ulBlockSize);
                }
            }

            if (m_eTypeVideoSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_videosetting = new ContentBlock_Import();
                SBUInterface.SBU_GetVideoSettingBlock(ref contentblock_videosetting);

                SetBlockToImportBlock(ref m_BlockVideoSetting, ref contentblock_videosetting);

                if (m_BlockVideoSetting.eDataType == DATATYPE.eTypeBuffer && m_BlockVideoSetting.ulBlockSize > 0)
                {
                    m_BlockVideoSetting.byContentBlock = new byte[m_BlockVideoSetting.ulBlockSize];
                    SBUInterface.SBU_GetVideoSettingBlockBinary(m_BlockVideoSetting.byContentBlock, m_BlockVideoSetting.ulBlockSize);
                }
            }

            if (m_eTypeMiniDiary == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_minidiary = new ContentBlock_Import();
                SBUInterface.SBU_GetMiniDiaryBlock(ref contentblock_minidiary);

                SetBlockToImportBlock(ref m_BlockMiniDiary, ref contentblock_minidiary);

                if (m_BlockMiniDiary.eDataType == DATATYPE.eTypeBuffer && m_BlockMiniDiary.ulBlockSize > 0)
                {
                    m_BlockMiniDiary.byContentBlock = new byte[m_BlockMiniDiary.ulBlockSize];
                    SBUInterface.SBU_GetMiniDiaryBlockBinary(m_BlockMiniDiary.byContentBlock, m_BlockMiniDiary.ulBlockSize);
                }
            }

            if (m_eTypePenMemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_penmemo = new ContentBlock_Import();
                SBUInterface.SBU_GetPenMemoBlock(ref contentblock_penmemo);

                SetBlockToImportBlock(ref m_BlockPenMemo, ref contentblock_penmemo);

                if (m_BlockPenMemo.eDataType == DATATYPE.eTypeBuffer && m_BlockPenMemo.ulBlockSize > 0)
                {
                    m_BlockPenMemo.byContentBlock = new byte[m_BlockPenMemo.ulBlockSize];
                    SBUInterface.SBU_GetPenMemoBlockBinary(m_BlockPenMemo.byContentBlock, m_BlockPenMemo.ulBlockSize);
                }
            }

            if (m_eTypeEbookSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_ebooksetting = new ContentBlock_Import();
                SBUInterface.SBU_GetEbookSettingBlock(ref contentblock_ebooksetting);

                SetBlockToImportBlock(ref m_BlockEbookSetting, ref contentblock_ebooksetting);

                if (m_BlockEbookSetting.eDataType == DATATYPE.eTypeBuffer && m_BlockEbookSetting.ulBlockSize > 0)
                {
                    m_BlockEbookSetting.byContentBlock = new byte[m_BlockEbookSetting.ulBlockSize];
                    SBUInterface.SBU_GetEbookSettingBlockBinary(m_BlockEbookSetting.byContentBlock, m_BlockEbookSetting.ulBlockSize);
                }
            }

            // Smemo is the last block read here. The add-info block never appears in SetContainer
            // because Open already loaded it.
            if (m_eTypeSmemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_smemo = new ContentBlock_Import();
                SBUInterface.SBU_GetSmemoBlock(ref contentblock_smemo);

                SetBlockToImportBlock(ref m_BlockSmemo, ref contentblock_smemo);

                if (m_BlockSmemo.eDataType == DATATYPE.eTypeBuffer && m_BlockSmemo.ulBlockSize > 0)
                {
                    m_BlockSmemo.byContentBlock = new byte[m_BlockSmemo.ulBlockSize];
                    SBUInterface.SBU_GetSmemoBlockBinary(m_BlockSmemo.byContentBlock, m_BlockSmemo.ulBlockSize);
                }
            }
        }

        /// <summary>
        /// For each of the 22 categories other than add-info whose selector is eTypeB, fetches the
        /// native descriptor and keeps only title, version and data type. Open calls it last, so
        /// Parse's later payload test has a data type to read. Blocks under any other selector keep
        /// what Init or an earlier call left.
        /// </summary>
        public void SetContainer_versionlonly()
        {
            // Versioning 컨테이너 SETTING
            if (m_eTypeContact == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_contact = new ContentBlock_Import();
                SBUInterface.SBU_GetContactBlock(ref contentblock_contact);

                SetBlockToImportBlock_version(ref m_BlockContact, ref contentblock_contact);
            }

            if (m_eTypeCalendar == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_calendar = new ContentBlock_Import();
                SBUInterface.SBU_GetCalendarBlock(ref contentblock_calendar);

                SetBlockToImportBlock_version(ref m_BlockCalendar, ref contentblock_calendar);
            }

            if (m_eTypeSMS == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_sms = new ContentBlock_Import();
                SBUInterface.SBU_GetSMSBlock(ref contentblock_sms);

                SetBlockToImportBlock_version(ref m_BlockSMS, ref contentblock_sms);
            }

            if (m_eTypeMMS == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_mms = new ContentBlock_Import();
                SBUInterface.SBU_GetMMSBlock(ref contentblock_mms);

                SetBlockToImportBlock_version(ref m_BlockMMS, ref contentblock_mms);
            }

            if (m_eTypeMemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_memo = new ContentBlock_Import();
                SBUInterface.SBU_GetMemoBlock(ref contentblock_memo);

                SetBlockToImportBlock_version(ref m_BlockMemo, ref contentblock_memo);
            }

            if (m_eTypeSystem == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_system = new ContentBlock_Import();
                SBUInterface.SBU_GetSystemBlock(ref contentblock_system);

                SetBlockToImportBlock_version(ref m_BlockSystem, ref contentblock_system);
            }

            if (m_eTypeEMail == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_email = new ContentBlock_Import();
                SBUInterface.SBU_GetEMailBlock(ref contentblock_email);

                SetBlockToImportBlock_version(ref m_BlockEMail, ref contentblock_email);
            }

            if (m_eTypeBookmark == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_Bookmark = new ContentBlock_Import();
                SBUInterface.SBU_GetBookmarkBlock(ref contentblock_Bookmark);

                SetBlockToImportBlock_version(ref m_BlockBookmark, ref contentblock_Bookmark);
            }

            if (m_eTypeEtc == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_Etc = new ContentBlock_Import();
                SBUInterface.SBU_GetEtcBlock(ref contentblock_Etc);

                SetBlockToImportBlock_version(ref m_BlockEtc, ref contentblock_Etc);
            }

            // The group block descriptor is taken only for an eTypeB group selector, regardless of
            // the contact selector.
            if (m_eTypeContGroup == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_contgroup = new ContentBlock_Import();
                SBUInterface.SBU_GetContGroupBlock(ref contentblock_contgroup);

                SetBlockToImportBlock_version(ref m_BlockContGroup, ref contentblock_contgroup);
            }
            
            if (m_eTypeTask == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_task = new ContentBlock_Import();
                SBUInterface.SBU_GetTaskBlock(ref contentblock_task);

                SetBlockToImportBlock_version(ref m_BlockTask, ref contentblock_task);
            }

            if (m_eTypeMessage == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_message = new ContentBlock_Import();
                SBUInterface.SBU_GetMessageBlock(ref contentblock_message);

                SetBlockToImportBlock_version(ref m_BlockMessage, ref contentblock_message);
            }

            if (m_eTypeAccount == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_account = new ContentBlock_Import();
                SBUInterface.SBU_GetAccountBlock(ref contentblock_account);

                SetBlockToImportBlock_version(ref m_BlockAccount, ref contentblock_account);
            }

            if (m_eTypeNetWork == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_networkinfosetting = new ContentBlock_Import();
                SBUInterface.SBU_GetNetWorkBlock(ref contentblock_networkinfosetting);

                SetBlockToImportBlock_version(ref m_BlockNetWork, ref contentblock_networkinfosetting);
            }

            if (m_eTypeCall == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_call = new ContentBlock_Import();
                SBUInterface.SBU_GetCallBlock(ref contentblock_call);

                SetBlockToImportBlock_version(ref m_BlockCall, ref contentblock_call);
            }

            if (m_eTypeMusicSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_musicsetting = new ContentBlock_Import();
                SBUInterface.SBU_GetMusicSettingBlock(ref contentblock_musicsetting);

                SetBlockToImportBlock_version(ref m_BlockMusicSetting, ref contentblock_musicsetting);
            }

            if (m_eTypePhotoSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_photosetting = new ContentBlock_Import();
                SBUInterface.SBU_GetPhotoSettingBlock(ref contentblock_photosetting);

                SetBlockToImportBlock_version(ref m_BlockPhotoSetting, ref contentblock_photosetting);
            }

            if (m_eTypeVideoSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_videosetting = new ContentBlock_Import();
                SBUInterface.SBU_GetVideoSettingBlock(ref contentblock_videosetting);

                SetBlockToImportBlock_version(ref m_BlockVideoSetting, ref contentblock_videosetting);
            }

            if (m_eTypeMiniDiary == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_minidiary = new ContentBlock_Import();
                SBUInterface.SBU_GetMiniDiaryBlock(ref contentblock_minidiary);

                SetBlockToImportBlock_version(ref m_BlockMiniDiary, ref contentblock_minidiary);
            }

            if (m_eTypePenMemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_penmemo = new ContentBlock_Import();
                SBUInterface.SBU_GetPenMemoBlock(ref contentblock_penmemo);

                SetBlockToImportBlock_version(ref m_BlockPenMemo, ref contentblock_penmemo);
            }

            if (m_eTypeEbookSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_ebooksetting = new ContentBlock_Import();
                SBUInterface.SBU_GetEbookSettingBlock(ref contentblock_ebooksetting);

                SetBlockToImportBlock_version(ref m_BlockEbookSetting, ref contentblock_ebooksetting);
            }

            // Smemo is the last descriptor fetched; add-info is skipped because Open fills its
            // descriptor directly.
            if (m_eTypeSmemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import contentblock_smemo = new ContentBlock_Import();
                SBUInterface.SBU_GetSmemoBlock(ref contentblock_smemo);

                SetBlockToImportBlock_version(ref m_BlockSmemo, ref contentblock_smemo);
            }
        }

        /// <summary>
        /// Parses m_targetFilePath with m_fFileFlag and, only on a zero code, pulls lists and
        /// blocks through SetContainer. It does not clear the native data set first and takes no
        /// path argument. A nonzero code is returned unchanged, and the managed lists and blocks
        /// keep their earlier contents.
        /// </summary>
        public uint Parse()
        {
            uint ret = SBUInterface.SBU_ParseSBU(m_targetFilePath, m_fFileFlag);

            if (ret != 0)
            {
                return ret;
            }

            if (ret == 0)
            {
                SetContainer();
            }

            return ret;
        }

        /// <summary>
        /// Rebuilds the native data set from the managed fields and writes it to saveFile. The
        /// order is: clear, all selectors, add-info, each category as a block or as records, files,
        /// backup info, then build. Returns 0 on success, the first nonzero code from the first
        /// clear, the build or the final clear, or a fixed code when the build or final clear
        /// throws.
        /// </summary>
        public uint Save(string saveFile, BackupInfo backupInfo)
        {
            uint ret = 0;

            // The native set is cleared first so it holds only what this call adds. A nonzero code
            // returns before any selector or record is sent.
            ret = SBUInterface.SBU_ClearDataManger();

            if (ret != 0)
            {
                return ret;
            }

            // All 23 selectors go out before any block or record, in the same order that
            // SBU_GetAllContentType returned them.
            SBUInterface.SBU_SetAllContentType(m_eTypeContact, m_eTypeCalendar, m_eTypeSMS, m_eTypeMMS, m_eTypeMemo, m_eTypeSystem, m_eTypeEMail, m_eTypeBookmark, m_eTypeEtc, m_eTypeContGroup,
                                                m_eTypeTask, m_eTypeMessage, m_eTypeAccount, m_eTypeNetWork, m_eTypeCall, m_eTypeMusicSetting, m_eTypePhotoSetting, m_eTypeVideoSetting,
                                                m_eTypeMiniDiary, m_eTypePenMemo, m_eTypeEbookSetting, m_eTypeAddInfo, m_eTypeSmemo);

            // The add-info block is written first and only when its selector is eTypeB, mirroring
            // how Open loaded it.
            if (m_eTypeAddInfo == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetAddInfoBlock(ref m_BlockAddInfo);

                // A block whose payload was never loaded, or whose size is 0, sends only its
                // descriptor. The same test guards every block write below.
                if (m_BlockAddInfo.byContentBlock != null && m_BlockAddInfo.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetAddInfoBlockBinary(m_BlockAddInfo.byContentBlock, m_BlockAddInfo.ulBlockSize);
                }
            }

            // Contacts go out as a block for eTypeB or as records for eTypeA; any other selector
            // sends nothing for contacts or groups.
            if (m_eTypeContact == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetContactBlock(ref m_BlockContact);

                if (m_BlockContact.byContentBlock != null && m_BlockContact.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetContactBlockBinary(m_BlockContact.byContentBlock, m_BlockContact.ulBlockSize);
                }
            }
            else if (m_eTypeContact == SBUTYPE.eTypeA)
            {
                // Each contact is added under its own m_index, and the returned handle receives
                // every sub-item. A contact with 2 phones and 1 email makes two
                // SBU_SetContactTelephone calls and one SBU_SetContactEmail. A null m_contactList
                // throws NullReferenceException here, outside the try, and the native set is left
                // partly filled.
                for (int i = 0; i < m_contactList.Count; ++i)
                {
                    SBUContact contact = m_contactList[i];
                    IntPtr ptrContact = SBUInterface.SBU_AddContact(contact.m_index);
                    SBUInterface.SBU_SetContactField(ptrContact, ref contact.m_field);
                    SBUInterface.SBU_SetContactBirthday(ptrContact, ref contact.m_birthday);
                    // The photo goes out as type, data and len exactly as stored; len is not
                    // recomputed from the data.
                    SBUInterface.SBU_SetContactPhoto(ptrContact, contact.m_photo.eType, contact.m_photo.data, contact.m_photo.len);
                    SBUInterface.SBU_SetContactORG(ptrContact, ref contact.m_org);

                    // Each sub-list below sends one native call per entry, so an empty list sends
                    // nothing for that kind of item.
                    for (int j = 0; j < contact.m_anniversaryList.Count; ++j)
                    {
                        Anniversary tAni = contact.m_anniversaryList[j];
                        SBUInterface.SBU_SetContactXAnniversary(ptrContact, ref tAni);
                    }

                    for (int j = 0; j < contact.m_telephoneList.Count; ++j)
                    {
                        Telephone tTel = contact.m_telephoneList[j];
                        SBUInterface.SBU_SetContactTelephone(ptrContact, ref tTel);
                    }

                    for (int j = 0; j < contact.m_emailList.Count; ++j)
                    {
                        Email tEmail = contact.m_emailList[j];
                        SBUInterface.SBU_SetContactEmail(ptrContact, ref tEmail);
                    }

                    for (int j = 0; j < contact.m_urlList.Count; ++j)
                    {
                        Url tUrl = contact.m_urlList[j];
                        SBUInterface.SBU_SetContactUrl(ptrContact, ref tUrl);
                    }

                    for (int j = 0; j < contact.m_imList.Count; ++j)
                    {
                        Im tIm = contact.m_imList[j];
                        SBUInterface.SBU_SetContactIm(ptrContact, ref tIm);
                    }

                    for (int j = 0; j < contact.m_addressList.Count; ++j)
                    {
                        Address tAddress = contact.m_addressList[j];
                        SBUInterface.SBU_SetContactAddress(ptrContact, ref tAddress);
                    }

                    for (int j = 0; j < contact.m_shortCutList.Count; ++j)
                    {
                        ShortCut tSC = contact.m_shortCutList[j];
                        SBUInterface.SBU_SetContactShortCut(ptrContact, ref tSC);
                    }
                }

                // Group records are written only inside the contact eTypeA branch. Each group
                // sends one SBU_SetContGrpContIndexes call per int in m_contactIndexesList; a
                // group with 3 indexes makes three calls.
                for (int i = 0; i < m_contGroupList.Count; ++i)
                {
                    SBUContGroup contGrp = m_contGroupList[i];
                    IntPtr ptrContGrp = SBUInterface.SBU_AddContGrp(contGrp.m_index);
                    SBUInterface.SBU_SetContGrpField(ptrContGrp, ref contGrp.m_field);
                    SBUInterface.SBU_SetContGrpPhoto(ptrContGrp, contGrp.m_photo.eType, contGrp.m_photo.data, contGrp.m_photo.len);
                    for (int j = 0; j < contGrp.m_contactIndexesList.Count; ++j)
                    {
                        int tIndex = contGrp.m_contactIndexesList[j];
                        SBUInterface.SBU_SetContGrpContIndexes(ptrContGrp, tIndex);
                    }
                }
            }

            if (m_eTypeCalendar == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetCalendarBlock(ref m_BlockCalendar);

                if (m_BlockCalendar.byContentBlock != null && m_BlockCalendar.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetCalendarBlockBinary(m_BlockCalendar.byContentBlock, m_BlockCalendar.ulBlockSize);
                }
            }
            else if (m_eTypeCalendar == SBUTYPE.eTypeA)
            {
                // Each calendar entry sends field, recurrence, alarm and attendee once each, then
                // one SBU_SetCalendarRDate call per string in m_rDate.
                for (int i = 0; i < m_calendarList.Count; ++i)
                {
                    SBUCalendar calendar = m_calendarList[i];
                    IntPtr ptrCalendar = SBUInterface.SBU_AddCalendar(calendar.m_index);
                    SBUInterface.SBU_SetCalendarField(ptrCalendar, ref calendar.m_field);
                    SBUInterface.SBU_SetCalendarRRule(ptrCalendar, ref calendar.m_recurrence);
                    SBUInterface.SBU_SetCalendarAlarm(ptrCalendar, ref calendar.m_alarm);
                    SBUInterface.SBU_SetCalendarAttendee(ptrCalendar, ref calendar.m_attendee);

                    for (int j = 0; j < calendar.m_rDate.Count; ++j)
                    {
                        string tstrRdate = calendar.m_rDate[j];
                        SBUInterface.SBU_SetCalendarRDate(ptrCalendar, tstrRdate);

                    }
                }
            }

            if (m_eTypeSMS == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetSMSBlock(ref m_BlockSMS);

                if (m_BlockSMS.byContentBlock != null && m_BlockSMS.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetSMSBlockBinary(m_BlockSMS.byContentBlock, m_BlockSMS.ulBlockSize);
                }
            }
            else if (m_eTypeSMS == SBUTYPE.eTypeA)
            {
                // Each SMS sends its field, then one SBU_SetSMSPerson call per PERSON; an SMS with
                // an empty person list sends only its field.
                for (int i = 0; i < m_smsList.Count; ++i)
                {
                    SBUSMS sms = m_smsList[i];
                    IntPtr ptrSMS = SBUInterface.SBU_AddSMS(sms.m_index);
                    SBUInterface.SBU_SetSMSField(ptrSMS, ref sms.m_field);

                    for (int j = 0; j < sms.m_personList.Count; ++j)
                    {
                        PERSON tPerson = sms.m_personList[j];
                        SBUInterface.SBU_SetSMSPerson(ptrSMS, ref tPerson);
                    }
                }
            }

            if (m_eTypeMMS == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetMMSBlock(ref m_BlockMMS);

                if (m_BlockMMS.byContentBlock != null && m_BlockMMS.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetMMSBlockBinary(m_BlockMMS.byContentBlock, m_BlockMMS.ulBlockSize);
                }
            }
            else if (m_eTypeMMS == SBUTYPE.eTypeA)
            {
                // MMS records follow the same shape as SMS: the field, then one person call per
                // PERSON entry.
                for (int i = 0; i < m_mmsList.Count; ++i)
                {
                    SBUMMS mms = m_mmsList[i];
                    IntPtr ptrMMS = SBUInterface.SBU_AddMMS(mms.m_index);
                    SBUInterface.SBU_SetMMSField(ptrMMS, ref mms.m_field);

                    for (int j = 0; j < mms.m_personList.Count; ++j)
                    {
                        PERSON tPerson = mms.m_personList[j];
                        SBUInterface.SBU_SetMMSPerson(ptrMMS, ref tPerson);
                    }
                }
            }

            if (m_eTypeMemo == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetMemoBlock(ref m_BlockMemo);

                if (m_BlockMemo.byContentBlock != null && m_BlockMemo.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetMemoBlockBinary(m_BlockMemo.byContentBlock, m_BlockMemo.ulBlockSize);
                }
            }
            else if (m_eTypeMemo == SBUTYPE.eTypeA)
            {
                // Memo records carry only a field, with no sub-lists.
                for (int i = 0; i < m_memoList.Count; ++i)
                {
                    SBUMemo memo = m_memoList[i];
                    IntPtr ptrMemo = SBUInterface.SBU_AddMemo(memo.m_index);
                    SBUInterface.SBU_SetMemoField(ptrMemo, ref memo.m_field);
                }
            }

            // Block-only categories from here are sent only when eTypeB; their descriptor goes out
            // even when there is no payload.
            if (m_eTypeSystem == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetSystemBlock(ref m_BlockSystem);

                if (m_BlockSystem.byContentBlock != null && m_BlockSystem.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetSystemBlockBinary(m_BlockSystem.byContentBlock, m_BlockSystem.ulBlockSize);
                }
            }

            if (m_eTypeEMail == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetEMailBlock(ref m_BlockEMail);

                if (m_BlockEMail.byContentBlock != null && m_BlockEMail.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetEMailBlockBinary(m_BlockEMail.byContentBlock, m_BlockEMail.ulBlockSize);
                }
            }

            if (m_eTypeBookmark == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetBookmarkBlock(ref m_BlockBookmark);

                if (m_BlockBookmark.byContentBlock != null && m_BlockBookmark.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetBookmarkBlockBinary(m_BlockBookmark.byContentBlock, m_BlockBookmark.ulBlockSize);
                }
            }


            if (m_eTypeEtc == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetEtcBlock(ref m_BlockEtc);

                if (m_BlockEtc.byContentBlock != null && m_BlockEtc.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetEtcBlockBinary(m_BlockEtc.byContentBlock, m_BlockEtc.ulBlockSize);
                }
            }

            if (m_eTypeContGroup == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetContGroupBlock(ref m_BlockContGroup);

                if (m_BlockContGroup.byContentBlock != null && m_BlockContGroup.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetContGroupBlockBinary(m_BlockContGroup.byContentBlock, m_BlockContGroup.ulBlockSize);
                }
            }

            // Files are written whatever the selectors say. fileCount is read once, so the loop
            // covers the list as it stood when the loop began.
            int fileCount = m_fileList.Count;
            for (int i = 0; i < fileCount; ++i)
            {
                SBUFile tFile = m_fileList[i];
                IntPtr ptrFile = SBUInterface.SBU_AddFile(tFile.m_index);
                SBUInterface.SBU_SetFileField(ptrFile, ref tFile.m_field);
                SBUInterface.SBU_SetFileDataItem(ptrFile, ref tFile.m_dataItem);
            }

            // Task and the later blocks repeat the same descriptor-then-payload pattern.
            if (m_eTypeTask == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetTaskBlock(ref m_BlockTask);

                if (m_BlockTask.byContentBlock != null && m_BlockTask.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetTaskBlockBinary(m_BlockTask.byContentBlock, m_BlockTask.ulBlockSize);
                }
            }

            if (m_eTypeMessage == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetMessageBlock(ref m_BlockMessage);

                if (m_BlockMessage.byContentBlock != null && m_BlockMessage.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetMessageBlockBinary(m_BlockMessage.byContentBlock, m_BlockMessage.ulBlockSize);
                }
            }

            if (m_eTypeAccount == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetAccountBlock(ref m_BlockAccount);

                if (m_BlockAccount.byContentBlock != null && m_BlockAccount.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetAccountBlockBinary(m_BlockAccount.byContentBlock, m_BlockAccount.ulBlockSize);
                }
            }

            if (m_eTypeNetWork == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetNetWorkBlock(ref m_BlockNetWork);

                if (m_BlockNetWork.byContentBlock != null && m_BlockNetWork.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetNetWorkBlockBinary(m_BlockNetWork.byContentBlock, m_BlockNetWork.ulBlockSize);
                }
            }

            if (m_eTypeCall == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetCallBlock(ref m_BlockCall);

                if (m_BlockCall.byContentBlock != null && m_BlockCall.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetCallBlockBinary(m_BlockCall.byContentBlock, m_BlockCall.ulBlockSize);
                }
            }

            if (m_eTypeMusicSetting == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetMusicSettingBlock(ref m_BlockMusicSetting);

                if (m_BlockMusicSetting.byContentBlock != null && m_BlockMusicSetting.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetMusicSettingBlockBinary(m_BlockMusicSetting.byContentBlock, m_BlockMusicSetting.ulBlockSize);
                }               
            }

            if (m_eTypePhotoSetting == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetPhotoSettingBlock(ref m_BlockPhotoSetting);

                if (m_BlockPhotoSetting.byContentBlock != null && m_BlockPhotoSetting.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetPhotoSettingBlockBinary(m_BlockPhotoSetting.byContentBlock, m_BlockPhotoSetting.ulBlockSize);
                }               
            }

            if (m_eTypeVideoSetting == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetVideoSettingBlock(ref m_BlockVideoSetting);

                if (m_BlockVideoSetting.byContentBlock != null && m_BlockVideoSetting.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetVideoSettingBlockBinary(m_BlockVideoSetting.byContentBlock, m_BlockVideoSetting.ulBlockSize);
                }               
            }

            if (m_eTypeMiniDiary == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetMiniDiaryBlock(ref m_BlockMiniDiary);

                if (m_BlockMiniDiary.byContentBlock != null && m_BlockMiniDiary.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetMiniDiaryBlockBinary(m_BlockMiniDiary.byContentBlock, m_BlockMiniDiary.ulBlockSize);
                }               
            }

            if (m_eTypePenMemo == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetPenMemoBlock(ref m_BlockPenMemo);

                if (m_BlockPenMemo.byContentBlock != null && m_BlockPenMemo.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetPenMemoBlockBinary(m_BlockPenMemo.byContentBlock, m_BlockPenMemo.ulBlockSize);
                }               
            }

            if (m_eTypeEbookSetting == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetEbookSettingBlock(ref m_BlockEbookSetting);

                if (m_BlockEbookSetting.byContentBlock != null && m_BlockEbookSetting.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetEbookSettingBlockBinary(m_BlockEbookSetting.byContentBlock, m_BlockEbookSetting.ulBlockSize);
                }
            }

            // Smemo is the last content sent before the backup info.
            if (m_eTypeSmemo == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetSmemoBlock(ref m_BlockSmemo);

                if (m_BlockSmemo.byContentBlock != null && m_BlockSmemo.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetSmemoBlockBinary(m_BlockSmemo.byContentBlock, m_BlockSmemo.ulBlockSize);
                }
            }

            // Backup info is the last thing added before the build.
            SBUInterface.SBU_SetBackupInfo(ref backupInfo);

            // Only the build and the final clear sit inside the try. An exception from an earlier
            // Set or Add call reaches the caller with the native set left as far as it got.
            try
            {
                ret = SBUInterface.SBU_BuildSBU(saveFile);
                // A nonzero build code is returned at once, and the native set stays filled until
                // the next Open, Open_header or Save clears it.
                if (ret != 0)
                {
                    return ret;
                }

                // On success the native set is cleared and that clear's code becomes the result,
                // so Save returns 0 only when the first clear, the build and this clear all give
                // 0.
                ret = SBUInterface.SBU_ClearDataManger();
            }
            catch
            {
                // Any exception from the build or the final clear is swallowed and the set is
                // cleared again with its code ignored. An exception thrown by this clear itself is
                // not caught.
                SBUInterface.SBU_ClearDataManger();

                return 0x80400006u;
            }

            return ret;
        }

        public bool SetImportProgress(PROGRESS_NOTIFY importProgress, IntPtr ptrUserData)
        {
            // A null callback is refused with false, and the callback registered earlier, if any,
            // stays in place on both sides.
            if (importProgress == null)
            {
                return false;
            }

            // The delegate is kept in a field so it stays reachable for as long as this manager
            // lives while native code holds it. Import and export are kept in separate fields.
            m_progress = importProgress;

            SBUInterface.SBU_SetImportProgress(m_progress, ptrUserData);

            return true;
        }

        /// <summary>
        /// Same as the overload above but without user data; it shares m_progress, so each overload
        /// replaces what the other registered on the managed side.
        /// </summary>
        public bool SetImportProgress(PROGRESS_NOTIFY importProgress)
        {
            if (importProgress == null)
            {
                return false;
            }

            m_progress = importProgress;

            SBUInterface.SBU_SetImportProgress(m_progress);

            return true;
        }

        /// <summary>
        /// Registers a callback for build progress, with the same null rule as the import
        /// overloads, kept in its own field.
        /// </summary>
        public bool SetExportProgress(PROGRESS_NOTIFY exportProgress, IntPtr ptrUserData)
        {
            if (exportProgress == null)
            {
                return false;
            }

            m_exportProgress = exportProgress;

            SBUInterface.SBU_SetExportProgress(m_exportProgress, ptrUserData);

            return true;
        }

        /// <summary>
        /// Export counterpart of the overload without user data; it replaces m_exportProgress just
        /// as the overload taking ptrUserData does.
        /// </summary>
        public bool SetExportProgress(PROGRESS_NOTIFY exportProgress)
        {
            if (exportProgress == null)
            {
                return false;
            }

            m_exportProgress = exportProgress;

            SBUInterface.SBU_SetExportProgress(m_exportProgress);

            return true;
        }
        ///////////////////////////////////////////////////////////////
        //                                                           //
        //  Properties												 //
        //                                                           //
        ///////////////////////////////////////////////////////////////
        
        public SBUHeader header
        {
            // The setter replaces the whole header, but Save never sends m_header, so changes here
            // do not reach a saved file.
            get { return m_header; }
            set { m_header = value; }
        }
        
        /// <summary>
        /// Returns the live list. Entries added to it are written by Save when ContactType is
        /// eTypeA, but Parse may reassign the field, after which an earlier reference is no longer
        /// the one Save reads.
        /// </summary>
        public List<SBUContact> ContactList
        {
            get { return m_contactList; }
            set { m_contactList = value; }
        }

        /// <summary>
        /// Written by Save only when ContactType is eTypeA; GroupType alone does not make these
        /// records go out.
        /// </summary>
        public List<SBUContGroup> ContGroupList
        {
            get { return m_contGroupList; }
            set { m_contGroupList = value; }
        }

        /// <summary>
        /// Read by Save only when CalendarType is eTypeA; a null list there throws inside Save.
        /// </summary>
        public List<SBUCalendar> CalendarList
        {
            get { return m_calendarList; }
            set { m_calendarList = value; }
        }

        /// <summary>
        /// Read by Save only when SMSType is eTypeA.
        /// </summary>
        public List<SBUSMS> SMSList
        {
            get { return m_smsList; }
            set { m_smsList = value; }
        }

        /// <summary>
        /// Read by Save only when MMSType is eTypeA.
        /// </summary>
        public List<SBUMMS> MMSList
        {
            get { return m_mmsList; }
            set { m_mmsList = value; }
        }

        /// <summary>
        /// Written by Save for every selector setting; a null list makes Save throw before the
        /// build.
        /// </summary>
        public List<SBUFile> FileList
        {
            get { return m_fileList; }
            set { m_fileList = value; }
        }

        /// <summary>
        /// Read by Save only when MemoType is eTypeA.
        /// </summary>
        public List<SBUMemo> MemoList
        {
            get { return m_memoList; }
            set { m_memoList = value; }
        }

        /// <summary>
        /// Changing this after Parse changes what Save sends: eTypeA sends ContactList and
        /// ContGroupList, eTypeB sends ContactBlock, and any other value sends none of them.
        /// </summary>
        public SBUTYPE ContactType
        {
            get { return m_eTypeContact; }
            set { m_eTypeContact = value; }
        }

        /// <summary>
        /// The same three-way choice applies here and to the SMS, MMS and Memo selectors below.
        /// </summary>
        public SBUTYPE CalendarType
        {
            get { return m_eTypeCalendar; }
            set { m_eTypeCalendar = value; }
        }

        public SBUTYPE SMSType
        {
            get { return m_eTypeSMS; }
            set { m_eTypeSMS = value; }
        }

        public SBUTYPE MMSType
        {
            get { return m_eTypeMMS; }
            set { m_eTypeMMS = value; }
        }

        public SBUTYPE MemoType
        {
            get { return m_eTypeMemo; }
            set { m_eTypeMemo = value; }
        }

        /// <summary>
        /// System and the selectors below have only a block form, so only eTypeB makes Save send
        /// their block.
        /// </summary>
        public SBUTYPE SystemType
        {
            get { return m_eTypeSystem; }
            set {m_eTypeSystem = value;}
        }

        public SBUTYPE EMailType
        {
            get { return m_eTypeEMail; }
            set { m_eTypeEMail = value; }
        }

        public SBUTYPE BookmarkType
        {
            get { return m_eTypeBookmark; }
            set { m_eTypeBookmark = value; }
        }

        public SBUTYPE EtcType
        {
            get { return m_eTypeEtc; }
            set { m_eTypeEtc = value; }
        }
        
        /// <summary>
        /// Controls only the group block. The group list follows ContactType instead.
        /// </summary>
        public SBUTYPE ContGroupType
        {
            get { return m_eTypeContGroup; }
            set { m_eTypeContGroup = value; }
        }

        public SBUTYPE TaskType
        {
            get { return m_eTypeTask; }
            set { m_eTypeTask = value; }
        }

        public SBUTYPE MessageType
        {
            get { return m_eTypeMessage; }
            set { m_eTypeMessage = value; }
        }
        
        public SBUTYPE AccountType
        {
            get { return m_eTypeAccount; }
            set { m_eTypeAccount = value; }
        }
        
        public SBUTYPE NetWorkType
        {
            get { return m_eTypeNetWork; }
            set { m_eTypeNetWork = value; }
        }

        public SBUTYPE CallType
        {
            get { return m_eTypeCall; }
            set { m_eTypeCall = value; }
        }

        public SBUTYPE MusicSettingType
        {
            get { return m_eTypeMusicSetting; }
            set { m_eTypeMusicSetting = value; }
        }

        public SBUTYPE PhotoSettingType
        {
            get { return m_eTypePhotoSetting; }
            set { m_eTypePhotoSetting = value; }
        }

        public SBUTYPE VideoSettingType
        {
            get { return m_eTypeVideoSetting; }
            set { m_eTypeVideoSetting = value; }
        }

        public SBUTYPE MiniDiaryType
        {
            get { return m_eTypeMiniDiary; }
            set { m_eTypeMiniDiary = value; }
        }

        public SBUTYPE PenMemoType
        {
            get { return m_eTypePenMemo; }
            set { m_eTypePenMemo = value; }
        }

        public SBUTYPE EbookSettingType
        {
            get { return m_eTypeEbookSetting; }
            set { m_eTypeEbookSetting = value; }
        }

        /// <summary>
        /// Read by Open and Save only. Setting it to eTypeB without a loaded AddInfoBlock payload
        /// makes Save send the descriptor alone.
        /// </summary>
        public SBUTYPE AddInfoType
        {
            get { return m_eTypeAddInfo; }
            set { m_eTypeAddInfo = value; }
        }

        /// <summary>
        /// Last of the 23 selectors, and the last block category Save sends.
        /// </summary>
        public SBUTYPE SmemoType
        {
            get { return m_eTypeSmemo; }
            set { m_eTypeSmemo = value; }
        }

        /// <summary>
        /// The setter replaces the whole block: descriptor, size and payload. Save sends exactly
        /// this when the matching selector is eTypeB.
        /// </summary>
        public ContentBlock ContactBlock
        {
            get { return m_BlockContact; }
            set { m_BlockContact = value; }
        }

        public ContentBlock CalendarBlock
        {
            get { return m_BlockCalendar; }
            set { m_BlockCalendar = value; }
        }

        public ContentBlock SMSBlock
        {
            get { return m_BlockSMS; }
            set { m_BlockSMS = value; }
        }

        public ContentBlock MMSBlock
        {
            get { return m_BlockMMS; }
            set { m_BlockMMS = value; }
        }

        public ContentBlock MemoBlock
        {
            get { return m_BlockMemo; }
            set { m_BlockMemo = value; }
        }

        public ContentBlock SystemBlock
        {
            get { return m_BlockSystem; }
            set { m_BlockSystem = value; }
        }

        public ContentBlock EMailBlock
        {
            get { return m_BlockEMail; }
            set { m_BlockEMail = value; }
        }

        public ContentBlock BookmarkBlock
        {
            get { return m_BlockBookmark; }
            set { m_BlockBookmark = value; }
        }

        public ContentBlock EtcBlock
        {
            get { return m_BlockEtc; }
            set { m_BlockEtc = value; }
        }

        public ContentBlock ContGroupBlock
        {
            get { return m_BlockContGroup; }
            set { m_BlockContGroup = value; }
        }

        public ContentBlock TaskBlock
        {
            get { return m_BlockTask; }
            set { m_BlockTask = value; }
        }

        public ContentBlock MessageBlock
        {
            get { return m_BlockMessage; }
            set { m_BlockMessage = value; }
        }

        public ContentBlock AccountBlock
        {
            get { return m_BlockAccount; }
            set { m_BlockAccount = value; }
        }

        public ContentBlock NetWorkBlock
        {
            get { return m_BlockNetWork; }
            set { m_BlockNetWork = value; }
        }

        public ContentBlock CallBlock
        {
            get { return m_BlockCall; }
            set { m_BlockCall = value; }
        }

        public ContentBlock MusicSettingBlock
        {
            get { return m_BlockMusicSetting; }
            set { m_BlockMusicSetting = value; }
        }

        public ContentBlock PhotoSettingBlock
        {
            get { return m_BlockPhotoSetting; }
            set { m_BlockPhotoSetting = value; }
        }

        public ContentBlock VideoSettingBlock
        {
            get { return m_BlockVideoSetting; }
            set { m_BlockVideoSetting = value; }
        }

        public ContentBlock MiniDiaryBlock
        {
            get { return m_BlockMiniDiary; }
            set { m_BlockMiniDiary = value; }
        }

        public ContentBlock PenMemoBlock
        {
            get { return m_BlockPenMemo; }
            set { m_BlockPenMemo = value; }
        }

        public ContentBlock EbookSettingBlock
        {
            get { return m_BlockEbookSetting; }
            set { m_BlockEbookSetting = value; }
        }

        /// <summary>
        /// Filled only by Open, when AddInfoType is eTypeB; Parse leaves it alone.
        /// </summary>
        public ContentBlock AddInfoBlock
        {
            get { return m_BlockAddInfo; }
            set { m_BlockAddInfo = value; }
        }

        /// <summary>
        /// Loaded by Parse only when SmemoType is eTypeB; its descriptor comes from Open.
        /// </summary>
        public ContentBlock SmemoBlock
        {
            get { return m_BlockSmemo; }
            set { m_BlockSmemo = value; }
        }
        /// <summary>
        /// Used by Parse and by Open's add-info step. Save, Open_header and Open's header parse
        /// take their own path arguments instead.
        /// </summary>
        public string TargetFilePath
        {
            get { return m_targetFilePath; }
            set { m_targetFilePath = value; }
        }

        /// <summary>
        /// Sent unchanged to both native parse calls; Clear resets it to 7.
        /// </summary>
        public uint FileFlag
        {
            get { return m_fFileFlag; }
            set { m_fFileFlag = value; }
        }
    }

}
