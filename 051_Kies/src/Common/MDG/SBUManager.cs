/*
 * Reads SBU backup archives into managed containers through the static SBUInterface native calls,
 * and writes those containers back out as a new archive. Each content kind has an SBUTYPE. For
 * contacts, calendar, SMS, MMS and memo, eTypeA means per-record lists and eTypeB means a
 * ContentBlock; every other kind is only a block, used under eTypeB. A read runs Open_header or
 * Open for the header, types and block metadata, then Parse, which parses the whole file at
 * TargetFilePath and calls SetContainer to pull lists, block paths, sizes and bytes; Close ends
 * that parse. Save resets the native data manager, sends types, blocks, records, files and
 * BackupInfo in a fixed order, and then builds the output file. State between calls lives in the
 * private fields, which the properties expose without checks, and in the native data manager,
 * which every instance reaches through the same static class.
 */
using System;
using System.Collections.Generic;

namespace Kies.Common.MDG
{
    public class SBUManager
    {
        /// <summary>
        /// Archive path read by Parse and by the add-info step of Open. Open_header and Open parse
        /// the header from their own argument and Save writes to its own argument, so this path is
        /// independent of both. Clear resets it to a fixed default.
        /// </summary>
        private string m_targetFilePath;
        /// <summary>
        /// Flag word passed unchanged to SBU_ParseSBU and SBU_ParseSBU_AddInfo. Clear sets it to 7;
        /// only Clear and the FileFlag property change it.
        /// </summary>
        private uint m_fFileFlag;
        /// <summary>
        /// Storage mode per content kind. For the five list-capable kinds, Save sends the list
        /// under eTypeA and the block under eTypeB, and sends nothing for any other value.
        /// SetContainer fetches the block for those five kinds on any value other than eTypeA. For
        /// the remaining kinds, SetContainer, SetContainer_versionlonly and Save act only on
        /// eTypeB.
        /// </summary>
        private SBUTYPE m_eTypeContact, m_eTypeCalendar, m_eTypeSMS, m_eTypeMMS, m_eTypeMemo;
        private SBUTYPE m_eTypeSystem, m_eTypeEMail, m_eTypeBookmark, m_eTypeEtc, m_eTypeContGroup;
        private SBUTYPE m_eTypeTask, m_eTypeMessage, m_eTypeAccount, m_eTypeNetWork, m_eTypeCall;
        private SBUTYPE m_eTypeMusicSetting, m_eTypePhotoSetting, m_eTypeVideoSetting;
        private SBUTYPE m_eTypeMiniDiary, m_eTypePenMemo, m_eTypeEbookSetting, m_eTypeAddInfo, m_eTypeSmemo;

        /// <summary>
        /// Header counts and device strings. Clear zeroes them, Open_header or Open fills them
        /// after a successful header parse, and the header property exposes them. Save does not
        /// pass this field to the native side.
        /// </summary>
        private SBUHeader m_header;
        /// <summary>
        /// Per-record containers for list-mode kinds. Clear empties them, or creates them the first
        /// time. SetContainer replaces the references with the lists returned by the provider
        /// classes, and Save walks them when the matching type is eTypeA.
        /// </summary>
        private List<SBUContact> m_contactList;
        private List<SBUCalendar> m_calendarList;
        private List<SBUContGroup> m_contGroupList;
        /// <summary>
        /// File entries are not tied to any content type. SetContainer replaces this list on every
        /// call, and Save writes each entry it holds.
        /// </summary>
        private List<SBUFile> m_fileList;
        private List<SBUSMS> m_smsList;
        private List<SBUMMS> m_mmsList;
        private List<SBUMemo> m_memoList;

        /// <summary>
        /// Block-mode containers. SetContainer_versionlonly, and Open for AddInfo, fill title,
        /// version and data type. SetContainer fills path, size and, for buffer blocks, the bytes.
        /// Save hands each block to the native side when its type is eTypeB.
        /// </summary>
        private ContentBlock m_BlockContact, m_BlockCalendar, m_BlockSMS, m_BlockMMS, m_BlockMemo;
        private ContentBlock m_BlockSystem, m_BlockEMail, m_BlockBookmark, m_BlockEtc, m_BlockContGroup;
        private ContentBlock m_BlockTask, m_BlockMessage, m_BlockAccount, m_BlockNetWork, m_BlockCall;
        private ContentBlock m_BlockMusicSetting, m_BlockPhotoSetting, m_BlockVideoSetting;
        private ContentBlock m_BlockMiniDiary, m_BlockPenMemo, m_BlockEbookSetting, m_BlockAddInfo, m_BlockSmemo;
        /// <summary>
        /// The calendar-group and to-do-group pairs are declared apart from the rest. Clear
        /// initialises these two blocks but does not assign their two types. The header readers,
        /// SetContainer_versionlonly, SetContainer and Save otherwise handle them like the other
        /// block-only kinds.
        /// </summary>
        private ContentBlock m_BlockCalGroup;
        private SBUTYPE m_eTypeCalGroup;
        private ContentBlock m_BlockTodoGroup;
        private SBUTYPE m_eTypeTodoGroup;

        /// <summary>
        /// Progress callbacks given to the native side. Keeping them in fields holds a managed
        /// reference to each for as long as this manager is reachable, after the registering call
        /// returns.
        /// </summary>
        private PROGRESS_NOTIFY m_progress;
        private PROGRESS_NOTIFY m_exportProgress;

        public SBUManager()
        {
            // Clear makes no native call, so it can run before SBU_InitInterface and gives a new
            // manager its default flag, path, types and empty containers.
            Clear();
            SBUInterface.SBU_InitInterface();
        }

        /// <summary>
        /// Close only ends the parse. The native interface is released here, when the garbage
        /// collector finalizes this object. Because SBUInterface is static, that release does not
        /// distinguish between managers.
        /// </summary>
        ~SBUManager()
        {
            SBUInterface.SBU_DeleteInterface();
        }

