/*
 * Numbers the BAT actions (BATAction) and the areas they target (BATDestination). Each action code
 * is its destination value times 100 plus a small index. For example, DevMusic_Play 911 sits in
 * group 9, DevMusic, and PCEbook_AddCover 405 sits in group 4, PCEbook. The later members are
 * aliases that share a value with an earlier member, so they name the same action rather than
 * adding a new one. IPlugin exposes a BatAction property of this type.
 */
namespace Kies.Interface.Framework
{
    public enum BATAction
    {
        /// <summary>
        /// Zero is also default(BATAction), so an unset field or property reads as NoAction.
        /// </summary>
        NoAction                = 0,
                                
        /*PCMusic(100단위)*/    
        PCMusic_Import = 101,
        PCMusic_Delete = 102,
        PCMusic_DeleteAll = 103,
        PCMusic_AddList = 104,
        PCMusic_DeleteList = 105,
        PCMusic_DeleteAllList = 106,
        PCMusic_AddToList = 107,
        PCMusic_AddAllToList = 108,
        PCMusic_TransToDev = 109,
        PCMusic_Play = 110,
        PCMusic_Stop = 111,
        PCMusic_ShowOverlap = 112,
        PCMusic_ShowAll = 113,

        /*PCPhoto(200단위)*/    
        PCPhoto_Import  = 201,
        PCPhoto_Delete = 202,
        PCPhoto_DeleteAll = 203,
        PCPhoto_AddList = 204,
        PCPhoto_DeleteList = 205,
        PCPhoto_DeleteAllList = 206,
        PCPhoto_AddToList = 207,
        PCPhoto_AddAllToList = 208,
        PCPhoto_TransToDev = 209,
        PCPhoto_Open = 210,
        PCPhoto_Close = 211,
        PCPhoto_ShowOverlap = 212,
        PCPhoto_ShowAll = 213,

        /*PCVideo(300단위)*/    
        PCVideo_Import = 301,
        PCVideo_Delete = 302,
        PCVideo_DeleteAll = 303,
        PCVideo_AddList = 304,
        PCVideo_DeleteList = 305,
        PCVideo_DeleteAllList = 306,
        PCVideo_AddToList = 307,
        PCVideo_AddAllToList = 308,
        PCVideo_TransToDev = 309,
        PCVideo_Play = 310,
        PCVideo_Stop = 311,
        /// <summary>
        /// Convert takes 312 here, so ShowOverlap and ShowAll land on 313 and 314, while the music
        /// and photo groups use 112/113 and 212/213. The same action does not always have the same
        /// last digits across groups.
        /// </summary>
        PCVideo_Convert = 312,
        PCVideo_ShowOverlap = 313,
        PCVideo_ShowAll = 314,

        /*PCEbook(400단위)*/    
        PCEbook_Import = 401,
        PCEbook_Delete = 402,
        PCEbook_DeleteAll = 403,
        PCEbook_TransToDev = 404,
        PCEbook_AddCover = 405,
        PCEbook_RemoveCover = 406,

        /*DevMain(600단위)*/
        DevMain_GetMemInfo = 601,
        DevMain_Disconnect = 602,

        /*Trans(700단위)*/        
        Trans_List = 701,
        Trans_TransToDev = 702,
        Trans_TransToPC = 703,
        Trans_Delete = 704,
        Trans_AddToList = 705,

        /*Sync(800단위)*/
        Sync_SetOption = 801,
        Sync_Start = 802,

        /*DevMusic(900단위)*/
        DevMusic_List = 901,
        DevMusic_Import = 902,
        DevMusic_Delete = 903,
        DevMusic_DeleteAll = 904,
        DevMusic_AddList = 905,
        DevMusic_DeleteList = 906,
        DevMusic_DeleteAllList = 907,
        DevMusic_AddToList = 908,
        DevMusic_AddAllToList = 909,
        DevMusic_TransToPC = 910,
        DevMusic_Play = 911,
        DevMusic_Stop = 912,
        DevMusic_TransAllToPC = 913,
        DevMusic_TransExtToPC = 914,
        DevMusic_ImportToExt = 915,

        /*DevPhoto(1000단위)*/
        DevPhoto_List = 1001,
        DevPhoto_Import = 1002,
        DevPhoto_Delete = 1003,
        DevPhoto_DeleteAll = 1004,
        DevPhoto_TransToPC = 1005,
        DevPhoto_Open = 1006,
        DevPhoto_Close = 1007,
        DevPhoto_TransAllToPC = 1008,
        DevPhoto_TransExtToPC = 1009,
        DevPhoto_ImportToExt = 1010,

        /*DevVideo(1100단위)*/
        DevVideo_List = 1101,
        DevVideo_Import = 1102,
        DevVideo_Delete = 1103,
        DevVideo_DeleteAll = 1104,
        DevVideo_TransToPC = 1105,
        DevVideo_Play = 1106,
        DevVideo_Stop = 1107,
        DevVideo_TransAllToPC = 1108,
        DevVideo_TransExtToPC = 1109,
        DevVideo_ImportToExt = 1110,

        /*DevEbook(1200단위)*/
        DevEbook_List = 1201,
        DevEbook_Import = 1202,
        DevEbook_Delete = 1203,
        DevEbook_DeleteAll = 1204,
        DevEbook_TransToPC = 1205,
        DevEbook_TransAllToPC = 1206,

