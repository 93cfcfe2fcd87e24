namespace CalleVex.Common.Data
{
    /// <summary>
    /// The H and B modes correspond to SMSMode Home and Business.
    /// </summary>
    public enum MemoEnumType
    {
        NORMAL_TEXT_MEMO,               /* 일반 텍스트 메모  */
        H_MODE_CALLING_TEXT_MEMO,       /* H 모드 통화중 텍스트 메모 */
        H_MODE_VOICE_MEMO,          /* H 모드 음성 메모 */
        H_MODE_CALLING_VOICE_MEMO,      /* H 모드 통화중 음성 메모 */
        H_MODE_CALLIN_REFUSE_VOICE_MEMO,    /* H 모드 수신전화 음성 메모 */
        B_MODE_CALLING_TEXT_MEMO,       /* B 모드 통화중 텍스트 메모 */
        B_MODE_VOICE_MEMO,          /* B 모드 음성 메모 */
        B_MODE_CALLING_VOICE_MEMO,      /* B 모드 통화중 음성 메모 */
        B_MODE_CALLIN_REFUSE_VOICE_MEMO,    /* B 모드 수신전화 음성 메모 */
        MEMOTYPE_TEXT,              /* 텍스트 메모 */
        MEMOTYPE_VOICE,             /* 보이스 메모 */
        MEMOTYPE_CALLING,            /* 메모를 남길 전화번호 */
        H_MODE_TEXT_MEMO,
        // Names that the device data service uses.
        Greeting,
        MRA,
        Memo,
        MemoItem,
        PrivacyMRA,
        PrivacyMemo,
        PrivacyVoiceMemo,
        TextMemo_Old,
        VoiceMemo,
        VoiceMemo_2nd,
        VoiceMemo_Old,
        type_CDMA_Lock_memo,
        type_CDMA_Memo,
        type_Generic_Memo,
        type_Memo,
        type_iDEN_Lock_Memo,
        type_iDEN_Memo,
        // Names that the memo widget uses.
        Normal,
        Draft,
        CallingTextMemo,
        ArrayCallingTextMemo,
        Voice,
        ArrayVoice,
        CallRecord,
        TEXT,
        READ,
        VMO,
        RECORD,
        RECORD_RECORD,
        CALL,
        CALL_CALL,
        // Names that the sync providers (116) use.
        General = NORMAL_TEXT_MEMO,
        Call = MEMOTYPE_CALLING,
        Home = H_MODE_TEXT_MEMO,
        Business = 44,
        // Names that the device host (071) uses.
        SERVER_TYPE_TEXT_MEMO = Business + 1,
        SERVER_TYPE_TALKBURST_MEMO = SERVER_TYPE_TEXT_MEMO + 1,
        SERVER_TYPE_MOBILE_MEMO = SERVER_TYPE_TALKBURST_MEMO + 1,
        SERVER_TYPE_CALLING_MEMO = SERVER_TYPE_MOBILE_MEMO + 1,
        SERVER_TYPE_CALLING_MEMO2 = SERVER_TYPE_CALLING_MEMO + 1,
        SERVER_TYPE_REMOVED_MEMO = SERVER_TYPE_CALLING_MEMO2 + 1,
        SERVER_TYPE_COMPLETED = SERVER_TYPE_REMOVED_MEMO + 1,
        SERVER_TYPE_UNKNOWEN = SERVER_TYPE_COMPLETED + 1
    }
}
