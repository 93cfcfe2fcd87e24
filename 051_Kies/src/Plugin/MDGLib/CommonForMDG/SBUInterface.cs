/*
 * Declares the P/Invoke bindings to one native module for reading and writing SBU files, plus
 * three managed helpers. On the import side, a file is parsed, per-category counts are read, and
 * items are fetched by index as native pointers. Those pointers feed field getters, sub-item count
 * getters and indexed sub-item getters. Export mirrors this: Add* calls return a native item
 * pointer that Set* calls fill, and SBU_BuildSBU takes only a save path. Most calls take no file
 * or session handle, so the module keeps its own state between calls. Import-side structs end in
 * _Import, while export-side setters take the unsuffixed types.
 */
using System;
using System.Runtime.InteropServices;

namespace Kies.Plugin.MDGLib.CommonForMDG
{
    /// <summary>
    /// Every member is static and the class holds no fields besides one constant, so each call goes
    /// straight into the native module or into the small marshaling helpers at the end.
    /// </summary>
    public class SBUInterface
    {
        /// <summary>
        /// Holds the same relative path that every DllImport attribute below repeats as its own
        /// literal, so editing this constant alone does not change where any entry point is loaded
        /// from. The path is relative, so where it resolves depends on the running process, not on
        /// this source file's location.
        /// </summary>
        private const string DefaultDMGDllPath = @"..\..\External\DeviceModules\DCInterfaceMDG.dll";

        #region Import

        /// 初始化导入接口。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_InitInterface")]
        public static extern bool SBU_InitInterface();

        /// 释放导入接口。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_DeleteInterface")]
        public static extern bool SBU_DeleteInterface();

        /// 解析SBU头部信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_ParseSBUHeader")]
        public static extern uint SBU_ParseSBUHeader([In] [MarshalAs(UnmanagedType.LPWStr)] string FilePath, ref SBUHeader_Import sbuHeader);

        /// 解析SBU文件。其中08.02加入的机型数据之外的数据（比如：文件、短信、彩信、备忘录）
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_ParseSBU")]
        public static extern uint SBU_ParseSBU([In] [MarshalAs(UnmanagedType.LPWStr)] string targetFilePath, uint fFileFlag);

        /// 解析SBU文件。08.02加入的机型数据（比如：电话本、日程）
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_ParseSBU_AddInfo")]
        public static extern uint SBU_ParseSBU_AddInfo([In] [MarshalAs(UnmanagedType.LPWStr)] string targetFilePath, uint fFileFlag);

        /// 关闭解析流。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_ParseSBUClose")]
        public static extern void SBU_ParseSBUClose();

        /// 清除Data Manger数据。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_ClearDataManger")]
        public static extern uint SBU_ClearDataManger();

        /// 设置导入进度提示函数：
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetImportProgress")]
        public static extern void SBU_SetImportProgress(PROGRESS_NOTIFY Progress, IntPtr ptrUserData);

        /// 获取联系人数量:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactCount")]
        public static extern int SBU_GetContactCount();

        /// 获取联系人分组数量:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContGrpCount")]
        public static extern int SBU_GetContGrpCount();

        /// 获取文件数量:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetFileCount")]
        public static extern int SBU_GetFileCount();

        /// 获取日程数量:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendarCount")]
        public static extern int SBU_GetCalendarCount();

        /// 获取备忘录数量:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMemoCount")]
        public static extern int SBU_GetMemoCount();

        /// 获取短信数量:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSMSCount")]
        public static extern int SBU_GetSMSCount();

        /// 获取彩信数量:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMMSCount")]
        public static extern int SBU_GetMMSCount();

        /// 获取联系人指针:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContact")]
        public static extern IntPtr SBU_GetContact(int index, ref int itemIndex);

        /// 获取联系人基本信息:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactField")]
        public static extern void SBU_GetContactField(IntPtr pContact, ref ContactField_Import contactField);

        /// 获取联系人生日
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactBirthday")]
        public static extern void SBU_GetContactBirthday(IntPtr pContact, ref Birthday_Import itemInfo);

        /// 获取联系人周年记录总数
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactXAnniversaryCnt")]
        public static extern int SBU_GetContactXAnniversaryCnt(IntPtr pContact);

        /// 获取联系人周年记录
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactXAnniversary")]
        public static extern void SBU_GetContactXAnniversary(IntPtr pContact, int index, ref Anniversary_Import itemInfo);