        /// <summary>
        /// Resets only managed state: flag 7, the default target path, zero counts, empty header
        /// strings, eTypeA for each kind except calendar group and to-do group, initialised blocks
        /// and empty lists. The native data manager keeps its contents until the next
        /// SBU_ClearDataManger call in Open_header, Open or Save.
        /// </summary>
        public void Clear()
        {
            m_fFileFlag = 7;

            m_targetFilePath = "c:\\SBU";

            // Each count is zeroed by hand. A header count added later has to be listed here too,
            // or it keeps the value from the last header read.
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
            m_header.nSMemo2Cnt = 0;
            m_header.nTMemo2Cnt = 0;

            // Strings start empty rather than null. Open_header and Open replace them with strings
            // converted from the native pointers.
            m_header.strHWName = "";
            m_header.strModelName = "";
            m_header.strSerial = "";
            m_header.strSWVersion = "";
            m_header.strUserdLanguage = "";

            // Every kind listed here defaults to list mode. For the block-only kinds, whose blocks
            // are read and saved only under eTypeB, this default means they are skipped until a
            // header read or a property sets eTypeB.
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

            // Each block field is reset through its own Init, AddInfo, calendar group and to-do
            // group included. What Init resets is defined on ContentBlock, not here.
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
            m_BlockCalGroup.Init();
            m_BlockTodoGroup.Init();

            // Each list is emptied in place once it exists. A caller that took a list from a
            // property therefore sees that same object become empty, as long as SetContainer or a
            // setter has not swapped the reference in the meantime.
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
        /// Reads only the header. It resets the native data manager, parses the header of
        /// sbuFilePath, copies the counts and strings into m_header and pulls the type of each
        /// content kind. No blocks, records or files are read. It returns the first non-zero native
        /// result, or 0.
        /// </summary>
        public uint Open_header(string sbuFilePath)
        {
            // A failed reset returns its code at once, before anything is parsed or any field is
            // changed.
            uint sbuResult = SBUInterface.SBU_ClearDataManger();
            if (sbuResult != 0)
            {
                return sbuResult;
            }

            // m_header is updated only when the parse returns 0. On failure it keeps the values
            // from Clear or the previous read.
            SBUHeader_Import headerImport = new SBUHeader_Import();
            sbuResult = SBUInterface.SBU_ParseSBUHeader(sbuFilePath, ref headerImport);
            if (sbuResult == 0)
            {
                m_header.nPhonebookCnt = headerImport.nPhonebookCnt;
                m_header.nPhonebookGroupCnt = headerImport.nPhonebookGroupCnt;
                m_header.nCalendarCnt = headerImport.nCalendarCnt;
                m_header.nSMSCnt = headerImport.nSMSCnt;
                m_header.nMMSCnt = headerImport.nMMSCnt;
                m_header.nMemoCnt = headerImport.nMemoCnt;
                m_header.nImageCnt = headerImport.nImageCnt;
                m_header.nVideoCnt = headerImport.nVideoCnt;
                m_header.nAudioCnt = headerImport.nAudioCnt;
                m_header.nOtherCnt = headerImport.nOtherCnt;
                m_header.nApplicationCnt = headerImport.nApplicationCnt;
                m_header.nDRMCnt = headerImport.nDRMCnt;
                m_header.nMusicPlaylistCnt = headerImport.nMusicPlaylistCnt;
                m_header.nNavigationCnt = headerImport.nNavigationCnt;
                m_header.nJAVACnt = headerImport.nJAVACnt;
                m_header.nFileSize = headerImport.nFileSize;
                m_header.nWidgetCnt = headerImport.nWidgetCnt;
                m_header.nEbookCnt = headerImport.nEbookCnt;
                m_header.nSnoteCnt = headerImport.nSnoteCnt;
                m_header.nSMemo2Cnt = headerImport.nSMemo2Cnt;
                m_header.nTMemo2Cnt = headerImport.nTmemo2Cnt;
                // Each string field of the import struct is a native pointer and is converted
                // here. The five strings follow the twenty-one counts, so a failed parse leaves
                // both untouched.
                m_header.strSWVersion = SBUInterface.PtrToStringUni(headerImport.strSWVersion);
                m_header.strSerial = SBUInterface.PtrToStringUni(headerImport.strSerial);
                m_header.strModelName = SBUInterface.PtrToStringUni(headerImport.strModelName);
                m_header.strUserdLanguage = SBUInterface.PtrToStringUni(headerImport.strUserdLanguage);
                m_header.strHWName = SBUInterface.PtrToStringUni(headerImport.strHWName);

                // Types are fetched only after a successful header parse. Each field is passed by
                // ref, so one call writes every kind, calendar group and to-do group included.
                SBUInterface.SBU_GetAllContentType(
                    ref m_eTypeContact, ref m_eTypeCalendar, ref m_eTypeSMS, ref m_eTypeMMS, ref m_eTypeMemo,
                    ref m_eTypeSystem, ref m_eTypeEMail, ref m_eTypeBookmark, ref m_eTypeEtc, ref m_eTypeContGroup,
                    ref m_eTypeTask, ref m_eTypeMessage, ref m_eTypeAccount, ref m_eTypeNetWork, ref m_eTypeCall,
                    ref m_eTypeMusicSetting, ref m_eTypePhotoSetting, ref m_eTypeVideoSetting,
                    ref m_eTypeMiniDiary, ref m_eTypePenMemo, ref m_eTypeEbookSetting, ref m_eTypeAddInfo, ref m_eTypeSmemo,
                    ref m_eTypeCalGroup, ref m_eTypeTodoGroup);
            }

            // Returns the header parse result. A non-zero value means m_header and the types kept
            // their earlier values.
            return sbuResult;
        }

        /// <summary>
        /// Full open. It performs the same reset and header read as Open_header, then reads the
        /// add-info block when its type is eTypeB, then reads the title, version and data type of
        /// each eTypeB block through SetContainer_versionlonly. Record lists, and the paths, sizes
        /// and bytes of the other blocks, come later from Parse.
        /// </summary>
        public uint Open(string sbuFilePath)
        {
            // The reset and header parse match Open_header step for step. The only difference in
            // the copy below is that three counts are left out.
            uint sbuResult = SBUInterface.SBU_ClearDataManger();
            if (sbuResult != 0)
            {
                return sbuResult;
            }

            SBUHeader_Import headerImport = new SBUHeader_Import();
            sbuResult = SBUInterface.SBU_ParseSBUHeader(sbuFilePath, ref headerImport);
            if (sbuResult == 0)
            {
                m_header.nPhonebookCnt = headerImport.nPhonebookCnt;
                m_header.nPhonebookGroupCnt = headerImport.nPhonebookGroupCnt;
                m_header.nCalendarCnt = headerImport.nCalendarCnt;
                m_header.nSMSCnt = headerImport.nSMSCnt;
                m_header.nMMSCnt = headerImport.nMMSCnt;
                m_header.nMemoCnt = headerImport.nMemoCnt;
                m_header.nImageCnt = headerImport.nImageCnt;
                m_header.nVideoCnt = headerImport.nVideoCnt;
                m_header.nAudioCnt = headerImport.nAudioCnt;
                m_header.nOtherCnt = headerImport.nOtherCnt;
                m_header.nApplicationCnt = headerImport.nApplicationCnt;
                m_header.nDRMCnt = headerImport.nDRMCnt;
                m_header.nMusicPlaylistCnt = headerImport.nMusicPlaylistCnt;
                m_header.nNavigationCnt = headerImport.nNavigationCnt;
                m_header.nJAVACnt = headerImport.nJAVACnt;
                m_header.nFileSize = headerImport.nFileSize;
                m_header.nWidgetCnt = headerImport.nWidgetCnt;
                m_header.nEbookCnt = headerImport.nEbookCnt;
                // nSnoteCnt, nSMemo2Cnt and nTMemo2Cnt are not copied in this method, so they keep
                // the values from Clear or an earlier Open_header.
                m_header.strSWVersion = SBUInterface.PtrToStringUni(headerImport.strSWVersion);
                m_header.strSerial = SBUInterface.PtrToStringUni(headerImport.strSerial);
                m_header.strModelName = SBUInterface.PtrToStringUni(headerImport.strModelName);
                m_header.strUserdLanguage = SBUInterface.PtrToStringUni(headerImport.strUserdLanguage);
                m_header.strHWName = SBUInterface.PtrToStringUni(headerImport.strHWName);

                SBUInterface.SBU_GetAllContentType(
                    ref m_eTypeContact, ref m_eTypeCalendar, ref m_eTypeSMS, ref m_eTypeMMS, ref m_eTypeMemo,
                    ref m_eTypeSystem, ref m_eTypeEMail, ref m_eTypeBookmark, ref m_eTypeEtc, ref m_eTypeContGroup,
                    ref m_eTypeTask, ref m_eTypeMessage, ref m_eTypeAccount, ref m_eTypeNetWork, ref m_eTypeCall,
                    ref m_eTypeMusicSetting, ref m_eTypePhotoSetting, ref m_eTypeVideoSetting,
                    ref m_eTypeMiniDiary, ref m_eTypePenMemo, ref m_eTypeEbookSetting, ref m_eTypeAddInfo, ref m_eTypeSmemo,
                    ref m_eTypeCalGroup, ref m_eTypeTodoGroup);
            }

            // This check runs even when the header parse failed; in that case it sees the type
            // left by Clear or a previous read. The add-info parse reads m_targetFilePath with
            // m_fFileFlag, not sbuFilePath, so it reads the same archive only when TargetFilePath
            // was set to it.
            if (m_eTypeAddInfo == SBUTYPE.eTypeB)
            {
                uint tempResult = SBUInterface.SBU_ParseSBU_AddInfo(m_targetFilePath, m_fFileFlag);
                // The add-info result only decides whether the block is fetched and is never
                // returned. A failure here leaves the AddInfo block as it was, and Open still
                // returns the header result.
                if (tempResult == 0)
                {
                    ContentBlock_Import block = new ContentBlock_Import();
                    SBUInterface.SBU_GetAddInfoBlock(ref block);

                    // Both copy helpers run for AddInfo, so it gets path, size, title, version and
                    // data type together. The version helper must run before the buffer check
                    // below, because it is the one that sets eDataType.
                    SetBlockToImportBlock(ref m_BlockAddInfo, ref block);
                    SetBlockToImportBlock_version(ref m_BlockAddInfo, ref block);
                    // For additional info the bytes are fetched when the block is of buffer type,
                    // as for the other blocks in SetContainer. The array
                    // is sized from ulBlockSize, so a size above int.MaxValue cannot be allocated
                    // through this cast.
                    if (m_BlockAddInfo.eDataType == DATATYPE.eTypeBuffer && m_BlockAddInfo.ulBlockSize > 0)
                    {
                        m_BlockAddInfo.byContentBlock = new byte[(int)m_BlockAddInfo.ulBlockSize];
                        SBUInterface.SBU_GetAddInfoBlockBinary(m_BlockAddInfo.byContentBlock, m_BlockAddInfo.ulBlockSize);
                    }
                }
            }

            // Runs whatever the header result was, fetching metadata for every kind whose type is
            // eTypeB at this point.
            SetContainer_versionlonly();

            return sbuResult;
        }

        /// <summary>
        /// Ends the native parse session. It neither clears managed state nor releases the native
        /// interface, which the finalizer does.
        /// </summary>
        public void Close()
        {
            SBUInterface.SBU_ParseSBUClose();
        }

        /// <summary>
        /// Copies location and size only. It does not set eDataType, so a caller that tests
        /// eDataType afterwards relies on SetBlockToImportBlock_version having run earlier for the
        /// same block.
        /// </summary>
        private void SetBlockToImportBlock(ref ContentBlock block, ref ContentBlock_Import import)
        {
            block.strBlockPath = SBUInterface.PtrToStringUni(import.strBlockPath);
            block.ulBlockSize = import.ulBlockSize;
        }

        /// <summary>
        /// Copies the descriptive half of a block: title, version and data type. Together with
        /// SetBlockToImportBlock it covers every ContentBlock_Import field read in this class.
        /// </summary>
        private void SetBlockToImportBlock_version(ref ContentBlock block, ref ContentBlock_Import import)
        {
            block.strTitle = SBUInterface.PtrToStringUni(import.strTitle);
            block.strVersion = SBUInterface.PtrToStringUni(import.strVersion);
            block.eDataType = import.eDataType;
        }

        /// <summary>
        /// Moves content parsed by SBU_ParseSBU into managed containers. List-mode kinds replace
        /// their lists with the provider results, and block-mode kinds get path, size and, for
        /// buffer blocks, bytes. The eDataType tested before each byte copy is the one
        /// SetContainer_versionlonly stored during Open, so the copy works as intended when Parse
        /// follows Open. After Clear alone, the test sees whatever Init left.
        /// </summary>
        public void SetContainer()
        {
            // In list mode, the contact branch also replaces the contact-group list. The ContGroup
            // block is fetched separately further down, and only under eTypeB.
            if (m_eTypeContact == SBUTYPE.eTypeA)
            {
                m_contactList = SBUContactList.GetContactList();
                m_contGroupList = SBUContGroupList.GetContGroupList();
            }
            else
            {
                // Any contact type other than eTypeA takes this block path, not just eTypeB.
                // Calendar, SMS, MMS and memo below follow the same rule.
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetContactBlock(ref import);

                SetBlockToImportBlock(ref m_BlockContact, ref import);
                // The array is sized from ulBlockSize and handed to the native call with that same
                // size; for example, a 4096-byte buffer block allocates 4096 bytes and asks for
                // 4096. A zero size or a non-buffer type leaves byContentBlock as it was.
                if (m_BlockContact.eDataType == DATATYPE.eTypeBuffer && m_BlockContact.ulBlockSize > 0)
                {
                    m_BlockContact.byContentBlock = new byte[(int)m_BlockContact.ulBlockSize];
                    SBUInterface.SBU_GetContactBlockBinary(m_BlockContact.byContentBlock, m_BlockContact.ulBlockSize);
                }
            }

            if (m_eTypeCalendar == SBUTYPE.eTypeA)
            {
                // Calendar has a single list in list mode. There is no group list to replace
                // alongside it, unlike contacts.
                m_calendarList = SBUCalendarList.GetCalendarList();
            }
            else
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetCalendarBlock(ref import);

                SetBlockToImportBlock(ref m_BlockCalendar, ref import);
                if (m_BlockCalendar.eDataType == DATATYPE.eTypeBuffer && m_BlockCalendar.ulBlockSize > 0)
                {
                    m_BlockCalendar.byContentBlock = new byte[(int)m_BlockCalendar.ulBlockSize];
                    SBUInterface.SBU_GetCalendarBlockBinary(m_BlockCalendar.byContentBlock, m_BlockCalendar.ulBlockSize);
                }
            }

            // Each provider call replaces the field's reference. A list a caller took from SMSList
            // or MMSList before Parse is not updated and no longer matches what Save will write.
            if (m_eTypeSMS == SBUTYPE.eTypeA)
            {
                m_smsList = SBUSMSList.GetSMSList();
            }
            else
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetSMSBlock(ref import);

                SetBlockToImportBlock(ref m_BlockSMS, ref import);
                if (m_BlockSMS.eDataType == DATATYPE.eTypeBuffer && m_BlockSMS.ulBlockSize > 0)
                {
                    m_BlockSMS.byContentBlock = new byte[(int)m_BlockSMS.ulBlockSize];
                    SBUInterface.SBU_GetSMSBlockBinary(m_BlockSMS.byContentBlock, m_BlockSMS.ulBlockSize);
                }
            }

