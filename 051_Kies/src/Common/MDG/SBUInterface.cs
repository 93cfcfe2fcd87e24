/*
 * Declares the managed side of a native backup-file library and routes every call to one DLL.
 * Nothing is stored in this class, because it has no fields besides the path constant, so all
 * parsed or built data lives inside the library between calls. Reading works in steps: parse a
 * file, then read counts, then get opaque item handles by index, then pass those handles to field,
 * list and photo getters. Each content kind also has a pair of block readers: one fills a block
 * struct and one copies raw bytes. Writing runs the other way: add items, set their fields and
 * blocks, then build the output file. A few managed helpers at the end wrap the progress setters
 * and string reads.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Kies.Common.MDG
{
    /// <summary>
    /// functions exports from dll, mapped.
    /// </summary>
    public class SBUInterface
    {
        /// <summary>
        /// Every DllImport below names this constant, because attribute arguments must be
        /// compile-time constants, so changing it retargets all imports at once. The path is
        /// relative. The runtime loads the library lazily on the first call to any entry point, so
        /// a wrong path shows up at that call as a DllNotFoundException and not at startup.
        /// </summary>
        private const string DefaultDMGDllPath = @"..\..\External\DeviceModules\DCInterface.dll";

        #region APIs
        /// <summary>
        /// The bool result carries no MarshalAs, so it is marshaled as a 4-byte Win32 BOOL, and any
        /// nonzero native value reads as true.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_InitInterface")]
        public static extern bool SBU_InitInterface();

        /// <summary>
        /// Uses the same 4-byte BOOL marshaling as the init call. There is no managed state to
        /// reset alongside it.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_DeleteInterface")]
        public static extern bool SBU_DeleteInterface();


        /// <summary>
        /// The explicit LPWStr sends the path as a null-terminated UTF-16 string, which overrides
        /// the Ansi default that DllImport would otherwise use. The header struct is passed by ref,
        /// so the library fills the caller's SBUHeader_Import in place. Failure comes back only
        /// through the uint result, and no exception is raised.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_ParseSBUHeader")]
        public static extern uint SBU_ParseSBUHeader([In, MarshalAs(UnmanagedType.LPWStr)] string FilePath, ref SBUHeader_Import sbuHeader);

        /// <summary>
        /// The path is marshaled as UTF-16, the same as in the header parse. fFileFlag is forwarded
        /// unchanged. The counts and SBU_GetX accessors below read from whatever the library holds
        /// after this call.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_ParseSBU")]
        public static extern uint SBU_ParseSBU([In, MarshalAs(UnmanagedType.LPWStr)] string targetFilePath, uint fFileFlag);

        /// <summary>
        /// This export has the same signature as SBU_ParseSBU but is a separate symbol, so a caller
        /// picks this variant by calling this entry point and not through the flag value.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_ParseSBU_AddInfo")]
        public static extern uint SBU_ParseSBU_AddInfo([In, MarshalAs(UnmanagedType.LPWStr)] string targetFilePath, uint fFileFlag);

        /// <summary>
        /// Returns nothing, so the caller has no status to check after closing.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_ParseSBUClose")]
        public static extern void SBU_ParseSBUClose();

        /// <summary>
        /// EntryPoint must match the exported symbol exactly, misspelling included. If "Manger"
        /// were corrected here, the call would throw EntryPointNotFoundException at run time.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_ClearDataManger")]
        public static extern uint SBU_ClearDataManger();

        /// <summary>
        /// The delegate is marshaled as a native function pointer, which the library keeps for
        /// later progress calls. The marshaler does not keep the delegate alive after this call
        /// returns. The caller must therefore hold a reference to it for as long as progress can be
        /// reported, or the GC may collect it while native code still calls it. ptrUserData is
        /// passed through as an opaque value.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetImportProgress")]
        public static extern void SBU_SetImportProgress(PROGRESS_NOTIFY Progress, IntPtr ptrUserData);

        /// <summary>
        /// Each count pairs with the index argument of the SBU_GetX call of the same kind. Here
        /// that call is SBU_GetContact.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactCount")]
        public static extern int SBU_GetContactCount();

        /// <summary>
        /// Pairs with SBU_GetContGrp.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContGrpCount")]
        public static extern int SBU_GetContGrpCount();

        /// <summary>
        /// Pairs with SBU_GetFile.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetFileCount")]
        public static extern int SBU_GetFileCount();

        /// <summary>
        /// Pairs with SBU_GetCalendar.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendarCount")]
        public static extern int SBU_GetCalendarCount();

        /// <summary>
        /// Pairs with SBU_GetMemo.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMemoCount")]
        public static extern int SBU_GetMemoCount();

        /// <summary>
        /// Pairs with SBU_GetSMS.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSMSCount")]
        public static extern int SBU_GetSMSCount();

        /// <summary>
        /// Pairs with SBU_GetMMS.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMMSCount")]
        public static extern int SBU_GetMMSCount();

        /// <summary>
        /// Returns an opaque native pointer to one contact and writes a second int through
        /// itemIndex. That pointer is the first argument of every SBU_GetContact* call below.
        /// Nothing in this class frees it.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContact")]
        public static extern IntPtr SBU_GetContact(int index, ref int itemIndex);

        /// <summary>
        /// The struct is filled in place through ref. Its managed layout must match the native one
        /// field for field, or values land at the wrong offsets.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactField")]
        public static extern void SBU_GetContactField(IntPtr pContact, ref ContactField_Import contactField);

        /// <summary>
        /// Fills a single birthday struct; contacts have no count call for birthdays.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactBirthday")]
        public static extern void SBU_GetContactBirthday(IntPtr pContact, ref Birthday_Import itemInfo);

        /// <summary>
        /// Multi-valued contact fields all follow this pair: a ...Cnt call reports how many entries
        /// the contact has, then the matching getter is called once per entry, with that entry's
        /// index and a struct to fill.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactXAnniversaryCnt")]
        public static extern int SBU_GetContactXAnniversaryCnt(IntPtr pContact);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactXAnniversary")]
        public static extern void SBU_GetContactXAnniversary(IntPtr pContact, int index, ref Anniversary_Import itemInfo);

        /// <summary>
        /// A photo is read in two steps. This call reports the image type and byte length through
        /// its ref parameters. The caller then allocates a byte[] of that length and passes it to
        /// SBU_GetContactPhotoData.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactPhoto")]
        public static extern void SBU_GetContactPhoto(IntPtr pContact, ref CONTACTITEM_PHOTOTYPE eType, ref uint len);

        /// <summary>
        /// A byte[] is a blittable array, so the marshaler pins it and passes its address, and the
        /// bytes the native side writes appear in the managed array. len should equal the length
        /// reported by SBU_GetContactPhoto; a len larger than the array would let native code write
        /// past it.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactPhotoData")]
        public static extern void SBU_GetContactPhotoData(IntPtr pContact, byte[] data, uint len);

        /// <summary>
        /// Fills a single organization struct per contact, with no count call.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactORG")]
        public static extern void SBU_GetContactORG(IntPtr pContact, ref Organizer_Import itemInfo);

        /// <summary>
        /// Count for the telephone entries read by SBU_GetContactTelephone.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactTelephoneCnt")]
        public static extern int SBU_GetContactTelephoneCnt(IntPtr pContact);

        /// <summary>
        /// Called once per telephone entry, with a fresh or reset Telephone_Import each time.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactTelephone")]
        public static extern void SBU_GetContactTelephone(IntPtr pContact, int index, ref Telephone_Import itemInfo);

        /// <summary>
        /// Count for the email entries read by SBU_GetContactEmail.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactEmailCnt")]
        public static extern int SBU_GetContactEmailCnt(IntPtr pContact);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactEmail")]
        public static extern void SBU_GetContactEmail(IntPtr pContact, int index, ref Email_Import itemInfo);

        /// <summary>
        /// Count for the URL entries read by SBU_GetContactUrl.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactUrlCnt")]
        public static extern int SBU_GetContactUrlCnt(IntPtr pContact);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactUrl")]
        public static extern void SBU_GetContactUrl(IntPtr pContact, int index, ref Url_Import itemInfo);

        /// <summary>
        /// Count for the IM entries read by SBU_GetContactIm.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactImCnt")]
        public static extern int SBU_GetContactImCnt(IntPtr pContact);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactIm")]
        public static extern void SBU_GetContactIm(IntPtr pContact, int index, ref Im_Import itemInfo);

        /// <summary>
        /// Count for the address entries read by SBU_GetContactAddress.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactAddressCnt")]
        public static extern int SBU_GetContactAddressCnt(IntPtr pContact);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactAddress")]
        public static extern void SBU_GetContactAddress(IntPtr pContact, int index, ref Address_Import itemInfo);

        /// <summary>
        /// Count for the shortcut entries read by SBU_GetContactShortCut.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactShortCutCnt")]
        public static extern int SBU_GetContactShortCutCnt(IntPtr pContact);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactShortCut")]
        public static extern void SBU_GetContactShortCut(IntPtr pContact, int index, ref ShortCut_Import itemInfo);

        /// <summary>
        /// Count for the relation entries. Relations have a reader here but no matching setter on
        /// the write side.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactRelationCnt")]
        public static extern int SBU_GetContactRelationCnt(IntPtr pContact);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactRelation")]
        public static extern void SBU_GetContactRelation(IntPtr pContact, int index, ref Relation_Import itemInfo);

        /// <summary>
        /// Has the same handle-plus-itemIndex shape as SBU_GetContact, applied to contact groups.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContGrp")]
        public static extern IntPtr SBU_GetContGrp(int index, ref int itemIndex);

        /// <summary>
        /// Fills the group's fields in place. Like the contact structs, its layout must mirror the
        /// native definition.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContGrpField")]
        public static extern void SBU_GetContGrpField(IntPtr pContGrp, ref ContGroupField_Import contGroupField);

        /// <summary>
        /// The parameter is named pContact but receives a group handle from SBU_GetContGrp. The
        /// photo is read in two steps, as for contacts.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContGrpPhoto")]
        public static extern void SBU_GetContGrpPhoto(IntPtr pContact, ref CONTACTITEM_PHOTOTYPE eType, ref uint len);

        /// <summary>
        /// The array must be allocated from the length that SBU_GetContGrpPhoto reported.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContGrpPhotoData")]
        public static extern void SBU_GetContGrpPhotoData(IntPtr pContact, byte[] data, uint len);

        /// <summary>
        /// Membership is read one entry at a time. This returns how many contact indexes the group
        /// holds.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContGrpContIndexesCnt")]
        public static extern int SBU_GetContGrpContIndexesCnt(IntPtr pContGrp);

        /// <summary>
        /// For each position, the member's contact index is written into contIndex. The value
        /// refers to contacts as the library indexes them.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContGrpContIndexes")]
        public static extern void SBU_GetContGrpContIndexes(IntPtr pContGrp, int index, ref int contIndex);

        /// <summary>
        /// Returns a calendar-item handle for the field, rule, alarm, attendee and RDate readers
        /// below.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendar")]
        public static extern IntPtr SBU_GetCalendar(int index, ref int itemIndex);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendarField")]
        public static extern void SBU_GetCalendarField(IntPtr pCal, ref CalendarField_Import calendarField);

        /// <summary>
        /// The recurrence, alarm and attendee readers each fill one struct, with no count call, so
        /// this interface exposes one of each per calendar item.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendarRRule")]
        public static extern void SBU_GetCalendarRRule(IntPtr pCal, ref Recurrence_Import itemInfo);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendarAlarm")]
        public static extern void SBU_GetCalendarAlarm(IntPtr pCal, ref Alarm_Import itemInfo);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendarAttendee")]
        public static extern void SBU_GetCalendarAttendee(IntPtr pCal, ref Attendee_Import itemInfo);

        /// <summary>
        /// Count for the RDate strings read by SBU_GetCalendarRDate.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendarRDateCnt")]
        public static extern int SBU_GetCalendarRDateCnt(IntPtr pCal);

        /// <summary>
        /// No length argument travels with the StringBuilder, so the Capacity the caller sets is
        /// the only bound on what native code writes. LPWStr makes the buffer UTF-16, and the
        /// marshaler copies the text back into the builder after the call.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendarRDate")]
        public static extern void SBU_GetCalendarRDate(IntPtr pCal, int index, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder rDate);

        /// <summary>
        /// Returns a file-item handle used by the data-item and field readers.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetFile")]
        public static extern IntPtr SBU_GetFile(int index, ref int itemIndex);

        /// <summary>
        /// Fills the file's data-item struct in place.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetFileDataItem")]
        public static extern void SBU_GetFileDataItem(IntPtr pFile, ref DataItem_Import itemInfo);

        /// <summary>
        /// Fills the file's field struct in place.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetFileField")]
        public static extern void SBU_GetFileField(IntPtr pFile, ref FileField_Import fileField);

        /// <summary>
        /// Returns an SMS handle used by the field and person readers.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSMS")]
        public static extern IntPtr SBU_GetSMS(int index, ref int itemIndex);

        /// <summary>
        /// The parameter is named pMMS but takes an SMS handle from SBU_GetSMS.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSMSField")]
        public static extern void SBU_GetSMSField(IntPtr pMMS, ref SMSField_Import smsField);

        /// <summary>
        /// Count for the person entries of one SMS. SMS and MMS share the PERSON_Import struct.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSMSPersonCnt")]
        public static extern int SBU_GetSMSPersonCnt(IntPtr pSMS);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSMSPerson")]
        public static extern void SBU_GetSMSPerson(IntPtr pSMS, int index, ref PERSON_Import itemInfo);

        /// <summary>
        /// Returns an MMS handle used by the field, binary and person readers.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMMS")]
        public static extern IntPtr SBU_GetMMS(int index, ref int itemIndex);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMMSField")]
        public static extern void SBU_GetMMSField(IntPtr pMMS, ref MMSField_Import mmsField);

        /// <summary>
        /// Unlike the photo reads, no export here reports the needed length. The caller must
        /// therefore supply len from data it already read for this MMS, and the array must be at
        /// least len bytes long.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMMSBinaryData")]
        public static extern void SBU_GetMMSBinaryData(IntPtr pMMS, byte[] data, uint len);

        /// <summary>
        /// Count for the person entries of one MMS.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMMSPersonCnt")]
        public static extern int SBU_GetMMSPersonCnt(IntPtr pMMS);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMMSPerson")]
        public static extern void SBU_GetMMSPerson(IntPtr pMMS, int index, ref PERSON_Import itemInfo);

        /// <summary>
        /// Returns a memo handle; memos have one field reader and nothing else.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMemo")]
        public static extern IntPtr SBU_GetMemo(int index, ref int itemIndex);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMemoField")]
        public static extern void SBU_GetMemoField(IntPtr pMemo, ref MemoField_Import memoField);

        /////////////////////////////////////////////////////////////////////////////////////
        //backup info

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetAllContentType")]
        public static extern void SBU_GetAllContentType(ref SBUTYPE contact, ref SBUTYPE cal, ref SBUTYPE sms, ref SBUTYPE mms, ref SBUTYPE memo,
            ref SBUTYPE system, ref SBUTYPE email, ref SBUTYPE bookmark, ref SBUTYPE etc, ref SBUTYPE contGroup, ref SBUTYPE task,
            ref SBUTYPE message, ref SBUTYPE account, ref SBUTYPE network, ref SBUTYPE call, ref SBUTYPE musicsetting, ref SBUTYPE photosetting,
            ref SBUTYPE videosetting, ref SBUTYPE minidiary, ref SBUTYPE penmemo, ref SBUTYPE ebooksetting, ref SBUTYPE addinfo, ref SBUTYPE smemo
            , ref SBUTYPE calGroup, ref SBUTYPE todoGroup);

        /////////////////////////////////////////////////////////////////////////////////////
        //block info

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactBlock")]
        public static extern void SBU_GetContactBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Block readers share one shape: each fills a ContentBlock_Import for one content kind,
        /// and a matching ...BlockBinary call copies that kind's raw bytes.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendarBlock")]
        public static extern void SBU_GetCalendarBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the SMS block struct.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSMSBlock")]
        public static extern void SBU_GetSMSBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMMSBlock")]
        public static extern void SBU_GetMMSBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMemoBlock")]
        public static extern void SBU_GetMemoBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the system block struct.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSystemBlock")]
        public static extern void SBU_GetSystemBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetEMailBlock")]
        public static extern void SBU_GetEMailBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetBookmarkBlock")]
        public static extern void SBU_GetBookmarkBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetEtcBlock")]
        public static extern void SBU_GetEtcBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the contact-group block struct; "ContGroup" here and "ContGrp" in the item calls
        /// are separate exports.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContGroupBlock")]
        public static extern void SBU_GetContGroupBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetTaskBlock")]
        public static extern void SBU_GetTaskBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMessageBlock")]
        public static extern void SBU_GetMessageBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetAccountBlock")]
        public static extern void SBU_GetAccountBlock(ref ContentBlock_Import block);

        /// <summary>
        /// The exported symbol is spelled "NetWork", and EntryPoint must keep that spelling.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetNetWorkBlock")]
        public static extern void SBU_GetNetWorkBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCallBlock")]
        public static extern void SBU_GetCallBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMusicSettingBlock")]
        public static extern void SBU_GetMusicSettingBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetPhotoSettingBlock")]
        public static extern void SBU_GetPhotoSettingBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetVideoSettingBlock")]
        public static extern void SBU_GetVideoSettingBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMiniDiaryBlock")]
        public static extern void SBU_GetMiniDiaryBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetPenMemoBlock")]
        public static extern void SBU_GetPenMemoBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetEbookSettingBlock")]
        public static extern void SBU_GetEbookSettingBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetAddInfoBlock")]
        public static extern void SBU_GetAddInfoBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the Smemo block struct.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSmemoBlock")]
        public static extern void SBU_GetSmemoBlock(ref ContentBlock_Import block);

        /// <summary>
        /// UInt64 maps to a 64-bit unsigned length, but a single .NET byte[] cannot exceed the
        /// int-indexed array limit, so len beyond that cannot be backed by one array. The array
        /// must hold at least len bytes, because native code writes into the pinned buffer.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContactBlockBinary")]
        public static extern void SBU_GetContactBlockBinary(byte[] blockData, UInt64 len);

        /// <summary>
        /// Follows the same pinned-buffer rule as the contact block read. Only len bytes are
        /// expected to be written.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalendarBlockBinary")]
        public static extern void SBU_GetCalendarBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSMSBlockBinary")]
        public static extern void SBU_GetSMSBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMMSBlockBinary")]
        public static extern void SBU_GetMMSBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMemoBlockBinary")]
        public static extern void SBU_GetMemoBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSystemBlockBinary")]
        public static extern void SBU_GetSystemBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetEMailBlockBinary")]
        public static extern void SBU_GetEMailBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetBookmarkBlockBinary")]
        public static extern void SBU_GetBookmarkBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetEtcBlockBinary")]
        public static extern void SBU_GetEtcBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetContGroupBlockBinary")]
        public static extern void SBU_GetContGroupBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetTaskBlockBinary")]
        public static extern void SBU_GetTaskBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMessageBlockBinary")]
        public static extern void SBU_GetMessageBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetAccountBlockBinary")]
        public static extern void SBU_GetAccountBlockBinary(byte[] blockData, UInt64 len);

        /// <summary>
        /// Keeps the "NetWork" spelling of the export.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetNetWorkBlockBinary")]
        public static extern void SBU_GetNetWorkBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCallBlockBinary")]
        public static extern void SBU_GetCallBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMusicSettingBlockBinary")]
        public static extern void SBU_GetMusicSettingBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetPhotoSettingBlockBinary")]
        public static extern void SBU_GetPhotoSettingBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetVideoSettingBlockBinary")]
        public static extern void SBU_GetVideoSettingBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetMiniDiaryBlockBinary")]
        public static extern void SBU_GetMiniDiaryBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetPenMemoBlockBinary")]
        public static extern void SBU_GetPenMemoBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetEbookSettingBlockBinary")]
        public static extern void SBU_GetEbookSettingBlockBinary(byte[] blockData, UInt64 len);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetAddInfoBlockBinary")]
        public static extern void SBU_GetAddInfoBlockBinary(byte[] blockData, UInt64 len);

        /// <summary>
        /// This is the last binary block reader. Calendar-group and to-do-group blocks have struct
        /// readers further down but no binary counterpart here.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetSmemoBlockBinary")]
        public static extern void SBU_GetSmemoBlockBinary(byte[] blockData, UInt64 len);

        /////////////////////////////////////////////////////////////////////////////////////
        //build sbu

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_BuildSBU")]
        public static extern uint SBU_BuildSBU([In, MarshalAs(UnmanagedType.LPWStr)] string saveFile);

        /// <summary>
        /// The delegate lifetime rule from SBU_SetImportProgress applies here as well: keep a
        /// reference alive until the build finishes reporting.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetExportProgress")]
        public static extern void SBU_SetExportProgress(PROGRESS_NOTIFY Progress, IntPtr ptrUserData);

        /// <summary>
        /// Returns a native handle for the new contact. The SBU_SetContact* calls take that handle
        /// as item.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_AddContact")]
        public static extern IntPtr SBU_AddContact(int index);

        /// <summary>
        /// The write side uses its own struct types, such as ContactField, separate from the
        /// _Import types used for reading. Each must match the layout that the library expects for
        /// its direction.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactField")]
        public static extern void SBU_SetContactField(IntPtr item, ref ContactField pContactField);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactBirthday")]
        public static extern void SBU_SetContactBirthday(IntPtr item, ref Birthday _birthday);


        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactXAnniversary")]
        public static extern void SBU_SetContactXAnniversary(IntPtr item, ref Anniversary _xAnniversary);

        /// <summary>
        /// Unlike the two-step read, the type, bytes and length all go in one call. len should not
        /// exceed data.Length, because native code reads that many bytes from the pinned array.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactPhoto")]
        public static extern void SBU_SetContactPhoto(IntPtr item, CONTACTITEM_PHOTOTYPE eType, byte[] data, uint len);


        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactORG")]
        public static extern void SBU_SetContactORG(IntPtr item, ref Organizer org);

        /// <summary>
        /// Setters for multi-valued fields take no index, unlike their getters. Each call passes
        /// one telephone entry.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactTelephone")]
        public static extern void SBU_SetContactTelephone(IntPtr item, ref Telephone _telephone);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactEmail")]
        public static extern void SBU_SetContactEmail(IntPtr item, ref Email _email);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactUrl")]
        public static extern void SBU_SetContactUrl(IntPtr item, ref Url _url);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactIm")]
        public static extern void SBU_SetContactIm(IntPtr item, ref Im _im);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactAddress")]
        public static extern void SBU_SetContactAddress(IntPtr item, ref Address _address);

        /// <summary>
        /// This is the last per-contact setter. There is no relation setter, although relations can
        /// be read.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactShortCut")]
        public static extern void SBU_SetContactShortCut(IntPtr item, ref ShortCut _shortCut);

        /// <summary>
        /// Returns a handle for a new contact group.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_AddContGrp")]
        public static extern IntPtr SBU_AddContGrp(int index);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContGrpField")]
        public static extern void SBU_SetContGrpField(IntPtr item, ref ContGroupField pContGroupField);

        /// <summary>
        /// Takes a group handle despite the shared photo signature. The bytes are passed with their
        /// length in one call.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContGrpPhoto")]
        public static extern void SBU_SetContGrpPhoto(IntPtr item, CONTACTITEM_PHOTOTYPE eType, byte[] data, uint len);

        /// <summary>
        /// Takes a single contact index per call and no position argument, so membership is
        /// supplied one contact at a time.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContGrpContIndexes")]
        public static extern void SBU_SetContGrpContIndexes(IntPtr item, int contIndex);

        /// <summary>
        /// Returns a handle for a new calendar item, used by the calendar setters below.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_AddCalendar")]
        public static extern IntPtr SBU_AddCalendar(int index);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCalendarField")]
        public static extern void SBU_SetCalendarField(IntPtr item, ref CalendarField pCalendarField);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCalendarRRule")]
        public static extern void SBU_SetCalendarRRule(IntPtr item, ref Recurrence _pStructInfo);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCalendarAlarm")]
        public static extern void SBU_SetCalendarAlarm(IntPtr item, ref Alarm _pStructInfo);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCalendarAttendee")]
        public static extern void SBU_SetCalendarAttendee(IntPtr item, ref Attendee _pStructInfo);

        /// <summary>
        /// Each call passes one RDate as a UTF-16 string marked [In], so nothing is copied back to
        /// the caller.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCalendarRDate")]
        public static extern void SBU_SetCalendarRDate(IntPtr item, [In, MarshalAs(UnmanagedType.LPWStr)] string rDate);

        /// <summary>
        /// Returns a handle for a new file item.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_AddFile")]
        public static extern IntPtr SBU_AddFile(int index);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetFileDataItem")]
        public static extern void SBU_SetFileDataItem(IntPtr item, ref DataItem _pStructInfo);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetFileField")]
        public static extern void SBU_SetFileField(IntPtr item, ref FileField pFileField);

        /// <summary>
        /// Returns a handle for a new SMS item.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_AddSMS")]
        public static extern IntPtr SBU_AddSMS(int index);
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetSMSField")]
        public static extern void SBU_SetSMSField(IntPtr item, ref SMSField pSMSField);

        /// <summary>
        /// Person entries are added one per call, as with the other multi-valued setters.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetSMSPerson")]
        public static extern void SBU_SetSMSPerson(IntPtr item, ref PERSON _pStructInfo);

        /// <summary>
        /// Returns a handle for a new MMS item.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_AddMMS")]
        public static extern IntPtr SBU_AddMMS(int index);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMMSField")]
        public static extern void SBU_SetMMSField(IntPtr item, ref MMSField pMMSField);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMMSPerson")]
        public static extern void SBU_SetMMSPerson(IntPtr item, ref PERSON _pStructInfo);
        /// <summary>
        /// ulong is the same 64-bit type as UInt64 in the block calls. The array must contain at
        /// least len bytes.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMMSPDU")]
        public static extern void SBU_SetMMSPDU(IntPtr item, byte[] data, ulong len);

        /// <summary>
        /// Returns a handle for a new memo item.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_AddMemo")]
        public static extern IntPtr SBU_AddMemo(int index);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMemoField")]
        public static extern void SBU_SetMemoField(IntPtr item, ref MemoField pMemoField);

        /////////////////////////////////////////////////////////////////////////////////////
        //backup info

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetBackupInfo")]
        public static extern void SBU_SetBackupInfo(ref BackupInfo backupInfo);

        /// <summary>
        /// The struct is passed by ref, so the native side reads the caller's instance and receives
        /// no copy back.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetAddInfo")]
        public static extern void SBU_SetAddInfo(ref AdditionalInfo addinfo);

        /// <summary>
        /// All 25 arguments share one type, so a swapped pair still compiles. Their order must
        /// match the native parameter list and the order that SBU_GetAllContentType uses when
        /// reading.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetAllContentType")]
        public static extern void SBU_SetAllContentType(SBUTYPE contact, SBUTYPE cal, SBUTYPE sms, SBUTYPE mms, SBUTYPE memo,
            SBUTYPE system, SBUTYPE email, SBUTYPE bookmark, SBUTYPE etc, SBUTYPE contGroup, SBUTYPE task,
            SBUTYPE message, SBUTYPE account, SBUTYPE network, SBUTYPE call, SBUTYPE musicsetting, SBUTYPE photosetting,
            SBUTYPE videosetting, SBUTYPE minidiary, SBUTYPE penmemo, SBUTYPE ebooksetting, SBUTYPE addinfo, SBUTYPE smemo
            , SBUTYPE calgroup, SBUTYPE todogroup);
        /////////////////////////////////////////////////////////////////////////////////////
        //block info

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactBlock")]
        public static extern void SBU_SetContactBlock(ref ContentBlock block);

        /// <summary>
        /// Each content kind gets a struct setter and a raw-bytes setter. ulsize should not exceed
        /// the array length.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContactBlockBinary")]
        public static extern void SBU_SetContactBlockBinary(byte[] data, UInt64 ulsize);

        /// <summary>
        /// Calendar block pair, following the same struct-then-bytes pattern.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCalendarBlock")]
        public static extern void SBU_SetCalendarBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCalendarBlockBinary")]
        public static extern void SBU_SetCalendarBlockBinary(byte[] data, UInt64 ulsize);

        /// <summary>
        /// SMS block pair.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetSMSBlock")]
        public static extern void SBU_SetSMSBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetSMSBlockBinary")]
        public static extern void SBU_SetSMSBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMMSBlock")]
        public static extern void SBU_SetMMSBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMMSBlockBinary")]
        public static extern void SBU_SetMMSBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMemoBlock")]
        public static extern void SBU_SetMemoBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMemoBlockBinary")]
        public static extern void SBU_SetMemoBlockBinary(byte[] data, UInt64 ulsize);

        /// <summary>
        /// System block pair.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetSystemBlock")]
        public static extern void SBU_SetSystemBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetSystemBlockBinary")]
        public static extern void SBU_SetSystemBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetEMailBlock")]
        public static extern void SBU_SetEMailBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetEMailBlockBinary")]
        public static extern void SBU_SetEMailBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetBookmarkBlock")]
        public static extern void SBU_SetBookmarkBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetBookmarkBlockBinary")]
        public static extern void SBU_SetBookmarkBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetEtcBlock")]
        public static extern void SBU_SetEtcBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetEtcBlockBinary")]
        public static extern void SBU_SetEtcBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContGroupBlock")]
        public static extern void SBU_SetContGroupBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetContGroupBlockBinary")]
        public static extern void SBU_SetContGroupBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetTaskBlock")]
        public static extern void SBU_SetTaskBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetTaskBlockBinary")]
        public static extern void SBU_SetTaskBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMessageBlock")]
        public static extern void SBU_SetMessageBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMessageBlockBinary")]
        public static extern void SBU_SetMessageBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetAccountBlock")]
        public static extern void SBU_SetAccountBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetAccountBlockBinary")]
        public static extern void SBU_SetAccountBlockBinary(byte[] data, UInt64 ulsize);

        /// <summary>
        /// Keeps the "NetWork" export spelling used by the reader.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetNetWorkBlock")]
        public static extern void SBU_SetNetWorkBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetNetWorkBlockBinary")]
        public static extern void SBU_SetNetWorkBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCallBlock")]
        public static extern void SBU_SetCallBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCallBlockBinary")]
        public static extern void SBU_SetCallBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMusicSettingBlock")]
        public static extern void SBU_SetMusicSettingBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMusicSettingBlockBinary")]
        public static extern void SBU_SetMusicSettingBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetPhotoSettingBlock")]
        public static extern void SBU_SetPhotoSettingBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetPhotoSettingBlockBinary")]
        public static extern void SBU_SetPhotoSettingBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetVideoSettingBlock")]
        public static extern void SBU_SetVideoSettingBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetVideoSettingBlockBinary")]
        public static extern void SBU_SetVideoSettingBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMiniDiaryBlock")]
        public static extern void SBU_SetMiniDiaryBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetMiniDiaryBlockBinary")]
        public static extern void SBU_SetMiniDiaryBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetPenMemoBlock")]
        public static extern void SBU_SetPenMemoBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetPenMemoBlockBinary")]
        public static extern void SBU_SetPenMemoBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetEbookSettingBlock")]
        public static extern void SBU_SetEbookSettingBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetEbookSettingBlockBinary")]
        public static extern void SBU_SetEbookSettingBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetAddInfoBlock")]
        public static extern void SBU_SetAddInfoBlock(ref ContentBlock block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetAddInfoBlockBinary")]
        public static extern void SBU_SetAddInfoBlockBinary(byte[] data, UInt64 ulsize);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetSmemoBlock")]
        public static extern void SBU_SetSmemoBlock(ref ContentBlock block);

        /// <summary>
        /// This is the last binary block setter.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetSmemoBlockBinary")]
        public static extern void SBU_SetSmemoBlockBinary(byte[] data, UInt64 ulsize);

        /// <summary>
        /// Calendar-group and to-do-group blocks each have only a struct setter and a struct reader
        /// here, with no binary variant.
        /// </summary>
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetCalGroupBlock")]
        public static extern void SBU_SetCalGroupBlock(ref ContentBlock block);
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetCalGroupBlock")]
        public static extern void SBU_GetCalGroupBlock(ref ContentBlock_Import block);

        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_SetTodoGroupBlock")]
        public static extern void SBU_SetTodoGroupBlock(ref ContentBlock block);
        [DllImport(DefaultDMGDllPath, EntryPoint = "SBU_GetTodoGroupBlock")]
        public static extern void SBU_GetTodoGroupBlock(ref ContentBlock_Import block);

        #endregion

        #region Tool functions
        /// <summary>
        /// A one-argument overload with the same name as the extern. It exists for callers that
        /// have no user data to pass.
        /// </summary>
        public static void SBU_SetImportProgress(PROGRESS_NOTIFY Progress)
        {
            // Because the argument list has two entries, overload resolution picks the extern and
            // not this method. Dropping IntPtr.Zero would make this method call itself forever.
            SBUInterface.SBU_SetImportProgress(Progress, IntPtr.Zero);
        }

        /// <summary>
        /// A one-argument overload for the export-progress extern, matching the import-side helper.
        /// </summary>
        public static void SBU_SetExportProgress(PROGRESS_NOTIFY Progress)
        {
            // The explicit IntPtr.Zero argument again selects the two-argument extern and keeps
            // this call from recursing.
            SBUInterface.SBU_SetExportProgress(Progress, IntPtr.Zero);
        }

        /// <summary>
        /// Reads a null-terminated UTF-16 string starting at ptr.
        /// </summary>
        public static string PtrToStringUni(IntPtr ptr)
        {
            // Marshal.PtrToStringUni returns null when ptr is IntPtr.Zero.
            string str = Marshal.PtrToStringUni(ptr);
            // Mapping null to "" means callers never receive null. A zero pointer and an empty
            // native string both come back as "", so the two cases cannot be told apart.
            if (str == null)
                str = "";
            return str;
        }
        #endregion
    }
}