        /// 获取联系人头像 :
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactPhoto")]
        public static extern void SBU_GetContactPhoto(IntPtr pContact, ref CONTACTITEM_PHOTOTYPE eType, ref uint len);

        /// 获取联系人头像:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactPhotoData")]
        public static extern void SBU_GetContactPhotoData(IntPtr pContact, byte[] data, uint len);

        /// 获取联系人组织信息 :
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactORG")]
        public static extern void SBU_GetContactORG(IntPtr pContact, ref Organizer_Import itemInfo);

        /// 获取联系人语音通信方式条目总数:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactTelephoneCnt")]
        public static extern int SBU_GetContactTelephoneCnt(IntPtr pContact);

        /// 获取联系人语音通信方式:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactTelephone")]
        public static extern void SBU_GetContactTelephone(IntPtr pContact, int index, ref Telephone_Import itemInfo);

        /// 获取联系人EMAIL数目:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactEmailCnt")]
        public static extern int SBU_GetContactEmailCnt(IntPtr pContact);

        /// 获取联系人Email:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactEmail")]
        public static extern void SBU_GetContactEmail(IntPtr pContact, int index, ref Email_Import itemInfo);

        /// 获取联系人URL数目:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactUrlCnt")]
        public static extern int SBU_GetContactUrlCnt(IntPtr pContact);

        /// 获取联系人URL:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactUrl")]
        public static extern void SBU_GetContactUrl(IntPtr pContact, int index, ref Url_Import itemInfo);

        /// 获取联系人即时通讯方式总数:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactImCnt")]
        public static extern int SBU_GetContactImCnt(IntPtr pContact);

        /// 获取联系人即时通讯方式:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactIm")]
        public static extern void SBU_GetContactIm(IntPtr pContact, int index, ref Im_Import itemInfo);

        /// 获取联系人地址条数:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactAddressCnt")]
        public static extern int SBU_GetContactAddressCnt(IntPtr pContact);

        /// 获取联系人地址:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactAddress")]
        public static extern void SBU_GetContactAddress(IntPtr pContact, int index, ref Address_Import itemInfo);

        /// 获取联系人快捷方式数目:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactShortCutCnt")]
        public static extern int SBU_GetContactShortCutCnt(IntPtr pContact);

        /// 获取联系人快捷方式:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactShortCut")]
        public static extern void SBU_GetContactShortCut(IntPtr pContact, int index, ref ShortCut_Import itemInfo);

        /// 获取联系人关系数目:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactRelationCnt")]
        public static extern int SBU_GetContactRelationCnt(IntPtr pContact);

        /// 获取联系人关系:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactRelation")]
        public static extern void SBU_GetContactRelation(IntPtr pContact, int index, ref Relation_Import itemInfo);

        /// 获取联系人分组入口。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContGrp")]
        public static extern IntPtr SBU_GetContGrp(int index, ref int itemIndex);

        /// 获取联系人分组基本信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContGrpField")]
        public static extern void SBU_GetContGrpField(IntPtr pContGrp, ref ContGroupField_Import contGroupField);

        /// 获取联系人分组缩略图。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContGrpPhoto")]
        public static extern void SBU_GetContGrpPhoto(IntPtr pContact, ref CONTACTITEM_PHOTOTYPE eType, ref uint len);

        /// 获取联系人分组缩略图。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContGrpPhotoData")]
        public static extern void SBU_GetContGrpPhotoData(IntPtr pContact, byte[] data, uint len);

        /// 获取联系人分组联系人索引数量。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContGrpContIndexesCnt")]
        public static extern int SBU_GetContGrpContIndexesCnt(IntPtr pContGrp);

        /// 获取联系人分组联系人索引。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContGrpContIndexes")]
        public static extern void SBU_GetContGrpContIndexes(IntPtr pContGrp, int index, ref int contIndex);

        /// 获取日程入口。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendar")]
        public static extern IntPtr SBU_GetCalendar(int index, ref int itemIndex);

        /// 获取日程基本信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendarField")]
        public static extern void SBU_GetCalendarField(IntPtr pCal, ref CalendarField_Import calendarField);

        /// 获取日程重复规则。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendarRRule")]
        public static extern void SBU_GetCalendarRRule(IntPtr pCal, ref Recurrence_Import itemInfo);

        /// 获取日程闹钟信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendarAlarm")]
        public static extern void SBU_GetCalendarAlarm(IntPtr pCal, ref Alarm_Import itemInfo);