            if (m_eTypeMMS == SBUTYPE.eTypeA)
            {
                m_mmsList = SBUMMSList.GetMMSList();
            }
            else
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMMSBlock(ref import);

                SetBlockToImportBlock(ref m_BlockMMS, ref import);
                if (m_BlockMMS.eDataType == DATATYPE.eTypeBuffer && m_BlockMMS.ulBlockSize > 0)
                {
                    m_BlockMMS.byContentBlock = new byte[(int)m_BlockMMS.ulBlockSize];
                    SBUInterface.SBU_GetMMSBlockBinary(m_BlockMMS.byContentBlock, m_BlockMMS.ulBlockSize);
                }
            }

            // Memo is the last kind with a list mode. After it, only the block path exists.
            if (m_eTypeMemo == SBUTYPE.eTypeA)
            {
                m_memoList = SBUMemoList.GetMemoList();
            }
            else
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMemoBlock(ref import);

                SetBlockToImportBlock(ref m_BlockMemo, ref import);
                if (m_BlockMemo.eDataType == DATATYPE.eTypeBuffer && m_BlockMemo.ulBlockSize > 0)
                {
                    m_BlockMemo.byContentBlock = new byte[(int)m_BlockMemo.ulBlockSize];
                    SBUInterface.SBU_GetMemoBlockBinary(m_BlockMemo.byContentBlock, m_BlockMemo.ulBlockSize);
                }
            }

            // From here on, a kind exists only as a block. A type other than eTypeB leaves the
            // block untouched, and there is no list to fill.
            if (m_eTypeSystem == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetSystemBlock(ref import);

                SetBlockToImportBlock(ref m_BlockSystem, ref import);
                if (m_BlockSystem.eDataType == DATATYPE.eTypeBuffer && m_BlockSystem.ulBlockSize > 0)
                {
                    m_BlockSystem.byContentBlock = new byte[(int)m_BlockSystem.ulBlockSize];
                    SBUInterface.SBU_GetSystemBlockBinary(m_BlockSystem.byContentBlock, m_BlockSystem.ulBlockSize);
                }
            }

            // Same pattern as the system block: the descriptor is fetched, path and size are
            // copied, and bytes are read only for a non-empty buffer block.
            if (m_eTypeEMail == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetEMailBlock(ref import);

                SetBlockToImportBlock(ref m_BlockEMail, ref import);
                if (m_BlockEMail.eDataType == DATATYPE.eTypeBuffer && m_BlockEMail.ulBlockSize > 0)
                {
                    m_BlockEMail.byContentBlock = new byte[(int)m_BlockEMail.ulBlockSize];
                    SBUInterface.SBU_GetEMailBlockBinary(m_BlockEMail.byContentBlock, m_BlockEMail.ulBlockSize);
                }
            }

            if (m_eTypeBookmark == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetBookmarkBlock(ref import);

                SetBlockToImportBlock(ref m_BlockBookmark, ref import);
                if (m_BlockBookmark.eDataType == DATATYPE.eTypeBuffer && m_BlockBookmark.ulBlockSize > 0)
                {
                    m_BlockBookmark.byContentBlock = new byte[(int)m_BlockBookmark.ulBlockSize];
                    SBUInterface.SBU_GetBookmarkBlockBinary(m_BlockBookmark.byContentBlock, m_BlockBookmark.ulBlockSize);
                }
            }

            if (m_eTypeEtc == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetEtcBlock(ref import);

                SetBlockToImportBlock(ref m_BlockEtc, ref import);
                if (m_BlockEtc.eDataType == DATATYPE.eTypeBuffer && m_BlockEtc.ulBlockSize > 0)
                {
                    m_BlockEtc.byContentBlock = new byte[(int)m_BlockEtc.ulBlockSize];
                    SBUInterface.SBU_GetEtcBlockBinary(m_BlockEtc.byContentBlock, m_BlockEtc.ulBlockSize);
                }
            }

            if (m_eTypeContGroup == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetContGroupBlock(ref import);

                SetBlockToImportBlock(ref m_BlockContGroup, ref import);
                if (m_BlockContGroup.eDataType == DATATYPE.eTypeBuffer && m_BlockContGroup.ulBlockSize > 0)
                {
                    m_BlockContGroup.byContentBlock = new byte[(int)m_BlockContGroup.ulBlockSize];
                    SBUInterface.SBU_GetContGroupBlockBinary(m_BlockContGroup.byContentBlock, m_BlockContGroup.ulBlockSize);
                }
            }

            if (m_eTypeCalGroup == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetCalGroupBlock(ref import);

                SetBlockToImportBlock(ref m_BlockCalGroup, ref import);
                if (m_BlockCalGroup.eDataType == DATATYPE.eTypeBuffer && m_BlockCalGroup.ulBlockSize > 0)
                {
                    m_BlockCalGroup.byContentBlock = new byte[(int)m_BlockCalGroup.ulBlockSize];
                }
            }

            if (m_eTypeTodoGroup == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetTodoGroupBlock(ref import);

                SetBlockToImportBlock(ref m_BlockTodoGroup, ref import);
                if (m_BlockTodoGroup.eDataType == DATATYPE.eTypeBuffer && m_BlockTodoGroup.ulBlockSize > 0)
                {
                    m_BlockTodoGroup.byContentBlock = new byte[(int)m_BlockTodoGroup.ulBlockSize];
                }
            }

            // Files are replaced unconditionally, between the group blocks and the task block. No
            // content type gates them.
            m_fileList = SBUFileList.GetFileList();

            // Task, message, account, network and call blocks follow the same eTypeB-only pattern,
            // each with its own Get and GetBinary native calls.
            if (m_eTypeTask == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetTaskBlock(ref import);

                SetBlockToImportBlock(ref m_BlockTask, ref import);
                if (m_BlockTask.eDataType == DATATYPE.eTypeBuffer && m_BlockTask.ulBlockSize > 0)
                {
                    m_BlockTask.byContentBlock = new byte[(int)m_BlockTask.ulBlockSize];
                    SBUInterface.SBU_GetTaskBlockBinary(m_BlockTask.byContentBlock, m_BlockTask.ulBlockSize);
                }
            }

            if (m_eTypeMessage == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMessageBlock(ref import);

                SetBlockToImportBlock(ref m_BlockMessage, ref import);
                if (m_BlockMessage.eDataType == DATATYPE.eTypeBuffer && m_BlockMessage.ulBlockSize > 0)
                {
                    m_BlockMessage.byContentBlock = new byte[(int)m_BlockMessage.ulBlockSize];
                    SBUInterface.SBU_GetMessageBlockBinary(m_BlockMessage.byContentBlock, m_BlockMessage.ulBlockSize);
                }
            }

            if (m_eTypeAccount == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetAccountBlock(ref import);

                SetBlockToImportBlock(ref m_BlockAccount, ref import);
                if (m_BlockAccount.eDataType == DATATYPE.eTypeBuffer && m_BlockAccount.ulBlockSize > 0)
                {
                    m_BlockAccount.byContentBlock = new byte[(int)m_BlockAccount.ulBlockSize];
                    SBUInterface.SBU_GetAccountBlockBinary(m_BlockAccount.byContentBlock, m_BlockAccount.ulBlockSize);
                }
            }

            if (m_eTypeNetWork == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetNetWorkBlock(ref import);

                SetBlockToImportBlock(ref m_BlockNetWork, ref import);
                if (m_BlockNetWork.eDataType == DATATYPE.eTypeBuffer && m_BlockNetWork.ulBlockSize > 0)
                {
                    m_BlockNetWork.byContentBlock = new byte[(int)m_BlockNetWork.ulBlockSize];
                    SBUInterface.SBU_GetNetWorkBlockBinary(m_BlockNetWork.byContentBlock, m_BlockNetWork.ulBlockSize);
                }
            }

            if (m_eTypeCall == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetCallBlock(ref import);

                SetBlockToImportBlock(ref m_BlockCall, ref import);
                if (m_BlockCall.eDataType == DATATYPE.eTypeBuffer && m_BlockCall.ulBlockSize > 0)
                {
                    m_BlockCall.byContentBlock = new byte[(int)m_BlockCall.ulBlockSize];
                    SBUInterface.SBU_GetCallBlockBinary(m_BlockCall.byContentBlock, m_BlockCall.ulBlockSize);
                }
            }

            // The media setting blocks, and the diary, pen memo, ebook and Smemo blocks after
            // them, are read the same way. They stay untouched when their type is anything but
            // eTypeB.
            if (m_eTypeMusicSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMusicSettingBlock(ref import);

                SetBlockToImportBlock(ref m_BlockMusicSetting, ref import);
                if (m_BlockMusicSetting.eDataType == DATATYPE.eTypeBuffer && m_BlockMusicSetting.ulBlockSize > 0)
                {
                    m_BlockMusicSetting.byContentBlock = new byte[(int)m_BlockMusicSetting.ulBlockSize];
                    SBUInterface.SBU_GetMusicSettingBlockBinary(m_BlockMusicSetting.byContentBlock, m_BlockMusicSetting.ulBlockSize);
                }
            }

            if (m_eTypePhotoSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetPhotoSettingBlock(ref import);

                SetBlockToImportBlock(ref m_BlockPhotoSetting, ref import);
                if (m_BlockPhotoSetting.eDataType == DATATYPE.eTypeBuffer && m_BlockPhotoSetting.ulBlockSize > 0)
                {
                    m_BlockPhotoSetting.byContentBlock = new byte[(int)m_BlockPhotoSetting.ulBlockSize];
                    SBUInterface.SBU_GetPhotoSettingBlockBinary(m_BlockPhotoSetting.byContentBlock, m_BlockPhotoSetting.ulBlockSize);
                }
            }

            if (m_eTypeVideoSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetVideoSettingBlock(ref import);

                SetBlockToImportBlock(ref m_BlockVideoSetting, ref import);
                if (m_BlockVideoSetting.eDataType == DATATYPE.eTypeBuffer && m_BlockVideoSetting.ulBlockSize > 0)
                {
                    m_BlockVideoSetting.byContentBlock = new byte[(int)m_BlockVideoSetting.ulBlockSize];
                    SBUInterface.SBU_GetVideoSettingBlockBinary(m_BlockVideoSetting.byContentBlock, m_BlockVideoSetting.ulBlockSize);
                }
            }

            if (m_eTypeMiniDiary == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMiniDiaryBlock(ref import);

                SetBlockToImportBlock(ref m_BlockMiniDiary, ref import);
                if (m_BlockMiniDiary.eDataType == DATATYPE.eTypeBuffer && m_BlockMiniDiary.ulBlockSize > 0)
                {
                    m_BlockMiniDiary.byContentBlock = new byte[(int)m_BlockMiniDiary.ulBlockSize];
                    SBUInterface.SBU_GetMiniDiaryBlockBinary(m_BlockMiniDiary.byContentBlock, m_BlockMiniDiary.ulBlockSize);
                }
            }

            if (m_eTypePenMemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetPenMemoBlock(ref import);

                SetBlockToImportBlock(ref m_BlockPenMemo, ref import);
                if (m_BlockPenMemo.eDataType == DATATYPE.eTypeBuffer && m_BlockPenMemo.ulBlockSize > 0)
                {
                    m_BlockPenMemo.byContentBlock = new byte[(int)m_BlockPenMemo.ulBlockSize];
                    SBUInterface.SBU_GetPenMemoBlockBinary(m_BlockPenMemo.byContentBlock, m_BlockPenMemo.ulBlockSize);
                }
            }

            if (m_eTypeEbookSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetEbookSettingBlock(ref import);

                SetBlockToImportBlock(ref m_BlockEbookSetting, ref import);
                if (m_BlockEbookSetting.eDataType == DATATYPE.eTypeBuffer && m_BlockEbookSetting.ulBlockSize > 0)
                {
                    m_BlockEbookSetting.byContentBlock = new byte[(int)m_BlockEbookSetting.ulBlockSize];
                    SBUInterface.SBU_GetEbookSettingBlockBinary(m_BlockEbookSetting.byContentBlock, m_BlockEbookSetting.ulBlockSize);
                }
            }

            if (m_eTypeSmemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetSmemoBlock(ref import);

                SetBlockToImportBlock(ref m_BlockSmemo, ref import);
                if (m_BlockSmemo.eDataType == DATATYPE.eTypeBuffer && m_BlockSmemo.ulBlockSize > 0)
                {
                    m_BlockSmemo.byContentBlock = new byte[(int)m_BlockSmemo.ulBlockSize];
                    SBUInterface.SBU_GetSmemoBlockBinary(m_BlockSmemo.byContentBlock, m_BlockSmemo.ulBlockSize);
                }
            }
        }

        /// <summary>
        /// Fetches the import descriptor for every kind whose type is eTypeB, list-capable kinds
        /// included, and keeps only title, version and data type. Path, size and bytes are left to
        /// SetContainer. AddInfo is read by Open through its own parse call. Kinds in any other
        /// mode keep their earlier block metadata.
        /// </summary>
        public void SetContainer_versionlonly()
        {
            // Each branch builds a fresh import struct and queries the native side. SetContainer
            // makes the same Get call for this kind again during Parse.
            if (m_eTypeContact == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetContactBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockContact, ref import);
            }

            if (m_eTypeCalendar == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetCalendarBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockCalendar, ref import);
            }

            if (m_eTypeSMS == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetSMSBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockSMS, ref import);
            }

            if (m_eTypeMMS == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMMSBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockMMS, ref import);
            }

            if (m_eTypeMemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMemoBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockMemo, ref import);
            }

            if (m_eTypeSystem == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetSystemBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockSystem, ref import);
            }

            if (m_eTypeEMail == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetEMailBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockEMail, ref import);
            }

            if (m_eTypeBookmark == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetBookmarkBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockBookmark, ref import);
            }

            if (m_eTypeEtc == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetEtcBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockEtc, ref import);
            }

            if (m_eTypeContGroup == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetContGroupBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockContGroup, ref import);
            }

            // Calendar-group and to-do-group metadata is read here too. For these two blocks, the
            // eDataType that SetContainer tests comes only from this call.
            if (m_eTypeCalGroup == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetCalGroupBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockCalGroup, ref import);
            }

            if (m_eTypeTodoGroup == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetTodoGroupBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockTodoGroup, ref import);
            }

            if (m_eTypeTask == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetTaskBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockTask, ref import);
            }

            if (m_eTypeMessage == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMessageBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockMessage, ref import);
            }

            if (m_eTypeAccount == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetAccountBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockAccount, ref import);
            }

            if (m_eTypeNetWork == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetNetWorkBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockNetWork, ref import);
            }

            if (m_eTypeCall == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetCallBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockCall, ref import);
            }

            if (m_eTypeMusicSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMusicSettingBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockMusicSetting, ref import);
            }

            if (m_eTypePhotoSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetPhotoSettingBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockPhotoSetting, ref import);
            }

            if (m_eTypeVideoSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetVideoSettingBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockVideoSetting, ref import);
            }

            if (m_eTypeMiniDiary == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetMiniDiaryBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockMiniDiary, ref import);
            }

            if (m_eTypePenMemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetPenMemoBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockPenMemo, ref import);
            }

            if (m_eTypeEbookSetting == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetEbookSettingBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockEbookSetting, ref import);
            }

            if (m_eTypeSmemo == SBUTYPE.eTypeB)
            {
                ContentBlock_Import import = new ContentBlock_Import();
                SBUInterface.SBU_GetSmemoBlock(ref import);

                SetBlockToImportBlock_version(ref m_BlockSmemo, ref import);
            }
        }

        /// <summary>
        /// Parses the whole archive at m_targetFilePath with m_fFileFlag and, on success, fills the
        /// containers through SetContainer. On a non-zero result, no managed field is changed and
        /// that code is returned. TargetFilePath, not the argument given to Open, decides which
        /// file is read.
        /// </summary>
        public uint Parse()
        {
            uint sbuResult = SBUInterface.SBU_ParseSBU(m_targetFilePath, m_fFileFlag);
            if (sbuResult != 0)
            {
                return sbuResult;
            }

            if (sbuResult == 0)
            {
                SetContainer();
            }

            return sbuResult;
        }

        /// <summary>
        /// Builds a new archive at saveFile from managed state. It resets the native data manager,
        /// sends each content type, then each kind in its mode, then the file list and backupInfo,
        /// and finally asks the native side to build. It returns the first non-zero native result,
        /// the reset result after a successful build, or a fixed code if the build or the final
        /// reset throws. No managed field is changed, so the same state can be saved again.
        /// </summary>
        public uint Save(string saveFile, BackupInfo backupInfo)
        {
            // Resetting first drops whatever an earlier Open, Parse or Save left in the native
            // data manager, so only the calls that follow feed the output.
            uint sbuResult = SBUInterface.SBU_ClearDataManger();
            if (sbuResult != 0)
            {
                return sbuResult;
            }

            // All types are sent before any block or record is added, including the types of kinds
            // that send no data afterwards.
            SBUInterface.SBU_SetAllContentType(m_eTypeContact, m_eTypeCalendar, m_eTypeSMS, m_eTypeMMS, m_eTypeMemo,
                                               m_eTypeSystem, m_eTypeEMail, m_eTypeBookmark, m_eTypeEtc, m_eTypeContGroup,
                                               m_eTypeTask, m_eTypeMessage, m_eTypeAccount, m_eTypeNetWork, m_eTypeCall,
                                               m_eTypeMusicSetting, m_eTypePhotoSetting, m_eTypeVideoSetting,
                                               m_eTypeMiniDiary, m_eTypePenMemo, m_eTypeEbookSetting, m_eTypeAddInfo, m_eTypeSmemo,
                                               m_eTypeCalGroup, m_eTypeTodoGroup);
            if (m_eTypeAddInfo == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetAddInfoBlock(ref m_BlockAddInfo);
                // Bytes are sent only when an array exists and ulBlockSize is above zero. A block
                // whose data type was not a buffer at read time has no array and sends only its
                // metadata. Every block below follows the same rule.
                if (m_BlockAddInfo.byContentBlock != null && m_BlockAddInfo.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetAddInfoBlockBinary(m_BlockAddInfo.byContentBlock, m_BlockAddInfo.ulBlockSize);
                }
            }

            // Contacts take one of two paths. A type that is neither eTypeB nor eTypeA sends no
            // contact data and no contact groups.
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
                // Each record is registered with its own m_index. The returned pointer is the
                // handle used by all of that record's setters, so those calls must follow
                // SBU_AddContact for the same record.
                for (int i = 0; i < m_contactList.Count; i++)
                {
                    SBUContact contact = m_contactList[i];
                    IntPtr contactPtr = SBUInterface.SBU_AddContact(contact.m_index);
                    SBUInterface.SBU_SetContactField(contactPtr, ref contact.m_field);
                    SBUInterface.SBU_SetContactBirthday(contactPtr, ref contact.m_birthday);
                    SBUInterface.SBU_SetContactPhoto(contactPtr, contact.m_photo.eType, contact.m_photo.data, contact.m_photo.len);
                    SBUInterface.SBU_SetContactORG(contactPtr, ref contact.m_org);

                    // Multi-valued parts are sent one entry per call, in list order. An empty list
                    // sends nothing for that part.
                    for (int ii = 0; ii < contact.m_anniversaryList.Count; ii++)
                    {
                        Anniversary date = contact.m_anniversaryList[ii];
                        SBUInterface.SBU_SetContactXAnniversary(contactPtr, ref date);
                    }
                    for (int ii = 0; ii < contact.m_telephoneList.Count; ii++)
                    {
                        Telephone telephone = contact.m_telephoneList[ii];
                        SBUInterface.SBU_SetContactTelephone(contactPtr, ref telephone);
                    }
                    for (int ii = 0; ii < contact.m_emailList.Count; ii++)
                    {
                        Email email = contact.m_emailList[ii];
                        SBUInterface.SBU_SetContactEmail(contactPtr, ref email);
                    }
                    for (int ii = 0; ii < contact.m_urlList.Count; ii++)
                    {
                        Url url = contact.m_urlList[ii];
                        SBUInterface.SBU_SetContactUrl(contactPtr, ref url);
                    }
                    for (int ii = 0; ii < contact.m_imList.Count; ii++)
                    {
                        Im im = contact.m_imList[ii];
                        SBUInterface.SBU_SetContactIm(contactPtr, ref im);
                    }
                    for (int ii = 0; ii < contact.m_addressList.Count; ii++)
                    {
                        Address address = contact.m_addressList[ii];
                        SBUInterface.SBU_SetContactAddress(contactPtr, ref address);
                    }
                    for (int ii = 0; ii < contact.m_shortCutList.Count; ii++)
                    {
                        ShortCut shortcut = contact.m_shortCutList[ii];
                        SBUInterface.SBU_SetContactShortCut(contactPtr, ref shortcut);
                    }
                }

                // Contact groups are written only inside the list-mode contact branch.
                // m_contGroupList is therefore not sent when contacts are in block mode, whatever
                // m_eTypeContGroup holds.
                for (int i = 0; i < m_contGroupList.Count; i++)
                {
                    SBUContGroup contGroup = m_contGroupList[i];
                    IntPtr contGroupPtr = SBUInterface.SBU_AddContGrp(contGroup.m_index);
                    SBUInterface.SBU_SetContGrpField(contGroupPtr, ref contGroup.m_field);
                    SBUInterface.SBU_SetContGrpPhoto(contGroupPtr, contGroup.m_photo.eType, contGroup.m_photo.data, contGroup.m_photo.len);

                    // Membership is sent as one call per stored index value, in the order of
                    // m_contactIndexesList.
                    for (int ii = 0; ii < contGroup.m_contactIndexesList.Count; ii++)
                    {
                        int contactIndex = contGroup.m_contactIndexesList[ii];
                        SBUInterface.SBU_SetContGrpContIndexes(contGroupPtr, contactIndex);
                    }
                }
            }

            // Calendar follows the same two-path rule as contacts: block under eTypeB, records
            // under eTypeA, nothing otherwise.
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
                // Each entry sends its field, recurrence, alarm and attendee structs once, then
                // one call per date string in m_rDate. An empty m_rDate adds no dates.
                for (int i = 0; i < m_calendarList.Count; i++)
                {
                    SBUCalendar calendar = m_calendarList[i];
                    IntPtr calendarPtr = SBUInterface.SBU_AddCalendar(calendar.m_index);
                    SBUInterface.SBU_SetCalendarField(calendarPtr, ref calendar.m_field);
                    SBUInterface.SBU_SetCalendarRRule(calendarPtr, ref calendar.m_recurrence);
                    SBUInterface.SBU_SetCalendarAlarm(calendarPtr, ref calendar.m_alarm);
                    SBUInterface.SBU_SetCalendarAttendee(calendarPtr, ref calendar.m_attendee);

                    for (int ii = 0; ii < calendar.m_rDate.Count; ii++)
                    {
                        string rDate = calendar.m_rDate[ii];
                        SBUInterface.SBU_SetCalendarRDate(calendarPtr, rDate);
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
                // Each SMS sends its field, then one call per person in m_personList.
                for (int i = 0; i < m_smsList.Count; i++)
                {
                    SBUSMS sms = m_smsList[i];
                    IntPtr smsPtr = SBUInterface.SBU_AddSMS(sms.m_index);
                    SBUInterface.SBU_SetSMSField(smsPtr, ref sms.m_field);

                    for (int ii = 0; ii < sms.m_personList.Count; ii++)
                    {
                        PERSON person = sms.m_personList[ii];
                        SBUInterface.SBU_SetSMSPerson(smsPtr, ref person);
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
                for (int i = 0; i < m_mmsList.Count; i++)
                {
                    SBUMMS mms = m_mmsList[i];
                    IntPtr mmsPtr = SBUInterface.SBU_AddMMS(mms.m_index);
                    SBUInterface.SBU_SetMMSField(mmsPtr, ref mms.m_field);

                    // The PDU is sent only when ulPDUSize is above zero. The byte array and
                    // ulPDUSize go to the native call as a pair, so the size has to describe that
                    // array.
                    if (mms.m_field.ulPDUSize > 0)
                    {
                        SBUInterface.SBU_SetMMSPDU(mmsPtr, mms.m_field.byPDUData, mms.m_field.ulPDUSize);
                    }

                    for (int ii = 0; ii < mms.m_personList.Count; ii++)
                    {
                        PERSON person = mms.m_personList[ii];
                        SBUInterface.SBU_SetMMSPerson(mmsPtr, ref person);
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
                // A memo record has only a field struct, so one setter follows each add.
                for (int i = 0; i < m_memoList.Count; i++)
                {
                    SBUMemo memo = m_memoList[i];
                    IntPtr memoPtr = SBUInterface.SBU_AddMemo(memo.m_index);
                    SBUInterface.SBU_SetMemoField(memoPtr, ref memo.m_field);
                }
            }

            // The remaining kinds have no list mode, and only eTypeB sends anything for them.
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

            // For calendar group and to-do group, only the block call is made, with no binary call
            // after it.
            if (m_eTypeCalGroup == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetCalGroupBlock(ref m_BlockCalGroup);
            }

            if (m_eTypeTodoGroup == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetTodoGroupBlock(ref m_BlockTodoGroup);
            }

            // Every file entry is sent whatever the content types, each with its index, field and
            // data item. The count is read once before the loop.
            int fileCount = m_fileList.Count;
            for (int i = 0; i < fileCount; i++)
            {
                SBUFile file = m_fileList[i];
                IntPtr filePtr = SBUInterface.SBU_AddFile(file.m_index);
                SBUInterface.SBU_SetFileField(filePtr, ref file.m_field);
                SBUInterface.SBU_SetFileDataItem(filePtr, ref file.m_dataItem);
            }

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

            if (m_eTypeSmemo == SBUTYPE.eTypeB)
            {
                SBUInterface.SBU_SetSmemoBlock(ref m_BlockSmemo);
                if (m_BlockSmemo.byContentBlock != null && m_BlockSmemo.ulBlockSize > 0)
                {
                    SBUInterface.SBU_SetSmemoBlockBinary(m_BlockSmemo.byContentBlock, m_BlockSmemo.ulBlockSize);
                }
            }

            // Backup info goes in after all content and just before the build.
            SBUInterface.SBU_SetBackupInfo(ref backupInfo);

            // Only the build and the final reset are guarded. Exceptions from the native calls
            // above are not caught and reach the caller.
            try
            {
                sbuResult = SBUInterface.SBU_BuildSBU(saveFile);
                // A non-zero build result is returned straight away, without resetting the native
                // data manager, so its contents stay until the next reset.
                if (sbuResult != 0)
                {
                    return sbuResult;
                }

                // After a successful build, the data manager is reset and that reset's result
                // becomes Save's result. A build that worked can therefore still report a non-zero
                // code.
                sbuResult = SBUInterface.SBU_ClearDataManger();

                return sbuResult;
            }
            catch
            {
                // Any exception from the build or the reset is swallowed. The data manager is
                // reset, that result is ignored, and the fixed code below is returned instead.
                SBUInterface.SBU_ClearDataManger();
                return 0x80400006;
            }
        }

        /// <summary>
        /// Registers an import progress callback together with user data. A null callback returns
        /// false and changes nothing. Otherwise the field is replaced, so a second registration
        /// drops the earlier reference, and true is returned.
        /// </summary>
        public Boolean SetImportProgress(PROGRESS_NOTIFY importProgress, IntPtr ptrUserData)
        {
            if (importProgress == null)
            {
                return false;
            }

            m_progress = importProgress;
            SBUInterface.SBU_SetImportProgress(m_progress, ptrUserData);
            return true;
        }

        /// <summary>
        /// Same as the overload above but without user data. Both overloads share m_progress, so
        /// the latest call decides which callback the field holds.
        /// </summary>
        public Boolean SetImportProgress(PROGRESS_NOTIFY importProgress)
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
        /// Export counterpart of SetImportProgress. It uses its own field, so import and export
        /// callbacks are held at the same time.
        /// </summary>
        public Boolean SetExportProgress(PROGRESS_NOTIFY exportProgress, IntPtr ptrUserData)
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
        /// Without user data. It shares m_exportProgress with the overload above, so the later call
        /// replaces the held callback.
        /// </summary>
        public Boolean SetExportProgress(PROGRESS_NOTIFY exportProgress)
        {
            if (exportProgress == null)
            {
                return false;
            }

            m_exportProgress = exportProgress;
            SBUInterface.SBU_SetExportProgress(m_exportProgress);
            return true;
        }

        #region Public Member Datas

        //Header
        public SBUHeader header { get { return m_header; } set { m_header = value; } }

        //Container
        public List<SBUContact> ContactList { get { return m_contactList; } set { m_contactList = value; } }
        /// <summary>
        /// Setters swap the list reference directly. Clear empties whichever list is installed,
        /// SetContainer replaces it, and Save walks it when the matching type is eTypeA.
        /// </summary>
        public List<SBUContGroup> ContGroupList { get { return m_contGroupList; } set { m_contGroupList = value; } }
        public List<SBUCalendar> CalendarList { get { return m_calendarList; } set { m_calendarList = value; } }
        public List<SBUSMS> SMSList { get { return m_smsList; } set { m_smsList = value; } }
        public List<SBUMMS> MMSList { get { return m_mmsList; } set { m_mmsList = value; } }
        /// <summary>
        /// Save writes every entry of this list on each call, whatever the content types are.
        /// </summary>
        public List<SBUFile> FileList { get { return m_fileList; } set { m_fileList = value; } }
        public List<SBUMemo> MemoList { get { return m_memoList; } set { m_memoList = value; } }

        //Content Type
        public SBUTYPE ContactType { get { return m_eTypeContact; } set { m_eTypeContact = value; } }
        /// <summary>
        /// A type set here decides which container Save uses. For contacts, calendar, SMS, MMS and
        /// memo, eTypeA sends the list and eTypeB the block; the other kinds send their block only
        /// under eTypeB.
        /// </summary>
        public SBUTYPE CalendarType { get { return m_eTypeCalendar; } set { m_eTypeCalendar = value; } }
        public SBUTYPE SMSType { get { return m_eTypeSMS; } set { m_eTypeSMS = value; } }
        public SBUTYPE MMSType { get { return m_eTypeMMS; } set { m_eTypeMMS = value; } }
        public SBUTYPE MemoType { get { return m_eTypeMemo; } set { m_eTypeMemo = value; } }
        public SBUTYPE SystemType { get { return m_eTypeSystem; } set { m_eTypeSystem = value; } }
        public SBUTYPE EMailType { get { return m_eTypeEMail; } set { m_eTypeEMail = value; } }
        public SBUTYPE BookmarkType { get { return m_eTypeBookmark; } set { m_eTypeBookmark = value; } }
        public SBUTYPE EtcType { get { return m_eTypeEtc; } set { m_eTypeEtc = value; } }
        public SBUTYPE ContGroupType { get { return m_eTypeContGroup; } set { m_eTypeContGroup = value; } }
        public ContentBlock CalGroupBlock { get { return m_BlockCalGroup; } set { m_BlockCalGroup = value; } }
        public SBUTYPE CalGroupType { get { return m_eTypeCalGroup; } set { m_eTypeCalGroup = value; } }
        /// <summary>
        /// TaskGroupBlock and TaskGroupType read and write the to-do-group fields, which are
        /// separate from TaskType and TaskBlock.
        /// </summary>
        public ContentBlock TaskGroupBlock { get { return m_BlockTodoGroup; } set { m_BlockTodoGroup = value; } }
        public SBUTYPE TaskGroupType { get { return m_eTypeTodoGroup; } set { m_eTypeTodoGroup = value; } }
        public SBUTYPE TaskType { get { return m_eTypeTask; } set { m_eTypeTask = value; } }
        public SBUTYPE MessageType { get { return m_eTypeMessage; } set { m_eTypeMessage = value; } }
        public SBUTYPE AccountType { get { return m_eTypeAccount; } set { m_eTypeAccount = value; } }
        public SBUTYPE NetWorkType { get { return m_eTypeNetWork; } set { m_eTypeNetWork = value; } }
        public SBUTYPE CallType { get { return m_eTypeCall; } set { m_eTypeCall = value; } }
        public SBUTYPE MusicSettingType { get { return m_eTypeMusicSetting; } set { m_eTypeMusicSetting = value; } }
        public SBUTYPE PhotoSettingType { get { return m_eTypePhotoSetting; } set { m_eTypePhotoSetting = value; } }
        public SBUTYPE VideoSettingType { get { return m_eTypeVideoSetting; } set { m_eTypeVideoSetting = value; } }
        public SBUTYPE MiniDiaryType { get { return m_eTypeMiniDiary; } set { m_eTypeMiniDiary = value; } }
        public SBUTYPE PenMemoType { get { return m_eTypePenMemo; } set { m_eTypePenMemo = value; } }
        public SBUTYPE EbookSettingType { get { return m_eTypeEbookSetting; } set { m_eTypeEbookSetting = value; } }
        /// <summary>
        /// Changing AddInfoType after Open does not re-read the block. It only affects Save, which
        /// sends AddInfoBlock when the type is eTypeB.
        /// </summary>
        public SBUTYPE AddInfoType { get { return m_eTypeAddInfo; } set { m_eTypeAddInfo = value; } }
        public SBUTYPE SmemoType { get { return m_eTypeSmemo; } set { m_eTypeSmemo = value; } }

        //Content Block
        public ContentBlock ContactBlock { get { return m_BlockContact; } set { m_BlockContact = value; } }
        /// <summary>
        /// A block set here is sent by Save as it is: metadata on each save, and bytes only when
        /// byContentBlock is non-null and ulBlockSize is above zero. The native call receives
        /// ulBlockSize as the length of that array.
        /// </summary>
        public ContentBlock CalendarBlock { get { return m_BlockCalendar; } set { m_BlockCalendar = value; } }
        public ContentBlock SMSBlock { get { return m_BlockSMS; } set { m_BlockSMS = value; } }
        public ContentBlock MMSBlock { get { return m_BlockMMS; } set { m_BlockMMS = value; } }
        public ContentBlock MemoBlock { get { return m_BlockMemo; } set { m_BlockMemo = value; } }
        public ContentBlock SystemBlock { get { return m_BlockSystem; } set { m_BlockSystem = value; } }
        public ContentBlock EMailBlock { get { return m_BlockEMail; } set { m_BlockEMail = value; } }
        public ContentBlock BookmarkBlock { get { return m_BlockBookmark; } set { m_BlockBookmark = value; } }
        public ContentBlock EtcBlock { get { return m_BlockEtc; } set { m_BlockEtc = value; } }
        public ContentBlock ContGroupBlock { get { return m_BlockContGroup; } set { m_BlockContGroup = value; } }
        public ContentBlock TaskBlock { get { return m_BlockTask; } set { m_BlockTask = value; } }
        public ContentBlock MessageBlock { get { return m_BlockMessage; } set { m_BlockMessage = value; } }
        public ContentBlock AccountBlock { get { return m_BlockAccount; } set { m_BlockAccount = value; } }
        public ContentBlock NetWorkBlock { get { return m_BlockNetWork; } set { m_BlockNetWork = value; } }
        public ContentBlock CallBlock { get { return m_BlockCall; } set { m_BlockCall = value; } }
        public ContentBlock MusicSettingBlock { get { return m_BlockMusicSetting; } set { m_BlockMusicSetting = value; } }
        public ContentBlock PhotoSettingBlock { get { return m_BlockPhotoSetting; } set { m_BlockPhotoSetting = value; } }
        public ContentBlock VideoSettingBlock { get { return m_BlockVideoSetting; } set { m_BlockVideoSetting = value; } }
        public ContentBlock MiniDiaryBlock { get { return m_BlockMiniDiary; } set { m_BlockMiniDiary = value; } }
        public ContentBlock PenMemoBlock { get { return m_BlockPenMemo; } set { m_BlockPenMemo = value; } }
        public ContentBlock EbookSettingBlock { get { return m_BlockEbookSetting; } set { m_BlockEbookSetting = value; } }
        /// <summary>
        /// AddInfoBlock is filled only by Open, never by Parse or SetContainer, so it keeps its
        /// value across a Parse.
        /// </summary>
        public ContentBlock AddInfoBlock { get { return m_BlockAddInfo; } set { m_BlockAddInfo = value; } }
        public ContentBlock SmemoBlock { get { return m_BlockSmemo; } set { m_BlockSmemo = value; } }

        //Etc
        public string TargetFilePath { get { return m_targetFilePath; } set { m_targetFilePath = value; } }
        /// <summary>
        /// Changing TargetFilePath or FileFlag affects the next Parse and the add-info step of the
        /// next Open. It does not affect Open_header, the header read in Open, or Save, which take
        /// their paths as arguments.
        /// </summary>
        public uint FileFlag { get { return m_fFileFlag; } set { m_fFileFlag = value; } }

        #endregion
    }
}