        /*DevContact(1300단위)*/
        DevContact_Load = 1301,
        DevContact_Import = 1302,
        DevContact_DeleteAll = 1303,
        DevContact_ExportAll = 1304,
        DevContact_TransToDev = 1305,
        DevContact_ImportSPBToKies = 1306,
        DevContact_ExportKiesToSPB = 1307,

        /*DevBackup(1500단위)*/
        DevBackup_Backup = 1501,
        DevBackup_BackupAll = 1502,
        DevBackup_Restore = 1503,
        DevBackup_RestoreAll = 1504,

        /// <summary>
        /// DevCommon_GetModelName opens group 16, DevCommon. Groups 17 to 25 follow with no header,
        /// still one hundred per destination.
        /// </summary>
        DevCommon_GetModelName = 1601,
        DevCommon_Wait = 1602,

	    PCMMCommon_Import = 1701,
	    DevMMCommon_Import = 1801,
	    
	    /// <summary>
	    /// Common_PressKey, 1901, belongs to destination 19, Common, rather than to any PC or
	    /// device media group.
	    /// </summary>
	    Common_PressKey = 1901,
	    
		/// <summary>
		/// Groups 20 to 25 each hold only an import code (xx01) and an export-all code (xx02).
		/// </summary>
		DevSchedule_Import = 2001,
        DevSchedule_ExportAll = 2002,

	    DevTodo_Import = 2101,
	    DevTodo_ExportAll = 2102,

        DevMessage_Import = 2201,
        DevMessage_ExportAll = 2202,

        DevMemo_Import = 2301,
        DevMemo_ExportAll = 2302,

        DevSMemo_Import = 2401,
        DevSMemo_ExportAll = 2402,

        DevSNote_Import = 2501,
        DevSNote_ExportAll = 2502,
        // Names that the device e-book plug-in (006) uses for members above.
        BAT_GET_EBOOK_LIST = DevEbook_List,
        BAT_START_EBOOK_IMPORT = DevEbook_Import,
        BAT_START_EBOOK_DELETE = DevEbook_Delete,
        BAT_START_EBOOK_DELETE_ALL = DevEbook_DeleteAll,
        BAT_START_EBOOK_EXPORT = DevEbook_TransToPC,
        // Names that the device music plug-in (059) uses: its own kinds first, then its names for members above.
        DevMusic_ListPlaylist = 916,
        DevMusic_SavePlaylist = 917,
        ListContents = DevMusic_List,
        ImportFromPC = DevMusic_Import,
        DelFromPlaylist = DevMusic_Delete,
        DelAllFromPlaylist = DevMusic_DeleteAll,
        MakePlaylist = DevMusic_AddList,
        DelPlaylist = DevMusic_DeleteList,
        AddToPlaylist = DevMusic_AddToList,
        ExportToPC = DevMusic_TransToPC,
        StartPlayer = DevMusic_Play,
        StopPlayer = DevMusic_Stop,
        ExportAllToPC = DevMusic_TransAllToPC,
        SaveSelectPlaylist = DevMusic_TransExtToPC,
        SaveAllPlaylist = DevMusic_ImportToExt,
        ListPlaylist = DevMusic_ListPlaylist,
        SaveSinglePlaylist = DevMusic_SavePlaylist,
        // Names that the device host (071) uses for its PIMS import/export requests.
        PHONEBOOK_IMPORT = DevContact_Import,
        PHONEBOOK_EXPORT = DevContact_ExportAll,
        CALENDAR_IMPORT = DevSchedule_Import,
        CALENDAR_EXPORT = DevSchedule_ExportAll,
        TODO_IMPORT = DevTodo_Import,
        TODO_EXPORT = DevTodo_ExportAll,
        MESSAGE_IMPORT = DevMessage_Import,
        MESSAGE_EXPORT = DevMessage_ExportAll,
        MEMO_IMPORT = DevMemo_Import,
        MEMO_EXPORT = DevMemo_ExportAll,
        SMEMO_IMPORT = DevSMemo_Import,
        SMEMO_EXPORT = DevSMemo_ExportAll,
    }

    /// <summary>
    /// Target area of a BATAction. Its value equals the action code divided by 100 with integer
    /// division, e.g. DevContact_ExportAll 1304 / 100 = 13 = DevContact. Values 5 and 14 are
    /// unused, and so are action codes in the 500s and 1400s.
    /// </summary>
    public enum BATDestination
    {
        NoDestination   = 0,
        PCMusic         = 1,
        PCPhoto         = 2,
        PCVideo         = 3,
        PCEbook         = 4,
        DevMain         = 6,
        Trans           = 7,
        Sync            = 8,
        DevMusic        = 9,
        DevPhoto        = 10,
        DevVideo        = 11,
        DevEbook        = 12,
        DevContact      = 13,
        DevBackup       = 15,
        DevCommon       = 16,
        PCMMCommon      = 17,
        DevMMCommon     = 18,
        Common          = 19,

        /// <summary>
        /// These match the import and export groups 2001 to 2502 in BATAction.
        /// </summary>
        DevSchedule     = 20,
        DevTodo         = 21,
        DevMessage      = 22,
        DevMemo         = 23,
        DevSMemo        = 24,
        DevSNote        = 25,

}
}