        /// 获取日程参与者。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendarAttendee")]
        public static extern void SBU_GetCalendarAttendee(IntPtr pCal, ref Attendee_Import itemInfo);

        /// 获取日程重复日期数量。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendarRDateCnt")]
        public static extern int SBU_GetCalendarRDateCnt(IntPtr pCal);

        /// 获取日程重复日期。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendarRDate")]
        public static extern void SBU_GetCalendarRDate(IntPtr pCal, int index, [MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder rDate);

        /// 获取文件入口。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetFile")]
        public static extern IntPtr SBU_GetFile(int index, ref int itemIndex);

        /// 获取文件的数据项。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetFileDataItem")]
        public static extern void SBU_GetFileDataItem(IntPtr pFile, ref DataItem_Import itemInfo);

        /// 获取文件信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetFileField")]
        public static extern void SBU_GetFileField(IntPtr pFile, ref FileField_Import fileField);

        /// 获取短信入口。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSMS")]
        public static extern IntPtr SBU_GetSMS(int index, ref int itemIndex);

        /// 获取短信信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSMSField")]
        public static extern void SBU_GetSMSField(IntPtr pMMS, ref SMSField_Import smsField);

        /// 获取短信人数
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSMSPersonCnt")]
        public static extern int SBU_GetSMSPersonCnt(IntPtr pSMS);

        /// 获取短信人
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSMSPerson")]
        public static extern void SBU_GetSMSPerson(IntPtr pSMS, int index, ref PERSON_Import itemInfo);

        /// 获取彩信入口。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMMS")]
        public static extern IntPtr SBU_GetMMS(int index, ref int itemIndex);

        /// 获取彩信信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMMSField")]
        public static extern void SBU_GetMMSField(IntPtr pMMS, ref MMSField_Import mmsField);

        /// 获取彩信二进制数据。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMMSBinaryData")]
        public static extern void SBU_GetMMSBinaryData(IntPtr pMMS, byte[] data, uint len);

        /// 获取彩信人数
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMMSPersonCnt")]
        public static extern int SBU_GetMMSPersonCnt(IntPtr pMMS);

        /// 获取彩信人
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMMSPerson")]
        public static extern void SBU_GetMMSPerson(IntPtr pMMS, int index, ref PERSON_Import itemInfo);

        /// 获取备忘录入口。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMemo")]
        public static extern IntPtr SBU_GetMemo(int index, ref int itemIndex);

        /// 获取备忘录信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMemoField")]
        public static extern void SBU_GetMemoField(IntPtr pMemo, ref MemoField_Import memoField);

        // -------------------------------------------get each content's block -----------------------------------
        /// 获取sbu中所有类型
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetAllContentType")]
        public static extern void SBU_GetAllContentType(ref SBUTYPE contact, ref SBUTYPE cal, ref SBUTYPE sms, ref SBUTYPE mms, ref SBUTYPE memo, ref SBUTYPE system, ref SBUTYPE email, ref SBUTYPE bookmark, ref SBUTYPE etc, ref SBUTYPE contGroup, ref SBUTYPE task, ref SBUTYPE message, ref SBUTYPE account, ref SBUTYPE network, ref SBUTYPE call, ref SBUTYPE musicsetting, ref SBUTYPE photosetting, ref SBUTYPE videosetting, ref SBUTYPE minidiary, ref SBUTYPE penmemo, ref SBUTYPE ebooksetting, ref SBUTYPE addinfo, ref SBUTYPE smemo);

        /*
        *function:       获取各类型模块的数据块
        *in parameter:   ContentBlock&
        *out parameter:  none
        *return value:   void (function has no return value)
        */
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactBlock")]
        public static extern void SBU_GetContactBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the ContentBlock_Import passed by reference with the calendar category's block; it
        /// lines up with the cal argument, second in SBU_GetAllContentType.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendarBlock")]
        public static extern void SBU_GetCalendarBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the SMS category's block into the ref struct; the struct is marshaled in and out,
        /// so values set before the call also reach the native side.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSMSBlock")]
        public static extern void SBU_GetSMSBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the MMS block descriptor; MMS is the fourth SBUTYPE argument of
        /// SBU_GetAllContentType, and the block getters follow that same order.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMMSBlock")]
        public static extern void SBU_GetMMSBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the block descriptor for the memo category, fifth in the SBUTYPE order, into the
        /// caller's struct.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMemoBlock")]
        public static extern void SBU_GetMemoBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the system category's block; this category has no per-item getters here, so raw
        /// blocks are the only way to reach its data.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSystemBlock")]
        public static extern void SBU_GetSystemBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the email block descriptor; like system, email is reached here only through its
        /// raw block, with no itemized getters.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetEMailBlock")]
        public static extern void SBU_GetEMailBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the bookmark category's block, eighth in the SBUTYPE argument order, into the ref
        /// struct.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetBookmarkBlock")]
        public static extern void SBU_GetBookmarkBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the block for the etc category, the ninth SBUTYPE argument.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetEtcBlock")]
        public static extern void SBU_GetEtcBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the contact-group block; this is separate from the itemized SBU_GetContGrp path,
        /// which walks groups one by one through native pointers.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContGroupBlock")]
        public static extern void SBU_GetContGroupBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the task category's block descriptor, eleventh in the SBUTYPE order.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetTaskBlock")]
        public static extern void SBU_GetTaskBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the message category's block, twelfth in the SBUTYPE order and distinct from the
        /// SMS and MMS blocks.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMessageBlock")]
        public static extern void SBU_GetMessageBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the account category's block into the caller's ContentBlock_Import.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetAccountBlock")]
        public static extern void SBU_GetAccountBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the network category's block, the fourteenth SBUTYPE argument.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetNetWorkBlock")]
        public static extern void SBU_GetNetWorkBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the call category's block descriptor, fifteenth in the SBUTYPE order.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCallBlock")]
        public static extern void SBU_GetCallBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the music-setting block; this and the next two setting blocks sit at positions
        /// sixteen to eighteen of the SBUTYPE order.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMusicSettingBlock")]
        public static extern void SBU_GetMusicSettingBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the photo-setting block descriptor into the ref struct.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetPhotoSettingBlock")]
        public static extern void SBU_GetPhotoSettingBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the video-setting block descriptor into the ref struct.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetVideoSettingBlock")]
        public static extern void SBU_GetVideoSettingBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Fills the mini-diary category's block, the nineteenth SBUTYPE argument.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMiniDiaryBlock")]
        public static extern void SBU_GetMiniDiaryBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the pen-memo category's block, the twentieth SBUTYPE argument.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetPenMemoBlock")]
        public static extern void SBU_GetPenMemoBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the e-book-setting block, the twenty-first SBUTYPE argument.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetEbookSettingBlock")]
        public static extern void SBU_GetEbookSettingBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the additional-info block; SBU_ParseSBU_AddInfo and SBU_SetAddInfo handle the same
        /// kind of data through other entry points.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetAddInfoBlock")]
        public static extern void SBU_GetAddInfoBlock(ref ContentBlock_Import block);

        /// <summary>
        /// Reads the smemo category's block, the last of the twenty-three SBUTYPE arguments.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSmemoBlock")]
        public static extern void SBU_GetSmemoBlock(ref ContentBlock_Import block);

        /*
        *function:       获取各类型模块的数据块的二进制数据
        *in parameter:   ULONGLONG
        *out parameter:  none
        *return value:   void (function has no return value)
        */

        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContactBlockBinary")]
        public static extern void SBU_GetContactBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the calendar block's bytes into blockData. The array goes to native code as a
        /// pointer to its first element with no length, so len is the only bound the module sees,
        /// and blockData must hold at least len bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCalendarBlockBinary")]
        public static extern void SBU_GetCalendarBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the SMS block bytes into the caller's array; allocate blockData with at least len
        /// elements before calling.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSMSBlockBinary")]
        public static extern void SBU_GetSMSBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the MMS block bytes. len is a 64-bit count, but a managed byte array is bounded
        /// by int, so a block larger than an array can hold cannot be read this way.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMMSBlockBinary")]
        public static extern void SBU_GetMMSBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the memo block bytes into blockData, writing up to len bytes from its first
        /// element.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMemoBlockBinary")]
        public static extern void SBU_GetMemoBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the system block's bytes; the caller sizes blockData to len beforehand.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSystemBlockBinary")]
        public static extern void SBU_GetSystemBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the email block's bytes into blockData, up to len bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetEMailBlockBinary")]
        public static extern void SBU_GetEMailBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the bookmark block bytes; blockData must already be at least len long, since the
        /// module receives only a pointer.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetBookmarkBlockBinary")]
        public static extern void SBU_GetBookmarkBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the etc block bytes into the caller's buffer.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetEtcBlockBinary")]
        public static extern void SBU_GetEtcBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the contact-group block's raw bytes into blockData.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetContGroupBlockBinary")]
        public static extern void SBU_GetContGroupBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the task block bytes; len counts bytes, not items.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetTaskBlockBinary")]
        public static extern void SBU_GetTaskBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the message block bytes into blockData.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMessageBlockBinary")]
        public static extern void SBU_GetMessageBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the account block bytes into the caller-allocated array.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetAccountBlockBinary")]
        public static extern void SBU_GetAccountBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the network block bytes; as with the others, an array shorter than len leaves the
        /// module writing past its end.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetNetWorkBlockBinary")]
        public static extern void SBU_GetNetWorkBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the call block bytes into blockData.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetCallBlockBinary")]
        public static extern void SBU_GetCallBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the music-setting block bytes into the caller's array.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMusicSettingBlockBinary")]
        public static extern void SBU_GetMusicSettingBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the photo-setting block bytes into the caller's array.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetPhotoSettingBlockBinary")]
        public static extern void SBU_GetPhotoSettingBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the video-setting block bytes into the caller's array.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetVideoSettingBlockBinary")]
        public static extern void SBU_GetVideoSettingBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the mini-diary block bytes into blockData.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetMiniDiaryBlockBinary")]
        public static extern void SBU_GetMiniDiaryBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the pen-memo block bytes into blockData.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetPenMemoBlockBinary")]
        public static extern void SBU_GetPenMemoBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the e-book-setting block bytes into blockData.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetEbookSettingBlockBinary")]
        public static extern void SBU_GetEbookSettingBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the additional-info block bytes into blockData.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetAddInfoBlockBinary")]
        public static extern void SBU_GetAddInfoBlockBinary(byte[] blockData, ulong len);

        /// <summary>
        /// Copies the smemo block bytes, the last category in the SBUTYPE order.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_GetSmemoBlockBinary")]
        public static extern void SBU_GetSmemoBlockBinary(byte[] blockData, ulong len);

        #endregion

        #region Export High Software DLL

        /// 创建sbu文件。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_BuildSBU")]
        public static extern uint SBU_BuildSBU([In] [MarshalAs(UnmanagedType.LPWStr)] string saveFile);

        /// 设置导出进度提示函数。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetExportProgress")]
        public static extern void SBU_SetExportProgress(PROGRESS_NOTIFY Progress, IntPtr ptrUserData);

        /// 添加联系人:  
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_AddContact")]
        public static extern IntPtr SBU_AddContact(int index);

        /// 设置联系人基本信息:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactField")]
        public static extern void SBU_SetContactField(IntPtr item, ref ContactField pContactField);

        /// 设置联系人生日
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactBirthday")]
        public static extern void SBU_SetContactBirthday(IntPtr item, ref Birthday _birthday);

        /// 设置联系人周年记录
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactXAnniversary")]
        public static extern void SBU_SetContactXAnniversary(IntPtr item, ref Anniversary _xAnniversary);

        /// 设置联系人缩略图:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactPhoto")]
        public static extern void SBU_SetContactPhoto(IntPtr item, CONTACTITEM_PHOTOTYPE eType, byte[] data, uint len);

        /// 设置联系人组织:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactORG")]
        public static extern void SBU_SetContactORG(IntPtr item, ref Organizer org);

        /// 设置联系人语言通信方式:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactTelephone")]
        public static extern void SBU_SetContactTelephone(IntPtr item, ref Telephone _telephone);

        /// 设置联系人Email:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactEmail")]
        public static extern void SBU_SetContactEmail(IntPtr item, ref Email _email);

        /// 设置联系人URL:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactUrl")]
        public static extern void SBU_SetContactUrl(IntPtr item, ref Url _url);

        /// 设置联系人即时通讯方式:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactIm")]
        public static extern void SBU_SetContactIm(IntPtr item, ref Im _im);

        /// 设置联系人地址:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactAddress")]
        public static extern void SBU_SetContactAddress(IntPtr item, ref Address _address);

        /// 设置联系人快捷方式:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactShortCut")]
        public static extern void SBU_SetContactShortCut(IntPtr item, ref ShortCut _shortCut);

        /// 添加联系人分组。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_AddContGrp")]
        public static extern IntPtr SBU_AddContGrp(int index);

        /// 设置联系人分组基本信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContGrpField")]
        public static extern void SBU_SetContGrpField(IntPtr item, ref ContGroupField pContGroupField);

        /// 设置联系人分组缩略图。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContGrpPhoto")]
        public static extern void SBU_SetContGrpPhoto(IntPtr item, CONTACTITEM_PHOTOTYPE eType, byte[] data, uint len);

        /// 设置联系人分组联系人索引:
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContGrpContIndexes")]
        public static extern void SBU_SetContGrpContIndexes(IntPtr item, int contIndex);

        /// 添加日程。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_AddCalendar")]
        public static extern IntPtr SBU_AddCalendar(int index);

        /// 设置日程基本信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetCalendarField")]
        public static extern void SBU_SetCalendarField(IntPtr item, ref CalendarField pCalendarField);

        /// 设置日程重复规则。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetCalendarRRule")]
        public static extern void SBU_SetCalendarRRule(IntPtr item, ref Recurrence _pStructInfo);

        /// 设置日程闹钟信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetCalendarAlarm")]
        public static extern void SBU_SetCalendarAlarm(IntPtr item, ref Alarm _pStructInfo);

        /// 设置日程参与者。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetCalendarAttendee")]
        public static extern void SBU_SetCalendarAttendee(IntPtr item, ref Attendee _pStructInfo);

        /// 设置日程重复日期。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetCalendarRDate")]
        public static extern void SBU_SetCalendarRDate(IntPtr item, [In] [MarshalAs(UnmanagedType.LPWStr)] string rDate);

        /// 添加文件。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_AddFile")]
        public static extern IntPtr SBU_AddFile(int index);

        /// 设置文件的数据项。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetFileDataItem")]
        public static extern void SBU_SetFileDataItem(IntPtr item, ref DataItem _pStructInfo);

        /// 设置文件信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetFileField")]
        public static extern void SBU_SetFileField(IntPtr item, ref FileField pFileField);

        /// 添加短信。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_AddSMS")]
        public static extern IntPtr SBU_AddSMS(int index);

        /// 设置短信信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetSMSField")]
        public static extern void SBU_SetSMSField(IntPtr item, ref SMSField pSMSField);

        /// 设置短信人
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetSMSPerson")]
        public static extern void SBU_SetSMSPerson(IntPtr item, ref PERSON _pStructInfo);

        /// 添加彩信。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_AddMMS")]
        public static extern IntPtr SBU_AddMMS(int index);

        /// 设置彩信信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMMSField")]
        public static extern void SBU_SetMMSField(IntPtr item, ref MMSField pMMSField);

        /// 设置彩信人
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMMSPerson")]
        public static extern void SBU_SetMMSPerson(IntPtr item, ref PERSON _pStructInfo);

        /// 设置彩信的pdu字段
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMMSPDU")]
        public static extern void SBU_SetMMSPDU(IntPtr item, byte[] data, ulong len);

        /// 添加备忘录。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_AddMemo")]
        public static extern IntPtr SBU_AddMemo(int index);

        /// 设置备忘录信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMemoField")]
        public static extern void SBU_SetMemoField(IntPtr item, ref MemoField pMemoField);

        /// 设置备份信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetBackupInfo")]
        public static extern void SBU_SetBackupInfo(ref BackupInfo backupInfo);

        /// 设置附加信息。
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetAddInfo")]
        public static extern void SBU_SetAddInfo(ref AdditionalInfo addinfo);

        // ---------------------------------------- set each content's block --------------------------------

        /// 设置sbu中所有类型
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetAllContentType")]
        public static extern void SBU_SetAllContentType(SBUTYPE contact, SBUTYPE cal, SBUTYPE sms, SBUTYPE mms, SBUTYPE memo, SBUTYPE system, SBUTYPE email, SBUTYPE bookmark, SBUTYPE etc, SBUTYPE contGroup, SBUTYPE task, SBUTYPE message, SBUTYPE account, SBUTYPE network, SBUTYPE call, SBUTYPE musicsetting, SBUTYPE photosetting, SBUTYPE videosetting, SBUTYPE minidiary, SBUTYPE penmemo, SBUTYPE ebooksetting, SBUTYPE addinfo, SBUTYPE smemo);

        /// <summary>
        /// Hands the contact block descriptor to the module for export. It takes the export-side
        /// ContentBlock, not the ContentBlock_Import that the getters fill, so a block read on
        /// import must be moved into the other struct type before it can be passed back.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactBlock")]
        public static extern void SBU_SetContactBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the contact block's raw bytes. The array reaches native code as a bare pointer,
        /// so ulsize must not exceed data.Length.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContactBlockBinary")]
        public static extern void SBU_SetContactBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the calendar block descriptor; it corresponds to the cal argument of
        /// SBU_SetAllContentType.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetCalendarBlock")]
        public static extern void SBU_SetCalendarBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the calendar block bytes, with ulsize as the byte count the module reads from
        /// data.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetCalendarBlockBinary")]
        public static extern void SBU_SetCalendarBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the SMS block descriptor to the module.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetSMSBlock")]
        public static extern void SBU_SetSMSBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the SMS block bytes; ulsize is a 64-bit byte count that must fit within data.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetSMSBlockBinary")]
        public static extern void SBU_SetSMSBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the MMS block descriptor; itemized MMS export goes through SBU_AddMMS and its
        /// setters instead.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMMSBlock")]
        public static extern void SBU_SetMMSBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the MMS block bytes, reading ulsize bytes from the start of data.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMMSBlockBinary")]
        public static extern void SBU_SetMMSBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the memo block descriptor for export.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMemoBlock")]
        public static extern void SBU_SetMemoBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the memo block bytes; ulsize must match the bytes actually present in data.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMemoBlockBinary")]
        public static extern void SBU_SetMemoBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the system block descriptor; with no itemized system setters, this pair is the
        /// only export path for that category.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetSystemBlock")]
        public static extern void SBU_SetSystemBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the system block's raw bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetSystemBlockBinary")]
        public static extern void SBU_SetSystemBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the email block descriptor, the seventh SBUTYPE position.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetEMailBlock")]
        public static extern void SBU_SetEMailBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the email block bytes with ulsize as their count.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetEMailBlockBinary")]
        public static extern void SBU_SetEMailBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the bookmark block descriptor for export.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetBookmarkBlock")]
        public static extern void SBU_SetBookmarkBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the bookmark block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetBookmarkBlockBinary")]
        public static extern void SBU_SetBookmarkBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the etc block descriptor, the ninth SBUTYPE position.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetEtcBlock")]
        public static extern void SBU_SetEtcBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the etc block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetEtcBlockBinary")]
        public static extern void SBU_SetEtcBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the contact-group block descriptor; the itemized alternative is SBU_AddContGrp
        /// followed by its setters.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContGroupBlock")]
        public static extern void SBU_SetContGroupBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the contact-group block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetContGroupBlockBinary")]
        public static extern void SBU_SetContGroupBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the task block descriptor for export.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetTaskBlock")]
        public static extern void SBU_SetTaskBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the task block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetTaskBlockBinary")]
        public static extern void SBU_SetTaskBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the message block descriptor, separate from the SMS and MMS blocks.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMessageBlock")]
        public static extern void SBU_SetMessageBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the message block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMessageBlockBinary")]
        public static extern void SBU_SetMessageBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the account block descriptor for export.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetAccountBlock")]
        public static extern void SBU_SetAccountBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the account block bytes; ulsize counts bytes from data's first element.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetAccountBlockBinary")]
        public static extern void SBU_SetAccountBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the network block descriptor.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetNetWorkBlock")]
        public static extern void SBU_SetNetWorkBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the network block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetNetWorkBlockBinary")]
        public static extern void SBU_SetNetWorkBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the call block descriptor, the fifteenth SBUTYPE position.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetCallBlock")]
        public static extern void SBU_SetCallBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the call block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetCallBlockBinary")]
        public static extern void SBU_SetCallBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the music-setting block descriptor.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMusicSettingBlock")]
        public static extern void SBU_SetMusicSettingBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the music-setting block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMusicSettingBlockBinary")]
        public static extern void SBU_SetMusicSettingBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the photo-setting block descriptor.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetPhotoSettingBlock")]
        public static extern void SBU_SetPhotoSettingBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the photo-setting block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetPhotoSettingBlockBinary")]
        public static extern void SBU_SetPhotoSettingBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the video-setting block descriptor.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetVideoSettingBlock")]
        public static extern void SBU_SetVideoSettingBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the video-setting block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetVideoSettingBlockBinary")]
        public static extern void SBU_SetVideoSettingBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the mini-diary block descriptor.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMiniDiaryBlock")]
        public static extern void SBU_SetMiniDiaryBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the mini-diary block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetMiniDiaryBlockBinary")]
        public static extern void SBU_SetMiniDiaryBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the pen-memo block descriptor.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetPenMemoBlock")]
        public static extern void SBU_SetPenMemoBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the pen-memo block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetPenMemoBlockBinary")]
        public static extern void SBU_SetPenMemoBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the e-book-setting block descriptor.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetEbookSettingBlock")]
        public static extern void SBU_SetEbookSettingBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the e-book-setting block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetEbookSettingBlockBinary")]
        public static extern void SBU_SetEbookSettingBlockBinary(byte[] data, ulong ulsize);


        /// <summary>
        /// Passes the additional-info block descriptor; SBU_SetAddInfo takes the structured
        /// AdditionalInfo form instead.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetAddInfoBlock")]
        public static extern void SBU_SetAddInfoBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the additional-info block bytes.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetAddInfoBlockBinary")]
        public static extern void SBU_SetAddInfoBlockBinary(byte[] data, ulong ulsize);

        /// <summary>
        /// Passes the smemo block descriptor, the last of the twenty-three categories.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetSmemoBlock")]
        public static extern void SBU_SetSmemoBlock(ref ContentBlock block);

        /// <summary>
        /// Passes the smemo block bytes, with ulsize bounded by data.Length.
        /// </summary>
        [DllImport(@"..\..\External\DeviceModules\DCInterfaceMDG.dll", EntryPoint = "SBU_SetSmemoBlockBinary")]
        public static extern void SBU_SetSmemoBlockBinary(byte[] data, ulong ulsize);
        #endregion

        /// <summary>
        /// 设置导入进度提示函数：
        /// </summary>
        /// <param name="Progress">回调函数</param>
        public static void SBU_SetImportProgress(PROGRESS_NOTIFY Progress)
        {
            // Resolves to the two-argument extern and sends IntPtr.Zero as user data, so the
            // callback receives no caller context. The marshaler keeps a delegate alive only for
            // the length of a call, so if the module stores Progress for later, the caller must
            // keep its own reference to it.
            SBU_SetImportProgress(Progress, IntPtr.Zero);
        }

        /// <summary>
        /// 设置导出进度提示函数。
        /// </summary>
        /// <param name="Progress">回调函数</param>
        public static void SBU_SetExportProgress(PROGRESS_NOTIFY Progress)
        {
            // Same pattern as the import overload: calls the extern with IntPtr.Zero as user data,
            // and the same delegate-lifetime rule applies to Progress.
            SBU_SetExportProgress(Progress, IntPtr.Zero);
        }
        /// <summary>
        /// Converts a native pointer to a null-terminated UTF-16 string into a managed string that
        /// is never null. For example, IntPtr.Zero yields "", and a pointer to the characters "ab"
        /// followed by a zero yields "ab".
        /// </summary>
        public static string PtrToStringUni(IntPtr ptr)
        {
            // Marshal.PtrToStringUni returns null when ptr is IntPtr.Zero and otherwise reads
            // characters up to the first zero character, so a non-zero ptr must point to readable,
            // terminated text.
            string src = Marshal.PtrToStringUni(ptr);
            // A null result here can only come from a zero pointer, and it is the one case
            // rewritten below.
            if (src == null)
            {
                // Replaces null with an empty string so callers can use the result without a null
                // check.
                src = "";
            }
            // Returns either the decoded text or "", so callers cannot tell an empty native string
            // from a missing pointer.
            return src;
        }

        /// <summary>
        /// Copies len bytes starting at ptr into a new managed array, one byte per loop pass. For
        /// len 0 it returns an empty array without reading memory. A negative len makes the array
        /// allocation throw OverflowException. No bound check is made on ptr, so it must address at
        /// least len readable bytes.
        /// </summary>
        public static byte[] PtrToByteArray(IntPtr ptr, int len)
        {
            PtrToStringUni(ptr);
            // The array is sized from len alone, so its length equals the number of bytes read.
            byte[] array = new byte[len];
            // Runs exactly len times, one byte each. With ptr at address 0x1000 and len 3, it
            // reads 0x1000, 0x1001 and 0x1002 into array[0], array[1] and array[2].
            for (int i = 0; i < len; i++)
            {
                PtrToStringUni(ptr);
                // Reads one byte at the current address as a boxed value and unboxes it with the
                // cast.
                array[i] = (byte)Marshal.PtrToStructure(ptr, typeof(byte));
                // Steps one byte forward. Going through ToInt64 keeps the arithmetic in 64 bits on
                // both 32-bit and 64-bit processes before the value is wrapped back into an
                // IntPtr.
                ptr = new IntPtr(ptr.ToInt64() + 1L);
            }
            System.Text.Encoding.UTF8.GetString(array);
            // The advanced ptr is a local copy, since IntPtr is a value type, so the caller's
            // pointer still points at the first byte.
            return array;
        }
    }
}
